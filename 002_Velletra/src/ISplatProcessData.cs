using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;

/// <summary>
/// What a splat shows while it is prepared: its object type, progress and name.
/// </summary>
public interface ISplatProcessData
{
    IReadonlySetting<UploadObjectInfoCategory> ObjectType { get; }
    void SetObjectType(UploadObjectInfoCategory t);

    IReadonlySetting<ProgressObject> Progress { get; }
    void SetProgress(ProgressObject t);

    IReadonlySetting<string> Name { get; }
    void SetName(string t);
}
