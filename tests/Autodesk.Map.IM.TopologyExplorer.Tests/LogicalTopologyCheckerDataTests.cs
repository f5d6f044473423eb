/*
 * Tests the checker data's categories and feature sets without any database. It passes null to the
 * data and builds features by reflection with only their FID set. Categories are unique by
 * description and kept in creation order, and features are unique by FID and kept in FID order.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.TopologyExplorer.Logical;
using Xunit;

namespace Autodesk.Map.IM.TopologyExplorer.Tests
{
    public class LogicalTopologyCheckerDataTests
    {
        // A feature that answers only its FID, which is all the checker's data reads.
        private static Feature FeatureWithFid(long fid)
        {
            // GetUninitializedObject skips every constructor, so only the private fields set below
            // hold values and everything else stays at its default.
            var attribute = (Attribute)FormatterServices.GetUninitializedObject(typeof(Attribute));
            typeof(Attribute).GetField("_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(attribute, fid);
            var feature = (Feature)FormatterServices.GetUninitializedObject(typeof(Feature));
            // FID is read through the _fid attribute's _value, so both private field names must
            // match exactly.
            typeof(Feature).GetField("_fid", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(feature, attribute);
            return feature;
        }

        [Fact]
        public void CheckResultsAreGroupedByDescriptionInOrder()
        {
            var data = new LogicalTopologyCheckerData(null);

            var open = data.CreateOrGetCategory("open end");
            data.CreateOrGetCategory("loop");

            Assert.Same(open, data.CreateOrGetCategory("open end"));
            Assert.True(data.HasCategory("loop"));
            Assert.False(data.HasCategory("other"));
            Assert.Equal(new[] { "open end", "loop" }, data.Categories.Select(c => c.Description).ToArray());
        }

        [Fact]
        public void CategoryKeepsEachFidOnceInFidOrder()
        {
            var category = new LogicalTopologyCheckerData(null).CreateOrGetCategory("open end");

            // Of the FIDs 7, 5 and 5, only two are added because the second 5 is a duplicate.
            Assert.Equal(2, category.PutFeatures(new[] { FeatureWithFid(7), FeatureWithFid(5), FeatureWithFid(5) }));
            // Putting FID 7 again returns false.
            Assert.False(category.PutFeature(FeatureWithFid(7)));
            // The order is 5 then 7, though 7 was put first.
            Assert.Equal(new long[] { 5, 7 }, category.Features.Select(f => f.FID).ToArray());

            // A different object with FID 5 still removes the stored one, so features are matched
            // by FID.
            Assert.True(category.RemoveFeature(FeatureWithFid(5)));
            Assert.Equal(new long[] { 7 }, category.Features.Select(f => f.FID).ToArray());
        }
    }
}
