// Stand-in for the MeshTools sprite renderer: sprite meshes keep their sprite, colour and flags; nothing is drawn.
using UnityEngine;

namespace MeshTools
{
    public class BaseSpriteMesh : MonoBehaviour
    {
        public Sprite Sprite;
        public Color Color = Color.white;
        public bool FlipX;
        public bool FlipY;
        public bool UseHideShader;

        public void Rebuild(bool force) { }
    }

    public class SpriteMesh : BaseSpriteMesh
    {
    }

    public class RectMesh : MonoBehaviour
    {
        public Texture2D Texture;
    }

    // Stand-in for the shared material cache; no materials are made here, so there is nothing to clear.
    public static class MaterialsCash
    {
        public static void ClearHideCollection() { }
    }
}
