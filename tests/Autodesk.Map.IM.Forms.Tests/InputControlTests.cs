/*
 * Exercises the library's wrapper controls, each of which exposes its System.Windows.Forms control
 * as Desktop, by driving that inner control and checking that state and events pass between the
 * two. Unqualified names such as TextBox and ComboBox resolve to types of the enclosing
 * Autodesk.Map.IM.Forms namespace before the System.Windows.Forms using directive, so WinForms
 * types are written out in full where they are meant. Events that would need user input are
 * simulated through Raise.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class InputControlTests
    {
        /// <summary>
        /// Calls a protected instance method of the WinForms Control class, such as OnKeyUp, with
        /// one event argument; with a wrong method name GetMethod returns null and the call throws
        /// NullReferenceException.
        /// </summary>
        private static void Raise(System.Windows.Forms.Control control, string method, EventArgs e)
        {
            typeof(System.Windows.Forms.Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { e });
        }

        [Fact]
        public void ReturnInTheTextBoxRaisesEnterKeyPressedUnlessSwitchedOff()
        {
            using (var box = new TextBox())
            {
                int pressed = 0;
                box.EnterKeyPressed += (s, e) => pressed++;

                // A key other than Return must not count, so only the second key-up raises
                // EnterKeyPressed.
                Raise(box.Desktop, "OnKeyUp", new KeyEventArgs(Keys.A));
                Raise(box.Desktop, "OnKeyUp", new KeyEventArgs(Keys.Return));
                Assert.Equal(1, pressed);

                // With the switch off, Return raises nothing and the count stays at 1.
                box.AllowEnterKeyPressedEvent = false;
                Raise(box.Desktop, "OnKeyUp", new KeyEventArgs(Keys.Return));
                Assert.Equal(1, pressed);
            }
        }

        [Fact]
        public void TextBoxSettingsReachTheDesktopBox()
        {
            using (var box = new TextBox { MultiLine = true, PasswordStyle = true, MaxLength = 5, Text = "abc" })
            {
                // MultiLine turns on both scroll bars of the inner box, and PasswordStyle masks
                // the text with '*'.
                Assert.Equal(ScrollBars.Both, box.Desktop.ScrollBars);
                Assert.Equal('*', box.Desktop.PasswordChar);
                Assert.Equal(5, box.Desktop.MaxLength);
                Assert.Equal("abc", box.Desktop.Text);

                box.MultiLine = false;
                Assert.Equal(ScrollBars.None, box.Desktop.ScrollBars);
            }
        }

        [Fact]
        public void CheckingARadioButtonUnchecksTheOthersOfItsContainer()
        {
            using (var group = new GroupBox())
            using (var first = new RadioButton { Checked = true })
            using (var second = new RadioButton())
            {
                group.Controls.Add(first);
                group.Controls.Add(second);
                int changes = 0;
                first.CheckedChanged += (s, e) => changes++;
                second.CheckedChanged += (s, e) => changes++;

                // Two changes are expected: one when the first button loses its check and one when
                // the second gains it.
                second.Checked = true;

                Assert.False(first.Checked);
                Assert.True(second.Checked);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void TabPagesBecomeTabsAndSelectingOneRaisesTabChanged()
        {
            using (var tabs = new TabControl())
            using (var general = new TabPage { Text = "General" })
            using (var extra = new TabPage { Text = "Extra" })
            {
                tabs.TabPages.Add(general);
                tabs.TabPages.Add(extra);
                int changed = 0;
                tabs.TabChanged += (s, e) => changed++;
                // The tab control reports changes once it is on the screen.
                tabs.Desktop.CreateControl();

                // Moving from the first page to the second gives index 1 and exactly one
                // TabChanged.
                tabs.SelectedTab = extra;

                Assert.Equal(2, tabs.Desktop.TabPages.Count);
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.Equal(1, changed);
                Assert.Same(extra, tabs.SelectedTab);
            }
        }

        [Fact]
        public void CheckedListKeepsItemsAndListCheckStatesTogether()
        {
            using (var list = new CheckedListBox())
            {
                // Items added checked and unchecked show the same state in the inner list.
                CheckedListBoxItem a = list.Items.Add("A", "Alpha", true);
                CheckedListBoxItem b = list.Items.Add("B", false);
                Assert.True(list.Desktop.GetItemChecked(0));
                Assert.False(list.Desktop.GetItemChecked(1));

                // A check made in the list is copied to the item, and one made on the item to the list.
                list.Desktop.SetItemChecked(1, true);
                Assert.True(b.Checked);
                a.Checked = false;
                Assert.False(list.Desktop.GetItemChecked(0));

                // MoveUp swaps the selected item with the one above it, and the selection and both
                // check states move along with it.
                list.Items.SelectedIndex = 1;
                list.Items.MoveUp();
                Assert.Same(b, list.Items[0]);
                Assert.Equal(0, list.Items.SelectedIndex);
                Assert.True(list.Desktop.GetItemChecked(0));
                Assert.False(list.Desktop.GetItemChecked(1));

                // At the top, MoveUp changes nothing.
                list.Items.MoveUp();
                Assert.Same(b, list.Items[0]);

                // UnCheckAll clears the items' flags and the inner list's checked indices
                // together.
                list.Items.UnCheckAll();
                Assert.False(b.Checked);
                Assert.Empty(list.Desktop.CheckedIndices);
            }
        }

        [Fact]
        public void MovingWithNoSelectionLeavesTheComboItemsAsTheyAre()
        {
            using (var combo = new ComboBox())
            {
                // Adding an ArrayList adds each of its elements as an item, three here.
                combo.Items.Add(new System.Collections.ArrayList { "a", "b", "c" });
                combo.Items.SelectedIndex = -1;

                // With no selection, both moves leave the order and the selection of -1 untouched.
                combo.Items.MoveUp();
                combo.Items.MoveDown();

                Assert.Equal(new[] { "a", "b", "c" }, new[] { combo.Items.Value(0), combo.Items.Value(1), combo.Items.Value(2) });
                Assert.Equal(-1, combo.Items.SelectedIndex);
            }
        }

        [Fact]
        public void CheckedListShowsAChangedValue()
        {
            using (var list = new CheckedListBox())
            {
                list.Items.Add("A", "Alpha", true);
                list.Items.SelectedIndex = 0;

                // Changing the selected item's Value updates SelectedValue and the text shown in
                // the inner list, and the item stays checked.
                list.Items.SelectedItem.Value = "Alpha desc";

                Assert.Equal("Alpha desc", list.Items.SelectedValue);
                Assert.Equal("Alpha desc", list.Desktop.Items[0].ToString());
                Assert.True(list.Desktop.GetItemChecked(0));
            }
        }

        [Fact]
        public void FileAndDirectoryNamesAreTheBoxText()
        {
            using (var file = new FileTextBox { Filename = @"C:\data\a.sqlite" })
            using (var folder = new DirectoryTextBox { DirectoryName = @"C:\data" })
            {
                Assert.Equal(@"C:\data\a.sqlite", file.Text);
                Assert.Equal(@"C:\data\a.sqlite", file.Desktop.Text);
                Assert.Equal(@"C:\data", folder.Desktop.Text);

                folder.Desktop.Width = 500;
                // Child 0 of the inner control is the text box and child 1 the button; for a
                // button 24 wide, a width of 500 gives a text width of 470 and a button at 476,
                // leaving a 6-pixel gap.
                System.Windows.Forms.Control button = folder.Desktop.Controls[1];
                System.Windows.Forms.Control text = folder.Desktop.Controls[0];
                Assert.Equal(500 - button.Width - 6, text.Width);
                Assert.Equal(text.Width + 6, button.Left);
            }
        }

        [Fact]
        public void CanvasDrawsIntoTheImageItShows()
        {
            using (var canvas = new Canvas { Size = new System.Drawing.Size(20, 10) })
            {
                canvas.Clear(System.Drawing.Color.Red);

                // The canvas shows a Bitmap of its own size, and Clear paints into that bitmap, so
                // the pixel at 5,5 reads back red.
                var image = (System.Drawing.Bitmap)canvas.Desktop.Image;
                Assert.Equal(new System.Drawing.Size(20, 10), image.Size);
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), image.GetPixel(5, 5).ToArgb());
            }
        }
    }
}
