/*
 * Sets the drawing option of a DisplayModelControl and reads it back, expecting the getter to
 * report the option whose button is checked.
 */
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Map;
using Xunit;

public class DisplayModelControlTests
{
    [Fact]
    public void TheDrawingOptionIsTheCheckedButtonAndAnUndefinedValueSelectsClose()
    {
        using (var control = new DisplayModelControl())
        {
            control.DrawingOptions = DrawingOptionsTypes.Keep;
            Assert.Equal(DrawingOptionsTypes.Keep, control.DrawingOptions);
            control.DrawingOptions = DrawingOptionsTypes.Reuse;
            Assert.Equal(DrawingOptionsTypes.Reuse, control.DrawingOptions);
            // Zero is not one of the named options, and the control falls back to Close.
            control.DrawingOptions = (DrawingOptionsTypes)0;
            Assert.Equal(DrawingOptionsTypes.Close, control.DrawingOptions);
        }
    }
}
