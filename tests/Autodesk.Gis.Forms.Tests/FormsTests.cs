/*
 * Checks small WinForms controls by setting a value or state and reading back the result or
 * counting the change events it raises. It covers angle wrapping, commit and revert in the
 * infinity box, both sort modes of the column sorter, tab selection after a page is removed, and
 * the caption bar's check event.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Xunit;

namespace Autodesk.Gis.Forms.Tests
{
    public class FormsTests
    {
        [Theory]
        [InlineData("90", "90")]
        [InlineData("-30", "330")]
        [InlineData("725.9", "5")]
        [InlineData("north", "0")]
        public void AnAngleIsWrappedIntoOneTurn(string typed, string expected)
        {
            using (AnglePicker picker = new AnglePicker(null))
            {
                // Typed text is wrapped into one turn. For example, -30 becomes 330, and 725.9
                // gives 5, because 725.9 less 720 is 5.9, shown without its fraction. Text that is
                // not a number reads as 0.
                picker.Angle = typed;

                Assert.Equal(expected, picker.Angle);
            }
        }

        [Fact]
        public void TheInfinityBoxCommitsTypedNumbersAndRevertsUnreadableText()
        {
            using (InfinityComboBox box = new InfinityComboBox())
            {
                int changes = 0;
                box.ValueChanged += (s, e) => changes++;
                // The assignment returns infinity. The final count of two shows that this first
                // assignment raises no change; the two changes counted are to 12.5 and back to
                // infinity.
                Assert.Equal(double.PositiveInfinity, box.Value = double.PositiveInfinity);

                box.Text = "12.5";
                box.EndEditing();
                // Text that is not a number is rolled back at EndEditing, so Value stays 12.5 and
                // no change is raised.
                box.Text = "wide";
                box.EndEditing();
                Assert.Equal(12.5, box.Value);
                // INFINITY in capitals is still read as positive infinity.
                box.Text = "INFINITY";
                box.EndEditing();

                Assert.Equal(double.PositiveInfinity, box.Value);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void SortingByCheckPutsCheckedRowsFirstThenOrdersByText()
        {
            List<ListViewItem> items = new List<ListViewItem>
            {
                new ListViewItem("b"), new ListViewItem("c") { Checked = true }, new ListViewItem("a"),
            };
            // The true argument puts checked rows ahead of unchecked ones and then sorts by text,
            // giving c first, then a and b.
            ListViewColumnSorter sorter = new ListViewColumnSorter(true) { Order = SortOrder.Ascending };

            items.Sort(sorter.Compare);
            Assert.Equal(new[] { "c", "a", "b" }, items.ConvertAll(i => i.Text));

            // Without the argument only the text counts, so descending order gives c, b, a.
            sorter = new ListViewColumnSorter { Order = SortOrder.Descending };
            items.Sort(sorter.Compare);
            Assert.Equal(new[] { "c", "b", "a" }, items.ConvertAll(i => i.Text));
        }

        [Fact]
        public void ClosingATabSelectsTheMostRecentlyViewedPage()
        {
            using (Form form = new Form())
            {
                CustomTabControl tabs = new CustomTabControl();
                form.Controls.Add(tabs);
                form.Show();
                TabPage first = new TabPage("first"), second = new TabPage("second"), third = new TabPage("third");
                tabs.TabPages.AddRange(new[] { first, second, third });

                // Viewing third and then first makes third the most recent page left once first is
                // removed. Second, which is never picked here, comes after it in RecentTabPages.
                tabs.SelectedTab = third;
                tabs.SelectedTab = first;
                tabs.TabPages.Remove(first);

                Assert.Same(third, tabs.SelectedTab);
                Assert.Equal(new[] { third, second }, tabs.RecentTabPages);
            }
        }

        [Fact]
        public void TheCaptionBarsCheckBoxReportsItsChanges()
        {
            using (CaptionBar bar = new CaptionBar())
            {
                int changes = 0;
                bar.CheckedChanged += (s, e) => changes++;

                // One change of Checked must raise CheckedChanged exactly once.
                bar.Checked = true;

                Assert.Equal(1, changes);
            }
        }
    }
}
