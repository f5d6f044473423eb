/*
 * Covers the import/export handler factory for a SQLite system database, and a small password
 * dialog. The handler tests open a system connection on a fresh SQLite file for each test and ask
 * DbSpecificsImportExportHandler.Create for a handler. The second handler test uses reflection to
 * place that connection in a test application and checks that the handler hands it back when a DBA
 * connection is requested. SetPasswordDialogTests calls the dialog's Confirm directly and checks
 * Password and DialogResult.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Manager.Tests
{
    /// <summary>
    /// The database-specific import/export handler that the workspace page and the document plug-in ask for: it
    /// follows the system database's type and is made once per connection.
    /// </summary>
    public class ImportExportHandlerTests : IDisposable
    {
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;

        static ImportExportHandlerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ImportExportHandlerTests()
        {
            sysConnection = new SysConnection(sysFile);
        }

        public void Dispose()
        {
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void AnSQLiteSystemDatabaseGetsTheSQLiteHandler_OncePerConnection()
        {
            // The handler type is picked from the system connection passed in.
            var handler = DbSpecificsImportExportHandler.Create(sysConnection);

            Assert.IsType<SqLiteImportExportHandler>(handler);
            // A second call with the same connection returns the very same instance.
            Assert.Same(handler, DbSpecificsImportExportHandler.Create(sysConnection));
        }

        /// <summary>
        /// Overrides LogOutSysConnection with an empty body, so this application does no log-out
        /// work on the test's connection.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        [Fact]
        public void AnSQLiteSystemDatabaseAsksForNoDbaLogin_TheApplicationsConnectionServes()
        {
            // Declared as Application because OpenSysDbaConnection takes it by ref with that type.
            Application application = new TestApplication();
            // the system connection, as the application's log-in sets it
            typeof(ApplicationImpl).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, sysConnection);

            var handler = DbSpecificsImportExportHandler.Create(sysConnection);

            // No separate DBA connection is opened; the application's own system connection is
            // returned.
            Assert.Same(sysConnection, handler.OpenSysDbaConnection(ref application, DataModel.AdminUserPrivilegeTo.ManageDatabase));
        }
    }

    /// <summary>The password asked for a document whose schema refused the stored one.</summary>
    public class SetPasswordDialogTests
    {
        [Fact]
        public void APasswordIsTakenOnlyWhenBothEntriesAgree()
        {
            // The dialog is disposed at the end of the using block.
            using (var dialog = new SetPasswordDialog())
            {
                dialog.SetDocumentName("WATER");

                // Empty entries are refused even though the two agree.
                Assert.False(dialog.Confirm("", ""));
                Assert.False(dialog.Confirm("secret", "secrets"));
                // Failed confirmations leave Password null.
                Assert.Null(dialog.Password);

                Assert.True(dialog.Confirm("secret", "secret"));
                Assert.Equal("secret", dialog.Password);
                // A successful confirm also sets DialogResult to OK.
                Assert.Equal(System.Windows.Forms.DialogResult.OK, dialog.DialogResult);
            }
        }
    }
}
