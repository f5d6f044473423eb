/*
 * Runs three command handlers against a core fake that the constructor builds once per test: the
 * contextual tool bar handler, the save as template handler and the import file handler. The core
 * looks commands up by identifier in mCoreCommands, which each test fills before running. Each
 * RecordingCommand keeps the data it ran with, so a test can see which command ran and with what.
 * The import test adds a real database file, a document event manager and a command stack fake
 * that keeps pushed blocks without running them. It then executes and undoes the import command by
 * hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Handlers the commands manager routes to: the contextual tool bar (ADR tools' stamp picker), import of
    // drawing files, and save as template; each run as the manager runs it (OnCommand with its context).
    public class ToolbarImportTemplateCommandTests
    {
        // A command of the core's table: records the data it ran with.
        private class RecordingCommand : ACommand
        {
            /// <summary>
            /// Entries in run order. A run without data adds a string marker, so it still counts.
            /// </summary>
            public readonly List<object> Runs = new List<object>();

            public override void DoExecute()
            {
                Runs.Add("no data");
            }

            public override void DoExecute(object data)
            {
                Runs.Add(data);
            }
        }

        /// <summary>
        /// Commands the core fake returns by identifier; for an identifier missing here,
        /// GetCommandByIdentifier returns null.
        /// </summary>
        private readonly Dictionary<string, RecordingCommand> mCoreCommands = new Dictionary<string, RecordingCommand>();
        /// <summary>
        /// Kept as a dictionary as well as a fake, so a test can add entries and build a new core
        /// fake over it, as the import test does.
        /// </summary>
        private readonly Dictionary<string, object> mCore;
        private readonly ITakeoffInstance mInstance;

        public ToolbarImportTemplateCommandTests()
        {
            // GetCommandByIdentifier reads mCoreCommands at call time, so entries a test adds
            // after construction are found.
            mCore = new Dictionary<string, object>
            {
                { "ViewerControl", new CompositeViewer() },
                { "GetCommandByIdentifier", (Func<object[], object>)(a => { RecordingCommand c; return mCoreCommands.TryGetValue((string)a[0], out c) ? c : null; }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) } });
        }

        [Fact]
        public void StampPickedOnTheToolBarRunsItsNumberedStampCommandWithTheStampType()
        {
            // Two numbered stamp commands, of which only the one for the picked stamp may run.
            mCoreCommands["STAMP3"] = new RecordingCommand();
            mCoreCommands["STAMP7"] = new RecordingCommand();

            new ContextualToolbarADRCmdHandler(mInstance).OnCommand(
                new ContextualToolbarADRCmdContext(ContextualToolbarControlIdentify.Stamp, (int)StampType.Medium));

            // STAMP3 ran once, with the stamp type's int as its data, and STAMP7 stayed untouched,
            // so exactly one stamp command ran.
            Assert.Equal(new object[] { (int)StampType.Medium }, mCoreCommands["STAMP3"].Runs);
            Assert.Empty(mCoreCommands["STAMP7"].Runs);
        }

        [Fact]
        public void SaveAsTemplateRunsTheCoresTemplateCommand()
        {
            mCoreCommands[CommandIdentifiers.SaveProjectAsTemplate] = new RecordingCommand();

            // The handler is given a null context.
            new SaveProjectAsTemplateCmdHandler(mInstance).OnCommand(null);

            // Exactly one run, with or without data.
            Assert.Single(mCoreCommands[CommandIdentifiers.SaveProjectAsTemplate].Runs);
        }

        [Fact]
        public void ImportedFilesGoToTheDocumentTreeAndUndoFlagsTheirSectionsProperties()
        {
            // A unique name in the temp folder keeps separate runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".d2p");
            DbConnection db = new DbConnection();
            // The database created here has the SectionObjectProperty table that the insert below
            // writes to.
            Assert.True(db.CreateDatabase(file));
            try
            {
                // A real document event manager, so the SectionsAdded notice the fake import
                // raises reaches whatever listens on it.
                DocumentEventManager documentEvents = new DocumentEventManager();
                List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
                List<object[]> imports = new List<object[]>();
                // The import fake records its arguments, then raises SectionsAdded for one section
                // whose href is the imported file's.
                IDocumentManager documents = Fake<IDocumentManager>.Of(new Dictionary<string, object>
                {
                    { "ImportFiles", (Func<object[], object>)(a =>
                        {
                            imports.Add(a);
                            // The document manager adds the sections and tells the program so.
                            ISection added = Fake<ISection>.Of(new Dictionary<string, object> { { "Href", "plan.dwf" } });
                            documentEvents.Notify("SectionsAdded", new SectionsEventArgs(new IDocumentElement[] { added }, null, true));
                            return null;
                        }) },
                });
                // One object property row for the sheet the import will add; the undo must flag
                // it.
                using (SqliteCommand command = db.CreateCommand("INSERT INTO SectionObjectProperty (SectionHref, NodeId, Name, Value) VALUES ('plan.dwf', 3, 'Layer', 'Walls')"))
                {
                    command.ExecuteNonQuery();
                }
                // Added to mCore before the new core fake is built over it below.
                mCore["DocumentEventManager"] = documentEvents;
                // The stack fake only keeps the block, so nothing runs until the test calls
                // Execute.
                mCore["OnCommandEvent"] = (Func<object[], object>)(a => { pushed.Add((UndoableCommandBlock)a[0]); return null; });
                ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", db }, { "DocumentManager", documents } });
                ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) }, { "ActiveProject", project } });

                new ImportFileCmdHandler(instance).OnCommand(new ImportFileContext(new[] { "plan.dwf" }, null, PasteStyle.AsChild, true));

                IList<AUndoableCommand> commands = Assert.Single(pushed).CommandList;
                // The pushed block holds a design review command and then the import command.
                Assert.Equal(new[] { typeof(DesignReviewCommand), typeof(ImportFileCommand) }, commands.Select(c => c.GetType()));
                // Only the import command is run, by hand, since the stack fake ran nothing.
                commands[1].Execute();
                object[] call = Assert.Single(imports);
                // The file list reaches ImportFiles as its first argument and the paste style as
                // its third.
                Assert.Equal(new[] { "plan.dwf" }, (IEnumerable<string>)call[0]);
                Assert.Equal(PasteStyle.AsChild, call[2]);

                // Undoing after the section was added flags its property rows rather than deleting
                // them.
                commands[1].Undo();
                using (SqliteCommand command = db.CreateCommand("SELECT Deleted FROM SectionObjectProperty WHERE SectionHref = 'plan.dwf'"))
                {
                    // Deleted reads back as 1, which the SQLite provider returns as a 64-bit
                    // integer.
                    Assert.Equal(1L, command.ExecuteScalar());
                }
            }
            finally
            {
                // Closed before the delete, since an open connection can keep the file in use.
                db.Close();
                File.Delete(file);
            }
        }
    }
}
