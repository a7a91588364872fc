/*
 * Applies one Alpha value to each target sprite mesh while keeping each target's RGB. Start
 * applies it if there are targets, and Update reapplies it whenever Alpha changes. Inspector edits
 * go through OnValidate, which also rebuilds each target mesh.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MeshTools
{
    [ExecuteInEditMode]
    public class AnimSpriteMeshEventList : MonoBehaviour
    {
        public List<BaseSpriteMesh> Targets;

        public float Alpha = 1;

        /// <summary>
        /// Holds the last alpha pushed to the targets, so that Update only touches them when Alpha
        /// differs from it.
        /// </summary>
        private float _changedAlpha = 0;
        

		void Start ()
        {
            
            _changedAlpha = Alpha;

            if (Targets != null && Targets.Count > 0)
                SetAlpha();
        }

        void OnValidate()
        {            
            SetAlpha(true);
        }

        void Update()
        {
            if (_changedAlpha != Alpha)
            {
                SetAlpha();
                _changedAlpha = Alpha;
            }
        }
        

        private void SetAlpha(bool inEditMode = false)
        {            
            for (int i = 0; i < Targets.Count; i++)
            {
                Color c = Targets[i].Color;
                Targets[i].Color = new Color(c.r, c.g, c.b, Alpha);
                // Only the OnValidate path rebuilds meshes; the Start and Update paths just assign
                // Color.
                if (inEditMode)
                    Targets[i].Rebuild(false);
            }
            
        }
	}
}
