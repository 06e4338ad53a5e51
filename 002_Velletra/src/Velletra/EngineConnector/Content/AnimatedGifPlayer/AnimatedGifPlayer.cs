/*
 * Decodes a GIF from a stream, either inline or as a background task, and copies one frame at a
 * time into GifTexture. Update adds the elapsed milliseconds and, once the shown frame's delay has
 * passed, moves to the next frame, looping or stopping at the end. Playback waits while decoding
 * is unfinished.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Velletra.EngineConnector.Content.AnimatedGifPlayer
{
    /// <summary>
    /// Plays a GIF into <see cref="GifTexture"/>: each Update shows the frame due at the elapsed time.
    /// </summary>
    public class AnimatedGifPlayer : MonoBehaviour, IDisposable
    {
        public Texture2D GifTexture;
        public bool AutoPlay = true;
        public bool Loop = true;

        /// <summary>Decode on a worker thread instead of in <see cref="Init"/>.</summary>
        public bool UseThreadedDecoder;
        public Stream FileStream;

        public bool IsPlaying { get; private set; }

        GifDecoder decoder;
        Task decoding;
        /// <summary>
        /// -1 means no frame is shown yet.
        /// </summary>
        int frame = -1;
        /// <summary>
        /// Milliseconds spent on the current frame.
        /// </summary>
        float frameTime;

        /// <summary>Decodes <see cref="FileStream"/> and shows the first frame.</summary>
        public void Init()
        {
            decoder = new GifDecoder(true);
            var stream = FileStream;
            // The task reads the stream captured at this call, even if FileStream is replaced
            // later.
            if (UseThreadedDecoder)
                decoding = Task.Run(() => decoder.Read(stream));
            else
                decoder.Read(stream);
            IsPlaying = AutoPlay;
            frame = -1;
            frameTime = 0f;
            ShowNextFrameIfReady();
        }

        public void Play() => IsPlaying = true;

        public void Pause() => IsPlaying = false;

        private void Update()
        {
            if (!IsPlaying || decoder == null)
                return;
            // The first frame is retried on each Update until decoding has finished.
            if (frame < 0)
            {
                ShowNextFrameIfReady();
                return;
            }
            frameTime += Time.deltaTime * 1000f;
            var current = decoder.Frames[frame];
            if (frameTime >= current.DelayMs)
            {
                // The overshoot carries over: a 100 ms frame reached at 110 ms starts the next
                // frame at 10 ms. At most one frame advances per Update.
                frameTime -= current.DelayMs;
                ShowNextFrameIfReady();
            }
        }

        void ShowNextFrameIfReady()
        {
            if (decoding != null && !decoding.IsCompleted)
                return;
            int count = decoder.Frames.Count;
            if (count == 0 || GifTexture == null)
                return;
            int next = frame + 1;
            if (next >= count)
            {
                if (!Loop)
                {
                    IsPlaying = false;
                    return;
                }
                next = 0;
            }
            // With one frame and Loop on, next wraps back to 0, the frame already shown, so
            // nothing is uploaded again.
            if (next == frame)
                return;
            frame = next;
            var f = decoder.Frames[frame];
            // A frame whose pixel count differs from the texture's is skipped, and the texture
            // keeps the previous frame.
            if (GifTexture.width * GifTexture.height == f.Pixels.Length)
            {
                GifTexture.SetPixels32(f.Pixels);
                GifTexture.Apply(false);
            }
        }

        public void Dispose()
        {
            IsPlaying = false;
            decoder?.Frames.Clear();
            FileStream?.Dispose();
            FileStream = null;
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
