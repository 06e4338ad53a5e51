// Stand-in for UnityEngine.Profiling.Profiler (Unity engine): memory figures of this process.
using System;
using System.Diagnostics;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>Managed memory in use.</summary>
        public static long GetTotalAllocatedMemoryLong() { return GC.GetTotalMemory(false); }

        /// <summary>Memory the runtime holds from the system (committed managed heap, at least what is in use).</summary>
        public static long GetTotalReservedMemoryLong()
        {
            return Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GC.GetTotalMemory(false));
        }

        /// <summary>Graphics driver memory: nothing is rendered, so no driver memory is held.</summary>
        public static long GetAllocatedMemoryForGraphicsDriver() { return 0; }
    }
}
