/*
 * Shared process state for a splattable, each value held as a setting with a public read-only view
 * and a setter. The name starts empty, which splattables test to decide whether to fall back to a
 * server filename; the type starts as Textboard.
 */
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;
using Velletra.Base.Settings;

public class SplatProcessData : ISplatProcessData
{
    ISetting<UploadObjectInfoCategory> objectType = new Setting<UploadObjectInfoCategory>(UploadObjectInfoCategory.Textboard);
    public IReadonlySetting<UploadObjectInfoCategory> ObjectType { get { return objectType; } }
    public void SetObjectType(UploadObjectInfoCategory t) { objectType.Value = t; }

    ISetting<ProgressObject> progress = new Setting<ProgressObject>(new ProgressObject());
    public IReadonlySetting<ProgressObject> Progress { get { return progress; } }
    public void SetProgress(ProgressObject t) { progress.Value = t; }

    ISetting<string> name = new Setting<string>("");
    public IReadonlySetting<string> Name { get { return name; } }
    public void SetName(string t) { name.Value = t; }
}
