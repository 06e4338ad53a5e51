/*
 * Samples a screen color with a helper camera that renders into a render texture. Each sample is
 * reported live through the detect callback, and a release commits the color. SetupMode attaches
 * the camera to the desktop spectator camera or the VR controller. It then starts a coroutine
 * that, at each frame end, copies one pixel into a 1x1 texture: the pixel under the mouse on
 * desktop, or the view center in VR. A release reports the last sampled color and returns to the
 * explicit mode. Shutting down without a release hands the starting color back through the
 * shutdown callback.
 */
using System;
using System.Collections;
using UnityEngine;
using Velletra.EngineConnector;

public class EyeDropperMode : AMode
{
    public override bool DisablesUiInteractions => true;
    public override Velletra.Base.Settings.IReadonlySetting<CursorData> CurrentCursor => currentCursor;
    private Velletra.Base.Settings.ISetting<CursorData> currentCursor = new Velletra.Base.Settings.Setting<CursorData>(WellKnownCursors.Instance.CrosshairEyedropper);

    private Camera cam;
    private RenderTexture rt;
    private Texture2D tex;
    private GameObject EyedropperGO;
    private Action<Color> colorDetected, shutdown;
    private Color startingColor;
    /// <summary>
    /// Set once a release commits a color, so ShutdownMode does not report the starting color.
    /// </summary>
    private bool fromExecute;
    /// <summary>
    /// When true, the first release is swallowed and only later releases commit a color.
    /// </summary>
    private bool _willReceiveExistingInput;
    private bool isRunning;

    public EyeDropperMode(Action<Color> onColorDetected, Action<Color> onShutdown, bool receiveExistingInput, Color currentColor = default)
    {
        _willReceiveExistingInput = receiveExistingInput;
        colorDetected = onColorDetected;
        shutdown = onShutdown;
        startingColor = currentColor;
    }

    private Camera SetupCamera(Transform parent)
    {
        EyedropperGO = MonoBehaviour.Instantiate(Singletons.WellKnownAssets().EyedropperController);
        EyedropperGO.transform.SetParent(parent);
        EyedropperGO.transform.localPosition = new Vector3(0,0,0);
        EyedropperGO.transform.localRotation = Quaternion.identity;

        return EyedropperGO.GetComponent<Camera>();
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);

        if (c.ControllerType == ContextIdentifier.ControllerType.Desktop)
        {
            cam = SetupCamera(Singletons.DeviceInitManager().Device.Spectator.GetComponent<SpectatorStateContainer>().mainCamera.transform);
        }
        else
        {
            cam = SetupCamera(c.Get<ControllerInputHandler>().transform);
            cam.cullingMask = Layers.VrLayerMaskNoPointer;
        }
        
        // Sized to the camera's pixel size, with a 16-bit depth buffer.
        rt = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 16);
        rt.Create();
        
        tex = new Texture2D(1, 1);
        
        cam.targetTexture = rt;
        cam.forceIntoRenderTexture = true;
        
        ContextHelpers.ControllerDataContainer(c).StartCoroutine(ReadPixelEndOfFrame(c));
    }
    
    public override void ShutdownMode(IContextAccessor c)
    {
        if(!fromExecute)
            shutdown?.Invoke(startingColor);

        rt?.Release();
        MonoBehaviour.Destroy(tex);
        MonoBehaviour.Destroy(EyedropperGO);
    }
    
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }
    
    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (_willReceiveExistingInput)
        {
            _willReceiveExistingInput = false;
            return;
        }
        
        Color col = startingColor;
        
        // If the texture is gone, the starting color is committed instead.
        if (!HelperFunctions.NullOrDestroyed(tex))
        {
            col = tex.GetPixel(0,0);
        }
        
        // Set before returning to the explicit mode, so if that call reaches ShutdownMode it skips
        // the cancel callback.
        fromExecute = true;
        
        colorDetected?.Invoke(col);
        c.Get<ModeController>().ReturnToExplicitMode();
        shutdown?.Invoke(col);
    }
    
    private IEnumerator ReadPixelEndOfFrame(IContextAccessor c)
    {
        if (isRunning) yield break;
        isRunning = true;
        
        while (true)
        {
            yield return new WaitForEndOfFrame();
            
            // Destroying the texture in ShutdownMode ends the loop at the next frame end.
            if (HelperFunctions.NullOrDestroyed(tex))
                yield break;
            
            var previousActive = RenderTexture.active;
            // ReadPixels copies from the active render texture, so the helper camera's texture is
            // made active and the previous one is restored afterward.
            RenderTexture.active = rt;

            var col = Color.clear;
            
            if (c.IsDesktop())
            {
                float sceneX = Input.mousePosition.x;
                float sceneY = Input.mousePosition.y;

                // Mouse coordinates outside the texture skip the read. With a 1920 by 1080
                // texture, an x of 1920 is out of range, so no color is reported that frame.
                if (sceneX >= 0 && sceneY >= 0 && sceneX < rt.width && sceneY < rt.height)
                {
                    tex.ReadPixels(new Rect(sceneX, sceneY, 1, 1), 0, 0);
                    tex.Apply();
                    col = tex.GetPixel(0,0);
                    colorDetected?.Invoke(col);
                }
                RenderTexture.active = previousActive;
            }
            else
            {
                tex.ReadPixels(new Rect(
                    Convert.ToInt32(cam.pixelWidth / 2f), 
                    Convert.ToInt32(cam.pixelHeight / 2f), 
                    1, 
                    1), 0, 0);

                tex.Apply();
                RenderTexture.active = previousActive;

                colorDetected?.Invoke(tex.GetPixel(0,0));
                isRunning = false;
            }
        }
    }
    
    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return true;
    }
}
