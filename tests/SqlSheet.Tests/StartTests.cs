using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Autodesk.IDM.Embedded;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.SqlSheet;
using Xunit;

namespace SqlSheet.Tests
{
    /// <summary>
    /// SqlSheet.exe's Main behind ASC.Initialize: the same steps, then the form, which reads this process's arguments.
    /// Once the form has connected, a select runs through the sheet's engine and the title and output are printed.
    /// </summary>
    public static class Behind
    {
        [STAThread]
        public static void Main(string[] args)
        {
            ProductInfo.SetCurrentlyRunningProduct(Product.SQLSheet);
            Log4Net.Configure(ProductInfo.CurrentProductName);
            Dialog.ProcessKill += (sender, e) => EmbeddedConstants.TryDeleteSessionTempPath();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var form = new SqlSheetForm();
            form.Shown += (sender, e) =>
            {
                var output = form.SqlSheetControl.OutputTextBox;
                form.SqlSheetControl.Execute("select NAME from PIPE order by ID");
                // The sheet runs a statement on its own thread and whitens the output when it is done.
                var until = DateTime.Now.AddSeconds(20);
                while (output.BackColor != System.Drawing.Color.White && DateTime.Now < until)
                {
                    Application.DoEvents();
                }
                Application.DoEvents();
                Console.WriteLine(form.Text);
                Console.WriteLine(output.Text);
                form.Close();
            };
            Application.Run(form);
        }
    }

    public class StartTests
    {
        [Fact]
        public void WithASqliteFilesArgumentsTheStartOpensTheSheetOnThatFileAndSelectsItsRows()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
            using (var connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "create table PIPE (ID integer primary key, NAME varchar(20)); "
                        + "insert into PIPE values (1, 'main'); insert into PIPE values (2, 'branch')";
                    command.ExecuteNonQuery();
                }
            }
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlSheet.Tests.exe");
            // As on a new installation: the sheet makes its own data folder.
            string data = Path.Combine(Path.GetDirectoryName(exe), "Data");
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"DatabaseType=SQLite;FileName=" + file + ";\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe)
            };
            string printed;
            using (Process process = Process.Start(start))
            {
                // Without a connection from the arguments the sheet would wait in its login dialog.
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                }
                printed = process.StandardOutput.ReadToEnd();
            }
            File.Delete(file);

            Assert.Contains("SQLite - " + file, printed);
            Assert.Matches(@"main\s+branch", printed);
            Assert.True(File.Exists(Path.Combine(data, "SqlSheet", "SqlSheet.dat")));
        }
    }
}
