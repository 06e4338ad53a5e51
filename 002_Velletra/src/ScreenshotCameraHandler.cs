/*
 * Captures camera images into textures through coroutines that wait for the end of the frame,
 * render into a temporary render texture and read the pixels back. TakeScreenshot saves the active
 * camera as the next numbered JPG in the screenshots folder. The static TakeScreenshotFromCam
 * routes other callers through the instance stored in Awake, so a handler must have awakened
 * before it is called.
 */
using Velletra.Base.Core;
using Velletra.Comm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using XRHandler;

public class ScreenshotCameraHandler : MonoBehaviour
{
    private static ScreenshotCameraHandler Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void TakeScreenshot(int res)
    {
        FileHelpers.EnsureDirectoryExists(CollabPaths.ScreenshotsPath);
        // The file name is chosen before the capture starts; the callback writes to it once the
        // texture is ready.
        var screenshotFn = Velletra.Base.Core.FileHelpers.FindNextIncrementalFile(CollabPaths.ScreenshotsPath, "Screenshot", "", ".jpg");
        var desktopViewActive = Singletons.ActiveCameraTracker().DesktopViewActive.Value;
        var cam = Singletons.ActiveCameraTracker().ActiveCamera.Value;

        cam.forceIntoRenderTexture = true;
        Debug.Log($"Taking screenshot of active camera({(desktopViewActive ? "Desktop" : "VR")}) with size ({cam.pixelWidth},{cam.pixelHeight}).");

        List<Camera> camList = new List<Camera> { cam };

        // Passes origin 0,0 and the largest camera size, so for this single camera the read covers
        // its full pixel area. The callback encodes to JPG, destroys the texture, then writes the
        // bytes.
        StartCoroutine(TakeMultiCameraScreenshot(camList.ToList(), texture2D =>
        {
            var photo = texture2D.EncodeToJPG();
            Destroy(texture2D);
            File.WriteAllBytes(screenshotFn, photo);
        }, 0, 0, camList.Max(s => s.pixelWidth), camList.Max(s => s.pixelHeight)));
    }

    IEnumerator TakeCameraScreenshot(Camera cam, Action<Texture2D> onComplete, float xPos = -1, float yPos = -1, int width = -1, int height = -1)
    {
        // Passing -1 reads from the origin, or uses the camera's pixel width or height as the size.
        var xPosition = xPos == -1 ? 0 : xPos;
        var yPosition = yPos == -1 ? 0 : yPos;
        width = width == -1 ? cam.pixelWidth : width;
        height = height == -1 ? cam.pixelHeight : height;

        cam.forceIntoRenderTexture = true;
        // The render texture always takes the camera's full size, while width and height only size
        // the read area and the target texture.
        RenderTexture rt = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight, 16);

        rt.antiAliasing = Math.Max(1, QualitySettings.antiAliasing);
        rt.Create();
        Texture2D passedInCamTex = new Texture2D(width, height);

        // Rendering and reading happen after this wait, once the frame's normal rendering has
        // finished.
        yield return new WaitForEndOfFrame();

        // The camera's target and the active render texture are saved so both are restored after
        // the read.
        var previousCamTargetTex = cam.targetTexture;
        cam.targetTexture = rt;
        cam.Render();

        var currentRenderTexture = RenderTexture.active;
        RenderTexture.active = rt;

        // The rectangle's Y is rt.height - yPosition - height, so with a 1080-pixel texture,
        // yPosition 0 and height 200 the read starts at Y 880.
        passedInCamTex.ReadPixels(new Rect(xPosition, rt.height - yPosition - height, width, height), 0, 0);

        passedInCamTex.Apply();

        RenderTexture.active = currentRenderTexture;
        cam.targetTexture = previousCamTargetTex;
        cam.forceIntoRenderTexture = false;

        RenderTexture.ReleaseTemporary(rt);
        // The callback receives the new texture; this coroutine does not destroy it.
        onComplete?.Invoke(passedInCamTex);
    }

    IEnumerator TakeMultiCameraScreenshot(List<Camera> camList, Action<Texture2D> onComplete, float xPos = -1, float yPos = -1, int width = -1, int height = -1)
    {
        // One shared render texture, sized to the largest camera, that every camera in the list
        // renders into in turn.
        var rt = RenderTexture.GetTemporary(camList.Max(s => s.pixelWidth), camList.Max(s => s.pixelHeight), 16);
        rt.antiAliasing = Math.Max(1, QualitySettings.antiAliasing);

        rt.Create();

        Texture2D passedInCamTex = new Texture2D(width, height);

        var xPosition = xPos == -1 ? camList.Max(s => s.pixelWidth) : xPos;
        var yPosition = yPos == -1 ? camList.Max(s => s.pixelHeight) : yPos;

        List<RenderTexture> previousCamTargetTexs = new List<RenderTexture>();

        yield return new WaitForEndOfFrame();

        // Previous targets are stored in list order so the loop below can restore each camera by
        // index.
        foreach (var item in camList)
        {
            item.forceIntoRenderTexture = true;
            previousCamTargetTexs.Add(item.targetTexture);
            item.targetTexture = rt;
            item.Render();
        }

        yield return new WaitForEndOfFrame();

        var currentRenderTexture = RenderTexture.active;
        for (int i = 0; i < camList.Count; i++)
        {
            var cam = camList[i];
            RenderTexture.active = rt;

            passedInCamTex.ReadPixels(new Rect(xPosition, yPosition, width, height), 0, 0);

            passedInCamTex.Apply();

            RenderTexture.active = currentRenderTexture;
            cam.targetTexture = previousCamTargetTexs[i];
            cam.forceIntoRenderTexture = false;

            RenderTexture.ReleaseTemporary(rt);
            onComplete?.Invoke(passedInCamTex);
        }
    }

    /// <summary>
    /// Depends on Instance having been set in Awake; the coroutine runs on that instance.
    /// </summary>
    public static void TakeScreenshotFromCam(Camera camera, Action<Texture2D> onComplete, float xPos = -1, float yPos = -1, int width = -1, int height = -1)
    {
        Instance.StartCoroutine(Instance.TakeCameraScreenshot(camera, onComplete, xPos, yPos, width, height));
    }

}
