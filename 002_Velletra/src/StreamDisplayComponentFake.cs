/*
 * Shows a profile picture as the main texture of this object's mesh material. The picture is
 * loaded from a bound URL through the web image store, and a placeholder is used when the URL is
 * blank or the loaded image is null.
 */
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.UI.Content;
using static Velletra.UI.Content.AssetsAccessor;
using UnityEngine;

public class StreamDisplayComponentFake : MonoBehaviour
{
    IReadonlySetting<Texture> pic;
    IProcessTaskHandle<TextureLoader.TextureLoadedEntry> picHandle;

    public void Setup(IReadonlySetting<string> picUrl)
    {
        // A copy of the shared material is kept only when its shader has that exact name.
        var shadeless = GetComponent<MeshRenderer>().sharedMaterial.shader.name == "Velletra/Internal/Chroma" ? GetComponent<MeshRenderer>().sharedMaterial : null;
        GetComponent<MeshRenderer>().material = shadeless == null ? new Material(InternalShaderAccess.UnlitShader) : new Material(shadeless); //Setup shader effect types. If no default, default to unlit.
        picUrl.Bind(url => UpdateProfilePic(url));
    }

    private async System.Threading.Tasks.Task UpdateProfilePic(string url)
    {
        if(string.IsNullOrWhiteSpace(url))
        {
            picHandle?.Release();
            picHandle = null;

            PicUrlOnChangedEvent(null);
            return;
        }

        var newHandle = ServerContentSystem.Instance.WebImageStore.Request(url, "Profile Pic");
        try
        {
            var res = await newHandle.Task;

            // The new texture is shown before the old handle is released. If the request throws,
            // only the new handle is released and the previous picture stays.
            PicUrlOnChangedEvent(res?.texture);

            picHandle?.Release();
            picHandle = newHandle;
        }
        catch (System.Exception)
        {
            newHandle.Release();
        }
    }

    private void PicUrlOnChangedEvent(Texture tex)
    {
        if(tex == null)
            tex = Images.Instance.StringToTexture("profile_unset_image");

        GetComponent<MeshRenderer>().material.mainTexture = tex;
    }

    private void OnDestroy()
    {
        picHandle?.Release();
        picHandle = null;
    }

}
