/*
 * Checks that property changes and clicks on the forms wrappers reach the WinForms controls they
 * expose as Desktop. It also checks that a container keeps its own list and the desktop list in
 * step. The last test runs the administrator's toolbar sizing method by reflection on an object
 * built without a constructor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class ControlTests
    {
        [Fact]
        public void DateTimePickerFormatAndValueReachTheDesktopPicker()
        {
            using (var picker = new DateTimePicker())
            {
                picker.Format = DateTimePickerFormat.DateAndTime;
                // WinForms has no date-and-time format, so DateAndTime maps to Custom with a fixed
                // day.month.year, 24-hour pattern.
                Assert.Equal(System.Windows.Forms.DateTimePickerFormat.Custom, ((System.Windows.Forms.DateTimePicker)picker.Desktop).Format);
                Assert.Equal("dd.MM.yyyy HH:mm:ss", ((System.Windows.Forms.DateTimePicker)picker.Desktop).CustomFormat);

                picker.Format = DateTimePickerFormat.Time;
                // Time turns on the up-down spinner in place of the drop-down calendar.
                Assert.True(((System.Windows.Forms.DateTimePicker)picker.Desktop).ShowUpDown);

                var value = new DateTime(2020, 2, 29, 13, 45, 0);
                // A leap day with a time of day checks that both the date and the time survive the
                // round trip.
                picker.Value = value;
                Assert.Equal(value, picker.Value);
            }
        }

        [Fact]
        public void ContainerShowsItsControlsAndFindsThemByName()
        {
            using (var group = new GroupBox())
            using (var label = new Label { Name = "lblName", Text = "Name" })
            {
                group.Controls.Add(label);

                Assert.Same(group, label.Parent);
                Assert.Contains(label.Desktop, group.Desktop.Controls.Cast<System.Windows.Forms.Control>());
                // The lookup trims the name and ignores case, so " LBLNAME " finds lblName.
                Assert.Same(label, group.Controls.GetChild(" LBLNAME "));

                group.Controls.Remove(label);
                // Removing the label detaches it from both the wrapper's list and the desktop's
                // list.
                Assert.Empty(group.Desktop.Controls);
                Assert.Empty(group.Controls);
            }
        }

        [Theory]
        [InlineData(HorizontalAlignment.Right, System.Drawing.ContentAlignment.TopRight)]
        [InlineData(HorizontalAlignment.Center, System.Drawing.ContentAlignment.TopCenter)]
        [InlineData(HorizontalAlignment.Left, System.Drawing.ContentAlignment.TopLeft)]
        public void LabelAlignmentMapsToTheDesktopLabel(HorizontalAlignment alignment, System.Drawing.ContentAlignment expected)
        {
            using (var label = new Label())
            {
                // Each horizontal alignment maps to the top row of ContentAlignment, and reading
                // it back gives the same value.
                label.TextAlign = alignment;
                Assert.Equal(expected, label.Desktop.TextAlign);
                Assert.Equal(alignment, label.TextAlign);
            }
        }

        [Fact]
        public void ClickOnTheDesktopCheckBoxRaisesTheFormsClick()
        {
            using (var box = new CheckBox())
            {
                object sender = null;
                box.Click += (s, e) => sender = s;
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(box.Desktop, new object[] { EventArgs.Empty });

                Assert.Same(box, sender);
                // The click also toggles the box from unchecked to checked.
                Assert.True(box.Checked);
            }
        }

        /// <summary>
        /// The administrator places a document's admin toolbar by the width of its strip's last item (AdjustToolBarWidth,
        /// run on File > Open for every document), also when no plug-in has put a button on it.
        /// </summary>
        [Fact]
        public void TheAdministratorSizesADocumentToolbarWithOrWithoutButtons()
        {
            MethodInfo adjust = typeof(ApplicationAdministratorControl).GetMethod("AdjustToolBarWidth", BindingFlags.Instance | BindingFlags.NonPublic);
            // GetUninitializedObject skips every constructor, so the method runs with all instance
            // fields at their default values.
            object administrator = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ApplicationAdministratorControl));
            using (var empty = new ToolBarControl(false) { Toolbar = new ToolBar() })
            using (var full = new ToolBarControl(false) { Toolbar = new ToolBar() })
            {
                var first = new ToolBarButton();
                full.Toolbar.Buttons.Add(first, "", "First");
                full.Toolbar.Buttons.Add(new ToolBarButton(), "", "Second");
                empty.Refresh();
                full.Refresh();

                // The empty toolbar gets no assertion; its call only has to complete without
                // throwing.
                adjust.Invoke(administrator, new object[] { empty.Desktop });
                adjust.Invoke(administrator, new object[] { full.Desktop });
                // The sized toolbar must be wider than its first button alone, so its width
                // reaches past that button.
                Assert.True(full.Desktop.Width > first.Desktop.Width);
            }
        }
}
}
