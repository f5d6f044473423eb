/*
 * Checks that two analytical parameter sets with the same method but a different scale are
 * unequal. Transformation settings that differ only in the case of their codes must count as one
 * entry in a hash set.
 */
using System.Collections.Generic;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Xunit;

namespace Autodesk.Gis.UI.CoordinateSystem.Tests
{
    // Equality of the transformation values and of the transformation settings' entries.
    public class TransformationEqualityTests
    {
        [Fact]
        public void AnalyticalParamsThatDifferOnlyInScaleAreNotEqual()
        {
            var saved = new AnalyticalParam { MethodCode = TransformationAnalyticalMethodCode.AnalyticalWITHSCALE, Scale = 1.0 };
            var edited = new AnalyticalParam { MethodCode = TransformationAnalyticalMethodCode.AnalyticalWITHSCALE, Scale = 1.5 };

            // Under the with-scale method Scale takes part in equality.
            Assert.False(edited.Equals(saved));
        }

        [Fact]
        public void ConfigItemsThatDifferOnlyInCodeCaseAreOneEntryOfASet()
        {
            var items = new HashSet<CSTransformationConfigItem>
            {
                new CSTransformationConfigItem { SourceCode = "LL84", TargetCode = "UTM84-32N" },
                new CSTransformationConfigItem { SourceCode = "ll84", TargetCode = "utm84-32n" },
            };

            // The set holds one item only if equal items also give the same hash code, so hashing
            // must ignore case just as equality does.
            Assert.Single(items);
        }
    }
}
