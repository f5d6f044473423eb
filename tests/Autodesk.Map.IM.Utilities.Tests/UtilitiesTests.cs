/*
 * Checks three argument and message cases of the utilities library without any database. The
 * factory refuses a null feature, and the topology builder given null classes names
 * pointFeatureClass as the missing argument. The exception for a wrong class type carries the
 * expected message text.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Utilities;
using Xunit;

public class UtilitiesTests
{
    [Fact]
    public void UtilityFeatureClassOfNoFeatureIsRefused()
    {
        Assert.Throws<ArgumentNullException>(() => UtilityFeatureClassFactory.GetInstance((Feature)null));
    }

    [Fact]
    public void UtilityTopologyNeedsAPointAndALineClass()
    {
        var ex = Assert.Throws<ArgumentNullException>(() => Maintainance.CreateLogicalTopologyForUtility(
            null, "UTILITY_TOPOLOGY", 0.01, LogicalTopology.Flow.Forward, null, null));
        Assert.Equal("pointFeatureClass", ex.ParamName);
    }

    [Fact]
    public void WrongFeatureClassTypeIsReportedWithTheResourceText()
    {
        var ex = new InvalidFeatureClassTypeException(FeatureClassType.Polygon);
        Assert.Equal("Feature class is not of the expected type.", ex.Message);
    }
}
