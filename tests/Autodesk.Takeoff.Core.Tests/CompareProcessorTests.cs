/*
 * Tests the compare processor against a real database file in the temp folder and fakes for the
 * core and the project, built from dictionaries kept as fields. The constructor creates the
 * database and puts it, an active sheet and the event managers into those dictionaries; Dispose
 * disposes the viewer, closes the connection and deletes the file. The test adds the processor to
 * the core dictionary after the fake core exists, runs the create command, then sends a project
 * Closed event and loads a new processor from the same database to check what was stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable.Compare;
using Autodesk.Takeoff.Core.Compare;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The core's compare processor (created as the core creates it, with the takeoff instance) keeps the
    // project's sheet comparisons: the one created is selected and shown on its sheet, names stay apart,
    // and a project opened again gets its comparisons back from its database.
    public class CompareProcessorTests : IDisposable
    {
        /// <summary>
        /// A new file name for each test class instance, so runs never share a database.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "comparisons-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();
        /// <summary>
        /// Kept as a field because the test adds the processor under "CompareProcessor" after the
        /// fake core has been built from this dictionary.
        /// </summary>
        private readonly Dictionary<string, object> mCore = new Dictionary<string, object>();
        private readonly Dictionary<string, object> mProject = new Dictionary<string, object>();
        private readonly ITakeoffInstance mInstance;

        public CompareProcessorTests()
        {
            // The database must exist before the processor or the command uses the connection.
            Assert.True(mDb.CreateDatabase(mFile));
            mProject["ActiveDbConnection"] = mDb;
            // The active sheet's Href matches the sheet named in the test's result, so the created
            // comparison belongs to the sheet on show.
            ISection sheet = Fake<ISection>.Of(new Dictionary<string, object> { { "Href", "sheet-1.dwf" } });
            mProject["DocumentManager"] = Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "ActivatedSection", sheet } });
            mCore["DocumentEventManager"] = new DocumentEventManager();
            mCore["ProjectEventManager"] = new ProjectEventManager();
            mCore["ViewerControl"] = new CompositeViewer();
            mCore["GeometryProcessor"] = Fake<IGeometryProcessor>.Of();
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) },
                { "ActiveProject", Fake<ITakeoffProject>.Of(mProject) },
            });
        }

        /// <summary>
        /// The connection is closed before the file is deleted, so the file is no longer held open
        /// when it is removed.
        /// </summary>
        public void Dispose()
        {
            ((CompositeViewer)mCore["ViewerControl"]).Dispose();
            mDb.Close();
            File.Delete(mFile);
        }

        [Fact]
        public void CreatedComparisonIsSelectedNamedApartAndReadBackWhenTheProjectOpensAgain()
        {
            CompareProcessor processor = new CompareProcessor(mInstance);
            // The create command reaches the processor through the core, so it is registered there
            // before the command runs.
            mCore["CompareProcessor"] = processor;
            // No comparison exists yet on this sheet, so the name asked for comes back unchanged
            // as "Rev".
            SheetComparisonResult result = new SheetComparisonResult(processor.GetNameForComparison("sheet-1.dwf", "Rev"), "sheet-1.dwf", "Sheet 2", new DateTime(2026, 12, 1));
            DifferenceItem added = new DifferenceItem(DifferenceType.Addition, 12, 1);
            result.Differences.Add(DifferenceType.Addition, added);

            new CreateSheetComparisonResultCmd(mInstance, result).Execute();

            Assert.Equal("Rev", result.ComparisonName);
            Assert.Same(result, processor.CurrentResult);
            // selected on the active sheet: its difference is drawn
            Assert.True(added.Property.Visible);
            // With "Rev" taken on this sheet, the next request for the same base name gets the
            // suffix "_2".
            Assert.Equal("Rev_2", processor.GetNameForComparison("sheet-1.dwf", "Rev"));

            // the project is closed and opened again: a new processor reads the stored comparison back
            ((ProjectEventManager)mCore["ProjectEventManager"]).Notify("Closed", new ProjectEventArgs(null));
            // The Closed event empties the old processor's results, so anything found next must
            // come from the database.
            Assert.Empty(processor.GetResults("sheet-1.dwf"));
            CompareProcessor reopened = new CompareProcessor(mInstance);
            // Reads the comparisons stored in the active project's database connection.
            reopened.LoadResults(mInstance.ActiveProject);
            IComparisonResult loaded = Assert.Single(reopened.GetResults("sheet-1.dwf"));
            Assert.Equal("Rev", loaded.ComparisonName);
            // A comparison read back from the project's own database is flagged as internal to the
            // project.
            Assert.True(loaded.IsProjectInternalComparison);
            Assert.Equal(new DateTime(2026, 12, 1), loaded.CompareTime);
            DifferenceItem readBack = Assert.Single(loaded.Differences.Values);
            Assert.Equal(DifferenceType.Addition, readBack.Type);
            Assert.Equal(12, readBack.NodeID);
            // DatabaseId was set on the original result when it was stored, and the loaded
            // comparison is found under that same ID.
            Assert.Same(loaded, reopened.GetResult("sheet-1.dwf", result.DatabaseId));
        }
    }
}
