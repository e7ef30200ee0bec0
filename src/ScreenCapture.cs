/*
 * Renders the camera view to PNG files at five fixed sizes, with resWidth and resHeight paired by
 * index. Pressing F9 or calling TakeHiResShot sets a flag, and LateUpdate turns it into the
 * TakeScreenShot coroutine. That coroutine waits for the end of the frame, renders and saves each
 * size offscreen, then clears the flag and restores the camera.
 */
using UnityEngine;
using System.Collections;

public class ScreenCapture : MonoBehaviour {

    bool takeHiResShot = false;
    public int[] resWidth = new int[] {
        960, //3.5" iphone 4            
        1136, //4" iphone 5 screens
        1334, //4.7" iphone 6 screens
        2208, //5.5" iphone 6S retina screens
        2048 //iPad Retina screen
    }, resHeight = new int[] {
        640, //3.5" iphone 4
        640, //4" iphone 5 screens
        750, //4.7" iphone 6 screens
        1242, //5.5" iphone 6S retina screens
        1536 //iPad Retina screen
    };

    public static string ScreenShotName(int width, int height)
    {
        // Writes under Application.dataPath/screenshots; TakeScreenShot creates that folder when it
        // is missing.
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                             Application.dataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    void LateUpdate()
    {
        takeHiResShot |= Input.GetKeyDown("f9");
        if (takeHiResShot)
        {
            StartCoroutine(TakeScreenShot());
        }
    }

    public IEnumerator TakeScreenShot()
    {
        yield return new WaitForEndOfFrame();

        for (int j = 0; j < 5; j++)
        {
            // Width over height; for example, 1136/640 = 1.775.
            float asp = resWidth[j] * 1f / resHeight[j] * 1f;
            // Keeps the horizontal view fixed: a half-height of 15.44/asp makes the half-width
            // 15.44 world units at every aspect, so 15.44/1.775 ≈ 8.70.
            GetComponent<Camera>().orthographicSize = 15.44f / asp;
            Debug.Log(asp);
            RenderTexture rt = new RenderTexture(resWidth[j], resHeight[j], 24);
            GetComponent<Camera>().targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth[j], resHeight[j], TextureFormat.RGB24, false);
            GetComponent<Camera>().Render();
            // ReadPixels copies from the active render texture, so rt must be active here.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth[j], resHeight[j]), 0, 0);
            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            // The timestamp only goes down to seconds, so files written in the same second differ
            // only in their WxH part.
            string filename = ScreenShotName(resWidth[j], resHeight[j]);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
        }
       
        takeHiResShot = false;
        // Applies the same formula to the screen's own aspect now that targetTexture is cleared.
        GetComponent<Camera>().orthographicSize =15.44f/GetComponent<Camera>().aspect;
    }
}
