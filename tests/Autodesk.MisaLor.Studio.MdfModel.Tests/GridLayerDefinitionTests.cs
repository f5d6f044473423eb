/*
 * Tests the managed grid layer wrappers against their native objects. Elevation builds a layer
 * with one scale range and a color style that has a hill shade and one rule colored by bands. The
 * tests rebuild wrappers from the native pointer that GetInternalObject returns, clone layers and
 * styles, and watch the change event. The class is unsafe because the native constructors take raw
 * pointers.
 */
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;
using Native = global::MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public unsafe class GridLayerDefinitionTests
    {
        private static MdfGridLayerDefinition Elevation()
        {
            MdfGridLayerDefinition layer = new MdfGridLayerDefinition("Library://Town/Dem.FeatureSource");
            MdfGridScaleRange range = new MdfGridScaleRange();
            range.MaxScale = 10000;
            MdfGridColorStyle style = new MdfGridColorStyle();
            style.HillShade = new MdfHillShade();
            MdfGridColorRule rule = new MdfGridColorRule();
            rule.GridColor = new MdfGridColorBands();
            style.Rules.Add(rule);
            range.ColorStyle = style;
            layer.ScaleRanges.Add(range);
            return layer;
        }

        [Fact]
        public void AGridStyleIsReadBackFromTheNativeLayerWithEachColorByItsKind()
        {
            MdfGridLayerDefinition layer = Elevation();

            // Wrapping the built layer's native object shows what the native side holds, rather
            // than the managed fields.
            MdfGridLayerDefinition read = new MdfGridLayerDefinition((Native.GridLayerDefinition*)layer.GetInternalObject());
            MdfGridScaleRange range = (MdfGridScaleRange)read.ScaleRanges[0];
            Assert.Equal("Library://Town/Dem.FeatureSource", read.ResourceID);
            // MinScale was never set and reads back as 0.
            Assert.Equal(new[] { 0, 10000.0 }, new[] { range.MinScale, range.MaxScale });
            Assert.NotNull(range.ColorStyle.HillShade);
            // No surface style was set, so none comes back.
            Assert.Null(range.SurfaceStyle);
            // The rule's color comes back as its concrete bands type.
            Assert.IsType<MdfGridColorBands>(((MdfGridColorRule)range.ColorStyle.Rules[0]).GridColor);
        }

        [Fact]
        public void ACloneHoldsTheScaleRangesAndRules()
        {
            MdfGridLayerDefinition clone = (MdfGridLayerDefinition)Elevation().Clone();

            MdfGridScaleRange range = (MdfGridScaleRange)clone.ScaleRanges[0];
            Assert.Equal("Library://Town/Dem.FeatureSource", clone.ResourceID);
            Assert.Equal(10000, range.MaxScale);
            Assert.Single(range.ColorStyle.Rules);
            Assert.IsType<MdfGridColorBands>(((MdfGridColorRule)range.ColorStyle.Rules[0]).GridColor);
        }

        [Fact]
        public void ACloneOwnsItsColorStyleHillShadeAndColor()
        {
            MdfGridScaleRange range = (MdfGridScaleRange)Elevation().ScaleRanges[0];
            MdfGridColorStyle style = range.ColorStyle;
            MdfGridColorStyle copy = (MdfGridColorStyle)style.Clone();

            // Cloning makes new hill shade and rule color objects rather than sharing references.
            Assert.NotSame(style.HillShade, copy.HillShade);
            Assert.NotSame(((MdfGridColorRule)style.Rules[0]).GridColor, ((MdfGridColorRule)copy.Rules[0]).GridColor);
            // Cloning a scale range also copies its color style.
            Assert.NotSame(style, ((MdfGridScaleRange)range.Clone()).ColorStyle);
            // The copy's own native object holds the hill shade and rule, so they can be read back
            // after the clone.
            MdfGridColorStyle read = new MdfGridColorStyle((Native.GridColorStyle*)copy.GetInternalObject());
            Assert.NotNull(read.HillShade);
            Assert.IsType<MdfGridColorBands>(((MdfGridColorRule)read.Rules[0]).GridColor);
        }

        [Fact]
        public void ANewScaleRangeReachesToTheLargestMapScaleAndReportsAChange()
        {
            MdfGridScaleRange range = new MdfGridScaleRange();
            PropertyData change = null;
            range.ModelChanged += (s, e) => change = (PropertyData)e.EventData;

            range.MaxScale = 5000;

            // A new range's MaxScale starts at 1e12, and setting it raises ModelChanged with the
            // property name, the old value and the range as owner.
            Assert.Equal(new object[] { "MaxScale", 1e12, range }, new[] { change.PropertyName, change.OldValue, change.Owner });
        }
    }
}
