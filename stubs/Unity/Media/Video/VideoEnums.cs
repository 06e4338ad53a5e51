// Stand-in for the UnityEngine.Video enums, with Unity's values.
namespace UnityEngine.Video
{
    /// <summary>Where a VideoPlayer's frames go.</summary>
    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4,
    }

    /// <summary>Whether a VideoPlayer plays a VideoClip asset or a URL.</summary>
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1,
    }

    /// <summary>Where a VideoPlayer's audio goes.</summary>
    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3,
    }
}
