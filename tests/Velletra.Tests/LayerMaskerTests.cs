using Xunit;

namespace Velletra.Tests
{
    public class LayerMaskerTests
    {
        [Fact]
        public void HitAndIgnoreMasksCoverTheNamedLayers()
        {
            Assert.Equal(40, LayerMasker.HitMask(3, 5));
            Assert.Equal(~40, LayerMasker.IgnorMask(3, 5));
        }
    }
}
