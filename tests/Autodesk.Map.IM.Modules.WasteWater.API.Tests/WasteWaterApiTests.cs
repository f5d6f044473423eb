/*
 * Checks two static helpers of the waste-water API with fixed inputs: the lookup from a label
 * feature class name to its label definition ID, and the query condition built from a list of
 * fitting function IDs.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.API.Tests
{
    /// <summary>
    /// The waste-water API's own rules: which label definition a label feature class takes, and
    /// the query condition that leaves fittings of given functions out of a search.
    /// </summary>
    public class WasteWaterApiTests
    {
        [Fact]
        public void ALabelFeatureClassTakesItsLabelDefinition()
        {
            Assert.Equal(200L, Constants.GetLabelDefIdForLabelFeatureClassName(Constants.SectionLabelFClassName));
            Assert.Equal(209L, Constants.GetLabelDefIdForLabelFeatureClassName("WW_MANHOLE_TBL"));
            Assert.Equal(203L, Constants.GetLabelDefIdForLabelFeatureClassName(Constants.FittingLabelFClassName));
        }

        [Theory]
        [InlineData("WW_MANHOLE")]
        [InlineData("ww_manhole_tbl")]
        [InlineData("WW_MANHOLE_TBL ")]
        [InlineData(null)]
        public void ANameThatIsNoLabelClassTakesNoLabelDefinition(string featureClassName)
        {
            // The lookup is exact: a missing suffix, lower case or a trailing space gives -1, and
            // so does null, which does not throw.
            Assert.Equal(-1L, Constants.GetLabelDefIdForLabelFeatureClassName(featureClassName));
        }

        [Fact]
        public void ExcludingFittingsByFunction_KeepsTheFittingsWithoutAFunction()
        {
            var condition = Fitting.GetConditionToExcludeFittingsByFunction(new List<long> { 3, 7 });

            // The IS NULL branch is needed because in SQL NOT IN yields unknown, not true, for a
            // NULL function.
            Assert.Equal("NOT \"f\".\"ID_FUNCTION\" IN (3, 7) OR \"f\".\"ID_FUNCTION\" IS NULL", condition.Serialize());
        }

        [Fact]
        public void ExcludingNoFunction_GivesNoCondition()
        {
            // An empty list gives null rather than an empty IN list.
            Assert.Null(Fitting.GetConditionToExcludeFittingsByFunction(new List<long>()));
        }
    }
}
