/*
 * Builds a real SQLite project database holding one object property row for each of the sections
 * a.dwf, b.dwf and c.dwf. The rest of the instance is made of Fake objects. The entity processor
 * reports mOnSections as the entities on the sections. The document processor records the nodes
 * handed to Delete. The core records each undoable block sent to OnCommandEvent. The tests run the
 * section delete, cut and paste handlers and commands. They then check the recorded command blocks
 * and deleted nodes, and the hrefs that still have undeleted rows. xUnit builds a new class
 * instance for each test, so each test gets its own database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.CommandHandlers.SectionHandler;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Microsoft.Data.Sqlite;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Deleting sections (directly or through their folder): objects measured only there are deleted, objects
    // also measured elsewhere lose only their views there, the sections' object properties in the project
    // database are flagged deleted (undo restores them), and the document tree drops the nodes. A locked
    // object on a section refuses the delete.
    public class DeleteSectionTests : IDisposable
    {
        /// <summary>
        /// Unique file name, so tests never share a database.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "sections-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();
        /// <summary>
        /// The handler only pushes its block and does not run it, so tests run the commands
        /// themselves.
        /// </summary>
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        private readonly List<IDocumentElement> mDeletedNodes = new List<IDocumentElement>();
        /// <summary>
        /// Read each time the handler asks for the entities on its sections, so tests fill it
        /// before calling OnCommand.
        /// </summary>
        private readonly List<ITakeoffEntity> mOnSections = new List<ITakeoffEntity>();
        private readonly ITakeoffInstance mInstance;

        public DeleteSectionTests()
        {
            // The database must exist before the rows below are inserted.
            Assert.True(mDb.CreateDatabase(mFile));
            foreach (string href in new[] { "a.dwf", "b.dwf", "c.dwf" })
            {
                // One live row per section; LiveSections reads these rows back.
                Execute("INSERT INTO SectionObjectProperty (SectionHref, NodeId, Name, Value) VALUES (@p0, 7, 'Layer', 'Walls')", href);
            }
            // The second argument is the list the caller wants filled; every entity in mOnSections
            // is added to it, whichever sections were asked for.
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "GetTakeoffEntitiesFromSections", (Func<object[], object>)(a => { foreach (ITakeoffEntity e in mOnSections) { ((IList<ITakeoffEntity>)a[1]).Add(e); } return null; }) },
            });
            // Records the elements handed to Delete and reports success.
            IDocumentDataProcessor documents = Fake<IDocumentDataProcessor>.Of(new Dictionary<string, object>
            {
                { "Delete", (Func<object[], object>)(a => { mDeletedNodes.AddRange((IEnumerable<IDocumentElement>)a[0]); return true; }) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object>
            {
                { "ActiveDbConnection", mDb },
                { "EntityProcessor", processor },
                { "DocumentManager", Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "DataProcessor", documents } }) },
            });
            // Records each block instead of running it.
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "OnCommandEvent", (Func<object[], object>)(a => { mPushed.Add((UndoableCommandBlock)a[0]); return null; }) },
            });
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", core },
                { "ActiveProject", project },
                { "TakeoffApplication", Fake<ITakeoffApplication>.Of(new Dictionary<string, object> { { "InstanceIdentifier", "sections" } }) },
            });
        }

        /// <summary>
        /// The connection is closed before the file is deleted, so the file is not held open.
        /// </summary>
        public void Dispose()
        {
            mDb.Close();
            File.Delete(mFile);
        }

        private void Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = mDb.CreateCommand(sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the hrefs of rows not flagged Deleted, sorted, one entry per row. A section with
        /// no live row does not appear.
        /// </summary>
        private string[] LiveSections()
        {
            List<string> hrefs = new List<string>();
            using (SqliteCommand command = mDb.CreateCommand("SELECT SectionHref FROM SectionObjectProperty WHERE Deleted = 0 ORDER BY SectionHref"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    hrefs.Add(reader.GetString(0));
                }
            }
            return hrefs.ToArray();
        }

        private static ISection Section(string href)
        {
            return Fake<ISection>.Of(new Dictionary<string, object> { { "Href", href } });
        }

        /// <summary>
        /// Makes a line object with one markup per href, numbered from 1 in the order given, so it
        /// counts as measured on each of those sections.
        /// </summary>
        private static ITakeoffObject MeasuredOn(params string[] hrefs)
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line", Guid.NewGuid().ToString());
            line.MarkupInstanceBrokerList = hrefs.Select((h, i) => new Markup(line, h, i + 1, 1)).ToList();
            return line;
        }

        [Fact]
        public void DeletingAFolderRemovesItsSectionsObjectsAndFlagsTheirPropertiesUntilUndo()
        {
            // Measured only on a and b, both inside the folder, so the whole object is deleted.
            mOnSections.Add(MeasuredOn("a.dwf", "b.dwf"));
            // Also measured on c, which is outside the folder, so only its views on a are removed.
            mOnSections.Add(MeasuredOn("a.dwf", "c.dwf"));
            // Deleting the folder covers its child sections a and b.
            IFolder folder = Fake<IFolder>.Of(new Dictionary<string, object> { { "Children", new IDocumentElement[] { Section("a.dwf"), Section("b.dwf") } } });

            new DeleteSectionCmdHandler(mInstance).OnCommand(new DeleteSectionCmdContext(new IDocumentElement[] { folder }));

            IList<AUndoableCommand> commands = Assert.Single(mPushed).CommandList;
            // The block holds the whole-object delete, the views delete, the section delete and
            // the DesignReviewCommand, in that order.
            Assert.Equal(new[] { typeof(DeleteTakeoffEntityNoMarkupCmd), typeof(DeleteTakeoffEntityViewsCmd), typeof(DeleteSectionCmd), typeof(DesignReviewCommand) }, commands.Select(c => c.GetType()));
            // The tree is asked to delete the folder node itself; its sections are not passed one
            // by one.
            Assert.Equal(new IDocumentElement[] { folder }, mDeletedNodes);

            // The third command is the DeleteSectionCmd, which is run here by hand because the
            // pushed block is never run.
            AUndoableCommand deleteSection = commands[2];
            deleteSection.Execute();
            // Rows for a and b are flagged deleted; only c stays live.
            Assert.Equal(new[] { "c.dwf" }, LiveSections());
            deleteSection.Undo();
            // Undo clears the flag on both rows again.
            Assert.Equal(new[] { "a.dwf", "b.dwf", "c.dwf" }, LiveSections());
        }

        [Fact]
        public void ALockedObjectOnTheSectionRefusesTheDelete()
        {
            ITakeoffObject locked = MeasuredOn("a.dwf");
            locked.Locked = true;
            mOnSections.Add(locked);
            bool alerted = false;
            // Polls the open forms until the error dialog appears, then records it and closes it
            // so OnCommand can return.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is AlertCopyCutPasteErrMsgDlg)
                    {
                        user.Stop();
                        alerted = true;
                        form.Close();
                        return;
                    }
                }
            };
            user.Start();

            // The section holds only the locked object.
            new DeleteSectionCmdHandler(mInstance).OnCommand(new DeleteSectionCmdContext(new IDocumentElement[] { Section("a.dwf") }));

            Assert.True(alerted);
            // After refusing, the handler pushes no block, deletes no node and flags no row.
            Assert.Empty(mPushed);
            Assert.Empty(mDeletedNodes);
            Assert.Equal(3, LiveSections().Length);
        }

        // A cut whose copy of the sections fails keeps the sections: nothing would be left to paste.
        [Fact]
        public void ACutWhoseCopyFailsKeepsTheSections()
        {
            new CutSectionCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(new List<IDocumentElement> { Section("a.dwf") }));

            // No undoable block was pushed and no tree node was deleted.
            Assert.Empty(mPushed);
            Assert.Empty(mDeletedNodes);
        }

        // Pasting sections copies the source sections' live properties to the pasted ones; undo flags the copies.
        [Fact]
        public void PastedSectionGetsTheSourcePropertiesAndUndoFlagsThem()
        {
            // Source b is already flagged deleted, so it has no live properties to copy.
            Execute("UPDATE SectionObjectProperty SET Deleted = 1 WHERE SectionHref = 'b.dwf'");
            // Maps each source href to the href of its pasted copy.
            PasteSectionCmd paste = new PasteSectionCmd(mInstance, new Dictionary<string, string> { { "a.dwf", "a2.dwf" }, { "b.dwf", "b2.dwf" } });

            paste.Execute();
            // A's row is copied to a2, and b2 gets nothing because b's only row is flagged.
            Assert.Equal(new[] { "a.dwf", "a2.dwf", "c.dwf" }, LiveSections());
            paste.Undo();
            // Undo flags a2's copy; b stays deleted, leaving a and c.
            Assert.Equal(new[] { "a.dwf", "c.dwf" }, LiveSections());
        }
    }
}
