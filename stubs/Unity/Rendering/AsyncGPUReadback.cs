// Stand-in for UnityEngine.Rendering.AsyncGPUReadback: reads a texture's pixels as RGBA32 bytes. The copy is
// made when the request is issued, so the request is done by the next check.
using System;
using Unity.Collections;

namespace UnityEngine.Rendering
{
    /// <summary>Starts readbacks of texture data.</summary>
    public static class AsyncGPUReadback
    {
        /// <summary>Reads <paramref name="src"/> into a buffer the request owns.</summary>
        public static AsyncGPUReadbackRequest Request(Texture src, int mipIndex = 0)
        {
            return AsyncGPUReadbackRequest.Start(src, mipIndex, null);
        }

        /// <summary>Reads <paramref name="src"/> into <paramref name="output"/>, which must hold width*height*4 bytes.</summary>
        public static unsafe AsyncGPUReadbackRequest RequestIntoNativeArray<T>(ref NativeArray<T> output, Texture src, int mipIndex = 0) where T : struct
        {
            int bytes = output.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
            return AsyncGPUReadbackRequest.Start(src, mipIndex, new NativeArray<byte>(output.buffer, bytes, Allocator.None));
        }
    }

    /// <summary>One readback: its state and, once done, its data.</summary>
    public struct AsyncGPUReadbackRequest
    {
        private Readback state;

        public bool done
        {
            get { return state != null && state.Done; }
        }

        /// <summary>True when the readback failed (or this request was never started).</summary>
        public bool hasError
        {
            get { return state == null || state.Error; }
        }

        public int width
        {
            get { return state == null ? 0 : state.Width; }
        }

        public int height
        {
            get { return state == null ? 0 : state.Height; }
        }

        /// <summary>Blocks until the readback has ended; the stand-in copies when the request is issued, so it has ended by then.</summary>
        public void WaitForCompletion()
        {
        }

        /// <summary>The read pixels, bottom row first, RGBA 8 bits each.</summary>
        public NativeArray<T> GetData<T>(int layer = 0) where T : struct
        {
            if (!done || hasError)
            {
                throw new InvalidOperationException("Cannot access the data as it is not available");
            }
            return state.View<T>();
        }

        internal static AsyncGPUReadbackRequest Start(Texture src, int mipIndex, NativeArray<byte>? into)
        {
            Readback readback = new Readback();
            AsyncGPUReadbackRequest request = new AsyncGPUReadbackRequest { state = readback };
            if (src == null || mipIndex != 0)
            {
                readback.Error = true;
                return request;
            }
            readback.Width = src.width;
            readback.Height = src.height;
            int size = src.width * src.height * 4;
            NativeArray<byte> target;
            if (into.HasValue)
            {
                target = into.Value;
                if (target.Length < size)
                {
                    readback.Error = true;
                    return request;
                }
            }
            else
            {
                readback.Owned = GC.AllocateArray<byte>(size, true);
                target = readback.OwnedView();
            }
            Color[] pixels = src.ReadPixelData();
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[i];
                target[i * 4] = ToByte(c.r);
                target[i * 4 + 1] = ToByte(c.g);
                target[i * 4 + 2] = ToByte(c.b);
                target[i * 4 + 3] = ToByte(c.a);
            }
            readback.Target = target;
            readback.Done = true;
            return request;
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        private sealed class Readback
        {
            public bool Done;
            public bool Error;
            public int Width;
            public int Height;
            public byte[] Owned;
            public NativeArray<byte> Target;

            public unsafe NativeArray<byte> OwnedView()
            {
                void* ptr = System.Runtime.CompilerServices.Unsafe.AsPointer(ref System.Runtime.InteropServices.MemoryMarshal.GetArrayDataReference(Owned));
                return new NativeArray<byte>(ptr, Owned.Length, Allocator.None);
            }

            public unsafe NativeArray<T> View<T>() where T : struct
            {
                return new NativeArray<T>(Target.buffer, Target.Length / System.Runtime.CompilerServices.Unsafe.SizeOf<T>(), Allocator.None);
            }
        }
    }
}
