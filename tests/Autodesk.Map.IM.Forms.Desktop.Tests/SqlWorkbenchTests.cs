/*
 * Opens SqlWorkbench over a fresh SQLite database holding one table, PIPE, and adds an in-memory
 * DataTable named MEMO as an extra data source. It then checks through the workbench dialog that
 * both are offered as tables, and that the SQL text survives closing with OK. Dispose clears the
 * SQLite pools before deleting the file.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop.SqlDialogs;
using Xunit;

public class SqlWorkbenchTests : IDisposable
{
    private readonly Connection connection;

    static SqlWorkbenchTests()
    {
        // Plug-in files are looked for in the test output folder.
        Autodesk.Map.IM.TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
    }

    public SqlWorkbenchTests()
    {
        connection = new Connection(SqliteFile.CreateNew());
        connection.Open();
        using (var command = new Command("create table PIPE (NAME varchar(20))", connection))
            command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        connection.Dispose();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
    }

    [Fact]
    public void TheWorkbenchOffersTheDatabaseTablesAndTheHandedOnDataSources()
    {
        var workbench = new SqlWorkbench(connection);
        workbench.AddDatasource(new DataTable("MEMO"));
        workbench.Sql = "select NAME from PIPE";
        string[] tables = null;
        // The workbench dialog is modal, so a UI-thread timer waits for the window holding
        // ListTables, reads its items and presses OK.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("ListTables", true).Length > 0);
            if (dialog == null)
                return;
            timer.Stop();
            tables = ((ListBox)dialog.Controls.Find("ListTables", true)[0]).Items.Cast<object>().Select(i => i.ToString()).ToArray();
            ((Button)dialog.Controls.Find("ButtonOK", true)[0]).PerformClick();
        };
        timer.Start();

        Assert.Equal(DialogResult.OK, workbench.ShowDialog());
        // Ignoring case keeps the check independent of how the database reports the table name.
        Assert.Contains("PIPE", tables, StringComparer.OrdinalIgnoreCase);
        Assert.Contains("MEMO", tables);
        // Closing with OK leaves the SQL text exactly as it was set.
        Assert.Equal("select NAME from PIPE", workbench.Sql);
    }
}
