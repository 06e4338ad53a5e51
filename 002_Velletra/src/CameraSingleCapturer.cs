/*
 * Renders a single JPEG snapshot from a given pose with this object's camera, reported through
 * callbacks or as a Task. Requests run one at a time: LaunchCapture polls every 0.1 s of real time
 * until no capture is running, then starts DoCapture. DoCapture moves the camera, renders into a
 * temporary texture, reads it back at end of frame and encodes it. The camera is enabled only
 * while a capture runs.
 */
using System;
using System.Collections;
using Velletra.Comm.Comm.RestApi;
using UnityEngine;

public class CameraSingleCapturer : MonoBehaviour
{
	public int ResolutionWidth = 1024;
	public int ResolutionHeight = 764;
	/// <summary>
	/// Non-null while a DoCapture coroutine runs; LaunchCapture waits on it.
	/// </summary>
	private Coroutine liveCapture = null;

    public void Capture(Transform fromTransform, Action<byte[]> whenRead, Action<ErrorInfo> error)
    {
        StartCoroutine(LaunchCapture(fromTransform, whenRead, error));
    }
    
    public System.Threading.Tasks.Task<byte[]> CaptureAsync(Transform fromTransform)
    {
        // The task resolves with the JPEG bytes, or is rejected with the ErrorInfo passed to the
        // error callback.
        return Velletra.Base.ProcessSys.Taskify<ErrorInfo>.ToTask<byte[]>((res, rej) => Capture(fromTransform, res, rej));
    }
    
    private IEnumerator LaunchCapture(Transform fromTransform, Action<byte[]> whenRead, Action<ErrorInfo> error)
    {
        while(liveCapture != null)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }

        // The source was destroyed while this request waited, so the capture fails instead of
        // starting.
        if (fromTransform == null)
        {
            error?.Invoke(new ErrorInfo("The capture source no longer exists."));
            yield break;
        }

        liveCapture = StartCoroutine(DoCapture(fromTransform, whenRead, error));
    }

    private IEnumerator DoCapture(Transform fromTransform, Action<byte[]> whenRead, Action<ErrorInfo> error)
    {
        transform.position = fromTransform.position;
        transform.rotation = fromTransform.rotation;

        var cam = GetComponent<Camera>();

        cam.enabled = true;

        // Pooled render texture with a 16-bit depth buffer, returned to the pool after readback.
        var rt = RenderTexture.GetTemporary(ResolutionWidth, ResolutionHeight, 16);
        rt.antiAliasing = Math.Max(1, QualitySettings.antiAliasing);
        rt.Create();

        cam.targetTexture = rt;


        // Allows the "render into texture" to work on URP - this is probably slow and should be done better
        cam.forceIntoRenderTexture = true;
        
        cam.cullingMask = Layers.ScreenLayerMask;

        // Renderer into URP currently needs these.
		cam.transform.localScale = new Vector3(1,-1,1);

		cam.Render();

        Texture2D readbackTex = new Texture2D(ResolutionWidth, ResolutionHeight);

        // Reading back is delayed to the end of the frame, after rendering has finished.
        yield return new WaitForEndOfFrame();

        // The previously active render texture is saved and restored so other code reading
        // RenderTexture.active is unaffected.
        var prevRt = RenderTexture.active;
		RenderTexture.active = rt;

		readbackTex.ReadPixels(new Rect(0, 0, ResolutionWidth, ResolutionHeight), 0, 0);

		
        readbackTex.Apply();

		RenderTexture.active = prevRt;
		RenderTexture.ReleaseTemporary(rt);

		// Encoding happens before the texture is destroyed; only the byte array outlives this
		// coroutine.
		var bytes = readbackTex.EncodeToJPG();
		
		Destroy(readbackTex);
        cam.targetTexture = null;

        // Clearing this lets the next waiting LaunchCapture proceed on its next 0.1 s poll.
        liveCapture = null;
        cam.enabled = false;

        whenRead?.Invoke(bytes);
    }
}
