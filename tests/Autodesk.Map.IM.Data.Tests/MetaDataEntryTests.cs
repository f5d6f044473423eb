/*
 * Tests in-memory metadata entries that were never saved: such entries must be found in a HashSet
 * and removed from a List as themselves, two new Versions must differ, a loaded row becomes the
 * topology subtype named at its type position, and two string helpers are checked at their edges.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys.Forms;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class MetaDataEntryTests
    {
        [Fact]
        public void UnsavedEntriesAreHashedFoundAndRemovedByThemselves()
        {
            var dialog = new Dialog((TBConnection)FormatterServices.GetUninitializedObject(typeof(TBConnection)));
            var formEntries = new List<object>
            {
                dialog, new Control(dialog), new DialogFilter(dialog), new DialogDetail(dialog, "D"),
                new DialogUser(dialog), new DialogProjection(dialog), new DialogBarItem(),
                new MenuItem(), new MenuItemFilter(), new ToolBarItem(), new ToolBarItemFilter(),
            };
            var set = new HashSet<object>(formEntries);
            Assert.All(formEntries, entry => Assert.Contains(entry, set));

            var entries = formEntries.Concat(new object[]
            {
                new NetworkSearchCondition(), new NetworkSearchTemplate(),
                new NetworkSearchTemplateCondition(), new TopologyMatrix(),
            }).ToList();

            foreach (object entry in entries.ToList())
            {
                // List.Remove finds the entry through Equals, so each unsaved entry must equal
                // itself.
                Assert.True(entries.Remove(entry));
            }
            Assert.Empty(entries);
        }

        [Fact]
        public void UnsavedVersionsAreDistinct()
        {
            var first = new Version();
            var second = new Version();

            Assert.False(first.Equals(second));
            Assert.Equal(2, new HashSet<Version> { first, second }.Count);
        }

        [Fact]
        public void TopologyTypeIsReadFromItsPositionInTheLoadedRow()
        {
            MetaDataInformation info = new Topology(null).Info;
            var indexes = new[] { info.IndexOf(Topology.ATTR_TYPE), info.IndexOf(Topology.ATTR_ID) };

            // The indexes give where each field sits in the row: 'A' at the type position yields
            // an AreaTopology, and a row without the type column yields a plain Topology.
            Assert.IsType<AreaTopology>(TopologyProbe.Create(info, new object[] { 'A', 5L }, indexes));
            Assert.IsType<Topology>(TopologyProbe.Create(info, new object[] { 5L }, new[] { indexes[1] }));
        }

        [Fact]
        public void DomainSuffixIsRemovedOnlyAtTheEnd()
        {
            // Only the trailing _TBD is cut; the one in the middle stays.
            Assert.Equal("A_TBD_B", Domain.RemoveDefaultSuffix("A_TBD_B_TBD"));
        }

        [Fact]
        public void LoneEmptyFlowValueIsKept()
        {
            string stored = TopologyDef.ConvertCollectionToString(new[] { string.Empty });

            // A single empty value is stored as a lone comma, so reading it back still yields the
            // empty string.
            Assert.Equal(",", stored);
            Assert.Contains(string.Empty, TopologyDef.ConvertStringToCollection(stored));
        }

        /// <summary>
        /// Subclass whose only job is to make CreateEntry of TopologyList callable from the test.
        /// </summary>
        private sealed class TopologyProbe : TopologyList
        {
            private TopologyProbe() : base(null) { }

            internal static Topology Create(MetaDataInformation info, object[] row, int[] indexes)
            {
                return CreateEntry(null, info, row, indexes);
            }
        }
    }
}
