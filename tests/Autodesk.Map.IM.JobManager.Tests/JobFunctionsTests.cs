/*
 * Checks the desktop job functions and the dialogs they ask through, on a document whose only set
 * field is the connection of a new SQLite workspace. The job functions are called with null and
 * must not fail. The state, password and topic dialogs are built directly, and their answer
 * properties are read after controls are set. A conflict check over an empty topic list must
 * report nothing to solve. Dispose closes both connections, clears the pools and deletes both
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.ConflictManager.Desktop;
using Autodesk.Map.IM.JobManager.Desktop;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The desktop job functions and the dialogs they ask through, on a document of an SQLite workspace.
    /// </summary>
    public class JobFunctionsTests : IDisposable
    {
        /// <summary>
        /// Supplies the Documents collection for the document; logging out of the sys connection
        /// does nothing here.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        static JobFunctionsTests()
        {
            // IMEditor is set only when no product is set yet.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public JobFunctionsTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            // Only the connection is set; these tests do not set up the map logic or the settings.
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Returns the first direct child control of the form that has type T and matches, so a
        /// control nested in a panel is not found. First throws InvalidOperationException when
        /// nothing matches.
        /// </summary>
        private static T Field<T>(object form, Func<T, bool> match) where T : System.Windows.Forms.Control
        {
            return ((Form)form).Controls.OfType<T>().First(match);
        }

        [Fact]
        public void TheJobFunctions_DoNothingWithoutAJob()
        {
            var functions = new CommonJobFunctions(document, new System.Windows.Forms.Control());
            // ChangeState returns false for a null job. The three calls after it return nothing,
            // so the test passes as long as none of them throws.
            Assert.False(functions.ChangeState((Job)null));
            functions.ChangeStatePerTopic(null);
            functions.DeleteJob(null);
            functions.CheckJobConflics(null);
        }

        [Fact]
        public void TheStateDialog_OffersTheReachableStatesAndGivesTheChosenOne()
        {
            var draft = new JobState(connection, "Draft", true);
            var done = new JobState(connection, "Done", false);
            using (var form = new FormSelectStateJob("Job 1", new[] { draft, done }, document))
            {
                // The first state is selected at the start. Setting the combo box to index 1 turns
                // SelectedState into the second state, done.
                Assert.Same(draft, form.SelectedState);
                var box = Field<System.Windows.Forms.ComboBox>(form, c => true);
                box.SelectedIndex = 1;
                Assert.Same(done, form.SelectedState);
            }

            using (var form = new FormSelectStateJob("Job 1", new JobState[0], document))
            {
                // With no states to offer, there is no selection and the OK button is disabled.
                Assert.Null(form.SelectedState);
                Assert.False(Field<System.Windows.Forms.Button>(form, b => b.DialogResult == DialogResult.OK).Enabled);
            }
        }

        [Fact]
        public void ThePasswordDialog_GivesThePasswordAsTyped()
        {
            using (var form = new FormJobPassword(document, new JobState(connection, "Draft", true), new JobState(connection, "Done", false)))
            {
                // The text box is the form's first TextBox, and Password returns its text
                // unchanged.
                Field<System.Windows.Forms.TextBox>(form, c => true).Text = "secret";
                Assert.Equal("secret", form.Password);
            }
        }

        [Fact]
        public void TheTopicDialog_GivesNoTopicWhenNoneIsTicked()
        {
            using (var form = new FormSelectTopicJob(document, new List<JobTopic>()))
            {
                // With no topics, the selection is an empty collection, not null.
                Assert.Empty(form.SelectedJobTopics);
            }
        }

        [Fact]
        public void TheConflictCheck_OfNoTopic_FindsNothingToSolve()
        {
            // A new job with an empty topic list gives the status NoConflictsToSolve.
            var job = new Job(connection);
            Assert.Equal(JobConflictExplorer.Status.NoConflictsToSolve,
                JobConflictExplorer.CheckForConflicts(document, job, new JobState(connection, "Done", false), new List<JobTopic>(), true, null));
        }
    }
}
