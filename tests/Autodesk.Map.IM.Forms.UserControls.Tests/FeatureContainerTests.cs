/*
 * Drives the feature container, its grid and the binding list behind it, using a small road item
 * type. The grid's columns come from the attributed properties of the supported item types, and
 * its rows come from the items list. AddRange on the binding list announces one reset instead of
 * one add per item. Context menu items are built from handler methods whose grid key matches,
 * regardless of case, and a handler's exception goes to the grid's exception handler, which
 * decides whether it is rethrown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Xunit;
using FeatureContainerControl = Autodesk.Map.IM.Forms.UserControls.FeatureContainer.FeatureContainer;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The feature container as the explorers build it: a titled panel over the grid, the grid's
    /// columns taken from the properties of the supported items, its rows from the binding list.
    /// </summary>
    public class FeatureContainerTests
    {
        /// <summary>
        /// Test item with two grid columns. Descriptors keeps only properties that carry
        /// DynamicPropertyColumnAttribute, so only Name and Lanes are offered, and inherited
        /// members are not.
        /// </summary>
        private sealed class Road : DynamicPropertyItem
        {
            public Road(string name, long lanes)
            {
                Name = name;
                Lanes = lanes;
            }

            [DynamicPropertyColumn(typeof(TBTextBoxColumn), null, typeof(Road))]
            public string Name { get; set; }

            [DynamicPropertyColumn(typeof(TBTextBoxColumn), null, typeof(Road))]
            public long Lanes { get; set; }

            protected override PropertyDescriptorCollection Descriptors =>
                new PropertyDescriptorCollection(TypeDescriptor.GetProperties(typeof(Road))
                    .Cast<PropertyDescriptor>()
                    .Where(d => d.Attributes[typeof(DynamicPropertyColumnAttribute)] != null)
                    .ToArray());

            public override void Dispose()
            {
            }
        }

        [Fact]
        public void TheContainerListsItsItemsWithAColumnPerProperty()
        {
            using (var form = new Form())
            using (var container = new FeatureContainerControl { Title = "Roads" })
            {
                form.Controls.Add(container);
                // The blank road is only a sample of the supported type. Its values never appear
                // as a row, which is why the grid below counts 2 rows and not 3.
                container.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { new Road("", 0) };
                container.Items.AddRange(new DynamicPropertyItem[] { new Road("Main Street", 2), new Road("Ring", 4) });
                form.Show();

                var grid = (DataGridView)container.TBGridView;
                // The columns are named after the properties, and the rows hold the raw values.
                // Lanes stays a long, hence 4L.
                Assert.Equal(new[] { "Name", "Lanes" }, container.TBGridView.Columns.Select(c => c.Name));
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Ring", grid.Rows[1].Cells["Name"].Value);
                Assert.Equal(4L, grid.Rows[1].Cells["Lanes"].Value);

                // Selecting every row yields both roads as selected items. GetSelectedFeatures
                // still returns nothing, because the roads are plain property items and not
                // features.
                container.TBGridView.SelectAll();
                Assert.Equal(2, container.SelectedItems.Count);
                Assert.Empty(container.GetSelectedFeatures());
            }
        }

        [Fact]
        public void AddRangeTellsTheGridOnceAndReplacingTheListReplacesTheRows()
        {
            // The binding list is checked on its own first, then bound to a grid outside any
            // container.
            var list = new FeaturePropertyItemBindingList();
            int resets = 0, adds = 0;
            list.ListChanged += (s, e) =>
            {
                if (e.ListChangedType == ListChangedType.Reset) resets++;
                if (e.ListChangedType == ListChangedType.ItemAdded) adds++;
            };
            // Adding two items at once raises one Reset and no ItemAdded. RaiseListChangedEvents
            // is on again afterwards, so later single changes still notify listeners.
            list.AddRange(new DynamicPropertyItem[] { new Road("A", 1), new Road("B", 1) });
            Assert.Equal(1, resets);
            Assert.Equal(0, adds);
            Assert.True(list.RaiseListChangedEvents);
            Assert.Equal(2, list.ToArray().Length);

            using (var form = new Form())
            using (var grid = new TBGridView())
            {
                form.Controls.Add(grid);
                grid.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { new Road("", 0) };
                form.Show();
                // Assigning the list binds its two rows. Assigning null clears the grid to zero
                // rows rather than failing.
                grid.Items = list;
                Assert.Equal(2, grid.Rows.Count);
                grid.Items = null;
                Assert.Equal(0, grid.Rows.Count);
            }
        }

        /// <summary>
        /// Menu handlers that are found through their TBGridViewContextMenuItem attribute. The
        /// third argument is the grid key, so Other, which is keyed for another grid, is not added
        /// to a roads grid.
        /// </summary>
        private sealed class Handlers
        {
            public object[] Received;

            [TBGridViewContextMenuItem("Count", null, "roads", TBGridViewContextMenuItemState.AlwaysEnabled)]
            public void Count(object sender, MenuItemEventArgs args)
            {
                Received = args.Items.ToArray();
            }

            [TBGridViewContextMenuItem("Fail", null, "roads", TBGridViewContextMenuItemState.AlwaysEnabled)]
            public void Fail(object sender, MenuItemEventArgs args)
            {
                throw new InvalidOperationException("fails");
            }

            [TBGridViewContextMenuItem("Other", null, "other grid", TBGridViewContextMenuItemState.AlwaysEnabled)]
            public void Other(object sender, MenuItemEventArgs args)
            {
            }
        }

        [Fact]
        public void ContextMenuItemsOfTheGridKeyCallTheirHandlerAndHandOnTheirExceptions()
        {
            using (var grid = new TBGridView())
            {
                var handlers = new Handlers();
                // PrepareMenuItemArgs lets the host fill the items a handler receives. Here it
                // adds one string, which Count copies into Received.
                grid.PrepareMenuItemArgs += (s, e) => e.Items.Add("the container");
                // The key ROADS differs in case from the handlers' key roads, yet it matches. The
                // key other grid does not match.
                grid.ExtendContextMenu(handlers, "ROADS");
                var items = grid.ContextMenuStrip.Items;
                Assert.NotNull(items["Count"]);
                Assert.NotNull(items["Fail"]);
                Assert.Null(items["Other"]);

                items["Count"].PerformClick();
                Assert.Equal(new object[] { "the container" }, handlers.Received);

                System.Exception seen = null;
                // A handler that sets handled records the exception and swallows it. The handler
                // set further down leaves handled false, so PerformClick rethrows the handler's
                // InvalidOperationException.
                grid.ExceptionHandler = (System.Exception ex, ref bool handled) => { seen = ex; handled = true; };
                items["Fail"].PerformClick();
                Assert.IsType<InvalidOperationException>(seen);

                grid.ExceptionHandler = (System.Exception ex, ref bool handled) => { };
                Assert.Throws<InvalidOperationException>(() => items["Fail"].PerformClick());
            }
        }
    }
}
