/*
 * Plays the visual death effect for a hit: Run records the hit type and dispatches to an impact or
 * burn routine, which are configured from inspector fields.
 */
using UnityEngine;
using System.Collections.Generic;
using MeshTools;

[System.Serializable]
public class KillEffector
{

   #region Inspector

   [Header("Impact")]
   public GameObject BloodParticle;
    
   [Header("Burn")]
   public Color BurnColor;
   public GameObject SmokeParticle;

   public RectTransform ViewTrm;

   public HitType Effect = HitType.Impact;
   public bool DebugInEditor = true;

   #endregion

   #region Run


   public void Run(HitType effect, Transform root)
   {
      Effect = effect;
      switch (Effect)
      {
         case HitType.Impact:
            RunImpact(root);
            break;
         case HitType.Burn:
            RunBurn(root);
            break;
         default:
            Debug.LogErrorFormat(typeof(KillEffector).Name + " effect {0} not found", Effect);
            break;
      }
   }

   public void RunImpact(Transform root)
   {
      // The blood particle becomes a child of root and is placed at its local origin.
      GameObject go = Object.Instantiate(BloodParticle, root);
      go.transform.localPosition = Vector3.zero;
   }

   public void RunBurn(Transform root)
   {
      RunImpact(root);

      var spriteMeshes = new List<SpriteMesh>(18);
      // This overload fills the list with the active SpriteMesh components under ViewTrm, so each
      // of them is tinted BurnColor on top of the impact effect.
      ViewTrm.GetComponentsInChildren(spriteMeshes);
      foreach (SpriteMesh spriteMesh in spriteMeshes)
      {
         spriteMesh.Color = BurnColor;
      }
   }

   #endregion

}
