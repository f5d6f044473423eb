using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Xunit;

namespace Autodesk.Map.IM.Schematics.Core.Tests
{
    public class AcyclicPathTests
    {
        /// <summary>A schema feature known only by its geometry fid, which is all a path compares and keys by.</summary>
        private static SchemaFeature Feature(long geomFid)
        {
            var feature = (SchemaFeature)FormatterServices.GetUninitializedObject(typeof(SchemaFeature));
            typeof(SchemaFeature).GetField("geomFeatureFID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(feature, geomFid);
            return feature;
        }

        [Fact]
        public void EdgesGivenInAnyOrderAndDirectionAreSortedIntoOneRunFromStartToEnd()
        {
            var graph = new Graph<SchemaFeature>();
            var v = Enumerable.Range(1, 4).Select(i => new Vertex<SchemaFeature>(Feature(i))).ToArray();
            // 1 - 2 - 3 - 4, the first and last lines digitized against the run
            var e12 = new Edge<SchemaFeature>(Feature(12), v[1], v[0]);
            var e23 = new Edge<SchemaFeature>(Feature(23), v[1], v[2]);
            var e34 = new Edge<SchemaFeature>(Feature(34), v[3], v[2]);

            var path = new AcyclicPath<SchemaFeature>(graph, v[0], v[3], new[] { e34, e12, e23 });

            Assert.Equal(new[] { e12, e23, e34 }, path.Edges);
            Assert.True(path.IsReversed(12L));
            Assert.False(path.IsReversed(23L));
            Assert.True(path.IsReversed(34L));

            // a single line is reversed when the path starts at its end
            var single = new AcyclicPath<SchemaFeature>(graph, v[2], v[1], new[] { e23 });
            Assert.True(single.IsReversed(23L));
            Assert.Equal(v[2], single.StartNode);
        }
    }
}
