/*
 * Loads a GIF from StreamingAssets at start-up as a texture and publishes it through the
 * LoadingSpinner setting; the loaded entry is disposed on quit.
 */
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using UnityEngine;

public class LocalGifPlayer : MonoBehaviour
{
    private TextureLoader.TextureLoadedEntry loadedTex;

    public ISetting<Texture> LoadingSpinner = new Setting<Texture>();

    void Start()
    {
        LoadLoadingSpinner();
    }

    private async Task LoadLoadingSpinner()
    {
        string fullPath = Path.Combine(Application.streamingAssetsPath, "LocalGifs/loading_gif.gif");
        
        using var fs = File.OpenRead(fullPath);
        
        loadedTex = await TextureLoader.ConvertImageStreamToTexture(fs, fs.Length, ".gif", "LoadingSpinner", false);
        
        // Assigning through the scheduler keeps the setting change, and so its listeners, on the
        // main thread.
        Singletons.Scheduler().ExecInMainThread(() =>
        {
            LoadingSpinner.Value = loadedTex.texture;
        });
    }

    private void OnApplicationQuit()
    {
        loadedTex?.Dispose();
        loadedTex = null;
    }
}
