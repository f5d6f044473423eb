/*
 * Tests for the managed map-definition wrappers. They build a map through the wrapper collections,
 * read it back through a second wrapper over the same native object, clone it, watch its change
 * events and feed its collections bad elements. Every test except the event one starts from the
 * same small map built by Town.
 */
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public unsafe class MapDefinitionTests
    {
        /// <summary>
        /// Builds the shared test map. It has two layers, Roads then Parcels, one layer group, one
        /// finite display scale of 5000, and one base map group Tiles that holds a single Aerial
        /// layer.
        /// </summary>
        private static MdfMapDefinition Town()
        {
            MdfMapDefinition map = new MdfMapDefinition("Town", "LOCAL_CS[\"Meter\"]");
            MdfMapLayer roads = new MdfMapLayer("Roads", "Library://Town/Roads.LayerDefinition");
            // Roads names Base as its group, and Base is added to LayerGroups further down, so the
            // map's group reference has a matching group.
            roads.Group = "Base";
            roads.LegendLabel = "Streets";
            map.Layers.Add(roads);
            map.Layers.Add(new MdfMapLayer("Parcels", "Library://Town/Parcels.LayerDefinition"));
            map.LayerGroups.Add(new MdfMapLayerGroup("Base"));
            map.FiniteDisplayScales.Add(new MdfDisplayScale(5000));
            MdfBaseMapLayerGroup tiles = new MdfBaseMapLayerGroup("Tiles");
            tiles.BaseMapLayers.Add(new MdfBaseMapLayer("Aerial", "Library://Town/Aerial.LayerDefinition"));
            map.BaseMapLayerGroups.Add(tiles);
            return map;
        }

        /// <summary>
        /// Checks that edits made through the wrappers land in the native map and are not kept only
        /// in the managed objects.
        /// </summary>
        [Fact]
        public void AMapBuiltThroughTheWrappersIsHeldByTheNativeModel()
        {
            MdfMapDefinition map = Town();
            // Inserting Wells at 0 gives Wells, Roads, Parcels. RemoveAt(1) then drops Roads, so
            // Wells and Parcels are left in that order.
            map.Layers.Insert(0, new MdfMapLayer("Wells", "Library://Town/Wells.LayerDefinition"));
            map.Layers.RemoveAt(1);

            // A second wrapper over the same native map reads what the first one stored.
            MdfMapDefinition read = new MdfMapDefinition(map.GetInternalMapDefinition());
            Assert.Equal("Town", read.Name);
            Assert.Equal("LOCAL_CS[\"Meter\"]", read.CoordinateSystem);
            Assert.Equal(new[] { "Wells", "Parcels" }, new[] { ((MdfMapLayer)read.Layers[0]).Name, ((MdfMapLayer)read.Layers[1]).Name });
            Assert.Equal("Base", ((MdfMapLayerGroup)read.LayerGroups[0]).Name);
            Assert.Equal(5000, ((MdfDisplayScale)read.FiniteDisplayScales[0]).Scale);
            Assert.Equal("Aerial", ((MdfBaseMapLayer)((MdfBaseMapLayerGroup)read.BaseMapLayerGroups[0]).BaseMapLayers[0]).Name);
        }

        /// <summary>
        /// Checks that Clone copies layers, groups, scales and base map layers, and that later
        /// edits to the clone leave the source map alone.
        /// </summary>
        [Fact]
        public void ACloneCopiesEveryLayerAndGroupAndStaysApart()
        {
            MdfMapDefinition map = Town();
            MdfMapDefinition clone = (MdfMapDefinition)map.Clone();

            MdfMapLayer roads = (MdfMapLayer)clone.Layers[0];
            // Visible is never set in Town, so the expected true is the layer's default.
            Assert.Equal(new object[] { "Roads", "Library://Town/Roads.LayerDefinition", "Base", "Streets", true },
                new object[] { roads.Name, roads.LayerResourceID, roads.Group, roads.LegendLabel, roads.Visible });
            Assert.Equal(2, clone.Layers.Count);
            Assert.Equal("Base", ((MdfMapLayerGroup)clone.LayerGroups[0]).Name);
            Assert.Equal(5000, ((MdfDisplayScale)clone.FiniteDisplayScales[0]).Scale);
            Assert.Single(((MdfBaseMapLayerGroup)clone.BaseMapLayerGroups[0]).BaseMapLayers);

            // Renaming, hiding and removing through the clone must not reach the source. Its first
            // layer stays Roads and visible, and it keeps both layers.
            roads.Name = "Streets";
            roads.Visible = false;
            clone.Layers.RemoveAt(1);
            MdfMapLayer original = (MdfMapLayer)map.Layers[0];
            Assert.Equal("Roads", original.Name);
            Assert.True(original.Visible);
            Assert.Equal(2, map.Layers.Count);
        }

        /// <summary>
        /// Checks that each layer-collection edit raises the collection's own event and also the
        /// map's ModelChanged, with the method name, index and removed element.
        /// </summary>
        [Fact]
        public void ACollectionChangeReachesTheMapsListeners()
        {
            MdfMapDefinition map = Town();
            List<MdfCollectionChange> changes = new List<MdfCollectionChange>();
            List<IndexedPropertyData> data = new List<IndexedPropertyData>();
            // The collection event records only the kind of change, while ModelChanged carries the
            // detailed IndexedPropertyData.
            map.Layers.CollectionChanged += (s, e) => changes.Add(e.Change);
            map.ModelChanged += (s, e) => data.Add((IndexedPropertyData)e.EventData);
            MdfMapLayer wells = new MdfMapLayer("Wells", "Library://Town/Wells.LayerDefinition");

            map.Layers.Add(wells);
            map.Layers.Insert(0, new MdfMapLayer("Pipes", "Library://Town/Pipes.LayerDefinition"));
            map.Layers.Remove(wells);

            Assert.Equal(new[] { MdfCollectionChange.Add, MdfCollectionChange.insert, MdfCollectionChange.Remove }, changes.ToArray());
            // Wells was added at index 2, and inserting Pipes at 0 pushed it to index 3, so the
            // Remove event (the third one) reports index 3 and Wells as the old value.
            Assert.Equal(new object[] { "Layers", 3, wells }, new[] { data[2].PropertyName, data[2].Index, data[2].OldValue });
            // The owner is the Layers collection itself, not the map that raised ModelChanged.
            Assert.Same(map.Layers, data[2].Owner);
            Assert.Equal(new[] { "Add", "Insert", "Remove" }, data.ConvertAll(d => ((MethodData)d).MethodName).ToArray());
        }

        /// <summary>
        /// Checks that the layer collection rejects a layer group with ArgumentException and null
        /// with ArgumentNullException.
        /// </summary>
        [Fact]
        public void ACollectionRefusesAnElementOfAnotherKind()
        {
            MdfMapDefinition map = Town();

            Assert.Throws<System.ArgumentException>(() => map.Layers.Add(new MdfMapLayerGroup("Base")));
            Assert.Throws<System.ArgumentNullException>(() => map.Layers.Add(null));
            // Reading through a fresh wrapper shows that both rejected adds left the native layer
            // count at Town's two.
            Assert.Equal(2, new MdfMapDefinition(map.GetInternalMapDefinition()).Layers.Count);
        }
    }
}
