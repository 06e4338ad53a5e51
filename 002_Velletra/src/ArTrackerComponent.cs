using System;
using UnityEngine;

/// <summary>
/// An AR tracker in the room: the image the device looks for, the content it came from and when
/// it was created (the newest of duplicate trackers is kept).
/// </summary>
public class ArTrackerComponent : MonoBehaviour
{
    public string ContentId;
    public Texture Texture;

    public DateTime CreationTime { get; private set; }

    private void Awake()
    {
        CreationTime = DateTime.UtcNow;
    }
}
