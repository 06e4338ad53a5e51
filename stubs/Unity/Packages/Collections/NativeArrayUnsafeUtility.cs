// Stand-in for Unity.Collections.LowLevel.Unsafe.NativeArrayUnsafeUtility (com.unity.collections).
namespace Unity.Collections.LowLevel.Unsafe
{
    /// <summary>Raw pointer access to NativeArray buffers.</summary>
    public static unsafe class NativeArrayUnsafeUtility
    {
        public static void* GetUnsafeBufferPointerWithoutChecks<T>(this NativeArray<T> nativeArray) where T : struct
        {
            return nativeArray.buffer;
        }
    }
}
