/*
 * Checks small helpers behind parameter controls: order-sensitive list comparison, reading radio
 * group values as text, and the handlers that make a list box read-only.
 */
using System;
using System.Drawing;
using Autodesk.iLogic.UiBuilder;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Xunit;

public class ParameterControlRulesTests
{
    [Theory]
    [InlineData(new[] { "a", "b" }, new[] { "a", "b" }, true)]
    [InlineData(new[] { "a", "b" }, new[] { "b", "a" }, false)]
    [InlineData(new[] { "a", "b" }, new[] { "a" }, false)]
    public void ListsAreEqualComparesInOrder(string[] inControl, string[] newList, bool equal)
    {
        // Equal means the same length and the same items in the same order.
        Assert.Equal(equal, ParameterUtility.ListsAreEqual(inControl, newList));
    }

    [Fact]
    public void RadioGroupStringsAreTheItemValues()
    {
        var group = new RadioGroup();
        group.Properties.Items.Add(new RadioGroupItem(1.5, "one and a half"));
        group.Properties.Items.Add(new RadioGroupItem("x", "ex"));
        // Each item's value, not its description, is turned into text.
        Assert.Equal(new[] { "1.5", "x" }, ParameterUtility.RadioGroupStrings(group));
    }

    /// <summary>
    /// Exposes the protected focus hooks so the test can mimic the user entering and leaving the
    /// list.
    /// </summary>
    private sealed class FocusableList : ListBoxControl
    {
        public void RaiseEnter() { OnEnter(EventArgs.Empty); }
        public void RaiseLeave() { OnLeave(EventArgs.Empty); }
    }

    [Fact]
    public void ReadOnlyListKeepsItsSelectionOnlyWhileTheUserIsInIt()
    {
        using (var list = new FocusableList())
        {
            list.Items.AddRange(new object[] { "a", "b", "c" });
            list.SelectedIndex = 0;
            // The handler object is not kept in a variable. Its effect shows through the list's
            // own behaviour.
            new ReadOnlyListBoxControlHandlers(list, Color.Gainsboro);

            list.RaiseEnter();
            list.SelectedIndex = 2;
            // While the list has focus, a new selection is undone and goes back to 0.
            Assert.Equal(0, list.SelectedIndex);

            list.RaiseLeave();
            list.SelectedIndex = 2;
            Assert.Equal(2, list.SelectedIndex);
            // After leaving, selection changes stick, and the back colour given to the handlers is
            // in place.
            Assert.Equal(Color.Gainsboro, list.BackColor);
        }
    }
}
