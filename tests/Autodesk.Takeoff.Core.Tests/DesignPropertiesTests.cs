/*
 * Drives a real DesignPropertiesControl hosted in a shown form, from loaded data to a saved edit.
 * The Vendor class feeds the palette one property collection through its replace events. The test
 * double-clicks the Material value cell by calling Control's protected mouse handlers through
 * reflection, types a new value and closes the editor. The core's OnCommandEvent and its db
 * helper's SaveDesignProperties are dictionary entries that record what they receive. A real
 * TakeoffEventManager carries the change back to the palette. The test checks that the edit only
 * pushes a command. Running that command saves the property and updates the cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Vendor;
using Autodesk.Takeoff.Core.PropertiesPalette.DesignProperties;
using Autodesk.Takeoff.Utilities.Common;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The palette's design tab: a value typed into a design property's cell becomes one undoable change, which saves the
    // property and, through the core's design property event, shows the new value in the tab.
    public class DesignPropertiesTests : IDisposable
    {
        /// <summary>
        /// Gives the palette a window handle and a layout so its view info has row and column
        /// bounds; it is disposed after each test.
        /// </summary>
        private readonly Form mForm = new Form();

        /// <summary>
        /// Raises its four events, named as they stand, in the order begin, replace, update, end,
        /// all with the same collections.
        /// </summary>
        private sealed class Vendor : IPropertiesEventVendor
        {
            public event CancelEventHandler BeginDataReplcae;
            public event EventHandler<PropertiesEventArgs> PropertiesDataReplace;
            public event EventHandler<PropertiesEventArgs> PropertiesUpdate;
            public event EventHandler EndDataReplcae;

            /// <summary>
            /// Does nothing; the palette only receives data when Replace is called.
            /// </summary>
            public void RequestProperties()
            {
            }

            public void Replace(params PropertiesCollection[] properties)
            {
                BeginDataReplcae?.Invoke(this, new CancelEventArgs());
                PropertiesDataReplace?.Invoke(this, new PropertiesEventArgs(properties));
                PropertiesUpdate?.Invoke(this, new PropertiesEventArgs(properties));
                EndDataReplcae?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        /// <summary>
        /// Calls a protected Control method by name, so mouse input reaches the tree list without a
        /// real mouse.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Fact]
        public void ValueTypedIntoADesignPropertyIsSavedAsOneUndoableChangeAndShown()
        {
            List<object> pushed = new List<object>();
            // Gets the properties that reach SaveDesignProperties, which only happens when the
            // pushed command runs.
            List<InstanceDwfProperty> saved = new List<InstanceDwfProperty>();
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "PropertiesControl", Fake<IPropertiesControl>.Of() },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0]); return null; }) },
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object>
                    {
                        { "SaveDesignProperties", (Func<object[], object>)(a => { saved.AddRange((List<InstanceDwfProperty>)a[0]); return null; }) },
                    }) },
            };
            ITakeoffCore takeoffCore = Fake<ITakeoffCore>.Of(core);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", takeoffCore },
                { "TakeoffForm", Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "HotkeyManager", Fake<IHotkeyManager>.Of() } }) },
                { "ActiveProject", Fake<ITakeoffProject>.Of() },
            });
            // The instance needs the core and the core needs the instance, so this entry is added
            // after both exist.
            core["TakeoffInstance"] = instance;
            // A real event manager, so the design property event raised when the command runs
            // reaches the palette.
            core["TakeoffEventManager"] = new TakeoffEventManager(instance);
            Vendor vendor = new Vendor();
            // Setting DataVendor is what lets the palette hear Vendor's events.
            DesignPropertiesControl palette = new DesignPropertiesControl(takeoffCore) { Dock = DockStyle.Fill, DataVendor = vendor };
            mForm.Size = new Size(400, 300);
            mForm.Controls.Add(palette);
            mForm.Show();
            PropertiesCollection door = new PropertiesCollection();
            // The last constructor argument, 7, is the property ID checked once the property is
            // saved.
            door.Add(new Property("Material", "Oak", string.Empty, "Identity", null, null, 7) { Tag = "12" });
            door.Add(new Property("Width", "36", string.Empty, "Identity", null, null, 8) { Tag = "12" });
            vendor.Replace(door);
            // Lets queued window messages run so the tree list builds its nodes and view info
            // before they are read.
            Application.DoEvents();

            // One top node holds both properties; Material is picked out by its displayed name.
            TreeListNode material = palette.Nodes.Single().Nodes.Single(n => n.GetDisplayText("Name") == "Material");
            TreeListColumn value = palette.Columns["Value"];
            Rectangle row = palette.ViewInfo.RowsInfo[material].Bounds;
            Rectangle column = palette.ViewInfo.ColumnsInfo[value].Bounds;
            // Aims at the middle of the cell where the Material row meets the Value column.
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, column.Left + column.Width / 2, row.Top + row.Height / 2, 0);
            Raise(palette, "OnMouseDown", click);
            Raise(palette, "OnMouseUp", click);
            // Down and up select the cell, and the double click that follows opens its editor.
            Raise(palette, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, click.X, click.Y, 0));
            Assert.Equal("Oak", palette.ActiveEditor.Text);
            palette.ActiveEditor.Text = "Walnut";
            // Closing the editor commits the typed text.
            palette.CloseEditor();

            // Exactly one command is pushed, and it is a PropertyValueModifyCmd.
            PropertyValueModifyCmd change = Assert.IsType<PropertyValueModifyCmd>(Assert.Single(pushed));
            // The cell still shows Oak because nothing changes until the command runs.
            Assert.Equal("Oak", material.GetDisplayText(value));
            change.Execute();
            InstanceDwfProperty stored = Assert.Single(saved);
            // One property is saved, with ID 7 and the new value.
            Assert.Equal(new object[] { 7, "Walnut" }, new object[] { stored.PropertyID, stored.Value });
            // The cell now shows the new value, which reached it through the event manager.
            Assert.Equal("Walnut", material.GetDisplayText(value));
        }
    }
}
