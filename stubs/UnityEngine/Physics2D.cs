// Stand-in for Unity's 2D physics: bodies and colliders hold their values; nothing moves or touches on its own
// (contacts come from Host.Send).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }

        // No physics step: the body takes the angle (degrees about z) at once.
        public void MoveRotation(float angle) => transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    // Passed to OnCollisionEnter2D (the host makes it for a contact): the collider that was hit.
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
    }

    public struct LayerMask
    {
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // The engine's built-in layers, then each further name gets the next free layer on first request.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = _names.IndexOf(layerName);
            if (i < 0 && _names.Count < 32)
            {
                _names.Add(layerName);
                i = _names.Count - 1;
            }
            return i;
        }
    }
}
