/*
 * Tests small form helpers one at a time: where InfoDialog puts and places its message, how the
 * date dialog sizes itself and hides, how SharedValueCollection matches keys, the upper() SQL
 * helper, and the null check of the SQL helper factory.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Specialized;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class FormsTests
    {
        [Fact]
        public void InfoDialogShowsTheMessageAtItsFixedPlace()
        {
            using (var dialog = new InfoDialog())
            {
                dialog.ShowMessage("Loading");
                Assert.True(dialog.Visible);
                // The message is shown with one leading space in front of it.
                Assert.Equal(" Loading", dialog.Lbl_Info.Text);
                Assert.Equal(200, dialog.Left);
                Assert.Equal(200, dialog.Top);
                dialog.Close();
            }
        }

        [Fact]
        public void DateDialogTakesTheCalendarsSizeAndHidesWhenLeft()
        {
            using (var dialog = new DTDlgDateTime())
            {
                dialog.Show();
                Assert.Equal(dialog.ctl_Calendar.Width, dialog.Width);
                Assert.Equal(dialog.ctl_Calendar.Height, dialog.Height);
                dialog.ParentTextBox = new System.Windows.Forms.TextBox();
                using (var other = new System.Windows.Forms.Form())
                {
                    other.Show();
                    other.Activate();
                    System.Windows.Forms.Application.DoEvents();
                    // The private Deactivate handler is called through reflection after another
                    // form has taken focus, and with ParentTextBox set it hides the dialog.
                    dialog.GetType().GetMethod("DateTimeDialog_Deactivate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    Assert.False(dialog.Visible);
                }
            }
        }

        [Fact]
        public void SharedValuesAreFoundByTrimmedKeyInAnyCase()
        {
            var values = new SharedValueCollection();
            // Keys are trimmed and compared without regard to case, so the second call overwrites
            // the first entry, and any spacing or casing of the key finds it.
            values.SetValue(" Owner ", "first");
            values.SetValue("OWNER", "second");

            Assert.True(values.ContainsKey("owner"));
            Assert.Equal("second", values.GetValue("  oWnEr"));
            Assert.False(values.ContainsKey("other"));
            // A missing key gives an empty string rather than null.
            Assert.Equal("", values.GetValue("other"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void UpperHelperRejectsAMissingField(string field)
        {
            // Null and empty field names both throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new CommonFormSqlHelper().SqlHelperUpper(field));
        }

        [Fact]
        public void UpperHelperWrapsTheField()
        {
            Assert.Equal("upper(NAME)", new CommonFormSqlHelper().SqlHelperUpper("NAME"));
        }

        [Fact]
        public void SqlHelperNeedsAConnection()
        {
            // Create refuses a null connection.
            Assert.Throws<ArgumentNullException>(() => DbSpecificFormSqlHelper.Create(null));
        }
    }
}
