/*
 * Renders the attached Camera once into a temporary screen-sized render texture, copies the pixels
 * into a CPU-side texture and returns them PNG-encoded.
 */
using UnityEngine;

public class ScreenShotScript : MonoBehaviour {

    public byte[] CaptureScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;

        RenderTexture renderTex = new RenderTexture(width, height, 24);
        GetComponent<Camera>().targetTexture = renderTex;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        GetComponent<Camera>().Render();
        // ReadPixels copies from the active render texture, so it must be set after Render and
        // before reading.
        RenderTexture.active = renderTex;
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        // Resetting targetTexture and the active texture to null sends the camera back to drawing
        // on screen.
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTex);

        return tex.EncodeToPNG();
    }
}
