using Velletra.Base.Math;
using Xunit;

namespace Velletra.Tests.LiveRoom
{
    public class Line3dHelperTests
    {
        [Fact]
        public void StrokeFromFloorToWallBendsAtTheEdge()
        {
            var c = Line3dHelper.CalculateCoPlanarConnectorPointIfNeeded(new Float3(0, 0, 0.5f), new Float3(0, 0.5f, 1), Float3.YAxis, -Float3.ZAxis);
            Assert.True(Float3.Distance(c.A, new Float3(0, 0, 1)) < 1e-5f);
            Assert.True(Float3.Distance(c.B, new Float3(0, 1, -1).Normalize()) < 1e-5f);

            // On one surface there is no edge to go round.
            Assert.Null(Line3dHelper.CalculateCoPlanarConnectorPointIfNeeded(Float3.Origin, Float3.XAxis, Float3.YAxis, Float3.YAxis));
        }
    }
}
