using System;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// An AR tracker in the room: the image the device looks for, the content it came from and when
/// it was created (the newest of duplicate trackers is kept). It receives the tracker's image and
/// shows it where the tracker lies.
/// </summary>
public class ArTrackerComponent : MonoBehaviour, ITextureContentReciever
{
    public string ContentId;
    public Texture Texture;
    /// <summary>The flat quad that shows the image in the room.</summary>
    public MeshRenderer ImageDisplay;

    public event Action<Texture2D> OnTextureContentReceived;

    public DateTime CreationTime { get; private set; }

    private void Awake()
    {
        CreationTime = DateTime.UtcNow;
    }

    public Task UpdateContent(Texture2D image, string extension)
    {
        Texture = image;
        if (ImageDisplay != null && image != null)
            ImageDisplay.material.SetTexture("_MainTex", image);
        OnTextureContentReceived?.Invoke(image);
        return Task.CompletedTask;
    }
}
