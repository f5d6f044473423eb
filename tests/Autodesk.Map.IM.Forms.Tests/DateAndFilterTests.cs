using Autodesk.Map.IM.Forms.DialogControls;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class DateAndFilterTests
    {
        [Fact]
        public void TheDatePopUpOpensOnTheCalendarsRange()
        {
            using (var popUp = new TextBoxDate())
            {
                popUp.Init(null);

                Assert.Equal(System.Windows.Forms.DateTimePicker.MinimumDateTime, popUp.Calendar.MinDate);
                Assert.Equal(popUp.Calendar.Width, popUp.Width);
            }
        }
    }
}
