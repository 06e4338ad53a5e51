/*
 * Captures the screen scaled to a target height and reads it back with AsyncGPUReadback. DoCapture
 * screenshots into a temporary full-size texture, blits it into a reusable scaled target, and
 * queues a readback request. Update delivers at most one finished request per frame, oldest first,
 * to ImageRead, and drops failed ones. The queue count is exposed so the driver can hold back
 * captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.Rendering;

public class ScreenAsyncReadback : MonoBehaviour, IScreenReadback, ITextureReadback
{
    private Action<IImage2D> imageRead = null;
    public Action<IImage2D> ImageRead { get => imageRead; set => imageRead = value; }

    /// <summary>
    /// Requests are kept in issue order. Update inspects only the head, so a finished later request
    /// waits behind an unfinished earlier one.
    /// </summary>
    private Queue<AsyncGPUReadbackRequest> readbackQueue = new Queue<AsyncGPUReadbackRequest>();
    private RenderTexture currentTemporaryTarget;
    /// <summary>
    /// 512 until SetTargetHeight is called.
    /// </summary>
    private int targetHeightPixels = 512;
    
    public int ReadbackQueueLength { get => readbackQueue.Count; }
    public void SetTargetHeight(int px) { targetHeightPixels = px; }

    unsafe void Update()
    {
        if (readbackQueue.Count > 0)
        {
            AsyncGPUReadbackRequest req = readbackQueue.Peek();
            if (req.hasError)
            {
                readbackQueue.Dequeue();
                return;
            }

            if (req.done)
            {
                // The image is handed over as a raw pointer to the request's pixel data plus its
                // size.
                void* data = NativeArrayUnsafeUtility.GetUnsafeBufferPointerWithoutChecks(req.GetData<Color32>());
                ImageRead?.Invoke(new Image2DUnmanaged(new Int2(req.width, req.height), (IntPtr)data));
                readbackQueue.Dequeue();
            }
        }
    }

    public Texture DoCapture()
    {
        // With a 1920x1080 screen and a target of 600: height 600, width round(1.7778 * 600) =
        // 1067, and rounding down to multiples of 4 gives 1064x600. A target above the screen
        // height clamps to the screen height.
        int captureHeight = Math.Min(targetHeightPixels, Screen.height);
        int captureWidth = Math.Min((int)Math.Round((float)Screen.width / Screen.height * captureHeight), Screen.width);
        captureHeight = captureHeight / 4 * 4;
        captureWidth = captureWidth / 4 * 4;

        // When UVs don't start at the top, the blit scales y by -1 and offsets it by 1, flipping
        // the image vertically.
        var clipInfo = SystemInfo.graphicsUVStartsAtTop ? new Vector2(1, 1) : new Vector2(1, -1);
        var clipOffset = SystemInfo.graphicsUVStartsAtTop ? new Vector2(0, 0) : new Vector2(0, 1);

        // With more than 4 pending requests, nothing is captured or queued, and the previous
        // target is returned.
        if (readbackQueue.Count <= 4)
        {
            if (captureWidth != Screen.width || captureHeight != Screen.height)
            {
                RenderTexture tempTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
                ScreenCapture.CaptureScreenshotIntoRenderTexture(tempTexture);

                // The scaled target is kept between calls and replaced only when the capture size
                // changes.
                if (currentTemporaryTarget == null || currentTemporaryTarget.width != captureWidth || currentTemporaryTarget.height != captureHeight)
                {
                    if (currentTemporaryTarget != null)
                        RenderTexture.ReleaseTemporary(currentTemporaryTarget);

                    currentTemporaryTarget = RenderTexture.GetTemporary(captureWidth, captureHeight, 0, RenderTextureFormat.ARGB32);
                }

                Graphics.Blit(tempTexture, currentTemporaryTarget, clipInfo, clipOffset);
                readbackQueue.Enqueue(AsyncGPUReadback.Request(currentTemporaryTarget));
                // The full-size screenshot is temporary and is returned to the pool as soon as the
                // blit is issued.
                RenderTexture.ReleaseTemporary(tempTexture);
            }
            else
            {
                if (currentTemporaryTarget == null || currentTemporaryTarget.width != captureWidth || currentTemporaryTarget.height != captureHeight)
                {
                    if (currentTemporaryTarget != null)
                        RenderTexture.ReleaseTemporary(currentTemporaryTarget);

                    currentTemporaryTarget = RenderTexture.GetTemporary(captureWidth, captureHeight, 0, RenderTextureFormat.ARGB32);
                }

                RenderTexture tempTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
                ScreenCapture.CaptureScreenshotIntoRenderTexture(tempTexture);
                Graphics.Blit(tempTexture, currentTemporaryTarget, clipInfo, clipOffset);
                RenderTexture.ReleaseTemporary(tempTexture);
                readbackQueue.Enqueue(AsyncGPUReadback.Request(currentTemporaryTarget));
            }
        }

        // Null if no capture has happened yet.
        return currentTemporaryTarget;
    }

    /// <summary>
    /// Releases the scaled target and discards pending requests without delivering them.
    /// </summary>
    public void Shutdown()
    {
        if (currentTemporaryTarget != null)
            RenderTexture.ReleaseTemporary(currentTemporaryTarget);

        currentTemporaryTarget = null;
        readbackQueue.Clear();
    }
}
