/*
 * Checks that ZoomFactorControl rounds 2.46 to 2.5 and keeps 2.5 when -1 or NaN is assigned.
 */
using Autodesk.Map.IM.Map;
using Xunit;

public class ZoomFactorControlTests
{
    [Fact]
    public void MagnificationIsRoundedToOneDecimalAndValuesOutsideTheSpinnerAreIgnored()
    {
        using (var control = new ZoomFactorControl())
        {
            control.MagnificationFactor = 2.46;
            Assert.Equal(2.5, control.MagnificationFactor);
            control.MagnificationFactor = -1;
            control.MagnificationFactor = double.NaN;
            Assert.Equal(2.5, control.MagnificationFactor);
        }
    }
}
