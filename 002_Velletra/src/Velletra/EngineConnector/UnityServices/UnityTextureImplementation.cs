using System;
using UnityEngine;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.UnityServices
{
    /// <summary>
    /// The engine texture a content node supplies; swapping it (a reloaded model) updates everyone
    /// bound to <see cref="Live"/>.
    /// </summary>
    public class UnityTextureImplementation
    {
        readonly Setting<Texture> live;

        public UnityTextureImplementation(Texture value)
        {
            live = new Setting<Texture>(value);
        }

        public IReadonlySetting<Texture> Live => live;

        public Texture Current => live.Value;

        public void SwapTexture(Texture value)
        {
            live.Value = value;
        }
    }
}
