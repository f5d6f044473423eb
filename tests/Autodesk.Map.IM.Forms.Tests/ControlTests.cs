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
                Assert.Equal(System.Windows.Forms.DateTimePickerFormat.Custom, ((System.Windows.Forms.DateTimePicker)picker.Desktop).Format);
                Assert.Equal("dd.MM.yyyy HH:mm:ss", ((System.Windows.Forms.DateTimePicker)picker.Desktop).CustomFormat);

                picker.Format = DateTimePickerFormat.Time;
                Assert.True(((System.Windows.Forms.DateTimePicker)picker.Desktop).ShowUpDown);

                var value = new DateTime(2020, 2, 29, 13, 45, 0);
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
                Assert.Same(label, group.Controls.GetChild(" LBLNAME "));

                group.Controls.Remove(label);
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
                Assert.True(box.Checked);
            }
        }
    }
}
