using System.Collections.Generic;
using UnityEngine;

public class Memory_Increaser_Dummy : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(transform.root.gameObject);
    }

    // Store references to allocated memory so they're not garbage collected
    private static List<byte[]> memoryBlocks = new List<byte[]>();

    /// <summary>
    /// Each call adds 104,857,600 bytes. The static list keeps every block referenced, so none are
    /// collected while the app runs.
    /// </summary>
    public static void AllocateMemory()
    {
        byte[] block = new byte[100 * 1024 * 1024]; // 100MB

        // Touch the memory to ensure it's actually allocated and stays in memory
        for (int i = 0; i < block.Length; i += 4096)
        {
            block[i] = 0;
        }

        memoryBlocks.Add(block);
        Debug.Log($"Allocated 100MB. Total allocations: {memoryBlocks.Count}");
    }
}
