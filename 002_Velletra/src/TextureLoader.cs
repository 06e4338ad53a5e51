/*
 * Turns an image data stream into a TextureLoadedEntry that owns the resulting texture. Streams of
 * unknown length are first buffered into memory. GIFs are read fully on a worker thread, then
 * decoded on the main thread into an AnimatedGifPlayer on a new GameObject under the boards
 * centre, whose looping playback keeps updating the texture. Other formats go to TextureConvert
 * with a filter mode taken from the filtering option. Disposing the entry releases what it owns.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm.Content;
using Velletra.Comm.LiveJournal;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Content.AnimatedGifPlayer;
using Velletra.Holo.HoloComponents;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

public static class TextureLoader
{
    public class TextureLoadedEntry : IDisposable
    {
        public Texture2D texture;
        public bool doNotDestroy = false; //set this to true if loading store holds on to it always/ui holds on disposal, etc..
        public GameObject updaterContainer;
        public IDisposable updaterProcess;

        /// <summary>
        /// The texture is destroyed unless doNotDestroy is set. The updater (the GIF player) and
        /// its container GameObject are cleaned up in either case.
        /// </summary>
        public void Dispose()
        {
            if (!doNotDestroy && !texture.NullOrDestroyed())
                Object.Destroy(texture);
            
            updaterProcess?.Dispose();
            updaterProcess?.Dispose();
            if(!updaterContainer.NullOrDestroyed())
                Object.Destroy(updaterContainer);
        }
    }
    
    public static async Task<TextureLoadedEntry> ConvertImageStreamToTexture(
        Stream dataStream, //Pass only a stream type that is not readable/retentive, and may be actively decrypted (decrypted block stream is good), should be DecryptedBlockTypeProxyStream
        long dataLength, //Falls back to fully downloading if unknown
        string extension,
        string imageName,
        bool checkRotationMetadata,
        TextureAssetHoloStreamComponent.ImageFilteringEnum filter = TextureAssetHoloStreamComponent.ImageFilteringEnum.Default,
        bool isLinear = false,
        bool canCompress = true,
        IProcessFeedback pf = null)
    {
        // A zero or negative length means the length is unknown, so the stream is buffered and its
        // buffered length used instead.
        if (dataLength <= 0)
        {
            var ms = await dataStream.GetStreamAsMemoryStreamAsync(pf);
            dataStream = ms;
            
            dataLength = dataStream.Length;
        }

        if (extension == ".gif")
        {
            MemoryStream memoryBuf = null;
            await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
            {
                memoryBuf = await dataStream.GetStreamAsMemoryStreamAsyncOfLength(dataLength, pf);
            });
            
            return await Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                var decoder = new GifDecoder(true);

                decoder.Read(memoryBuf);
                // Reading moved the buffer position, and the player reads the same buffer again
                // from the start.
                memoryBuf.Seek(0, SeekOrigin.Begin);

                // A zero-sized frame means the decoder could not read the GIF.
                if (decoder.GetFrameWidth() <= 0 || decoder.GetFrameHeight() <= 0)
                {
                    throw new ApplicationException("Failed to load GIF '" + imageName + "'.");
                }

                var newGO = new GameObject(imageName);
                newGO.transform.SetParent(Singletons.BoardsCenter());
                var player = newGO.AddComponent<AnimatedGifPlayer>();
                player.GifTexture = new Texture2D(decoder.GetFrameWidth(), decoder.GetFrameHeight(), TextureFormat.RGBA32, false);
                player.AutoPlay = true;
                player.Loop = true;
                player.UseThreadedDecoder = true;
                player.FileStream = memoryBuf;
                player.Init();

                return new TextureLoadedEntry{texture = player.GifTexture, updaterProcess = player, updaterContainer = newGO};
            });
        }
        
        // Default and any other value give Trilinear; Bilinear maps to Bilinear and Nearest to
        // Point.
        FilterMode mode = FilterMode.Trilinear;
        if (filter == TextureAssetHoloStreamComponent.ImageFilteringEnum.Bilinear)
            mode = FilterMode.Bilinear;
        if (filter == TextureAssetHoloStreamComponent.ImageFilteringEnum.Nearest)
            mode = FilterMode.Point;

        var tex = await TextureConvert.ConvertTextureFromData(extension, imageName, dataStream, dataLength, mode, Singletons.Scheduler(), isLinear, canCompress, checkRotationMetadata, pf);
        
        // Non-GIF entries have no updater or container, so disposal only destroys the texture.
        return new TextureLoadedEntry{texture = (Texture2D)tex};
    }
}
