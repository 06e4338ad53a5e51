// Stand-in for the system proxy program (the product's local device and OS host, not in the
// repo): the devices of the machine it runs on.
using System;
using System.Linq;
using Velletra.RtcCommon;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// The stand-in machine's devices: one microphone (it hears silence), one speaker, one camera
    /// and one window, whose pictures are generated, and the app's own image source. Video sources
    /// are named as the app lists them ("Camera: 'X'", "Window: 'X'", "Application").
    /// </summary>
    public static class HostDevices
    {
        public static readonly RtcInputSource Microphone = new RtcInputSource { Id = "mic-1", Name = "Stand-in Microphone" };
        public static readonly RtcOutputSink Speaker = new RtcOutputSink { Id = "speaker-1", Name = "Stand-in Speakers" };
        public static readonly RtcInputSource Camera = new RtcInputSource { Id = "camera-1", Name = "Camera: 'Stand-in Camera'" };
        public static readonly RtcInputSource Window = new RtcInputSource { Id = "window-1", Name = "Window: 'Stand-in Window'" };
        /// <summary>The images the app provides itself (its own camera views).</summary>
        public static readonly RtcInputSource Application = new RtcInputSource { Id = "Application", Name = "Application" };

        public static readonly RtcInputSource[] AudioInputs = { Microphone };
        public static readonly RtcOutputSink[] AudioOutputs = { Speaker };
        public static readonly RtcInputSource[] VideoInputs = { Camera, Window, Application };

        /// <summary>The window's id as the capturer names it.</summary>
        public const string WindowCaptureId = "Stand-in Window";

        /// <summary>The device of the list with the wanted id; null when there is none.</summary>
        public static T Find<T>(T[] devices, string id, Func<T, string> idOf) => devices.FirstOrDefault(d => idOf(d) == id);

        /// <summary>
        /// A camera picture (RGBA, 4 bytes a pixel): a colour gradient whose bands move with the
        /// frame number, so each frame differs from the one before.
        /// </summary>
        public static byte[] CameraFrame(int width, int height, int frame)
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    data[i] = (byte)(x * 255 / Math.Max(1, width - 1));
                    data[i + 1] = (byte)(y * 255 / Math.Max(1, height - 1));
                    data[i + 2] = (byte)((x + y + frame * 8) % 256);
                    data[i + 3] = 255;
                }
            }
            return data;
        }

        /// <summary>
        /// The window's picture (RGBA, 4 bytes a pixel): a dark title bar over a light page with
        /// one text-like line for every eighth row.
        /// </summary>
        public static byte[] WindowFrame(int width, int height)
        {
            var data = new byte[width * height * 4];
            int titleBar = Math.Max(1, height / 10);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    byte v = y < titleBar ? (byte)60 : y % 8 == 4 && x > width / 10 && x < width * 8 / 10 ? (byte)90 : (byte)235;
                    data[i] = v;
                    data[i + 1] = v;
                    data[i + 2] = y < titleBar ? (byte)140 : v;
                    data[i + 3] = 255;
                }
            }
            return data;
        }
    }
}
