/*
 * Checks that structure nodes keep their settings after a round trip through BinaryFormatter.
 * RoundTrip serializes a node to memory and reads it back. Each test builds nodes with explicit
 * values and compares the copies field by field. The covered types are label definitions, table
 * attributes, topology and intersection nodes, domain entries, indexes, relations, the version
 * graph's modified date, and an update version's number.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// Serializes and deserializes in one memory stream, so the returned object is a new
        /// instance built only from the serialized data.
        /// </summary>
        private static T RoundTrip<T>(T node)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, node);
                // The stream is rewound because serializing leaves it at the end, where
                // Deserialize would find nothing to read.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void ALabelDefinitionKeepsItsValuesThroughSerialization()
        {
            // Active is set to false and both alignments are set explicitly, so the copy must
            // carry them over rather than take other values.
            var labelDef = new LabelDefNode
            {
                Id = 7,
                Active = false,
                HorizontalAlignment = LabelDefHorizontalAlignment.Right,
                VerticalAlignment = LabelDefVerticalAlignment.Bottom
            };

            var copy = RoundTrip(labelDef);

            Assert.Equal(7, copy.Id);
            Assert.False(copy.Active);
            Assert.Equal(LabelDefHorizontalAlignment.Right, copy.HorizontalAlignment);
            Assert.Equal(LabelDefVerticalAlignment.Bottom, copy.VerticalAlignment);
        }

        [Fact]
        public void ATableAttributeKeepsItsTypeNullableAndOperationThroughSerialization()
        {
            // Type, Nullable and Operation are the fields compared after the round trip.
            var attribute = new TableAttributeNode
            {
                Name = "PIPE_ID",
                Type = DataType.Integer,
                Nullable = false,
                Operation = StructureOperation.Update
            };

            var copy = RoundTrip(attribute);

            Assert.Equal(DataType.Integer, copy.Type);
            Assert.False(copy.Nullable);
            Assert.Equal(StructureOperation.Update, copy.Operation);
        }

        [Fact]
        public void NodeSettingsOtherThanTheirDefaultsSurviveSerialization()
        {
            // Each node is serialized with one or two settings changed; the values are checked
            // further down.
            var intersection = RoundTrip(new IntersectionNode { ToleranceAdjustArea = 2, BufferSelectionPrimFeatureClass = 0.5 });
            var logical = RoundTrip(new LogicalTopologyNode { DefaultFlow = LogicalTopology.Flow.Both, DefaultPointSnap = 1 });
            var area = RoundTrip(new AreaTopologyNode { ArcLinearize = 0.5, AreaModificationTolerance = 3 });
            var utility = RoundTrip(new UtilityModelNode { DefaultPointSnap = 2 });
            // A fixed date, so the comparison does not depend on the clock.
            var modified = new DateTime(2020, 5, 1);
            var graph = RoundTrip(new VersionGraph { ModifiedDate = modified });

            Assert.Equal(2, intersection.ToleranceAdjustArea);
            Assert.Equal(0.5, intersection.BufferSelectionPrimFeatureClass);
            // Single boolean flags are round-tripped inline, with false as the value to keep.
            Assert.False(RoundTrip(new DomainEntryNode { Active = false }).Active);
            Assert.Equal(LogicalTopology.Flow.Both, logical.DefaultFlow);
            Assert.Equal(1, logical.DefaultPointSnap);
            Assert.Equal(0.5, area.ArcLinearize);
            Assert.Equal(3, area.AreaModificationTolerance);
            Assert.Equal(2, utility.DefaultPointSnap);
            Assert.False(RoundTrip(new IndexNode { IsUniqueIndex = false }).IsUniqueIndex);
            Assert.False(RoundTrip(new RelationNode { Active = false }).Active);
            Assert.Equal(modified, graph.ModifiedDate);
            // An update version's System.Version must come back equal to 2.1.
            Assert.Equal(new System.Version(2, 1), RoundTrip(new UpdateVersionNode { Version = new System.Version(2, 1) }).Version);
        }
    }
}
