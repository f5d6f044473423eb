/*
 * Checks the status form's cancel button, which sets Cancel and raises Canceled once, and the
 * position validator, which turns text into a whole number from -40000 to 40000 or throws.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Validators;
using Xunit;

namespace Autodesk.Map.IM.Forms.Report.Tests
{
    public class ReportFormsTests
    {
        [Fact]
        public void StatusForm_CancelButton_RaisesCanceledAndShowsStatusText()
        {
            using (var form = new StatusForm())
            {
                var canceled = 0;
                form.Canceled += (s, e) => canceled++;
                form.Show();
                form.StatusText = "Importing TB_RPT_PAGE";

                Assert.Equal("Importing TB_RPT_PAGE", form.LabelInfo.Text);
                Assert.Equal("Cancel", form.ButtonCancel.Text);
                Assert.False(form.Cancel);

                form.ButtonCancel.PerformClick();

                Assert.True(form.Cancel);
                Assert.Equal(1, canceled);
                form.Close();
            }
        }

        /// <summary>
        /// "12.6" expects 13, so a fraction is rounded, not cut off; "-40000" is the lower bound
        /// itself and passes unchanged.
        /// </summary>
        [Theory]
        [InlineData("12.6", 13)]
        [InlineData("-40000", -40000)]
        public void PositionValidator_AcceptsNumbersInRange(string text, int expected)
        {
            Assert.Equal(expected, new PositionValidator().ConvertFrom(null, CultureInfo.InvariantCulture, text));
        }

        [Theory]
        [InlineData("40001")]
        [InlineData("left")]
        public void PositionValidator_RejectsOutOfRangeOrText(string text)
        {
            // Assert.Throws matches the exact type, so both 40001, one past the upper bound, and
            // non-numeric text must raise plain System.Exception with this message.
            var ex = Assert.Throws<System.Exception>(() => new PositionValidator().ConvertFrom(null, CultureInfo.InvariantCulture, text));
            Assert.Equal("Enter a whole number from -40000 to 40000.", ex.Message);
        }
    }
}
