using System;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// At most one GPU readback is in flight at a time. The buffer is reused until the camera texture
/// size changes.
/// </summary>
public class CameraAsyncReadback : MonoBehaviour, ICameraReadback, ITextureReadback
{
    private IntPtr nativePtr = IntPtr.Zero;
    private Int2 readBufferRes = new Int2(0, 0);
    
    // This struct represents what seems to be a currently in-progress async readback. There may be only one of these per asso instance for any size of texture.
    private AsyncGPUReadbackRequest readbackReq;
    // Not sure how to check if readbackReq is busy outside of looking at it, so just track if it's live.
    private bool readbackLive = false;
    // Buffer where native array is populated by GPU capture
    private NativeArray<byte> readbuffer;
    //Action providing immediate result of image read
    private Action<IImage2D> imageRead;
    public Action<IImage2D> ImageRead { get => imageRead; set => imageRead = value; }
    
    /// <summary>
    /// This is the up-to-one-frame we're expecting for a readback
    /// </summary>
    public int ReadbackQueueLength => readbackLive ? 1 : 0;

    private void Update()
    {
        if (readbackLive) // This is what is considered being inside a readback domain. We can get concurrent access invalidations by cameras changing resolutions, and should consider checking that.
        {
            // Check status
            if (readbackReq.hasError)
            {
                // On error the frame is dropped and ImageRead is not called.
                readbackLive = false;
                readbackReq = new AsyncGPUReadbackRequest();
                return;
            }

            if (readbackReq.done)
            {
                // Pass captured native data
                imageRead?.Invoke(new Image2DUnmanaged(new Int2(readBufferRes.X, readBufferRes.Y), nativePtr));

                readbackLive = false;
                readbackReq = new AsyncGPUReadbackRequest();
            }
        }
    }

    public unsafe void NotifyCameraRendered(Camera cam)
    {
        // Frames rendered while a readback is pending are skipped, not queued.
        if (readbackLive)
        {
            return;
        }

        var fromTex = cam.activeTexture;

        // handle checking and sizing this buffer
        if (nativePtr == IntPtr.Zero || fromTex.width != readBufferRes.X || fromTex.height != readBufferRes.Y)
        {
            // Given that the to-be-gpu-readback method sets up underlying array pointers at the moment it's launched, we simply dispose of this array and make a new one.
            if (nativePtr != IntPtr.Zero)
            {
                readbuffer.Dispose();
                nativePtr = IntPtr.Zero;
            }

            // 4 bytes per pixel, so 1920x1080 needs 8,294,400 bytes. A Persistent allocation stays
            // until disposed.
            readbuffer = new NativeArray<byte>(fromTex.width * fromTex.height * 4, Unity.Collections.Allocator.Persistent);
            // The pointer stays valid only until this array is disposed.
            nativePtr = new IntPtr(readbuffer.GetUnsafeBufferPointerWithoutChecks());
            readBufferRes = new Int2(fromTex.width, fromTex.height);
        }

        // Fire off async readback
        readbackReq = AsyncGPUReadback.RequestIntoNativeArray(ref readbuffer, fromTex, 0);
        readbackLive = true;
    }

    public void Shutdown()
    {
        if (readbackLive)
        {
            readbackReq.WaitForCompletion();
            readbackLive = false;
            readbackReq = new AsyncGPUReadbackRequest();
        }
        if (nativePtr != IntPtr.Zero)
        {
            readbuffer.Dispose();
            nativePtr = IntPtr.Zero;
        }
    }
}
