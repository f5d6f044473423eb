/*
 * Drives the Chart control against a fresh temporary SQLite file holding a three-row PIPE table.
 * Queries are loaded into ZedGraph curves whose shape depends on the chart type, and queries with
 * the wrong number of columns are refused. Chart settings travel as template XML between charts
 * and through the wizard. Dispose closes the connection and deletes the file after each test.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Chart.Exception;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Xunit;
using ZedGraph;

namespace Autodesk.Map.IM.Chart.Tests
{
    public class ChartTests : IDisposable
    {
        private readonly Connection connection;

        static ChartTests()
        {
            // Runs once before any test, so plug-in files are looked up in the test output
            // directory.
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ChartTests()
        {
            connection = new Connection(SqliteFile.CreateNew());
            connection.Open();
            Execute("create table PIPE (KIND varchar(20), X float, LEN float)");
            Execute("insert into PIPE values ('steel', 1, 10)");
            Execute("insert into PIPE values ('steel', 2, 20)");
            // Two steel rows and one pvc row: a bar chart gets one bar per row, and a line chart
            // gets two groups.
            Execute("insert into PIPE values ('pvc', 1, 5)");
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite connections can keep the file open, so the pools are cleared before
            // the file is deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
        }

        [Fact]
        public void BarChartDrawsOneBarPerRowLabelledByTheFirstColumn()
        {
            using (var chart = new Chart())
            {
                // Ordered by LEN the rows are 5, 10, 20, so the labels read pvc, steel, steel and
                // the third bar has Y = 20.
                chart.LoadData(connection, "select KIND, LEN from PIPE order by LEN");
                Assert.Equal(new[] { "pvc", "steel", "steel" }, chart.GraphPane.CurveList.Select(c => c.Label.Text));
                Assert.All(chart.GraphPane.CurveList, c => Assert.IsType<BarItem>(c));
                Assert.Equal(20, chart.GraphPane.CurveList[2].Points[0].Y);
            }
        }

        [Fact]
        public void LineChartStartsANewCurveForEachGroup()
        {
            using (var chart = new Chart())
            {
                chart.ExtendedChartSettings.ChartType = ChartType.Line;
                // A line query takes a group column, then X and Y; the pvc curve gets one point
                // and the steel curve two.
                chart.LoadData(connection, "select KIND, X, LEN from PIPE order by KIND, X");
                Assert.Equal(new[] { "pvc", "steel" }, chart.GraphPane.CurveList.Select(c => c.Label.Text));
                Assert.Equal(2, chart.GraphPane.CurveList[1].Points.Count);
            }
        }

        [Theory]
        [InlineData(ChartType.Bar, "select KIND, X, LEN from PIPE")]
        [InlineData(ChartType.Point, "select KIND, LEN from PIPE")]
        public void AQueryWithTheWrongNumberOfColumnsIsRefused(ChartType type, string sql)
        {
            using (var chart = new Chart())
            {
                chart.ExtendedChartSettings.ChartType = type;
                Assert.Throws<InvalidChartDataException>(() => chart.LoadData(connection, sql));
            }
        }

        [Fact]
        public void NoSqlLeavesTheChartAsItIs()
        {
            using (var chart = new Chart())
            {
                // An empty query runs nothing, and the curve list stays empty.
                chart.LoadData(connection, "");
                Assert.Empty(chart.GraphPane.CurveList);
            }
        }

        [Fact]
        public void TemplateKeepsTheChartSettings()
        {
            string template;
            using (var chart = new Chart())
            {
                chart.ExtendedChartSettings.ChartType = ChartType.Pie;
                chart.GraphPane.Title.Text = "Pipes";
                // The template carries both the chart type and the pane title into the second
                // chart.
                template = chart.GetTemplateXML();
            }
            using (var chart = new Chart())
            {
                chart.LoadTemplateXML(template);
                Assert.Equal(ChartType.Pie, chart.ExtendedChartSettings.ChartType);
                Assert.Equal("Pipes", chart.GraphPane.Title.Text);
            }
        }

        [Fact]
        public void ATemplateHoldingAnotherTypeIsRefused()
        {
            string template;
            using (var chart = new Chart())
            {
                // An object of an unexpected type in the master pane's Tag is written into the
                // template, and loading that template rejects it.
                chart.MasterPane.Tag = new System.Collections.Specialized.StringCollection();
                template = chart.GetTemplateXML();
            }
            using (var chart = new Chart())
            using (var closer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The rejection surfaces in a modal form; this timer closes every open modal form
                // each 50 ms so LoadTemplateXML can return.
                closer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                closer.Start();
                chart.LoadTemplateXML(template);
                // The rejected Tag is not restored onto the loaded chart.
                Assert.Null(chart.ExtendedChartSettings.MasterPane?.Tag);
            }
        }

        [Fact]
        public void TheWizardHandsBackTheTemplateItWasGiven()
        {
            string template;
            using (var chart = new Chart())
            {
                chart.ExtendedChartSettings.ChartType = ChartType.Pie;
                template = chart.GetTemplateXML();
            }
            using (var wizard = new ChartWizzardForm())
            using (var chart = new Chart())
            {
                // The wizard is never shown, so its Template property must return exactly the text
                // it was given.
                wizard.Template = template;
                chart.LoadTemplateXML(wizard.Template);
                Assert.Equal(ChartType.Pie, chart.ExtendedChartSettings.ChartType);
            }
        }
    }
}
