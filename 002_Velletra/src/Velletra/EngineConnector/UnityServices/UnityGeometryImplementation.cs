using System;
using UnityEngine;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.UnityServices
{
    /// <summary>
    /// The engine mesh a content node supplies; swapping it (a reloaded model) updates everyone
    /// bound to <see cref="Live"/>.
    /// </summary>
    public class UnityGeometryImplementation
    {
        readonly Setting<Mesh> live;

        public UnityGeometryImplementation(Mesh value)
        {
            live = new Setting<Mesh>(value);
        }

        public IReadonlySetting<Mesh> Live => live;

        public Mesh Current => live.Value;

        public void SwapMesh(Mesh value)
        {
            live.Value = value;
        }
    }
}
