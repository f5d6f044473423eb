/*
 * Tests two designer parts. The serializer copies a control's marked settings into a hashtable and
 * then writes that hashtable onto another control, so the paste step depends on the bag the copy
 * step filled. The hidden controls list is a list view of control names that can be sorted,
 * selected and cleared.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Forms.Designer.Tests
{
    public class ControlSerializerTests
    {
        // A control of the form framework as the serializer sees it (the framework's own dialog
        // controls hold a WPF field, which Mono cannot load).
        public class FieldControl
        {
            /// <summary>
            /// The test expects the serializer to store this value under the key ClassNamespace,
            /// next to the control's runtime type.
            /// </summary>
            public string AssemblyName => "Test.DLL";
            public string ClassNamespace => "Test";
            /// <summary>
            /// Caption's attribute names this as its switch property, and the test keeps it at 0 on
            /// both controls.
            /// </summary>
            public int SupportsCaption { get; set; }

            [Data.Tools.DbSerializable("NAME")]
            public string Name { get; set; }

            [Data.Tools.DbSerializable("COLUMN_NAME")]
            public string ColumnName { get; set; }

            [Data.Tools.DbSerializable("READ_ONLY")]
            public bool ReadOnly { get; set; }

            [Data.Tools.DbSerializable("WIDTH")]
            public int Width { get; set; }

            /// <summary>
            /// With SupportsCaption at 0, the test expects Caption to be neither written to the bag
            /// nor read back from it.
            /// </summary>
            [Data.Tools.DbSerializable("CAPTION", "SupportsCaption")]
            public string Caption { get; set; }
        }

        [Fact]
        public void ACopiedControlKeepsItsSettingsButNotItsName()
        {
            var source = new FieldControl { Name = "txtOwner", ColumnName = "OWNER", ReadOnly = true, Width = 120, Caption = "Owner", SupportsCaption = 0 };
            var bag = new Hashtable();
            new ControlSerializer().Serialize(source, bag);

            // The bag holds the Type object itself under the key Type, not a type name string.
            Assert.Equal(typeof(FieldControl), bag["Type"]);
            Assert.Equal("Test", bag["ClassNamespace"]);
            // a setting whose switch property reads 0 is left out
            Assert.False(bag.ContainsKey("Caption"));

            // Caption starts as "kept" and its switch stays 0, so the test shows that a missing
            // Caption key leaves the property unchanged rather than clearing it.
            var pasted = new FieldControl { Name = "txtCopy", Caption = "kept", SupportsCaption = 0 };
            new ControlSerializer().DeSerialize(pasted, bag);

            Assert.Equal("OWNER", pasted.ColumnName);
            Assert.True(pasted.ReadOnly);
            Assert.Equal(120, pasted.Width);
            // Name is marked serializable, yet the test expects the pasted control to keep its own
            // name.
            Assert.Equal("txtCopy", pasted.Name);
            Assert.Equal("kept", pasted.Caption);
        }
    }

    public class DragDropListBoxTests
    {
        [Fact]
        public void TheHiddenControlsListSortsItsNamesAndReportsTheFirstSelected()
        {
            // The form is shown so the list view gets window handles, which ListView selection
            // depends on.
            using (var form = new Form())
            using (var list = new DragDropListBox())
            {
                form.Controls.Add(list);
                form.Show();
                // With no items, SelectedKey is an empty string rather than null.
                Assert.Equal("", list.SelectedKey);
                Assert.Equal(0, list.SelectedItemCount);

                list.AddItem("txtZone");
                list.AddItem("lblArea");
                list.SortItems();
                // Sorting goes by item text, so "lblArea" comes before "txtZone" whatever the
                // order they were added in.
                Assert.Equal(new[] { "lblArea", "txtZone" }, list.ctl_ListView.Items.Cast<ListViewItem>().Select(i => i.Text));

                list.ctl_ListView.Items[1].Selected = true;
                // Only item 1 is selected, and SelectedKey reports that item's text.
                Assert.Equal("txtZone", list.SelectedKey);

                list.Clear();
                Assert.Equal(0, list.ctl_ListView.Items.Count);
            }
        }
    }
}
