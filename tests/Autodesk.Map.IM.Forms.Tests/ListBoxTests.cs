/*
 * Checks when ListBox raises SelectionChanged and which key and value it carries, and that
 * multi-selection keeps several rows selected.
 */
using Autodesk.Map.IM.Forms.Events;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class ListBoxTests
    {
        [Fact]
        public void SelectingARowRaisesSelectionChangedWithItsKeyAndValue()
        {
            using (var list = new ListBox())
            {
                ListEventArgs raised = null;
                int count = 0;
                list.SelectionChanged += (s, e) => { raised = e; count++; };

                list.Items.Add("r1", "Report one");
                list.Items.Add("plain");
                // Adding rows raises no SelectionChanged.
                Assert.Equal(0, count);

                // A row added with one argument reports that text as both its key and its value.
                list.Items.SelectedKey = "plain";
                Assert.Equal("plain", raised.Key);
                Assert.Equal("plain", raised.Value);

                list.Items.SelectedKey = "r1";
                Assert.Equal("r1", raised.Key);
                Assert.Equal("Report one", raised.Value);
                Assert.Equal("r1", list.SelectedKey);

                // With the switch off, selecting another row leaves the count at 2.
                list.AllowSelectionChangedEvent = false;
                list.Items.SelectedKey = "plain";
                Assert.Equal(2, count);
            }
        }

        [Fact]
        public void MultiSelectionKeepsSeveralRowsSelected()
        {
            using (var list = new ListBox { MultiSelection = true })
            {
                list.Items.Add("a");
                list.Items.Add("b");
                list.Items.Add("c");

                // With MultiSelection on, selecting row 2 keeps row 0 selected, and row 1 stays
                // unselected.
                list.SetSelected(0, true);
                list.SetSelected(2, true);

                Assert.Equal(2, list.Items.SelectedItems.Count);
                Assert.False(list.Desktop.GetSelected(1));
            }
        }
    }
}
