using System.IO;
using System.Threading.Tasks;
using Velletra.Comm.Comm.RestApi;
using Xunit;

namespace Velletra.Tests.Comm
{
    public class ContentUploadTests
    {
        [Fact]
        public async Task UploadedFileIsFetchedBackAndNotUploadedTwice()
        {
            await using var server = await ServerFixture.Start();
            var ep = await server.Login();
            var file = Path.Combine(Path.GetTempPath(), $"h9-{System.Guid.NewGuid():N}.png");
            var bytes = new byte[] { 137, 80, 78, 71, 1, 2, 3, 4, 5 };
            File.WriteAllBytes(file, bytes);
            ServerContentCacheManager.CachePath = Path.Combine(Path.GetTempPath(), $"h9-cache-{System.Guid.NewGuid():N}");
            var cache = new ServerContentCacheManager(server.Net);
            cache.SetEndpoint(ep);

            var id = await cache.UploadPotentiallyNewObject(file, "u-alice", ObjectUsageEnumRest.Generic);
            var again = await cache.UploadPotentiallyNewObject(file, "u-alice", ObjectUsageEnumRest.Generic);
            var ob = await new RestContentCommunication(ep, server.Net).GetObjectAsync(id);
            var fetched = await cache.GetAndDecryptObject(ob, ob.assets[ObjectAssetIdentifier.SimpleCanonical.ToKey()], async (uoi, data, len, pf) =>
            {
                var ms = new MemoryStream();
                await data.CopyToAsync(ms);
                return ms.ToArray();
            });

            Assert.Equal(id, again);
            Assert.Equal(bytes, fetched);
            File.Delete(file);
        }
    }
}
