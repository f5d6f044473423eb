using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms.Basis.Tests;
using Xunit;

namespace Autodesk.Map.IM.Excel.Tests
{
    /// <summary>
    /// The Excel plug-in as the shipped tbp files give it to a form beside the record dialog's
    /// plug-in (listed in file order, as the application reads a folder), on a form over an SQLite
    /// table of three rows.
    /// </summary>
    public class MyDialogTests : IDisposable
    {
        private readonly RecordDialogModel model = new RecordDialogModel("Autodesk.Map.IM.Excel.tbp", "Autodesk.Map.IM.Forms.Basis.tbp");

        public void Dispose() => model.Dispose();

        [Fact]
        public void ThePlugInAddsItsEntriesToTheRecordDialogsImportExportAndFilterMenus()
        {
            Dialog dialog = model.Open();
            var plugIn = (MyDialog)dialog.PlugIns.Cast<PlugIn>().Single(p => p.PlugInObject is MyDialog).PlugInObject;

            Assert.Same(dialog.ContextMenu.MenuItems.GetItemByKey(BasisDialog.MenuItem_ExportKey), plugIn.mnuExport);
            Assert.Equal(new[] { "Excel (direct)", "Excel (form data)", "ASCII file (direct)", "ASCII file (form data)", "XML" }, plugIn.mnuExport.MenuItems.Cast<MenuItem>().Take(5).Select(m => m.Text));
            Assert.Same(plugIn.mnuExcelImportDirect, plugIn.mnuImport.MenuItems.Cast<MenuItem>().First());
            Assert.Contains(plugIn.mnuExcelFilter, plugIn.mnuFilter.MenuItems.Cast<MenuItem>());
            // the SQL loader export is offered on Oracle models only
            Assert.DoesNotContain(plugIn.mnuSqlExport, plugIn.mnuExport.MenuItems.Cast<MenuItem>());
        }

        [Fact]
        public void TheDirectTextExportWritesTheFormsRowsWithTheChosenSeparators()
        {
            Dialog dialog = model.Open();
            model.Execute("update PIPE set NAME='main, north' where ID=1");
            // the form's record count, as its requery sets it (the requery tells the dialog controls, whose type Mono does not load)
            typeof(Forms.Record).GetField("mRecordCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog.Record, 3L);
            dialog.Record.OrderBy = "ID";
            object export = Activator.CreateInstance(typeof(MyDialog).Assembly.GetType("Autodesk.Map.IM.Excel.AsciiExportDirect"));
            // the form it runs on, as Run sets it before showing the column choice
            export.GetType().GetField("mDialog", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(export, dialog);
            string file = Path.Combine(Path.GetTempPath(), "ascii-" + Guid.NewGuid().ToString("N") + ".txt");
            var columns = new ArrayList { new KeyValueItem("ID", "Id"), new KeyValueItem("NAME", "Name") };
            try
            {
                // the export ends by showing the file on the desktop: 016's Server moves to the drive root of the current
                // directory (a path with no backslash here gives "", which Mono refuses) and calls shell32, which Mono lacks
                System.Exception shown = Xunit.Record.Exception(() => export.GetType().GetMethod("RunExport").Invoke(export, new object[] { file, columns, false, ",", ";" }))?.InnerException;
                Assert.True(shown == null || shown is EntryPointNotFoundException || shown is ArgumentException, shown?.ToString());

                Assert.Equal(new[] { "ID;NAME", "1;main, north", "2;branch", "3;service" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
