/*
 * Tests report maintenance, each on a fresh SQLite connection: replacing obsolete function
 * scripts, removing a report by name, refusing an import file with several reports, and loading a
 * data set of report rows. Each test creates only the report tables it needs through
 * ConnectionTools, which also runs the checks as scalar queries. Dispose closes the connection,
 * clears the SQLite pool and deletes the file named by the connection's identifier.
 */
using System;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Xunit;

namespace Autodesk.Map.IM.Forms.Report.Tests
{
    public class ReportExchangeTests : IDisposable
    {
        private readonly Connection connection;
        private readonly ConnectionTools tools;

        static ReportExchangeTests()
        {
            // Set in the static constructor, so it happens once before any test's connection is
            // made.
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ReportExchangeTests()
        {
            connection = new Connection(SqliteFile.CreateNew());
            connection.Open();
            tools = new ConnectionTools(connection);
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            // The file name is read back from the connection's identifier because the SqliteFile
            // was never stored in a field.
            System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
        }

        [Fact]
        public void ObsoleteFunctionScriptsAreReplacedInTheReportTables()
        {
            tools.Execute("create table TB_RPT_FUNCTION (ID integer primary key, REPORT_ID integer, NAME varchar(50), CODE varchar(2000))");
            // The obsolete body has spaces around it; the expected result shows them gone along
            // with the replacement.
            tools.Execute("insert into TB_RPT_FUNCTION (ID, REPORT_ID, NAME, CODE) values (1, 1, 'GetUserName', '  return Connection.UserName  ')");
            // A custom body under this name is left as written.
            tools.Execute("insert into TB_RPT_FUNCTION (ID, REPORT_ID, NAME, CODE) values (2, 1, 'WorkspaceName', 'return \"custom\"')");
            // The obsolete call without return, under another name, is also left as it is, so the
            // update is not a blanket text substitution.
            tools.Execute("insert into TB_RPT_FUNCTION (ID, REPORT_ID, NAME, CODE) values (3, 1, 'Other', 'Connection.UserName')");

            new ReportUpdate(connection).ReplaceObsoleteMethodsInReportTables();

            Assert.Equal("return Me.Connection.Identifier.ShortConnectionString", tools.StrValue("select CODE from TB_RPT_FUNCTION where ID = 1"));
            Assert.Equal("return \"custom\"", tools.StrValue("select CODE from TB_RPT_FUNCTION where ID = 2"));
            Assert.Equal("Connection.UserName", tools.StrValue("select CODE from TB_RPT_FUNCTION where ID = 3"));
        }

        [Fact]
        public void RemovingAReportByNameDeletesItsLayoutTreeOnly()
        {
            // Every report-keyed table gets the same ID and REPORT_ID layout.
            foreach (var table in new[] { "FUNCTION", "FUNCTION_CODE", "PLUGIN", "PARAMETER", "SQL", "SQL_CODE", "PAGE" })
                tools.Execute("create table TB_RPT_" + table + " (ID integer primary key, REPORT_ID integer)");
            tools.Execute("create table TB_RPT_REPORT (ID integer primary key, NAME varchar(50))");
            tools.Execute("create table TB_RPT_GROUP (ID integer primary key, PAGE_ID integer)");
            tools.Execute("create table TB_RPT_SECTION (ID integer primary key, GROUP_ID integer)");
            tools.Execute("create table TB_RPT_ZONE (ID integer primary key, SECTION_ID integer)");
            tools.Execute("create table TB_RPT_CONTROL (ID integer primary key, ZONE_ID integer)");
            // Two reports, each with a full chain of page, group, section, zone and control, all
            // using the report's number as their ID.
            foreach (var id in new[] { 1, 2 })
            {
                tools.Execute("insert into TB_RPT_REPORT (ID, NAME) values (" + id + ", 'Report" + id + "')");
                tools.Execute("insert into TB_RPT_FUNCTION (ID, REPORT_ID) values (" + id + ", " + id + ")");
                tools.Execute("insert into TB_RPT_PAGE (ID, REPORT_ID) values (" + id + ", " + id + ")");
                tools.Execute("insert into TB_RPT_GROUP (ID, PAGE_ID) values (" + id + ", " + id + ")");
                tools.Execute("insert into TB_RPT_SECTION (ID, GROUP_ID) values (" + id + ", " + id + ")");
                tools.Execute("insert into TB_RPT_ZONE (ID, SECTION_ID) values (" + id + ", " + id + ")");
                tools.Execute("insert into TB_RPT_CONTROL (ID, ZONE_ID) values (" + id + ", " + id + ")");
            }
            var exchange = new XmlExchange(connection);
            // The lookup ignores case: 'report1' finds Report1.
            Assert.True(exchange.Contains("report1"));

            // A name with surrounding spaces still matches; removing a name that doesn't exist
            // changes nothing and does not throw.
            exchange.Remove(" report1 ");
            exchange.Remove("missing");

            Assert.False(exchange.Contains("Report1"));
            foreach (var table in new[] { "REPORT", "FUNCTION", "PAGE", "GROUP", "SECTION", "ZONE", "CONTROL" })
                Assert.Equal(12L, tools.LngValue("select count(*) * 10 + min(ID) from TB_RPT_" + table));
        }

        [Fact]
        public void ImportOfAFileWithSeveralReportsFailsBeforeWriting()
        {
            tools.Execute("create table TB_RPT_REPORT (ID integer primary key, NAME varchar(50), CAPTION varchar(50))");
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // One file holding two TB_RPT_REPORT rows.
            System.IO.File.WriteAllText(file, "<Report><FORMS_VERSION><Version>0</Version></FORMS_VERSION><FILEINFO><FileType>Report</FileType></FILEINFO>"
                + "<TB_RPT_REPORT><ID>1</ID><NAME>A</NAME></TB_RPT_REPORT><TB_RPT_REPORT><ID>2</ID><NAME>B</NAME></TB_RPT_REPORT></Report>");
            try
            {
                // Load returns false and leaves the report table empty.
                Assert.False(new XmlExchange(connection).Load(file));
                Assert.Equal(0L, tools.LngValue("select count(*) from TB_RPT_REPORT"));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void LoadAllImportsChartRowsForTheirNewControl()
        {
            tools.Execute("create table TB_RPT_REPORT (ID integer primary key, NAME varchar(50), CAPTION varchar(50))");
            tools.Execute("create table TB_RPT_CONTROL (ID integer primary key, ZONE_ID integer)");
            tools.Execute("create table TB_RPT_CHART (ID integer primary key, CONTROL_ID integer, TEMPLATE_DATA varchar(50))");
            // Because control 5 already exists, the imported control lands on ID 6, and the chart
            // row's CONTROL_ID of 1 has to be rewritten to match.
            tools.Execute("insert into TB_RPT_CONTROL (ID, ZONE_ID) values (5, 0)");
            var dataSet = new System.Data.DataSet();
            // Each entry has the form table:columns:values, split on ':' and then ','; every
            // column is added without a type, so it holds strings.
            foreach (var table in new[] { "TB_RPT_REPORT:ID,NAME:1,R", "TB_RPT_CONTROL:ID,ZONE_ID:1,0", "TB_RPT_CHART:ID,CONTROL_ID,TEMPLATE_DATA:1,1,bars" })
            {
                var parts = table.Split(':');
                var dataTable = dataSet.Tables.Add(parts[0]);
                foreach (var column in parts[1].Split(','))
                    dataTable.Columns.Add(column);
                // Rows.Add with the string array fills the columns in the order they were added.
                dataTable.Rows.Add(parts[2].Split(','));
            }

            new XmlExchange(connection).LoadAll(dataSet);

            Assert.Equal("bars", tools.StrValue("select TEMPLATE_DATA from TB_RPT_CHART where CONTROL_ID = 6"));
        }
    }
}
