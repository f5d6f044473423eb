/*
 * Tests utility rule pieces in isolation: the SuppressMode flag values, hashing a feature that has
 * no parts, and a SoftSplitUtilityLine whose constructor never ran. BareUtilityFeature only
 * reaches UtilityFeature's three-argument constructor with nulls. The soft-split line gets just
 * its private lines field, set to an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Utilities;
using Xunit;

public class UtilityFeatureRulesTests
{
    private sealed class BareUtilityFeature : UtilityFeature
    {
        public BareUtilityFeature() : base(null, null, null) { }
    }

    [Fact]
    public void NoStartEndPointCreationImpliesNoAutoSplit()
    {
        // The AND keeps only the bits of NoAutoSplit that are present in both values. It equals
        // NoAutoSplit only when every bit of NoAutoSplit is also set in NoStartEndPointCreation.
        Assert.Equal(SuppressMode.NoAutoSplit, SuppressMode.NoStartEndPointCreation & SuppressMode.NoAutoSplit);
    }

    [Fact]
    public void AFeatureWithoutGeometryAndAttributePartsCanBeHashed()
    {
        var set = new HashSet<UtilityFeature>(UtilityFeatureIdEqualityComparer.Instance) { new BareUtilityFeature() };
        Assert.Single(set);
    }

    [Fact]
    public void ASoftSplitLineWithoutLinesInsertsAndUpdatesNothing()
    {
        // a line whose attribute feature has no connected lines; no database is needed for an empty line set
        var line = (SoftSplitUtilityLine)FormatterServices.GetUninitializedObject(typeof(SoftSplitUtilityLine));
        typeof(SoftSplitUtilityLine).GetField("lines", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(line, new List<UtilityLine>());

        Assert.False(line.InsertFeatures());
        Assert.False(line.UpdateFeatures());
    }
}
