/*
 * Applies a received texture to an image board's material, forwards it to listeners and sizes the
 * board to the image's aspect ratio. Images with any pixel whose alpha is below 1 turn on the
 * material's cutout keyword and make the board two-sided. A null texture clears the material
 * texture and notifies listeners with null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.Networking;

public class ImageBoardController : MonoBehaviour, ITextureContentReciever
{
    public MeshRenderer ImageDisplay;
    public BoardSizeController SizeController;

    public event Action<Texture2D> OnTextureContentReceived;

    /// <summary>
    /// Contains no await, so it runs to completion on the caller's thread before its task is
    /// returned.
    /// </summary>
    public async Task UpdateContent(Texture2D image, string extension) {
        if (ImageDisplay == null) {
            DebugOutput.Error("Image board mesh renderer is null.");
            return;
        }

        if (image != null)
        {
            // Trilinear filtering is set only when mipmaps exist to blend between.
            if (image.mipmapCount > 1)
            {
                image.filterMode = FilterMode.Trilinear;
            }
            image.mipMapBias = -0.5f;
            image.anisoLevel = 3;
            
            ImageDisplay.sharedMaterial.SetTexture("_MainTex", image);
            
            //If this isn't null, we should tell the content display part of this image to update as well
            OnTextureContentReceived?.Invoke(image);
            // Reset first so an opaque image replacing a transparent one turns two-sided off
            // again.
            SizeController.TwoSidedBoard = false;

            if (image.width > 0 && image.height > 0)
            {
                // The texture is copied through a render texture so its pixels can be read even
                // when the source is not CPU-readable. The copy is destroyed after the check.
                Texture2D readableCopy = duplicateTexture(image);
                bool hasTransparency = readableCopy.GetPixels().Any(pixel => pixel.a < 1);
                Destroy(readableCopy);
                if (hasTransparency)
                {
                    ImageDisplay.sharedMaterial.EnableKeyword("_CUTOUT");
                    SizeController.TwoSidedBoard = true;
                }
            }
        
            // Must come after TwoSidedBoard is set, because SetBoardRatio runs UpdateBoardScale,
            // which reads it. A 1920x1080 image gives a ratio of about 1.778.
            SizeController.SetBoardRatio((float)image.width / image.height);
        }
        else
        {
            ImageDisplay.sharedMaterial.SetTexture("_MainTex", null);
            OnTextureContentReceived?.Invoke(null);
        }
    }
    
    /// <summary>
    /// Blits into a temporary linear float render texture and reads it back into a new Texture2D.
    /// The previously active render texture is restored and the temporary one released; the caller
    /// must destroy the returned copy.
    /// </summary>
    private Texture2D duplicateTexture(Texture2D source)
    {
        RenderTexture renderTex = RenderTexture.GetTemporary(source.width, source.height, 0, RenderTextureFormat.ARGBFloat, RenderTextureReadWrite.Linear);
        Graphics.Blit(source, renderTex);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTex;
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTex);
        return readableText;
    }
}
