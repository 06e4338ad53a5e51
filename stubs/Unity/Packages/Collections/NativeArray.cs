// Stand-in for Unity.Collections.NativeArray<T> (com.unity.collections): a fixed-size buffer outside the managed heap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Unity.Collections
{
    /// <summary>How a NativeArray's memory is allocated; None marks a view of memory owned by someone else.</summary>
    public enum Allocator
    {
        Invalid = 0,
        None = 1,
        Temp = 2,
        TempJob = 3,
        Persistent = 4,
    }

    /// <summary>Whether a new NativeArray is zeroed.</summary>
    public enum NativeArrayOptions
    {
        UninitializedMemory = 0,
        ClearMemory = 1,
    }

    /// <summary>A buffer of <typeparamref name="T"/> in unmanaged memory; owned arrays must be disposed, views need not.</summary>
    public unsafe struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        internal void* buffer;
        internal int length;
        internal Allocator allocator;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
            }
            if (allocator <= Allocator.None)
            {
                throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            }
            // Unity also rejects a total size above int.MaxValue bytes with an
            // ArgumentOutOfRangeException; this stub has no such check and allocates whatever
            // length times the element size gives.
            nuint bytes = (nuint)((long)length * Unsafe.SizeOf<T>());
            buffer = options == NativeArrayOptions.ClearMemory ? NativeMemory.AllocZeroed(bytes == 0 ? 1 : bytes) : NativeMemory.Alloc(bytes == 0 ? 1 : bytes);
            this.length = length;
            this.allocator = allocator;
        }

        internal NativeArray(void* buffer, int length, Allocator allocator)
        {
            this.buffer = buffer;
            this.length = length;
            this.allocator = allocator;
        }

        public int Length
        {
            get { return length; }
        }

        public T this[int index]
        {
            get
            {
                CheckIndex(index);
                return Unsafe.Read<T>((byte*)buffer + (long)index * Unsafe.SizeOf<T>());
            }
            set
            {
                CheckIndex(index);
                Unsafe.Write((byte*)buffer + (long)index * Unsafe.SizeOf<T>(), value);
            }
        }

        /// <summary>
        /// This stub makes both checks on every read and write, while Unity makes them only when
        /// collection safety checks are enabled, as in the editor.
        /// </summary>
        private void CheckIndex(int index)
        {
            if (buffer == null)
            {
                throw new ObjectDisposedException("The NativeArray has been deallocated");
            }
            if ((uint)index >= (uint)length)
            {
                throw new IndexOutOfRangeException("Index " + index + " is out of range of '" + length + "' Length.");
            }
        }

        /// <summary>Frees an owned array; a view (Allocator.None) is only forgotten.</summary>
        public void Dispose()
        {
            if (buffer != null && allocator > Allocator.None)
            {
                NativeMemory.Free(buffer);
            }
            buffer = null;
            length = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < length; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
