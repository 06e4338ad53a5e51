using System;
using UnityEngine;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.UnityServices
{
    /// <summary>
    /// The engine video player a content node supplies; swapping it (a reloaded model) updates everyone
    /// bound to <see cref="Live"/>.
    /// </summary>
    public class UnityVideoTextureImplementation
    {
        readonly Setting<UnityEngine.Video.VideoPlayer> live;

        public UnityVideoTextureImplementation(UnityEngine.Video.VideoPlayer value)
        {
            live = new Setting<UnityEngine.Video.VideoPlayer>(value);
        }

        public IReadonlySetting<UnityEngine.Video.VideoPlayer> Live => live;

        public UnityEngine.Video.VideoPlayer Current => live.Value;

        public void SwapVideo(UnityEngine.Video.VideoPlayer value)
        {
            live.Value = value;
        }
    }
}
