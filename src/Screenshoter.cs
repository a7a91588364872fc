/*
 * Captures the area of its own RectTransform into a texture held by the component, using the
 * Camera on the same object. Take starts a coroutine that shows Border, waits the given delay and
 * the end of the frame, renders the camera once into a temporary render texture sized to that
 * area, and copies the pixels out. Each new capture destroys the previous texture, and OnDestroy
 * frees the last one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RectTransform))]
public class Screenshoter : MonoBehaviour
{
    public GameObject Border;

    private Texture2D _texture;

    public Texture2D Texture
    {
        get { return _texture; }
    }

    void OnDestroy()
    {
        if (_texture != null)
        {
            _texture.SafeDestroy();
        }
    }

    public void Take(float delay)
    {
        StartCoroutine(TakeScreenshotInCamera(delay));
    }

    IEnumerator TakeScreenshotInCamera(float delay)
    {
        Border.SetActive(true);

        yield return new WaitForSeconds(delay);
        yield return new WaitForEndOfFrame();

        var cam = GetComponent<Camera>();
        var rect = GetScreenCoordinates(GetComponent<RectTransform>(), cam);
        // Flips y from a bottom-left origin to a top-down one: with pixelHeight 1080, y 100 and
        // height 200, the new y is 780.
        rect = new Rect(rect.x, cam.pixelHeight - rect.y - rect.height, rect.width, rect.height);
        var renderTex = new RenderTexture((int)rect.width, (int)rect.height, 0);
        renderTex.hideFlags = HideFlags.DontSave;
        cam.targetTexture = renderTex;
        // ReadPixels copies from the active render texture, so the new one is made active here and
        // the previous one is restored afterwards.
        var previousActive = RenderTexture.active;
        RenderTexture.active = renderTex;
        cam.enabled = true;
        cam.Render();
        var t = new Texture2D(renderTex.width, renderTex.height);
        t.name = "Screenshot";
        t.hideFlags = HideFlags.DontSave;
        t.ReadPixels(new Rect(0.0f, 0.0f, renderTex.width, renderTex.height), 0, 0);
        t.Apply();
        cam.targetTexture = null;
        cam.enabled = false;
        RenderTexture.active = previousActive;
        renderTex.SafeDestroy();

        // Anyone still holding the old Texture reference is left with a destroyed object.
        if (_texture != null)
        {
            _texture.SafeDestroy();
        }

        _texture = t;

        Border.SetActive(false);
    }

    IEnumerator TakeScreenshotInSceen(float delay)
    {
        yield return new WaitForSeconds(delay);
        yield return new WaitForEndOfFrame();

        var cam = FindObjectOfType<Game>().WorldCamera;
        var r = GetScreenCoordinates(GetComponent<RectTransform>(), cam);
        Debug.LogFormat("renderTexture w{0}, h{1}", (int)r.width, (int)r.height);

        var t = new Texture2D((int)r.width, (int)r.height, TextureFormat.RGB24, false);
        t.name = "Screenshot";
        t.hideFlags = HideFlags.DontSave;
        t.ReadPixels(r, 0, 0);
        t.Apply();

        if (_texture != null)
        {
            _texture.SafeDestroy();
        }

        _texture = t;
    }

    public Rect GetScreenCoordinates(RectTransform rt, Camera cam)
    {
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        var points = new Vector2[2];
        points[0] = new Vector2(corners[0].x, corners[0].y);
        points[1] = new Vector2(corners[2].x, corners[2].y);
        points[0] = RectTransformUtility.WorldToScreenPoint(cam, points[0]);
        points[1] = RectTransformUtility.WorldToScreenPoint(cam, points[1]);
        // Corners 0 and 2 are the bottom-left and top-right corners, so the rect spans between
        // them in screen pixels.
        return new Rect(points[0].x, points[0].y, points[1].x - points[0].x, points[1].y - points[0].y);
    }
}
