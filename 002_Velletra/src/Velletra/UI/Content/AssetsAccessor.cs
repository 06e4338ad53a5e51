/*
 * Loads named UI images and sound clips from Unity Resources and maps legacy color names to Unity
 * colors. Images and Sounds each keep one lazily created instance whose dictionary caches every
 * clip or texture that loaded, so repeat lookups skip Resources. LegacyColors is a fixed table
 * read through GetColor. GetLoadingSpinner joins the two sides by falling back to the
 * "transparent" image whenever the GIF player has no spinner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public static class AssetsAccessor
    {
        /// <summary>
        /// Returns a live translated setting: each time the spinner changes, a null spinner is
        /// replaced by the cached "transparent" image, which may itself be null if that resource is
        /// missing.
        /// </summary>
        public static IReadonlySetting<Texture> GetLoadingSpinner()
        {
            return Singletons.LocalGifPlayer().LoadingSpinner.Translating(spinner =>
                spinner != null ? spinner : Images.Instance.StringToTexture("transparent"));
        }

        /// <summary>
        /// Texture lookup under the "Ui/Images/" Resources folder, shared through Instance.
        /// </summary>
        public class Images
        {
            private readonly Dictionary<string, Texture2D> cachedImages = new();
            
            private static Images instance;
            public static Images Instance => instance ??= new();
            
            public Texture StringToTexture(string imageName)
            {
                // Null or empty names return null without logging or touching the cache.
                if (string.IsNullOrEmpty(imageName))
                {
                    return null;
                }
                
                if (!cachedImages.ContainsKey(imageName))
                {
                    // Path.Combine joins the folder and name, so "logo" loads "Ui/Images/logo".
                    var loadedImage = Resources.Load(Path.Combine("Ui/Images/", imageName));
                    // Only names that loaded are cached, so a missing image logs again and retries
                    // Resources on every call.
                    if (loadedImage == null)
                    {
                        Debug.LogError($"Referenced image: {imageName} does not exist.");
                        return null;
                    }

                    // The as-cast stores null when the resource exists but is not a Texture2D, and
                    // later calls return that cached null without logging.
                    cachedImages[imageName] = loadedImage as Texture2D;
                }

                return cachedImages[imageName];
            }
        }
        
        /// <summary>
        /// Audio counterpart of Images, reading from "Ui/Sounds/" with the same caching rules.
        /// </summary>
        public class Sounds
        {
            private readonly Dictionary<string, AudioClip> cachedSounds = new();

            private static Sounds instance;
            public static Sounds Instance => instance ??= new();

            public AudioClip StringToAudioClip(string soundName)
            {
                if (string.IsNullOrEmpty(soundName))
                {
                    return null;
                }

                if (!cachedSounds.ContainsKey(soundName))
                {
                    var loadedSound = Resources.Load(Path.Combine("Ui/Sounds/", soundName));

                    // A missing clip is not cached, so each later call for it logs and reloads
                    // again.
                    if (loadedSound == null)
                    {
                        Debug.LogError($"Referenced audio clip: {soundName} does not exist.");
                        return null;
                    }
                    
                    // A resource of another type is cached as null by the as-cast.
                    cachedSounds[soundName] = loadedSound as AudioClip;
                }

                return cachedSounds[soundName];
            }
        }

        public static class LegacyColors
        {
            /// <summary>
            /// The case-insensitive comparer lets mixed-case keys such as "avatarPrimaryColor"
            /// match the lowered id that GetColor looks up.
            /// </summary>
            private static readonly Dictionary<string, string> colors = new(StringComparer.OrdinalIgnoreCase)
            {
                { "trans", "#00000000" },
                { "white", "#FFFFFFFF" },
                { "white_trans", "#FFFFFF80" },
                { "black", "#000000FF" },
                { "black_trans", "#00000080" },
                { "black_lesstrans", "#000000E0" },
                { "grey", "#555555FF" },
                { "grey_trans", "#55555580" },
                { "dark_black_trans", "#000000C0" },
                { "green", "#00FF00FF" },
                { "red", "#E53030" },
                { "red_trans", "#FF000080" },
                { "dark_red_trans", "#AA0000E0" },
                { "blue", "#0000FFFF" },
                { "purple", "#702963" },
                { "orange", "#FE8128FF" },
                { "light_orange", "#F28C28" },
                { "yellow", "#FFCB38FF" },
                { "light_blue", "#80B9E0FF" },
                { "dark_blue", "#3E86C6FF" },
                { "dark_blue_trans", "#3E86C680" },
                { "velletra_brand_color", "#8ABB2A" },
                { "mid_grey", "#D4D4D4FF" },
                { "dark_grey", "#BEBFC0FF" },
                { "darker_grey", "#50535AFF" },
                { "darker_grey_trans", "#50535A80" },
                { "darkest_grey", "#333436FF" },
                { "avatarPrimaryColor", "#8ABB2A" },
                { "avatarSecondaryColor", "#FFFFFF" }
            };

            /// <summary>
            /// A null colorId fails at ToLowerInvariant before the lookup; an unknown id throws
            /// ArgumentException instead of returning a default color.
            /// </summary>
            public static Color GetColor(string colorId)
            {
                if (colors.TryGetValue(colorId.ToLowerInvariant(), out var colorValue))
                {
                    return Base.Math.Color4.ParseWebColor(colorValue).ToColor();
                }

                throw new ArgumentException($"Color ID '{colorId}' not found in dictionary.");
            }
        }
    }
}
