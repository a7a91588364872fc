// Stand-in for Unity's renderers and camera: values held, nothing drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool isVisible { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// With no target texture these give a fixed 1080 by 1920 here, whereas Unity reports the
        /// screen's size.
        /// </summary>
        public int pixelWidth => targetTexture != null ? targetTexture.width : 1080;
        public int pixelHeight => targetTexture != null ? targetTexture.height : 1920;

        public void Render()
        {
        }
    }

    public static class RectTransformUtility
    {
        // One world unit per pixel, the camera's position at the screen centre.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 p)
        {
            if (cam == null)
            {
                return p;
            }
            var c = cam.transform.position;
            return new Vector2(p.x - c.x + cam.pixelWidth / 2f, p.y - c.y + cam.pixelHeight / 2f);
        }
    }
}
