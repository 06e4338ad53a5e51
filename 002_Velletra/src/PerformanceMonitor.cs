/*
 * Each frame writes Unity profiler memory figures into three text labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

public class PerformanceMonitor : MonoBehaviour
{
    public GameObject cpu, ram, vram;

    public long lodUsage = 0;

    void Start()
    {

    }

    void Update()
    {
        // Bytes are divided by 1,000,000 and truncated, so 2,345,678,901 shows as 2345MB. The
        // first figure shown is allocated memory and the bracketed one is reserved memory.
        var totalReserved = Profiler.GetTotalAllocatedMemoryLong() / (1000 * 1000);
        var totalAllocated = Profiler.GetTotalReservedMemoryLong() / (1000 * 1000);

        var gpuRam = Profiler.GetAllocatedMemoryForGraphicsDriver() / (1000 * 1000);

        cpu.GetComponent<TextMeshProUGUI>().text = "%";
        ram.GetComponent<TextMeshProUGUI>().text = $"{totalReserved}MB ({totalAllocated} max)";
        vram.GetComponent<TextMeshProUGUI>().text = $"{gpuRam}MB";
    }
}
