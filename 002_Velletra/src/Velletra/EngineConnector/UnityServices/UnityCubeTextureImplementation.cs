using System;
using UnityEngine;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.UnityServices
{
    /// <summary>
    /// The engine cube map a content node supplies; swapping it (a reloaded model) updates everyone
    /// bound to <see cref="Live"/>.
    /// </summary>
    public class UnityCubeTextureImplementation
    {
        readonly Setting<Cubemap> live;

        public UnityCubeTextureImplementation(Cubemap value)
        {
            live = new Setting<Cubemap>(value);
        }

        public IReadonlySetting<Cubemap> Live => live;

        public Cubemap Current => live.Value;

        public void SwapTexture(Cubemap value)
        {
            live.Value = value;
        }
    }
}
