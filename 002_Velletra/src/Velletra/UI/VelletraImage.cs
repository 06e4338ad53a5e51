/*
 * Shows a bound texture on this object's RawImage or SVGImage, and can also apply a bound UV rect
 * to the RawImage. In play mode Start looks both settings up in the binding attachment: a missing
 * texture key throws, while a missing rect key is simply skipped. Each binding is kept as a
 * disposable and released in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;
using Unity.VectorGraphics;

namespace Velletra.UI
{
public class VelletraImage : MonoBehaviour
    {
        public MenuBindingsAttachment SrcBindings;
        public string ImageSetting;
        public string RectSetting;

        List<IDisposable> disp = new List<IDisposable>();

        protected void Start()
        {
            if (!Application.isPlaying) return;

            if (!SrcBindings.textures.ContainsKey(ImageSetting))
                throw new KeyNotFoundException(
                    $"Could not find key {ImageSetting} in {SrcBindings}'s textures");
            else
            {
                if (SrcBindings.rects.ContainsKey(RectSetting)) {
                    disp.Add(SrcBindings.rects[RectSetting].Bind(SetUvRect));
                }
                disp.Add(SrcBindings.textures[ImageSetting].Bind(SetImage));
            }
        }

        void SetUvRect(Rect texRect)
        {
            if (GetComponent<RawImage>() != null)
            {
                GetComponent<RawImage>().uvRect = texRect;
            }
        }

        void SetImage(Texture tex)
        {
        
            if (GetComponent<RawImage>() != null)
            {
                GetComponent<RawImage>().texture = tex;
            }

            // The SVGImage path builds a sprite that covers the whole texture, with its pivot at
            // the bottom-left corner. The cast requires a Texture2D, and a null texture leaves the
            // previous sprite in place.
            if (GetComponent<SVGImage>() != null && tex != null)
            {
                var sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                (GetComponent<SVGImage>()).sprite = sprite;
            }
        }

        void OnDestroy()
        {
            foreach (var d in disp)
            {
                d.Dispose();
            }
        }
    }
}
