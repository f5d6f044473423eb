/*
 * Drives a real TakeoffGeometryProcessor with a CompositeViewer, a real project database and real
 * event managers, while the instance, core, project and entity processor are fakes. One wall
 * object has a markup on each of two sheets, stored as markup rows under object id 5, and mShown
 * is the sheet the faked editor reports as current. A test changes the item's colour through an
 * EntityChanged event, then reads what the TakeoffGeometryEditor drew per sheet, the processor's
 * LazySections and the LazyAction rows. The default-mapping test writes a mapping file into its
 * own temp folder and a SectionProvider row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Mapping;
using Autodesk.Takeoff.Core.TakeoffGeometry;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Microsoft.Data.Sqlite;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The geometry layer: the geometry processor keeps the markups drawn on the sheet shown in step with
    // their items, and queues the changes of markups on other sheets (the lazy cache) until their sheet
    // loads, keeping the queue in the project database over a save; the default mapping gives a sheet's
    // dimension names from the mapping file of the program that published it.
    public class GeometryTests : IDisposable
    {
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "geometry-" + Guid.NewGuid().ToString("N") + ".d2p");
        /// <summary>
        /// Ends with a separator because file names are appended by plain string concatenation,
        /// here and by the mapping that is given this path.
        /// </summary>
        private readonly string mMappingDir = Path.Combine(Path.GetTempPath(), "mapping-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly DbConnection mDb = new DbConnection();
        private readonly ProjectEventManager mProjectEvents = new ProjectEventManager();
        private readonly TakeoffEventManager mTakeoffEvents = new TakeoffEventManager(null);
        private readonly CompositeViewer mViewer = new CompositeViewer();
        private readonly Form mForm = new Form();
        private readonly ITakeoffInstance mInstance;
        private readonly ILinearTakeoffItem mWalls = TakeoffEntityFactory.CreateLinearItemEntity("Walls");
        private readonly ILinearTakeoffObject mWall = TakeoffEntityFactory.CreateLinearObjectEntity("Wall", "guid-1");
        private readonly Markup mOnPlan1;
        private readonly Markup mOnPlan2;
        /// <summary>
        /// Changing this moves the faked editor to another sheet.
        /// </summary>
        private string mShown = "plan1.dwf";

        public GeometryTests()
        {
            Assert.True(mDb.CreateDatabase(mFile));
            // Node ids 7 and 8 are the keys a test reads DrawnOn with.
            mOnPlan1 = new Markup(mWall, "plan1.dwf", 7, 0);
            mOnPlan2 = new Markup(mWall, "plan2.dwf", 8, 0);
            mWall.MarkupInstanceBrokerList = new List<Markup> { mOnPlan1, mOnPlan2 };
            foreach (Markup markup in mWall.MarkupInstanceBrokerList)
            {
                // Stored under object id 5, which the faked GetTakeoffEntity maps back to the
                // wall; the row id is kept on the markup so lazy actions can name it.
                InteropInstanceMarkup row = new InteropInstanceMarkup(5) { NodeID = markup.NodeID, SectionHREF = markup.URI };
                Assert.True(NativeEntityInterface.StoreMarkup(mDb, row));
                markup.DataBaseId = row.DatabaseID;
            }
            List<ITakeoffObject> objects = new List<ITakeoffObject> { mWall };
            ITakeoffEntityProcessor entities = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "GetTakeoffObjects", (Func<object[], object>)(a => objects) },
                { "GetTakeoffEntity", (Func<object[], object>)(a => (int)a[0] == 5 ? mWall : null) },
                { "GetLockedAndHiddenTakeoffObjects", (Func<object[], object>)(a => new List<ITakeoffObject>()) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", mDb }, { "EntityProcessor", entities } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "ProjectEventManager", mProjectEvents },
                { "TakeoffEventManager", mTakeoffEvents },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object> { { "CurrentSectionHref", (Func<object[], object>)(a => mShown) } }) },
            });
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", core },
                { "ActiveProject", project },
                { "TakeoffSettings", Fake<ITakeoffSettings>.Of() },
                { "TakeoffForm", Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "Form", mForm } }) },
            });
        }

        public void Dispose()
        {
            mForm.Dispose();
            mDb.Close();
            File.Delete(mFile);
            // Only the mapping test creates this folder.
            if (Directory.Exists(mMappingDir))
            {
                Directory.Delete(mMappingDir, true);
            }
        }

        private TakeoffGeometryEditor BeginLoad(TakeoffGeometryProcessor processor)
        {
            // The editor is handed to the viewer's mediator as at project load.
            TakeoffGeometryEditor editor = new TakeoffGeometryEditor();
            // The second sheet's drawing holds the wall's markup as it was first drawn.
            editor.CreateDrawobject(new Markup(null, "plan2.dwf", 8, 0));
            mViewer.TakeoffEntityMediator.BeginProjectLoad(editor);
            return editor;
        }

        private void ChangeItemColour()
        {
            mWalls.Color = Color.Blue;
            // The event goes through the real event manager, which is how the processor hears of
            // the change.
            mTakeoffEvents.Notify("EntityChanged", new EntitiesChangedEventArgs(new List<ITakeoffEntity> { mWalls }));
        }

        [Fact]
        public void AnEditedItemRestylesItsMarkupOnTheSheetShownAndTheOtherWhenItsSheetLoads()
        {
            TakeoffGeometryProcessor processor = new TakeoffGeometryProcessor(mViewer, mInstance);
            TakeoffGeometryEditor editor = BeginLoad(processor);
            // Draws the plan1 markup so the shown sheet has something to restyle.
            processor.CreateGeometryData(mOnPlan1, true);
            int blue = Color.Blue.ToArgb();
            Assert.NotEqual(blue, editor.DrawnOn("plan1.dwf")[7]);

            ChangeItemColour();

            Assert.Equal(blue, editor.DrawnOn("plan1.dwf")[7]);
            Assert.NotEqual(blue, editor.DrawnOn("plan2.dwf")[8]);
            // Only plan2 is queued, since plan1 was restyled at once.
            Assert.Equal(new[] { "plan2.dwf" }, processor.LazySections.ToArray());

            // The second sheet is shown: its queued change is drawn and leaves the queue.
            mShown = "plan2.dwf";
            // Setting the viewer's source path is what draws the queued change for that sheet.
            mViewer.SourcePath = "plan2.dwf";
            Assert.Equal(blue, editor.DrawnOn("plan2.dwf")[8]);
            Assert.Empty(processor.LazySections);
        }

        [Fact]
        public void AChangeQueuedForAnotherSheetIsSavedAndDrawnWhenTheProjectIsOpenedOnThatSheet()
        {
            TakeoffGeometryProcessor processor = new TakeoffGeometryProcessor(mViewer, mInstance);
            BeginLoad(processor);
            ChangeItemColour();

            // Saving writes the queue to the LazyAction table.
            mProjectEvents.Notify("Saving", new ProjectCancelEventArgs(null));
            ICollection<MarkupInfo> queued = new Collection<MarkupInfo>();
            // Loads the stored modify actions into the collection passed by ref.
            Assert.True(GeometryDataInterface.LoadLazyMarkups(mDb, (int)LazyActionType.Modify, ref queued));
            MarkupInfo info = Assert.Single(queued);
            Assert.Equal(mOnPlan2.DataBaseId, info.DatabaseID);
            // The queued row names the plan2 markup's row id, the wall's object id 5 and its
            // sheet.
            Assert.Equal(5, info.ObjectDbID);
            Assert.Equal("plan2.dwf", info.Href);

            mProjectEvents.Notify("Closed", new ProjectEventArgs(null));
            mShown = "plan2.dwf";
            // With the colour-changed flag cleared, the blue after reopening depends on the queue
            // stored at Saving.
            mOnPlan2.Property.IsColorChanged = false;
            TakeoffGeometryEditor reopened = BeginLoad(processor);
            mProjectEvents.Notify("Loaded", new ProjectEventArgs(null));

            Assert.Equal(Color.Blue.ToArgb(), reopened.DrawnOn("plan2.dwf")[8]);
            Assert.Empty(processor.LazySections);
        }

        [Fact]
        public void TheLazyCacheMergesTheActionsOfOneMarkupBeforeTheyAreStored()
        {
            // Distinct ids 11 to 14, so the stored rows show which markup survived.
            Markup created = new Markup(null, "plan2.dwf", 1, 0) { DataBaseId = 11 };
            Markup deleted = new Markup(null, "plan2.dwf", 2, 0) { DataBaseId = 12 };
            Markup recreated = new Markup(null, "plan3.dwf", 4, 0) { DataBaseId = 14 };
            Markup modified = new Markup(null, "plan3.dwf", 3, 0) { DataBaseId = 13 };
            LazyCache cache = new LazyCache();
            // Created then deleted: nothing is left to do.
            cache.AddNode(created, SyncParam.Create);
            cache.AddNode(created, SyncParam.Delete);
            // Deleted then created again (undone): nothing either.
            cache.AddNode(recreated, SyncParam.Delete);
            cache.AddNode(recreated, SyncParam.Create);
            // Modified then deleted: it is deleted.
            cache.AddNode(deleted, SyncParam.Modify);
            cache.AddNode(deleted, SyncParam.Delete);
            // Created then modified: still created.
            cache.AddNode(modified, SyncParam.Create);
            cache.AddNode(modified, SyncParam.Modify);

            // Save writes the merged actions to the LazyAction table.
            cache.Save(mDb);

            using (SqliteCommand command = mDb.CreateCommand("SELECT MarkupId, Action FROM LazyAction ORDER BY MarkupId"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                List<string> rows = new List<string>();
                while (reader.Read())
                {
                    rows.Add(reader.GetInt32(0) + ":" + reader.GetInt32(1));
                }
                // Only 12 and 13 remain, with the action codes of delete and create; the pairs on
                // 11 and 14 cancel.
                Assert.Equal(new[] { "12:2", "13:0" }, rows);
            }
        }

        [Fact]
        public void DefaultMappingGivesTheDimensionNameOfTheSheetsPublisherAndSavesItsFile()
        {
            Directory.CreateDirectory(mMappingDir);
            // The file name carries the culture and the publisher in lower case; the provider row
            // names the publisher with a version after it.
            File.WriteAllText(mMappingDir + "defaults de-de revit.xml", "<Defaults version=\"3.0\"><Dimension type=\"Area\">Fläche</Dimension></Defaults>");
            using (SqliteCommand command = mDb.CreateCommand("INSERT INTO SectionProvider (SectionHref, Provider) VALUES ('plan1.dwf', 'Revit 2009')"))
            {
                command.ExecuteNonQuery();
            }
            // The resource string is passed as the language, so the test follows whatever that
            // resource holds.
            string german = Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN;
            // A static field, so it is set before the mapping is made and stays set for later code
            // in the same process.
            TakeoffDefaultMapping.mappingFilePath = mMappingDir;
            TakeoffDefaultMapping mapping = new TakeoffDefaultMapping(mInstance, false);

            Assert.Equal(new[] { "Fläche" }, mapping.GetDefaultMapStrings("Area", "plan1.dwf", german));
            // A sheet whose publisher is not known has no default names.
            Assert.Null(mapping.GetDefaultMapStrings("Area", "plan2.dwf", german));

            // The saved name for Area replaces the one from the defaults file and is what the
            // settings return.
            mapping.SaveSettings(new Dictionary<string, string> { { "Area", "Grundfläche" } }, german, "Revit", TakeoffDefaultMapping.VERSION);
            Assert.Equal("Grundfläche", mapping.GetDimensionMappingSettings(german, "Revit")["Area"]);
        }
    }
}
