/*
 * Checks that a mask struct turned into text by GetString and read back by GetStruct keeps its set
 * flags, Inside and Touch, and leaves the others false.
 */
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class SpatialMaskTests
    {
        [Fact]
        public void MaskTextRoundTripsThroughFlags()
        {
            var mask = new Spatial_Mask.Struct { Inside = true, Touch = true };

            string text = Spatial_Mask.GetString(mask);
            Spatial_Mask.Struct back = Spatial_Mask.GetStruct(text);

            Assert.True(back.Inside);
            Assert.True(back.Touch);
            Assert.False(back.AnyInteract);
            Assert.False(back.Covers);
        }
    }
}
