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

        [Fact]
        public void AMultiTableFilterKeepsTheCaseOfItsLiterals()
        {
            Assert.Equal("name = 'Main St' AND KEYCOLXXX > 5",
                DialogControls.Helper.SqlHelper.MangleWhere("name = 'Main St' AND id > 5", "{T1,T2}", "ID", "NAME"));
            Assert.Equal("ID || NAME = 'a1' or KEYCOLXXX = 2",
                DialogControls.Helper.SqlHelper.MangleWhere("ID || NAME = 'a1' or id = 2", "{T1,T2}", "id", "ID || NAME"));
        }
    }
}
