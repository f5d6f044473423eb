using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The import's data matching, which counts a stored and an imported geometry as equal within twice the class tolerance.
    /// </summary>
    public class DataMatchingTests
    {
        [Fact]
        public void LinesWhoseVerticesDifferWithinTheTolerance_AreEqual_AndLinesBeyondItAreNot()
        {
            var stored = new LineString(new[] { new LinePoint(0, 0), new LinePoint(10, 0) });
            var near = new LineString(new[] { new LinePoint(0, 0.001), new LinePoint(10, 0.001) });
            var far = new LineString(new[] { new LinePoint(0, 0.1), new LinePoint(10, 0.1) });

            Assert.True(GeometryComparer.Equals(stored, near, 0.01));
            Assert.False(GeometryComparer.Equals(stored, far, 0.01));
        }
    }
}
