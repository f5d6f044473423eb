/*
 * Opens a new SQLite workspace whose workspace and system connections share the same file. It
 * feeds a test structure-update plug-in with three version steps to the dialog, runs Form.OnLoad
 * by reflection, and reads the private version-info box. The tests check which steps are listed
 * for the plug-in's current version and the text shown when no step applies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Update.Forms.Tests
{
    /// <summary>
    /// The structure update dialog lists, per plug-in, each version step above the document's version.
    /// </summary>
    public class StructureUpdateDialogTests : IDisposable
    {
        /// <summary>
        /// Current stands for the document's version. The steps are returned newest first, and only
        /// the 1.2.0 step has a second delegate, which returns false.
        /// </summary>
        private sealed class PipesPlugIn : DocumentStructureUpdatePlugIn
        {
            public VersionNumber Current = new VersionNumber(1, 0, 0);

            public override DMCodeNumber DataModelCode => new DMCodeNumber(9, 1, 0);
            public override string DataModelCodeText => "Pipes";
            public override VersionNumber GetCurrentVersion() => Current;

            /// <summary>
            /// The listing at 783 and 785 shows these steps in ascending order, each starting at
            /// the previous step's target version.
            /// </summary>
            protected override List<DocumentStructureUpdateVersionBase> GetRawVersionSteps() => new List<DocumentStructureUpdateVersionBase>
            {
                new DocumentStructureUpdateVersion(new VersionNumber(1, 2, 0), "adds the valves", s => { }, s => false),
                new DocumentStructureUpdateVersion(new VersionNumber(1, 1, 0), "adds the pipes", s => { }),
                new DocumentStructureUpdateVersion(new VersionNumber(1, 0, 0), "creates the model", s => { }),
            };
        }

        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static StructureUpdateDialogTests()
        {
            // The data-access factories register from the tbp files beside the tests, wherever xunit copies the assemblies.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public StructureUpdateDialogTests()
        {
            identifier = SqliteFile.CreateNew();
            // The workspace and system connections are both opened on the same file.
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite handles would keep the file open and make File.Delete fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        private string VersionInfo(PipesPlugIn plugIn)
        {
            // The plug-in gets the connection before the dialog reads from it.
            plugIn.TBConnection = connection;
            using (var handler = new UpdatePlugInHandler(connection, null))
            using (var dialog = new StructureUpdateDialog(handler))
            {
                dialog.AddPlugIn(plugIn);
                // The form is never shown, so OnLoad is invoked directly, and the version text is
                // present once it returns.
                typeof(Form).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { EventArgs.Empty });
                // The field name must match the dialog's private rich text box exactly.
                var box = (RichTextBox)typeof(StructureUpdateDialog).GetField("rtbVersionInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                return box.Text;
            }
        }

        [Fact]
        public void ListsEveryStepAboveTheDocumentsVersion()
        {
            string text = VersionInfo(new PipesPlugIn());

            // The 1.0.0 step equals the current version and is left out, as 786 checks.
            Assert.Contains("From version 1.0.0 to version 1.1.0: adds the pipes", text);
            // the next step starts where the one before ended; a step whose condition fails is marked as done
            Assert.Contains("From version 1.1.0 to version 1.2.0:  (the structure is already up to date)adds the valves", text);
            Assert.DoesNotContain("creates the model", text);
            // The heading shows the model's text and its code.
            Assert.Contains("Pipes (9.1.0)", text);
        }

        [Fact]
        public void SaysSoWhenNoPlugInHasAStepAboveTheDocumentsVersion()
        {
            // With Current at 1.2.0, no step lies above it, so this message is the whole text.
            Assert.Equal("No update found.", VersionInfo(new PipesPlugIn { Current = new VersionNumber(1, 2, 0) }));
        }
    }
}
