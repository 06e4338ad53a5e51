/*
 * Checks how the importer is chosen and found. A file's extension picks the primary or secondary
 * importer. A product's importer DLL comes from its downloaded release folder when that file
 * exists, otherwise from the one shipped under the streaming assets folder, otherwise there is
 * none. For the test's lifetime, the static install root points into a temp folder of its own.
 */
using System;
using System.IO;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Holo.ImportProxy;
using Xunit;

namespace Velletra.Tests.Holo
{
    /// <summary>Which importer the app runs for a file.</summary>
    public class ImporterHelperTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "importers-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// InstallRoot is static and shared across the process, so its value from before the test
        /// is kept here and put back in Dispose.
        /// </summary>
        readonly string oldRoot = ImporterHelper.InstallRoot;

        public ImporterHelperTests()
        {
            ImporterHelper.InstallRoot = Path.Combine(dir, "installed");
        }

        public void Dispose()
        {
            ImporterHelper.InstallRoot = oldRoot;
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        static string Touch(string path)
        {
            // Missing parent folders are created first. The file is left empty because only its
            // existence matters to the path lookup.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
            return path;
        }

        [Fact]
        public void DownloadedReleaseWinsOverTheShippedImporter()
        {
            Assert.Equal(ImporterHelper.ImporterSelectionEnum.Secondary, ImporterHelper.ChooseImporterForFile("part.STEP"));
            Assert.Equal(ImporterHelper.ImporterSelectionEnum.Primary, ImporterHelper.ChooseImporterForFile("chair.glb"));

            var product = new Product { ProductId = "importer", CurrentRelease = new Product.Release { Version = "2.1" } };
            var streaming = Path.Combine(dir, "StreamingAssets");
            var shipped = Touch(Path.Combine(streaming, "Importer", "Importer.dll"));
            Assert.Equal(shipped, ImporterHelper.GetAvailableImporterPath(product, streaming));

            var downloaded = Touch(Path.Combine(ImporterHelper.InstallRoot, "importer", "2.1", "Importer.dll"));
            Assert.Equal(downloaded, ImporterHelper.GetAvailableImporterPath(product, streaming));

            var secondary = new Product { ProductId = "importer-secondary", CurrentRelease = new Product.Release { Version = "1.0" } };
            Assert.Null(ImporterHelper.GetAvailableImporterPath(secondary, streaming));
        }
    }
}
