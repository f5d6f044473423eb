/*
 * Runs the section paste handler against a real project database and a faked document tree, with
 * the copied sections put on the system clipboard. The database holds one object property row of a
 * section. The fake paste renames that section through the section-names event the handler
 * subscribed to. The first test checks where each paste goes and that the pushed paste command
 * copies the row to the new name. The other two check that a foreign project or other clipboard
 * data makes the handler paste nothing and push nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.CommandHandlers.SectionHandler;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DbService;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Pasting copied sections: the document tree pastes the copied file into a folder (as its children) or
    // next to a section, names the new sections, and one undoable block copies the source sections' object
    // properties to the new ones. Sections copied from another project are not pasted.
    public class PasteSectionTests : IDisposable
    {
        /// <summary>
        /// A fresh project database file for each test run, deleted on dispose.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "paste-" + Guid.NewGuid().ToString("N") + ".d2p");
        /// <summary>
        /// An empty temporary file whose name goes on the clipboard as the copied section file.
        /// </summary>
        private readonly string mCopied = Path.GetTempFileName();
        private readonly DbConnection mDb = new DbConnection();
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        /// <summary>
        /// The paste style each call to the document tree received, in order.
        /// </summary>
        private readonly List<PasteStyle> mStyles = new List<PasteStyle>();
        /// <summary>
        /// The handler that subscribed to the section names event; the fake paste raises it.
        /// </summary>
        private EventHandler<SectionNamesChangedEventArgs> mNamesChanged;
        private readonly ITakeoffProject mProject;
        private readonly ITakeoffInstance mInstance;

        // Mono's clipboard keeps a copy of serializable data only, so the copying project goes there as a
        // serializable project that equals the one it was copied from.
        [Serializable]
        internal sealed class Project : ITakeoffProject
        {
            /// <summary>
            /// Non-serialized members are left out of the clipboard copy, so only plain values such
            /// as FilePath go with it.
            /// </summary>
            [field: NonSerialized] public IDbConnection ActiveDbConnection { get; set; }
            [field: NonSerialized] public IDocumentManager DocumentManager { get; set; }
            /// <summary>
            /// Two projects are equal when their file paths match, so the copy taken from the
            /// clipboard equals the project it came from.
            /// </summary>
            public override bool Equals(object obj) { return obj is Project && ((Project)obj).FilePath == FilePath; }
            public override int GetHashCode() { return FilePath.GetHashCode(); }
            public bool Load() { return true; }
            public bool Close() { return true; }
            public bool SaveAs(string anotherPath) { return true; }
            public bool Save(bool copyFile) { return true; }
            public string ProjectName { get; set; }
            public string Password { get; set; }
            public bool IsDirty { get; set; }
            public bool IsMetric { get; set; }
            public string Currency { get; set; }
            public bool CurrencyFormatUseLong { get; set; }
            public bool Locked { get; set; }
            public bool ReadOnly { get; set; }
            public string OriginalFile { get; set; }
            public string FilePath { get; set; }
            public string DbFile { get; set; }
            public string LocalFilePath { get; set; }
            public TakeoffProjectState State { get; set; }
            [field: NonSerialized] public ITakeoffInstance TakeoffInstance { get; set; }
            [field: NonSerialized] public ITakeoffProjectSettings ProjectSettings { get; set; }
            [field: NonSerialized] public ITakeoffEntityProcessor EntityProcessor { get; set; }
            public void SyncLock() { }
            public void SyncUnLock() { }
            public void Dispose() { }
        }

        public PasteSectionTests()
        {
            // Creates the database whose SectionObjectProperty table the test writes to and reads
            // from.
            Assert.True(mDb.CreateDatabase(mFile));
            // One property of node 7 in section a.dwf; the paste has to copy it to a2.dwf.
            using (SqliteCommand command = mDb.CreateCommand("INSERT INTO SectionObjectProperty (SectionHref, NodeId, Name, Value) VALUES ('a.dwf', 7, 'Layer', 'Walls')"))
            {
                command.ExecuteNonQuery();
            }
            IDocumentDataProcessor documents = Fake<IDocumentDataProcessor>.Of(new Dictionary<string, object>
            {
                { "PasteNodesTo", (Func<object[], object>)(a =>
                    {
                        // The second argument is the paste style.
                        mStyles.Add((PasteStyle)a[1]);
                        // Tells the handler that section a.dwf became a2.dwf.
                        mNamesChanged(this, new SectionNamesChangedEventArgs(new Dictionary<string, string> { { "a.dwf", "a2.dwf" } }, true, null));
                        return true;
                    }) },
            });
            mProject = new Project { FilePath = mFile, ActiveDbConnection = mDb, DocumentManager = Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "DataProcessor", documents } }) };
            IDocumentEventManager documentEvents = Fake<IDocumentEventManager>.Of(new Dictionary<string, object>
            {
                { "add_SectionNamesChanged", (Func<object[], object>)(a => { mNamesChanged = (EventHandler<SectionNamesChangedEventArgs>)a[0]; return null; }) },
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "DocumentEventManager", documentEvents },
                { "OnCommandEvent", (Func<object[], object>)(a => { mPushed.Add((UndoableCommandBlock)a[0]); return null; }) },
            });
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", mProject } });
        }

        public void Dispose()
        {
            // The connection is closed before its file is deleted.
            mDb.Close();
            File.Delete(mFile);
            File.Delete(mCopied);
        }

        private void Copied(ITakeoffProject fromProject)
        {
            DataObject copied = new DataObject();
            // The three entries the handler reads: the copied file, a flag that sections are held,
            // and the project they were copied from.
            copied.SetData("OUTPUTSECTIONFILENAME", mCopied);
            copied.SetData("SECTIONCONTAINS", true);
            copied.SetData("TAKEOFFINSTANCEIDENTIFIER", fromProject);
            // false: the data is not left on the clipboard after the program exits.
            Clipboard.SetDataObject(copied, false);
        }

        private static IDocumentElement Node(SectionType type)
        {
            // Only the section type is faked, and it decides where the paste goes.
            return Fake<IDocumentElement>.Of(new Dictionary<string, object> { { "SectionType", type } });
        }

        [Fact]
        public void CopiedSectionsArePastedIntoAFolderOrBesideASectionWithTheirObjectProperties()
        {
            // Copied from this same project, so the handler accepts the paste.
            Copied(mProject);

            new PasteSectionCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(new List<IDocumentElement> { Node(SectionType.Folder) }));
            new PasteSectionCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(new List<IDocumentElement> { Node(SectionType.Sheet) }));

            // A folder receives the sections as its children, and a sheet receives them beside it.
            Assert.Equal(new[] { PasteStyle.AsChild, PasteStyle.AsBrother }, mStyles.ToArray());
            // The first paste's block holds a design review command followed by the paste command.
            IList<AUndoableCommand> commands = mPushed[0].CommandList;
            Assert.Equal(new[] { typeof(DesignReviewCommand), typeof(PasteSectionCmd) }, commands.Select(c => c.GetType()));
            // Executing the paste command copies the property rows of a.dwf to a2.dwf.
            commands[1].Execute();
            using (SqliteCommand command = mDb.CreateCommand("SELECT Value FROM SectionObjectProperty WHERE SectionHref = 'a2.dwf' AND Deleted = 0"))
            {
                Assert.Equal("Walls", command.ExecuteScalar());
            }
        }

        [Fact]
        public void SectionsCopiedFromAnotherProjectAreNotPasted()
        {
            // A project with another file path does not equal mProject.
            Copied(new Project { FilePath = "other.d2p" });

            new PasteSectionCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(new List<IDocumentElement> { Node(SectionType.Folder) }));

            Assert.Empty(mStyles);
            Assert.Empty(mPushed);
        }

        [Fact]
        public void NothingIsPastedWhileTheClipboardHoldsOtherData()
        {
            // Plain text replaces any section data on the clipboard.
            Clipboard.SetText("not sections");

            new PasteSectionCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(new List<IDocumentElement> { Node(SectionType.Folder) }));

            Assert.Empty(mStyles);
            Assert.Empty(mPushed);
        }
    }
}
