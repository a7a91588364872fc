/*
 * Turns a character into loose physics parts. FillBodyParts collects the Rigidbody2D parts and
 * switches their simulation and colliders off, and Run removes the animator and marks the parts to
 * be switched on. The switch happens in the next FixedUpdate, which also moves the parts under
 * DisjointedBodiesRoot and gives them the root body's velocity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

namespace VelbeZo
{
    public class Disjointer : MonoBehaviour
    {
        public Transform DisjointedBodiesRoot;

        [ReadOnlyInInspector]
        public List<Rigidbody2D> BodyParts;

        public Animator Anim
        {
            get
            {
                if (_animator == null)
                {
                    _animator = transform.GetComponentInChildren<Animator>();
                }

                return _animator;
            }
        }

        private Animator _animator;
        private bool _active;
        private bool _dirty;
        private Rigidbody2D _root;

        public void FillBodyParts()
        {
            // The list overload refills BodyParts with the Rigidbody2D components on this object
            // and its children.
            transform.GetComponentsInChildren(BodyParts);
            SetState(false);
        }

        public void Run(Rigidbody2D root)
        {
            if (Anim != null)
            {
                Anim.StopPlayback();
                // Destroyed so the animator no longer drives the parts' transforms once they are
                // simulated.
                Destroy(Anim);
            }

            _active = true;
            _dirty = true;

            _root = root;
        }

        private void FixedUpdate()
        {
            if (_dirty)
            {
                // Changes are applied in the physics step, once per Run.
                SetState(_active);
                _dirty = false;

                if (DisjointedBodiesRoot != null)
                {
                    foreach (var bodyPart in BodyParts)
                    {
                        bodyPart.transform.SetParent(DisjointedBodiesRoot);
                        // _root is read here, so Run must have set it before this loop runs.
                        bodyPart.velocity = _root.velocity;
                    }
                }
            }
        }

        private void SetState(bool value)
        {
            foreach (var rig in BodyParts)
            {
                rig.simulated = value;
                var collider = rig.GetComponent<Collider2D>();
                if (collider != null)
                {
                    collider.enabled = value;
                }
            }
        }
    }
}
