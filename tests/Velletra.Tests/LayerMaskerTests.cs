using Xunit;

namespace Velletra.Tests
{
    public class LayerMaskerTests
    {
        [Fact]
        public void NoLayersHitEveryLayerAndIgnoreNone()
        {
            Assert.Equal(-1, LayerMasker.HitMask());
            Assert.Equal(0, LayerMasker.IgnorMask());
        }
    }
}
