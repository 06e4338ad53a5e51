/*
 * Captures the screen scaled to a target height using a synchronous CPU read, throttled to once
 * every four frames. DoCapture screenshots into a full-size RenderTexture, blits it into a scaled
 * one, and reads that into a Texture2D. At the end of the frame it passes ImageRead subscribers an
 * image built from a pointer into that texture's raw data. All three cached textures are recreated
 * whenever their size differs. DoCapture returns the cached Texture2D whether or not it captured.
 */
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using System;
using System.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

public class ScreenSyncReadback : MonoBehaviour, IScreenReadback, ITextureReadback
{
    private Action<IImage2D> imageRead = null;

    private RenderTexture cacheRenderTex;
    private RenderTexture cacheRenderSized;
    private Texture2D cacheTex;
    /// <summary>
    /// Set to 4 on each capture and reduced by one per Update. It is the throttle and is also
    /// reported as the queue length, which therefore never exceeds 4.
    /// </summary>
    private int framesSinceRecord = 0;
    private int targetHeightPixels = 512;

    public Action<IImage2D> ImageRead { get => imageRead; set => imageRead = value; }
    public int ReadbackQueueLength { get => framesSinceRecord; }
    public void SetTargetHeight(int px) { targetHeightPixels = px; }

    void Update()
    {
        framesSinceRecord = Math.Max(framesSinceRecord - 1, 0);
    }

    public Texture DoCapture()
    {
        // Between captures the previous texture is returned, which is null before the first
        // capture.
        if (framesSinceRecord > 0)
            return cacheTex;
        framesSinceRecord = 4;

        // Sized as in ScreenAsyncReadback: clamped to the screen, width from the screen aspect,
        // both rounded down to multiples of 4.
        int captureHeight = Math.Min(targetHeightPixels, Screen.height);
        int captureWidth = Math.Min((int)Math.Round((float)Screen.width / Screen.height * captureHeight), Screen.width);
        captureHeight = captureHeight / 4 * 4;
        captureWidth = captureWidth / 4 * 4;

        // Flips the image vertically on platforms whose UVs don't start at the top.
        var clipInfo = SystemInfo.graphicsUVStartsAtTop ? new Vector2(1, 1) : new Vector2(1, -1);
        var clipOffset = SystemInfo.graphicsUVStartsAtTop ? new Vector2(0, 0) : new Vector2(0, 1);

        if (cacheTex != null)
        {
            if (cacheTex.width != captureWidth || cacheTex.height != captureHeight)
            {
                GameObject.Destroy(cacheTex);
                cacheTex = null;
            }
        }

        if (cacheTex == null)
            cacheTex = new Texture2D(captureWidth, captureHeight);

        if (cacheRenderTex != null)
        {
            if (cacheRenderTex.width != Screen.width || cacheRenderTex.height != Screen.height)
            {
                GameObject.Destroy(cacheRenderTex);
                cacheRenderTex = null;
            }
        }

        if (cacheRenderTex == null)
            cacheRenderTex = new RenderTexture(Screen.width, Screen.height, 0);

        // The full-size capture has to match the screen, so it is recreated when the window is
        // resized.
        ScreenCapture.CaptureScreenshotIntoRenderTexture(cacheRenderTex);

        if (cacheRenderSized != null)
        {
            if (cacheRenderSized.width != captureWidth || cacheRenderSized.height != captureHeight)
            {
                GameObject.Destroy(cacheRenderSized);
                cacheRenderSized = null;
            }
        }
        
        if (cacheRenderSized == null)
            cacheRenderSized = new RenderTexture(captureWidth, captureHeight, 0);

        Graphics.Blit(cacheRenderTex, cacheRenderSized, clipInfo, clipOffset);

        // ReadPixels copies from RenderTexture.active, so the scaled texture must be made active
        // first.
        RenderTexture.active = cacheRenderSized;
        cacheTex.ReadPixels(new Rect(0, 0, captureWidth, captureHeight), 0, 0, false);
        // Apply uploads the read pixels back into the texture, which the driver also uses as a
        // video source.
        cacheTex.Apply();
        StartCoroutine(DelayedFinalizeReadback());

        return cacheTex;
    }

    private IEnumerator DelayedFinalizeReadback()
    {
        yield return new WaitForEndOfFrame();
        DoFinalizeReadback();
    }

    unsafe private void DoFinalizeReadback()
    {
        if (cacheTex == null)
            return;

        void* data = NativeArrayUnsafeUtility.GetUnsafeBufferPointerWithoutChecks(cacheTex.GetRawTextureData<byte>());
        // The image holds a raw pointer into cacheTex's data plus its size. That memory belongs to
        // cacheTex and is overwritten by the next capture.
        ImageRead?.Invoke(new Image2DUnmanaged(new Int2(cacheTex.width, cacheTex.height), (IntPtr)data));
    }

    public void Shutdown()
    {
        if (cacheTex != null)
            GameObject.Destroy(cacheTex);
        cacheTex = null;
        if (cacheRenderTex != null)
            GameObject.Destroy(cacheRenderTex);
        cacheRenderTex = null;
    }
}
