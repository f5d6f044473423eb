/*
 * Checks the forms ComboBox item list: the first added item is selected, only some selection
 * changes raise SelectionChanged, and moving and removing keep keys and selection consistent.
 */
using Autodesk.Map.IM.Forms.Events;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class ComboBoxTests
    {
        [Fact]
        public void FirstItemIsSelectedAndOnlyTheUsersChangesAreReported()
        {
            using (var combo = new ComboBox())
            {
                ComboBoxEventArgs raised = null;
                int count = 0;
                combo.SelectionChanged += (s, e) => { raised = e; count++; };

                combo.Items.Add("k1", "One");
                combo.Items.Add("k2", "Two");
                Assert.Equal("k1", combo.SelectedKey);
                // The first item is selected as it is added, without raising the event, so the
                // count stays 0.
                Assert.Equal(0, count);

                combo.Items.SelectedKey = "k2";
                Assert.Equal(1, count);
                Assert.Equal("k2", raised.Key);
                Assert.Equal("Two", raised.Value);

                // An unknown key matches nothing and is ignored, so the selection stays on k2.
                combo.Items.SelectedKey = "unknown";
                Assert.Equal("k2", combo.SelectedKey);

                combo.AllowSelectionChangedEvent = false;
                // Text "One" selects k1 by its value while events are off, so the count stays at
                // 1.
                combo.Text = "One";
                Assert.Equal("k1", combo.SelectedKey);
                Assert.Equal(1, count);
            }
        }

        [Fact]
        public void MovingAnItemKeepsItSelected()
        {
            using (var combo = new ComboBox())
            {
                // The test expects items added from a list to use each string as both key and
                // value, which ContainsKey("c") below relies on.
                combo.Items.Add(new System.Collections.ArrayList { "a", "b", "c" });
                combo.Items.SelectedIndex = 2;

                combo.Items.MoveUp();

                Assert.Equal("c", combo.Items.Value(1));
                Assert.Equal("b", combo.Items.Value(2));
                Assert.Equal(1, combo.Items.SelectedIndex);
                Assert.True(combo.Items.ContainsKey("c"));

                combo.Items.Remove("c");
                Assert.Equal(2, combo.Items.Count);
            }
        }
    }
}
