/*
 * Captures, persists and rebuilds up to five snapshots of the player's visible body parts.
 * Snapshots holds a list of Snapshot, each Snapshot holds a list of BodySave, and each BodySave
 * pairs a SpriteMeshSave with a RectTransformSave. Every level loads from and writes to
 * Player.Data under dotted paths of the form root.Items.Count and root.Items.i. Add captures a
 * snapshot and marks the collection dirty, Serialize writes only when it is dirty, and
 * Instanstiate recreates each stored part as a new GameObject under a given root.
 */
using MeshTools;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SavedBodyParts
{

   public class Snapshots
   {

      #region Save

      /// <summary>
      /// Starts false, so a collection just loaded from Player.Data is not written back until Add
      /// changes it.
      /// </summary>
      bool _dirty;

      #endregion

      #region Instantiate

      const int MAX_SNAPSHOTS_COUNT = 5;
      List<Snapshot> _snapshots = new List<Snapshot>();

      #endregion

      public Snapshots(Player p, string root)
      {
         // Entries are read in order from 0 to count-1, and a count of zero or an absent count
         // gives an empty list.
         int count = p.Data.OptInt32FromPath(root + ".Items.Count", 0);
         _snapshots = new List<Snapshot>(count);

         if (count == 0)
            return;
         
         for (int i = 0; i < count; i++)
         {
            string snapsRoot = string.Format("{0}.Items.{1}", root, i);
            var snap = new Snapshot(p, snapsRoot);
            if (snap != null)
            {
               _snapshots.Add(snap);
            }
            else
            {
               break;
            }
         }
      }

      /// <summary>
      /// Writes the player's snapshots under the "Snapshots" root, but only when Player reports
      /// that they exist.
      /// </summary>
      public static void SerializeIfNeed()
      {
         if(Player.Instance.SnapshotsExist)
            Player.Instance.Snapshots.Serialize(Player.Instance, "Snapshots");
      }

      public void Serialize(Player p, string root)
      {
         if(!_dirty)
            return;
         
         _dirty = false;

         // Clears the stored "Snapshots" entry before the rewrite; this is the same key as root
         // only when root is "Snapshots", which is what SerializeIfNeed passes.
         p.Data.Remove("Snapshots");

         p.Data.SetInt32ToPath(root + ".Items.Count", _snapshots.Count);

         // With no snapshots, only the zero count is written, and the method returns before
         // p.SetDirty.
         if (_snapshots.Count == 0)
            return;

         for (int i = 0; i < _snapshots.Count; i++)
         {
            string snapsRoot = string.Format("{0}.Items.{1}", root, i);
            _snapshots[i].Serialize(p, snapsRoot);
         }
         p.SetDirty();
      }

      public void Add(Transform root)
      {
         // Evicts the oldest snapshot first: with five stored, index 0 is dropped and the new
         // capture becomes index 4.
         ClearOldSnapshots();
         var snapShot = new Snapshot(root);
         _snapshots.Add(snapShot);
         _dirty = true;
      }

      void ClearOldSnapshots()
      {
         if (_snapshots.Count == MAX_SNAPSHOTS_COUNT)
            _snapshots.RemoveAt(0);
      }

      public void Instanstiate(Transform root)
      {
         for (int i = 0; i < _snapshots.Count; i++)
         {
            // The newest snapshot gets index 0 and the oldest gets the highest. With three
            // snapshots, i = 0, 1, 2 pass 2, 1, 0, which later set z offsets of 1.2, 0.8 and 0.4.
            _snapshots[i].Instanstiate(root, _snapshots.Count - i - 1);
         }
      }

      #region Nested

      public class Snapshot
      {

         #region Insantiate

         List<BodySave> _parts;

         #endregion

         public Snapshot(Transform root)
         {
            // A capacity of 18 is only a starting size; the list grows with the number of visible
            // children.
            _parts = new List<BodySave>(18);
            FillSnapshotInChildren(root);
         }

         public Snapshot(Player p, string root)
         {
            int count = p.Data.OptInt32FromPath(root + ".Items.Count", 0);
            _parts = new List<BodySave>(count);

            if (count == 0)
               return;

            for (int i = 0; i < count; i++)
            {
               // Parts use the same Items.Count and Items.i layout one level deeper, for example
               // Snapshots.Items.1.Items.3.
               string bpsRoot = string.Format("{0}.Items.{1}", root, i);
               var bps = new BodySave(p, bpsRoot);
               if (bps != null)
               {
                  _parts.Add(bps);
               }
               else
               {
                  break;
               }
            }
         }

         /// <summary>
         /// Writes the part count, then each part in list order, so the loader's index loop
         /// rebuilds the same order.
         /// </summary>
         internal void Serialize(Player p, string root)
         {
            p.Data.SetInt32ToPath(root + ".Items.Count", _parts.Count);

            if (_parts.Count == 0)
               return;

            for (int i = 0; i < _parts.Count; i++)
            {
               string bpsRoot = string.Format("{0}.Items.{1}", root, i);
               _parts[i].Serialize(p, bpsRoot);
            }
         }

         /// <summary>
         /// Only direct children are examined, and a child is saved only if it has a MeshRenderer
         /// that some camera currently renders. Each such child must also carry a BaseSpriteMesh
         /// with a sprite, which BodySave reads.
         /// </summary>
         void FillSnapshotInChildren(Transform t)
         {
            for (int i = 0; i < t.childCount; i++)
            {
               GameObject child = t.GetChild(i).gameObject;
               var meshRenderer = child.GetComponent<MeshRenderer>();
               if (meshRenderer != null && meshRenderer.isVisible)
               {
                  var save = new BodySave(child);
                  _parts.Add(save);
               }
            }
         }

         public void Instanstiate(Transform root, int index)
         {
            for (int i = 0; i < _parts.Count; i++)
            {
               _parts[i].Instanstiate(root, index, i);
            }
         }

         #region BodySave

         public class BodySave
         {

            #region Instantiate

            SpriteMeshSave _spriteMeshSave;
            RectTransformSave _rectTransformSave;

            #endregion

            public BodySave(GameObject body)
            {
               var spriteMesh = body.GetComponent<BaseSpriteMesh>();
               _spriteMeshSave = new SpriteMeshSave(spriteMesh);

               var trm = body.transform as RectTransform;
               _rectTransformSave = new RectTransformSave(trm);
            }

            /// <summary>
            /// Suffixes are appended without a dot, so part 3 of snapshot 1 stores its texture at
            /// Snapshots.Items.1.Items.3SpriteMesh.Texture. The writer uses the same concatenation,
            /// so load and save agree.
            /// </summary>
            public BodySave(Player p, string root)
            {
               _spriteMeshSave = new SpriteMeshSave(p, root + "SpriteMesh");
               _rectTransformSave = new RectTransformSave(p, root + "Transform");
            }

            internal void Serialize(Player p, string root)
            {
               _spriteMeshSave.Serialize(p, root + "SpriteMesh");
               _rectTransformSave.Serialize(p, root + "Transform");
            }

            public void Instanstiate(Transform root, int snapIndex, int index)
            {
               // Recreated objects are named by a one-based part index, so part 0 is named "1".
               string goName = (index + 1).ToString();
               var go = new GameObject(goName);
               Transform goTrm = go.transform;
               goTrm.SetParent(root);

               // The transform data is applied through RectTrmInitializer with the snapshot index,
               // before the SpriteMesh component is added.
               _rectTransformSave.Instanstiate(go, snapIndex);
               _spriteMeshSave.Instanstiate(go);
            }

            #region SpriteMeshSave

            public class SpriteMeshSave
            {

               #region Instantiate


               string _textureName;
               string _spriteName;

               Color _color;

               bool _flipX;
               bool _flipY;

               #endregion

               /// <summary>
               /// Only the texture and sprite names are kept, so a rebuild must find both again
               /// under Resources.
               /// </summary>
               public SpriteMeshSave(BaseSpriteMesh sm)
               {
                  Sprite sprite = sm.Sprite;
                  _textureName = sprite.texture.name;
                  _spriteName = sprite.name;

                  _color = sm.Color;
                  _flipX = sm.FlipX;
                  _flipY = sm.FlipY;
               }

               public SpriteMeshSave(Player p, string root)
               {
                  _textureName = p.Data.OptStringFromPath(root + ".Texture");
                  _spriteName = p.Data.OptStringFromPath(root + ".Sprite");

                  string colorString = p.Data.OptStringFromPath(root + ".Color");
                  if (!string.IsNullOrEmpty(colorString))
                  {
                     // Saved without "#"; on a parse failure, TryParseHtmlString sets the colour to
                     // its default value, transparent black.
                     ColorUtility.TryParseHtmlString("#" + colorString, out _color);
                  }
                  else
                  {
                     // No stored colour means fully transparent.
                     _color = Color.clear;
                  }

                  _flipX = p.Data.OptBooleanFromPath(root + ".FlipX");
                  _flipY = p.Data.OptBooleanFromPath(root + ".FlipY");
               }

               internal void Serialize(Player p, string root)
               {
                  p.Data.SetStringToPath(root + ".Texture", _textureName);
                  p.Data.SetStringToPath(root + ".Sprite", _spriteName);

                  // Stored as hex RGBA without "#"; the load path adds it back and parses it with
                  // TryParseHtmlString.
                  string colorString = ColorUtility.ToHtmlStringRGBA(_color);
                  p.Data.SetStringToPath(root + ".Color", colorString);

                  p.Data.SetBooleanToPath(root + ".FlipX", _flipX);
                  p.Data.SetBooleanToPath(root + ".FlipY", _flipY);
               }

               public void Instanstiate(GameObject go)
               {
                  var spriteMesh = go.AddComponent<SpriteMesh>();

                  // Without a texture name, the new SpriteMesh keeps its defaults and no sprite is
                  // loaded.
                  if (string.IsNullOrEmpty(_textureName))
                     return;

                  string path = string.Format("{0}/{1}", "Textures/Beetles", _textureName);
                  // Loads every sprite at Resources path Textures/Beetles/<texture name>. First
                  // then picks the one whose name matches, and it throws InvalidOperationException
                  // if none does.
                  Sprite[] sprites = Resources.LoadAll<Sprite>(path);

                  spriteMesh.Sprite = sprites.First(x => x.name == _spriteName);
                  spriteMesh.Color = _color;
               }

            }

            #endregion

            #region RectTransformSave

            public class RectTransformSave
            {

               #region Instantite

               Vector2 _pivot;
               Vector2 _anchoredPos;
               Vector2 _anchorMin;
               Vector2 _anchorMax;
               Vector3 _localPosition;
               Vector3 _rotation;
               Vector3 _scale;
               Vector2 _sizeDelta;

               /// <summary>
               /// _snapIndex is not persisted: both constructors zero it, and Instanstiate sets it
               /// just before JointTo so that Set can read it.
               /// </summary>
               int _snapIndex;

               #endregion

               public RectTransformSave(RectTransform rt)
               {
                  _pivot = rt.pivot;
                  _anchoredPos = rt.anchoredPosition;
                  _anchorMin = rt.anchorMin;
                  _anchorMax = rt.anchorMax;
                  _localPosition = rt.localPosition;
                  // Rotation is captured in world space, and Set also restores it in world space.
                  _rotation = rt.rotation.eulerAngles;

                  // The size saved is the rect's current size, which is later assigned to
                  // sizeDelta.
                  _sizeDelta = rt.rect.size;
                  _scale = rt.localScale;

                  _snapIndex = 0;
               }

               public RectTransformSave(Player p, string root)
               {
                  _pivot = ParceVector2(p, root + ".Pivot");
                  _anchoredPos = ParceVector2(p, root + ".AnchoredPos");
                  _anchorMin = ParceVector2(p, root + ".AnchorMin");
                  _anchorMax = ParceVector2(p, root + ".AnchorMax");
                  _localPosition = ParceVector3(p, root + ".Position");
                  _rotation = ParceVector3(p, root + ".Rotation");
                  _sizeDelta = ParceVector2(p, root + ".SizeDelta");
                  _scale = ParceVector3(p, root + ".Scale");

                  _snapIndex = 0;
               }

               #region Help


               /// <summary>
               /// Each vector is stored as separate .X and .Y float keys (plus .Z for Vector3)
               /// beneath its name, for example root.Pivot.X.
               /// </summary>
               static Vector2 ParceVector2(Player p, string root)
               {
                  float x = p.Data.OptSingleFromPath(root + ".X");
                  float y = p.Data.OptSingleFromPath(root + ".Y");
                  return new Vector2(x, y);
               }

               static Vector3 ParceVector3(Player p, string root)
               {
                  float x = p.Data.OptSingleFromPath(root + ".X");
                  float y = p.Data.OptSingleFromPath(root + ".Y");
                  float z = p.Data.OptSingleFromPath(root + ".Z");
                  return new Vector3(x, y, z);
               }

               static void SerializeVector2(Player p, string root, Vector2 value)
               {
                  p.Data.SetSingleToPath(root + ".X", value.x);
                  p.Data.SetSingleToPath(root + ".Y", value.y);
               }

               static void SerializeVector3(Player p, string root, Vector3 value)
               {
                  p.Data.SetSingleToPath(root + ".X", value.x);
                  p.Data.SetSingleToPath(root + ".Y", value.y);
                  p.Data.SetSingleToPath(root + ".Z", value.z);
               }

               #endregion

               public void Instanstiate(GameObject go, int snapIndex)
               {
                  _snapIndex = snapIndex;
                  RectTrmInitializer.JointTo(go, this);
               }

               public static void Set(GameObject go, RectTransformSave s)
               {
                  RectTransform rt = go.GetComponent<RectTransform>();
                  rt.pivot = s._pivot;
                  rt.anchoredPosition = s._anchoredPos;
                  rt.anchorMin = s._anchorMin;
                  rt.anchorMax = s._anchorMax;

                  rt.localPosition = s._localPosition;
                  // Pushes each snapshot back in z by 0.4 per step so snapshots do not share a
                  // depth: snapIndex 0 gives +0.4 and snapIndex 2 gives +1.2.
                  float zOrder = 0.4f * (s._snapIndex + 1);
                  rt.localPosition += new Vector3(0f, 0f, zOrder);
                  rt.rotation = Quaternion.Euler(s._rotation);

                  rt.sizeDelta = s._sizeDelta;
                  rt.localScale = s._scale;
               }

               internal void Serialize(Player p, string root)
               {
                  SerializeVector2(p, root + ".Pivot", _pivot);
                  SerializeVector2(p, root + ".AnchoredPos", _anchoredPos);
                  SerializeVector2(p, root + ".AnchorMin", _anchorMin);
                  SerializeVector2(p, root + ".AnchorMax", _anchorMax);

                  SerializeVector3(p, root + ".Position", _localPosition);
                  SerializeVector3(p, root + ".Rotation", _rotation);
                  SerializeVector2(p, root + ".SizeDelta", _sizeDelta);
                  SerializeVector3(p, root + ".Scale", _scale);
               }
            }

            #endregion

         }

         #endregion

      }

      #endregion
   }

}
