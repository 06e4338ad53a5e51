using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Holo.ImportProxy
{
    /// <summary>
    /// Finds the importer program for a file: one downloaded for the server's current release
    /// (under <see cref="InstallRoot"/>/PRODUCT/VERSION), else the one shipped in the app's
    /// streaming assets (StreamingAssets/Importer), else none until
    /// <see cref="AcquireAndUnpackImporter"/> has fetched the release.
    /// </summary>
    public static class ImporterHelper
    {
        public enum ImporterSelectionEnum
        {
            Primary,
            Secondary
        }

        /// <summary>CAD exchange formats, which the secondary importer handles.</summary>
        static readonly string[] SecondaryExtensions = { ".step", ".stp", ".iges", ".igs", ".jt", ".ifc", ".x_t", ".sat", ".3dm" };

        /// <summary>The executable names of an importer, in the order they are looked for.</summary>
        static readonly string[] ExecutableNames = { "Importer.exe", "Importer.dll", "Importer" };

        /// <summary>Where downloaded importers are unpacked; set by the app at start.</summary>
        public static string InstallRoot { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velletra", "Importers");

        public static ImporterSelectionEnum ChooseImporterForFile(string path)
        {
            var ext = Path.GetExtension(path ?? "").ToLowerInvariant();
            return SecondaryExtensions.Contains(ext) ? ImporterSelectionEnum.Secondary : ImporterSelectionEnum.Primary;
        }

        /// <summary>The importer to run for the product, or null when it must be downloaded first.</summary>
        public static string GetAvailableImporterPath(Product product, string streamingAssetsPath)
        {
            var version = product?.CurrentRelease?.Version;
            if (product?.ProductId != null && version != null)
            {
                var downloaded = FindExecutable(Path.Combine(InstallRoot, product.ProductId, version));
                if (downloaded != null)
                    return downloaded;
            }
            var folder = product?.ProductId == "importer-secondary" ? "ImporterSecondary" : "Importer";
            return streamingAssetsPath == null ? null : FindExecutable(Path.Combine(streamingAssetsPath, folder));
        }

        /// <summary>
        /// Downloads the product's current release (a zip) and unpacks it under
        /// <see cref="InstallRoot"/>; returns the importer executable in it.
        /// </summary>
        public static async Task<string> AcquireAndUnpackImporter(INetworkRequestImplementation network, Product product, IProcessFeedback pf = null)
        {
            var release = product?.CurrentRelease;
            if (release?.Url == null || release.Version == null)
                throw new InvalidOperationException("The server offers no importer release" + (product == null ? "." : " for " + product.ProductId + "."));
            var target = Path.Combine(InstallRoot, product.ProductId, release.Version);
            var zipPath = target + ".zip";
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath));

            await Downloader.DoDownloadToProcess(network, release.Url, async (response, pf2) =>
            {
                if (response.Code < 200 || response.Code >= 300)
                    throw new InvalidOperationException("Importer download failed with HTTP " + response.Code + ".");
                using (var fs = File.Create(zipPath))
                    await response.Data.CopyToAsync(fs);
                return true;
            }, pf);

            if (Directory.Exists(target))
                Directory.Delete(target, true);
            ZipFile.ExtractToDirectory(zipPath, target);
            File.Delete(zipPath);

            var exe = FindExecutable(target);
            if (exe == null)
                throw new InvalidOperationException("The importer release " + release.Version + " holds no importer program.");
            if (!OperatingSystem.IsWindows() && !exe.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                File.SetUnixFileMode(exe, File.GetUnixFileMode(exe) | UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute);
            return exe;
        }

        static string FindExecutable(string folder)
        {
            if (!Directory.Exists(folder))
                return null;
            foreach (var name in ExecutableNames)
            {
                var p = Path.Combine(folder, name);
                if (name == "Importer.exe" && !OperatingSystem.IsWindows())
                    continue;
                if (File.Exists(p))
                    return p;
            }
            return null;
        }
    }
}
