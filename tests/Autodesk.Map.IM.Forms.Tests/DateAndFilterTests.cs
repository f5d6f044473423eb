/*
 * Checks the date pop-up's calendar range, how SqlHelper.MangleWhere rewrites a filter for several
 * tables, and how Tools.ToFilterValue expands a bare year into a date bound.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class DateAndFilterTests
    {
        static DateAndFilterTests()
        {
            // the SQLite data access plug-in, for the date literals
            _ = TestTbpFolder.File;
        }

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
            // The key column id is replaced by KEYCOLXXX whatever its case, while the quoted 'Main
            // St' and the name column stay as written.
            Assert.Equal("name = 'Main St' AND KEYCOLXXX > 5",
                DialogControls.Helper.SqlHelper.MangleWhere("name = 'Main St' AND id > 5", "{T1,T2}", "ID", "NAME"));
            // Here the ID inside the name expression ID || NAME is left alone; only the separate
            // id = 2 becomes KEYCOLXXX.
            Assert.Equal("ID || NAME = 'a1' or KEYCOLXXX = 2",
                DialogControls.Helper.SqlHelper.MangleWhere("ID || NAME = 'a1' or id = 2", "{T1,T2}", "id", "ID || NAME"));
        }
    
        [Fact]
        public void AYearAfterAnUpperBoundOperatorReachesTheYearsEnd()
        {
            var file = SqliteFile.CreateNew();
            using (var connection = new Connection(file))
            {
                var tools = new ConnectionTools(connection);

                // With <= the year 2010 becomes its last second, 23:59:59 on 31 December; with >
                // it becomes 1 January.
                Assert.Equal(" AND ( D <= " + tools.ToSqlDateValue(new DateTime(2010, 12, 31, 23, 59, 59)) + " )",
                    Forms.Tools.ToFilterValue(tools, "D", "<=2010", DataType.Date));
                Assert.Equal(" AND ( D > " + tools.ToSqlDateValue(new DateTime(2010, 1, 1)) + " )",
                    Forms.Tools.ToFilterValue(tools, "D", ">2010", DataType.Date));
            }
        }
    }
}
