/*
 * Copies a camera's render target into CPU memory synchronously, at most once every four frames.
 * NotifyCameraRendered, called after the camera renders, reads the active texture into a cached
 * Texture2D. At the end of the frame it hands ImageRead subscribers an image built from a pointer
 * into that texture's raw data. framesSinceRecord serves both as the throttle and as the reported
 * queue length.
 */
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using System;
using System.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

public class CameraSyncReadback : MonoBehaviour, ICameraReadback, ITextureReadback
{
    private Action<IImage2D> imageRead = null;
    private Texture2D cacheTex;
    /// <summary>
    /// Set to 4 on each read and reduced by one per Update. Reads are skipped while it is above 0,
    /// so at most one read happens every 4 frames.
    /// </summary>
    private int framesSinceRecord = 0;

    public Action<IImage2D> ImageRead { get => imageRead; set => imageRead = value; }
    public int ReadbackQueueLength { get => framesSinceRecord; }

    void Update()
    {
        framesSinceRecord = Math.Max(framesSinceRecord-1, 0);
    }

    public void NotifyCameraRendered(Camera cam)
    {
        if (framesSinceRecord > 0)
            return;
        framesSinceRecord = 4;

        RenderTexture target = cam.activeTexture;

        // Recreated when the size changes, for example after the driver swaps to a texture of a
        // different size.
        if (cacheTex != null)
        {
            if (cacheTex.width != target.width || cacheTex.height != target.height)
            {
                GameObject.Destroy(cacheTex);
                cacheTex = null;
            }
        }

        if (cacheTex == null)
            cacheTex = new Texture2D(target.width, target.height);
        
        // ReadPixels reads from RenderTexture.active, so this assignment must come first.
        RenderTexture.active = target;

        cacheTex.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0, false);

        //this apply is crucial
        cacheTex.Apply();
        StartCoroutine(DelayedFinalizeReadback());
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
        // cacheTex, which the next read overwrites and Shutdown destroys.
        ImageRead?.Invoke(new Image2DUnmanaged(new Int2(cacheTex.width, cacheTex.height), (IntPtr)data));
    }

    public void Shutdown()
    {
        if (cacheTex != null)
            GameObject.Destroy(cacheTex);
        cacheTex = null;
    }
}
