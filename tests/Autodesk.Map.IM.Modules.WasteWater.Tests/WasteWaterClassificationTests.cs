/*
 * Checks that a rule table built from a pattern of several codes separated by '|' accepts each
 * listed code on its own and turns down codes that only contain one of them.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Classification.Configuration;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The classification's rule tables, which a classifier picks by the observation code.
    /// </summary>
    public class WasteWaterClassificationTests
    {
        /// <summary>
        /// A minimal table: every override returns a fixed value, so only the base class's matching
        /// of observation codes is exercised.
        /// </summary>
        private class CodeTable : ClassificationRuleTable<SectionObservation>
        {
            /// <summary>
            /// Only the pattern varies between tables; the Unknown observation type and a
            /// control-code cell fill the base constructor's remaining arguments.
            /// </summary>
            public CodeTable(string pattern) : base(pattern, ObservationType.Unknown, new ControlCodeClassificationRuleCell()) { }
            public override IComparer<int> DamageClassComparer => Comparer<int>.Default;
            public override bool ClassifyObservation(SectionObservation observation, IClassifier classifier, List<string> errorMessages) => false;
            protected override VerifiedObservationValues GetVerifiedObservationValues(SectionObservation observation, IFeatureToMatch featureToMatchOfMainFeature, List<string> errorMessages) => null;
            protected override string GetErrorMessageForNoTableContentFound(string observationCode) => observationCode;
        }

        [Fact]
        public void ARuleTableForSeveralCodesMatchesEachCodeWholeAndNoLongerCode()
        {
            var table = new CodeTable("BAA|BAB");
            Assert.True(table.IsApplicableForObservation("BAA"));
            Assert.True(table.IsApplicableForObservation("BAB"));
            // A listed code with one extra letter, trailing here and leading below, must not
            // match, so containing a listed code is not enough.
            Assert.False(table.IsApplicableForObservation("BAAX"));
            Assert.False(table.IsApplicableForObservation("XBAB"));
        }
    }
}
