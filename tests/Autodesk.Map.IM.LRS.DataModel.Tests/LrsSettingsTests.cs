using Autodesk.Map.IM.LRS.DataModel;
using Xunit;

namespace Autodesk.Map.IM.LRS.DataModel.Tests
{
    /// <summary>
    /// The document's LRS settings: what a new document starts with, and how measures are rounded
    /// (the business logic's RoundValues rounds every axis asset, axis segment and route segment
    /// with it).
    /// </summary>
    public class LrsSettingsTests
    {
        [Fact]
        public void ANewDocumentKeepsFollowingMeasuresAndDetachesWhatItDeletes()
        {
            var settings = new LrsSettings();

            Assert.Equal(AfterMeasureChangedBehavior.KeepFollowingMeasures, settings.AfterMeasureChangedBehavior);
            Assert.Equal(AfterDeleteAxisBehavior.DeleteChildSegments, settings.AfterDeleteAxisBehavior);
            Assert.Equal(AfterDeleteSegmentBehavior.DetachChildAssets, settings.AfterDeleteSegmentBehavior);
            Assert.Equal(AssetPartInSegmentRangeBehavior.DetachLineAsset, settings.AssetPartInSegmentRangeBehavior);
            Assert.Null(settings.MeasureRoundTolerance);
        }

        [Fact]
        public void WithoutAMeasureToleranceMeasuresAreRoundedToTheCallersTolerance()
        {
            var settings = new LrsSettings();

            Assert.Equal(12.35, settings.FunctionToRound(0.01)(12.3456), 9);
            // another feature class's tolerance is honoured, not the first one seen
            Assert.Equal(12.3, settings.FunctionToRound(0.1)(12.3456), 9);
            Assert.Equal(12.35, settings.FunctionToRound(0.01)(12.3456), 9);
        }

        [Fact]
        public void AConfiguredMeasureToleranceWinsOverTheCallersTolerance()
        {
            var settings = new LrsSettings { MeasureRoundTolerance = 0.5 };

            Assert.Equal(12.5, settings.FunctionToRound(0.01)(12.3456), 9);
            Assert.Equal(12.0, settings.FunctionToRound(0.001)(12.2), 9);
        }

        [Fact]
        public void AChangedMeasureToleranceIsUsedOnTheNextRounding()
        {
            var settings = new LrsSettings { MeasureRoundTolerance = 0.5 };
            Assert.Equal(12.5, settings.FunctionToRound(0.01)(12.3456), 9);

            settings.MeasureRoundTolerance = 0.1;

            Assert.Equal(12.3, settings.FunctionToRound(0.01)(12.3456), 9);
        }
    }
}
