/*
 * Tests the web form of the feature container and its tool strips. Road items define the grid
 * columns through DynamicPropertyColumn attributes. The container turns them into a matrix whose
 * first row is a header, and rendering that matrix into a Page puts the item values into the
 * response. A click is simulated by passing a button's event guid to the web event dispatcher
 * through reflection, and a menu attribute is checked to hand out one lasting web item.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Forms.Web;
using Xunit;
using WebMatrix = Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix;

namespace Autodesk.Map.IM.Forms.UserControls.Web.Tests
{
    /// <summary>
    /// The web client's feature container: its grid (a matrix written into the page) and the web tool strips
    /// of its New/More menus.
    /// </summary>
    public class WebFeatureContainerTests
    {
        /// <summary>
        /// An item with two grid columns; Dispose is empty because a Road holds nothing to release.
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

            /// <summary>
            /// Only properties carrying DynamicPropertyColumnAttribute are offered as descriptors,
            /// so the columns come out as Name and Lanes alone, and the first test expects them in
            /// that order.
            /// </summary>
            protected override PropertyDescriptorCollection Descriptors =>
                new PropertyDescriptorCollection(TypeDescriptor.GetProperties(typeof(Road))
                    .Cast<PropertyDescriptor>()
                    .Where(d => d.Attributes[typeof(DynamicPropertyColumnAttribute)] != null)
                    .ToArray());

            public override void Dispose()
            {
            }
        }

        public WebFeatureContainerTests()
        {
            // The product is set to Web only while it is still unknown, so a product already
            // chosen in the process is left as it is.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Web);
        }

        [Fact]
        public void TheContainerListsItsItemsInItsWebGridAndWritesThemIntoThePage()
        {
            var container = new FeatureContainerWeb { Title = "Roads" };
            // This template item tells the container which columns to build; it is not one of the
            // listed items.
            container.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { new Road("", 0) };
            container.Items.AddRange(new DynamicPropertyItem[] { new Road("Main Street", 2), new Road("Ring", 4) });

            // A column named PlaceHolder may be present and is left out of the comparison.
            Assert.Equal(new[] { "Name", "Lanes" }, container.TBGridView.Columns.Select(c => c.Name).Where(n => n != "PlaceHolder"));
            var grid = (WebMatrix)container.TBGridView;
            // row 0 is the column header, then one row per item
            Assert.Equal(3, grid.Rows.Count);
            Assert.IsType<Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.MatrixColumnHeaderCell>(grid.Rows[0].Cells[0]);
            // Items[1], the Ring road, is expected behind row 2 because row 0 holds the header.
            Assert.Same(container.Items[1], grid.Rows[2].DataBoundItem);

            var page = new Page();
            // Rendering goes into a fresh Page, whose response data then holds the written HTML.
            grid.Web.Render(page);
            string html = page.GetResponseData();
            Assert.Contains("Main Street", html);
            Assert.Contains("Ring", html);
        }

        /// <summary>What the web application does with an event guid the page posts (016's internal Server).</summary>
        private static void FirePostedEvent(string guid)
        {
            // Looks up the internal Server type in the Forms assembly and calls its static
            // FireEvent with the guid and an empty second argument.
            typeof(Forms.Control).Assembly.GetType("Autodesk.Map.IM.Forms.Server")
                .GetMethod("FireEvent", new[] { typeof(string), typeof(string) })
                .Invoke(null, new object[] { guid, "" });
        }

        [Fact]
        public void AClickPostedByThePageReachesAnEnabledItemOnly()
        {
            var strip = new ToolStrip();
            var button = new ToolStripButton { Text = "New" };
            strip.Items.Add(button);
            int clicks = 0;
            button.Clicked += (s, e) => clicks++;

            FirePostedEvent(button.ClickEventGuid);
            Assert.Equal(1, clicks);

            button.Enabled = false;
            // A disabled button must ignore the posted click, and its guid must not be written
            // into the strip's HTML at all.
            FirePostedEvent(button.ClickEventGuid);
            Assert.Equal(1, clicks);
            Assert.DoesNotContain(button.ClickEventGuid, ((ToolStripWeb.ToolStripWeb)strip.Web).ToHtmlString());
        }

        [Fact]
        public void AMenuAttributeKeepsOneWebItemSoAHandlerFindsItsDropDownAgain()
        {
            var attr = new FeatureContainerMoreMenuItemAttribute("Split", "Split", "ROADS", TBGridViewContextMenuItemState.DelegateToHandler);
            // The first call creates the item; later calls must return that same object with its
            // ChildDropDown still set.
            ToolStripItem item = attr.GetWebToolStripItem();
            item.ChildDropDown = new ToolStripDropDown(item);

            Assert.Same(item, attr.GetWebToolStripItem());
            // Tag points back at the attribute, so a handler given the item can find the attribute
            // that made it.
            Assert.Same(attr, item.Tag);
            Assert.NotNull(attr.GetWebToolStripItem().ChildDropDown);
        }
    }
}
