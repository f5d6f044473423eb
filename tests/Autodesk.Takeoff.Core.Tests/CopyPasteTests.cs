/*
 * Runs the real copy and paste command handlers and entity processor against a fake core whose
 * selection is the mSelected list and whose command stack runs each block it gets. The active
 * project is read through a handler at each call, so a test can switch projects between copy and
 * paste. Each test adds entities through the processor, selects, copies, changes the selection,
 * pastes, then checks the tree under the root, the selection and the pushed blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CCP;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.CommandHandlers.CCPHandler;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.Interop;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Copy puts the selected entities on the clipboard with the project they come from; paste adds copies of
    // them where the selection says (the root when nothing is selected) and selects them, as one undoable step.
    public class CopyPasteTests
    {
        /// <summary>
        /// Backs the fake selection: SelectedEntity reads it, the provider copies it and Select
        /// replaces its contents.
        /// </summary>
        private readonly List<ITakeoffEntity> mSelected = new List<ITakeoffEntity>();
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        /// <summary>
        /// The project the entities are copied from; its FilePath is what the paste compares with
        /// the active project's.
        /// </summary>
        private readonly PasteSectionTests.Project mProject = new PasteSectionTests.Project { FilePath = "copy.d2p" };
        /// <summary>
        /// Read by the ActiveProject handler at each call, so changing it changes the active
        /// project at once.
        /// </summary>
        private ITakeoffProject mActive;
        private readonly ITakeoffInstance mInstance;
        private readonly TakeoffEntityProcessor mProcessor;

        public CopyPasteTests()
        {
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() },
                { "GeometryProcessor", Fake<IGeometryProcessor>.Of() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "PropertiesControl", Fake<IPropertiesControl>.Of() },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object> { { "CurrentSectionHref", "sheet-1.dwf" } }) },
                { "SheetLegendProcessor", Fake<ISheetLegendProcessor>.Of() },
                { "MarkupCCPProcessor", new CCPProcessor(new CompositeViewer()) },
                { "SelectionSet", Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
                    {
                        { "SelectedEntity", (Func<object[], object>)(a => mSelected.AsReadOnly()) },
                        { "Provider", Fake<ISelectProvider>.Of(new Dictionary<string, object>
                            { { "ProvideTakeoffEntity", (Func<object[], object>)(a => { a[1] = new List<ITakeoffEntity>(mSelected); return true; }) } }) },
                        { "Select", (Func<object[], object>)(a => { mSelected.Clear(); mSelected.AddRange(a[0] as IEnumerable<ITakeoffEntity> ?? new[] { (ITakeoffEntity)a[0] }); return null; }) },
                    }) },
                // The core's command stack runs each block it is given.
                { "OnCommandEvent", (Func<object[], object>)(a => { UndoableCommandBlock block = (UndoableCommandBlock)a[0]; mPushed.Add(block); foreach (AUndoableCommand c in block.CommandList) { c.Execute(); } return null; }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(core) },
                { "ActiveProject", (Func<object[], object>)(a => mActive) },
                { "TakeoffSettings", Fake<ITakeoffSettings>.Of() },
                { "TakeoffApplication", Fake<ITakeoffApplication>.Of(new Dictionary<string, object> { { "InstanceIdentifier", "copy-paste" } }) },
            });
            // Added after the fake instance is built, because the instance and the core refer to
            // each other.
            core["TakeoffInstance"] = mInstance;
            mProject.ProjectSettings = Fake<ITakeoffProjectSettings>.Of();
            // A real processor, so entities really move in the tree and the copy can be found
            // under the root.
            mProcessor = new TakeoffEntityProcessor(mInstance);
            mProject.EntityProcessor = mProcessor;
            mActive = mProject;
        }

        [Fact]
        public void CopiedItemIsPastedUnderTheRootAsANewSelectedItem()
        {
            ITakeoffItem door = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Count, "Door");
            door.WBS = "W1";
            // A null parent adds the entity directly under the root.
            Assert.True(mProcessor.AddEntity(null, door));
            mSelected.Add(door);

            new CopyCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));
            // An empty selection makes the paste go under the root.
            mSelected.Clear();
            new PasteCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));

            // Copy pushes nothing; the paste is exactly one block.
            Assert.Single(mPushed);
            ITakeoffEntity[] items = mProcessor.RootEntity.Children.ToArray();
            // The original and its copy sit side by side under the root.
            Assert.Equal(2, items.Length);
            ITakeoffEntity copy = items.Single(e => e != door);
            Assert.Equal("Door", copy.Name);
            // The copy's WBS is made unique within the project.
            Assert.Equal("W1_2", copy.WBS);
            // The paste leaves only the new copy selected.
            Assert.Equal(new[] { copy }, mSelected);
        }

        // An item pasted on an object goes beside the object's item, inside that item's group.
        [Fact]
        public void ItemPastedOnAnObjectGoesBesideTheObjectsItem()
        {
            ITakeoffItem door = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Count, "Door");
            Assert.True(mProcessor.AddEntity(null, door));
            ITakeoffGroup walls = TakeoffEntityBuilder.CreateGroup(mInstance, "Walls");
            Assert.True(mProcessor.AddEntity(null, walls));
            ITakeoffItem wall = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Count, "Wall");
            Assert.True(mProcessor.AddEntity(walls, wall));
            ITakeoffObject post = TakeoffEntityBuilder.CreateTakeoffObject(mInstance, TakeoffEntityType.Count, EntitySource.Manual, "Post", Guid.NewGuid().ToString());
            // The object sits under the wall item, which sits in the Walls group.
            Assert.True(mProcessor.AddEntity(wall, post));
            mSelected.Add(door);

            new CopyCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));
            mSelected.Clear();
            // The paste is aimed at the object, not at a group.
            mSelected.Add(post);
            new PasteCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));

            ITakeoffEntity copy = Assert.Single(mSelected);
            Assert.Equal("Door", copy.Name);
            // The copy goes into the group of the object's item, beside that item, not under the
            // item.
            Assert.Same(walls, copy.Parent);
        }

        [Fact]
        public void EntitiesCopiedInAnotherProjectAreNotPasted()
        {
            ITakeoffItem door = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Count, "Door");
            Assert.True(mProcessor.AddEntity(null, door));
            mSelected.Add(door);
            new CopyCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));

            // Same processor but another file path, so the clipboard's project no longer matches
            // the active one.
            mActive = new PasteSectionTests.Project { FilePath = "other.d2p", EntityProcessor = mProcessor };
            new PasteCmdHandler(mInstance).OnCommand(new CopyPasteCmdContext(false));

            // Nothing is pushed and the root still holds only the original door.
            Assert.Empty(mPushed);
            Assert.Single(mProcessor.RootEntity.Children);
        }
    }
}
