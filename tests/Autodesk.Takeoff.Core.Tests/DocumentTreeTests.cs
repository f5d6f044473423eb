/*
 * Opens a real TakeoffProject on a new SQLite file. Its core holds a real CompositeViewer,
 * DocumentEventManager and ProjectEventManager, so the project's document manager is built from
 * the viewer's content browser. The tests replace the browser root, import files, set a sheet's
 * scale and rename and move a sheet. They then check the resulting elements, their parents, paths
 * and dates, and the events raised. Folder naming is checked through the SectionBuilder, which
 * numbers a new folder when a sibling already has its name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.Document.Sections;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The project's documents: an opened project gets a document manager that mirrors the viewer's
    // content browser (folders, sheets, models and reports built by the section builder).
    public class DocumentTreeTests : IDisposable
    {
        /// <summary>
        /// A unique file for each test instance; Dispose removes it.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "documents-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly CompositeViewer mViewer = new CompositeViewer();
        private readonly DocumentEventManager mEvents = new DocumentEventManager();
        private readonly TakeoffProject mProject;

        public DocumentTreeTests()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            // The file is only created here; the project opens it itself in Load.
            db.Close();
            // ActiveProject is served through this variable, so it returns the project once the
            // project has been assigned below.
            ITakeoffProject active = null;
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "ProjectEventManager", new ProjectEventManager() },
                { "DocumentEventManager", mEvents },
                { "ViewerControl", mViewer },
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() },
            };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(core) },
                { "ActiveProject", (Func<object[], object>)(a => active) },
            });
            // The instance needs the core and the core needs the instance, so this entry is added
            // after both exist.
            core["TakeoffInstance"] = instance;
            mProject = new TakeoffProject(instance, mFile);
            active = mProject;
            // Load must succeed before the document manager is used.
            Assert.True(mProject.Load());
        }

        public void Dispose()
        {
            mProject.Dispose();
            File.Delete(mFile);
        }

        [Fact]
        public void OpenedProjectMirrorsTheViewersTreeAndNamesNewFoldersApart()
        {
            // The root holds a folder "Plans" with the sheet "Level 1", followed by the model
            // "Tower" at the top level.
            HierarchicalContentBrowserRoot root = new HierarchicalContentBrowserRoot();
            HierarchicalContentBrowserNode plans = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_Folder, "Plans");
            HierarchicalContentBrowserNode level1 = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_VectorSheetTab, "Level 1")
            {
                Href = "plans.dwfx#1", Author = "Ann", Size = "36x24", DateCreated = "2026-01-02T10:11:12.000"
            };
            HierarchicalContentBrowserNode model = new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_ModelTab, "Tower") { Href = "tower.dwfx#1" };
            plans.Children.Add(level1);
            root.Children.Add(plans);
            root.Children.Add(model);
            List<SectionsEventArgs> replaced = new List<SectionsEventArgs>();
            mEvents.SectionsReplace += (s, e) => replaced.Add(e);

            // Replacing the viewer's root rebuilds the manager's elements from it.
            mViewer.HierarchicalContentBrowserMediator.Replace(root);

            IDocumentManager manager = mProject.DocumentManager;
            // One rebuild raises one SectionsReplace.
            Assert.Single(replaced);
            // Top-level elements follow the viewer's order, so the folder comes first and the
            // model second.
            TakeoffFolder folder = Assert.IsType<TakeoffFolder>(manager.Elements[0]);
            Assert.Equal("Plans", folder.Title);
            Assert.IsType<TakeoffModel>(manager.Elements[1]);
            TakeoffSheet sheet = Assert.IsType<TakeoffSheet>(((IFolder)folder).Children.Single());
            Assert.Same(folder, sheet.Parent);
            // The sheet's Path is the title of the folder holding it.
            Assert.Equal("Plans", sheet.Path);
            // The DateCreated string is read as a local date and time, with the seconds kept and
            // milliseconds of zero.
            Assert.Equal(new DateTime(2026, 1, 2, 10, 11, 12), sheet.DateCreated);
            // Sections lists the sheet and the model in tree order; the folder is not a section.
            Assert.Equal(new[] { "plans.dwfx#1", "tower.dwfx#1" }, manager.Sections.Select(s => s.Href));
            Assert.Same(sheet, manager.FindSection("plans.dwfx#1"));

            // A new folder under Plans named like one that is there gets the first free copy number.
            SectionBuilder builder = ((DocumentManager)manager).Builder;
            // "Plans" is taken at the top level, so the new name gets the copy number (2).
            Assert.Equal("Plans(2)", builder.BuildNewFolder(null, "Plans").Title);
            // The sheet under Plans is already called "Level 1", so this folder is numbered (2).
            folder.Add(builder.BuildNewFolder(folder, "Level 1"));
            // The sheet and the folder both hold the name, so the next free number is 3.
            Assert.Equal("Level 1(3)", builder.BuildNewFolder(folder, "Level 1").Title);
        }

        [Fact]
        public void SheetCreatedAtNoonKeepsItsNoonTime()
        {
            HierarchicalContentBrowserRoot root = new HierarchicalContentBrowserRoot();
            root.Children.Add(new HierarchicalContentBrowserNode(eNodeSectionType.eNodeSectionType_VectorSheetTab, "Level 1")
            {
                Href = "plans.dwfx#1", DateCreated = "2026-01-02T12:30:00.000"
            });

            mViewer.HierarchicalContentBrowserMediator.Replace(root);

            // 12:30 must stay 12:30, in 24-hour terms, after the date is read.
            Assert.Equal(new DateTime(2026, 1, 2, 12, 30, 0), Assert.IsType<TakeoffSheet>(mProject.DocumentManager.Elements.Single()).DateCreated);
        }

        [Fact]
        public void ImportedFileBecomesASheetThatIsAnnouncedAndMarksTheProjectModified()
        {
            List<SectionsEventArgs> added = new List<SectionsEventArgs>();
            List<SectionCancelEventArgs> activating = new List<SectionCancelEventArgs>();
            mEvents.SectionsAdded += (s, e) => added.Add(e);
            mEvents.SectionActivating += (s, e) => activating.Add(e);
            // Cleared first, so the last assertion shows that the import set it.
            mProject.IsDirty = false;

            // The path's folder is not used in the title, which is the file name without its
            // extension.
            mProject.DocumentManager.ImportFiles(new[] { Path.Combine("plans", "Level 2.pdf") }, false);

            ISheetSection sheet = Assert.IsAssignableFrom<ISheetSection>(mProject.DocumentManager.Elements.Single());
            Assert.Equal("Level 2", sheet.Title);
            Assert.Same(sheet, Assert.Single(added).Sections.Single());
            // The new sheet is also announced as being activated.
            Assert.Same(sheet, Assert.Single(activating).Section);
            Assert.True(mProject.IsDirty);
        }

        [Fact]
        public void SheetScaleIsWrittenToTheViewerAndReadBackWhenTheSheetIsActivated()
        {
            // One imported sheet to scale.
            mProject.DocumentManager.ImportFiles(new[] { "Level 3.pdf" }, false);
            TakeoffSheet sheet = (TakeoffSheet)mProject.DocumentManager.Elements.Single();
            List<PropertyChangedData> changes = new List<PropertyChangedData>();
            mEvents.PropertiesChanged += (s, e) => changes.AddRange(e.ChangedData);

            // 1/4" = 1': one drawing inch stands for 48.
            sheet.Scale = new SectionScaleProperties(ScaleStyle.Architectural, 0.25, UnitOfMeasurement.Inches, 1, UnitOfMeasurement.Feet);

            // One foot is 12 inches and the drawing length is 0.25 inches, so the proportion is 12
            // / 0.25 = 48; it is read back from the node, as stored.
            Assert.Equal(48.0, (double)mProject.DocumentManager.DataProcessor.GetNodeValue(sheet, TakeoffDocumentProperties.Scale), 6);
            // Setting the scale raises a Scale property change.
            Assert.Contains(changes, c => c.Type == TakeoffDocumentProperties.Scale);

            // A sheet of the same node built again (a project opened anew) gets the scale from the viewer.
            HierarchicalContentBrowserRoot root = mViewer.HierarchicalContentBrowserMediator.Root;
            // Replacing with the same root builds a new sheet object for the same node.
            mViewer.HierarchicalContentBrowserMediator.Replace(root);
            ISheetSection rebuilt = (ISheetSection)mProject.DocumentManager.Elements.Single();
            // A sheet built from the viewer starts with a NaN scale.
            Assert.Equal(SectionScaleProperties.NaN, rebuilt.Scale);
            // Activation reads the scale stored in the viewer back onto the sheet.
            mProject.DocumentManager.DataProcessor.Activate(rebuilt);
            Assert.Same(rebuilt, mProject.DocumentManager.ActivatedSection);
            Assert.Equal(48.0, rebuilt.Scale.ProportionScale, 6);
        }

        [Fact]
        public void SheetRenamedAndMovedThroughTheViewerKeepsItsElement()
        {
            IDocumentManager manager = mProject.DocumentManager;
            manager.ImportFiles(new[] { "Level 4.pdf" }, false);
            // A top-level folder, the target of the move below.
            manager.CreateNewFolder(null, "Floors");
            ISection sheet = manager.Sections.Single();
            IFolder floors = (IFolder)manager.Elements.Single(e => e.SectionType == SectionType.Folder);
            List<PropertyChangedData> changes = new List<PropertyChangedData>();
            mEvents.PropertiesChanged += (s, e) => changes.AddRange(e.ChangedData);

            // "Floors" is refused because a sibling folder already has that title.
            Assert.False(manager.DataProcessor.ValidateTitle(sheet, "Floors"));
            // Renaming through the data processor also sets the sheet's Title.
            Assert.True(manager.DataProcessor.SetNodeValue(sheet, TakeoffDocumentProperties.Title, "Fourth floor"));
            // AsChild moves the sheet into the folder.
            Assert.True(manager.DataProcessor.Reorder(new IDocumentElement[] { sheet }, floors, PasteStyle.AsChild));

            Assert.Equal("Fourth floor", sheet.Title);
            // The rename is the only change reported, with old value first and new value second.
            PropertyChangedData renamed = Assert.Single(changes);
            Assert.Equal(new object[] { "Level 4", "Fourth floor" }, new[] { renamed.OldValue, renamed.NewValue });
            Assert.Same(sheet, floors.Children.Single());
            // The same sheet object now has the folder as its parent.
            Assert.Same(floors, sheet.Parent);
            // After the move, the folder is the only top-level element.
            Assert.Equal(new IDocumentElement[] { floors }, manager.Elements);
        }
    }
}
