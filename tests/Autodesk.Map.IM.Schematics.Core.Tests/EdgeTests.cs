/*
 * Tests how Edge.Add places vertices on an edge. Each vertex has a SchemaFeature payload built
 * without its constructor and carrying only a geometry FID. The vertex with the smaller FID ends
 * up as the start and the other as the end, and moving a vertex from start to end keeps the edge
 * in its incident list.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Xunit;

namespace Autodesk.Map.IM.Schematics.Core.Tests
{
    public class EdgeTests
    {
        /// <summary>
        /// GetUninitializedObject skips the SchemaFeature constructor; only geomFeatureFID is set,
        /// by reflection.
        /// </summary>
        private static Vertex<SchemaFeature> Node(long geomFid)
        {
            var feature = (SchemaFeature)FormatterServices.GetUninitializedObject(typeof(SchemaFeature));
            typeof(SchemaFeature).GetField("geomFeatureFID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(feature, geomFid);
            return new Vertex<SchemaFeature>(feature);
        }

        [Fact]
        public void AddingASmallerNodeMovesTheStartToTheEndAndKeepsItIncident()
        {
            var v7 = Node(7);
            var v3 = Node(3);
            // The edge's own payload is taken from a throwaway vertex with FID 100.
            var edge = new Edge<SchemaFeature>(Node(100).Payload);
            // After this first Add, v7 is the edge's start vertex.
            edge.Add(v7);

            // Since 3 is less than 7, v3 takes the start and v7 moves to the end.
            edge.Add(v3);

            Assert.Same(v3, edge.StartVertex);
            Assert.Same(v7, edge.EndVertex);
            Assert.True(v7.IncidentEdges.Contains(edge));
        }

        [Fact]
        public void AddingALargerNodeToAnEdgeWithOnlyAnEndKeepsBothNodes()
        {
            var v7 = Node(7);
            var v12 = Node(12);
            // An edge with a null start and v7 as its end.
            var edge = new Edge<SchemaFeature>(Node(100).Payload, null, v7);

            // The empty start is filled from the existing end, so v7 becomes the start and the
            // larger v12 becomes the end.
            edge.Add(v12);

            Assert.Same(v7, edge.StartVertex);
            Assert.Same(v12, edge.EndVertex);
        }
    }
}
