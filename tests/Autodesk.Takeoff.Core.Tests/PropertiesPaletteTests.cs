/*
 * Before each test, shows a form holding the takeoff properties palette over a fake core, then
 * feeds the palette one property collection tagged with a wall whose height is 3 ft. The nested
 * Vendor is the data source: Replace raises begin, replace, update and end in that order. Commands
 * the palette pushes through the core's OnCommandEvent are captured in mPushed, so a test can run
 * them itself and check the wall's value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Vendor;
using Autodesk.Takeoff.Core.PropertiesPalette.MarkupProperties;
using Autodesk.Takeoff.Core.PropertiesPalette.TakeoffProperties;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The takeoff properties palette: the properties its vendor hands over are shown as name/value/unit rows below the
    // object's WBS, description and remarks, and a value typed into a cell's editor becomes one undoable property change.
    public class PropertiesPaletteTests : IDisposable
    {
        /// <summary>
        /// Every command the palette hands to the fake core's OnCommandEvent, in order.
        /// </summary>
        private readonly List<object> mPushed = new List<object>();
        private readonly ILinearTakeoffObject mWall;
        private readonly Form mForm = new Form();
        private readonly TakeoffPropertiesControl mPalette;
        private readonly Vendor mVendor = new Vendor();

        // The viewer's palette mediator hands the palette its vendor; this one replaces the data when asked.
        private sealed class Vendor : IPropertiesEventVendor
        {
            public event CancelEventHandler BeginDataReplcae;
            public event EventHandler<PropertiesEventArgs> PropertiesDataReplace;
            public event EventHandler<PropertiesEventArgs> PropertiesUpdate;
            public event EventHandler EndDataReplcae;

            public void RequestProperties()
            {
            }

            /// <summary>
            /// Replace and update receive the same collections.
            /// </summary>
            public void Replace(params PropertiesCollection[] properties)
            {
                BeginDataReplcae?.Invoke(this, new CancelEventArgs());
                PropertiesDataReplace?.Invoke(this, new PropertiesEventArgs(properties));
                PropertiesUpdate?.Invoke(this, new PropertiesEventArgs(properties));
                EndDataReplcae?.Invoke(this, EventArgs.Empty);
            }
        }

        public PropertiesPaletteTests()
        {
            mWall = TakeoffEntityFactory.CreateLinearObjectEntity("Wall 1", Guid.NewGuid().ToString());
            mWall.SetValue(TakeoffValueType.Height, ValueFactory.CreateLinearValue(3, UnitOfMeasurement.Feet));
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "PropertiesControl", Fake<IPropertiesControl>.Of() },
                { "OnCommandEvent", (Func<object[], object>)(a => { mPushed.Add(a[0]); return null; }) },
            };
            ITakeoffCore takeoffCore = Fake<ITakeoffCore>.Of(core);
            // The instance refers to the fake core, so it is added to the core's answers after the
            // core is made.
            core["TakeoffInstance"] = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", takeoffCore },
                { "TakeoffForm", Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "HotkeyManager", Fake<IHotkeyManager>.Of() } }) },
                { "ActiveProject", Fake<ITakeoffProject>.Of() },
            });
            mPalette = new TakeoffPropertiesControl(takeoffCore) { Dock = DockStyle.Fill, DataVendor = mVendor };
            mForm.Size = new Size(400, 300);
            mForm.Controls.Add(mPalette);
            mForm.Show();

            PropertiesCollection wall = new PropertiesCollection();
            // Because it is marked as extra object data, this name is expected as the MEASUREMENT
            // row and not as a property row.
            wall.Add(new Property(Property.TakeoffObjectName, "Wall 1") { IsTakeoffObjectExtraPropertyData = true });
            wall.Add(new Property("Height", "3", "ft"));
            // The Tag ties the rows to the wall, which is the entity the pushed change later
            // modifies.
            wall.Tag = mWall;
            mVendor.Replace(wall);
            // Lets the form handle pending messages, so the palette has filled its rows before a
            // test runs.
            Application.DoEvents();
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        /// <summary>
        /// Invokes a protected Control event method by name, so a test can feed the palette mouse
        /// input directly.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        private TreeListNode Row(string name)
        {
            // Single throws unless exactly one top-level row has that name.
            return mPalette.Nodes.Single(n => n.GetDisplayText("Name") == name);
        }

        [Fact]
        public void SelectedObjectsPropertiesShowBelowItsWbsDescriptionAndRemarks()
        {
            Assert.True(mPalette.HasData);
            Assert.False(mPalette.NoneAvailable);
            // The three header rows come first, in this order, and the vendor's properties follow;
            // the name row shows its value under the MEASUREMENT label.
            Assert.Equal(new[] { "WBS|", "MEASUREMENT|Wall 1", "Remarks|", "Height|3" },
                mPalette.Nodes.Select(n => n.GetDisplayText("Name") + "|" + n.GetDisplayText("Value")));
            // The unit column is found by the prefix of its field name.
            TreeListColumn unit = mPalette.Columns.Single(c => c.FieldName.StartsWith("Unit"));
            Assert.Equal("ft", Row("Height").GetDisplayText(unit));
            Assert.True(unit.Visible);
        }

        [Fact]
        public void ValueTypedIntoTheCellsEditorBecomesOneUndoablePropertyChange()
        {
            TreeListNode height = Row("Height");
            TreeListColumn value = mPalette.Columns["Value"];
            // The click point is the centre of the Value cell in the Height row, taken from the
            // laid-out row and column bounds.
            Rectangle row = mPalette.ViewInfo.RowsInfo[height].Bounds;
            Rectangle column = mPalette.ViewInfo.ColumnsInfo[value].Bounds;
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, column.Left + column.Width / 2, row.Top + row.Height / 2, 0);

            Raise(mPalette, "OnMouseDown", click);
            Raise(mPalette, "OnMouseUp", click);
            // Down, up and a double click together open the cell's editor with the current text.
            Raise(mPalette, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, click.X, click.Y, 0));
            Assert.NotNull(mPalette.ActiveEditor);
            Assert.Equal("3", mPalette.ActiveEditor.Text);
            mPalette.ActiveEditor.Text = "4";
            // Closing the editor commits the typed text and should push exactly one change.
            mPalette.CloseEditor();

            Assert.Null(mPalette.ActiveEditor);
            TakeoffPropertyModifyCmd change = Assert.IsType<TakeoffPropertyModifyCmd>(Assert.Single(mPushed));
            // The test runs the change itself, since the fake core only records it; 9 is the
            // number of decimal places compared.
            change.Execute();
            Assert.Equal(4, mWall.GetValue(TakeoffValueType.Height).Value, 9);
        }

        [Fact]
        public void MarkupTabGroupsTheMarkupsPropertiesUnderTheirCategory()
        {
            // Uses the same vendor as the takeoff palette, so the Replace below reaches both
            // palettes.
            MarkupPropertiesControl markup = new MarkupPropertiesControl { Dock = DockStyle.Fill, DataVendor = mVendor };
            mForm.Controls.Add(markup);
            PropertiesCollection cloud = new PropertiesCollection();
            cloud.Add(new Property("Color", "Red", string.Empty, "Markup"));
            cloud.Add(new Property("Author", "Ann", string.Empty, "Markup"));
            cloud.Add(new Property("Page", "2", string.Empty, "Sheet"));

            mVendor.Replace(cloud);

            Assert.False(markup.NoneAvailable);
            // The top-level rows are the categories given as the fourth Property argument, each
            // holding its properties in the order they were added.
            Assert.Equal(new[] { "Markup", "Sheet" }, markup.Nodes.Select(n => n.GetDisplayText("Name")));
            Assert.Equal(new[] { "Color|Red", "Author|Ann" }, markup.Nodes[0].Nodes.Select(n => n.GetDisplayText("Name") + "|" + n.GetDisplayText("Value")));
            Assert.Equal("Page|2", markup.Nodes[1].Nodes.Select(n => n.GetDisplayText("Name") + "|" + n.GetDisplayText("Value")).Single());
        }
    }
}
