/*
 * Builds a group holding a linear item and a count item in a real entity processor, runs the lock
 * and visibility handlers on it, and catches the undoable block each handler hands the core. The
 * core's command event only stores the block, so each test decides when to execute its one command
 * and when to undo it. The test then checks each entity's flag.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.DbService;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Locking or showing entities from the tree: the handler collects the entities to change (a group's
    // items too) into one undoable command, and undo gives each entity the state it had before.
    public class LockAndVisibilityUndoTests
    {
        /// <summary>
        /// Blocks handed to the core's command event, in the order they arrived.
        /// </summary>
        private readonly List<UndoableCommandBlock> mPushed = new List<UndoableCommandBlock>();
        /// <summary>
        /// The serializable project from the paste tests, used here only as the active project.
        /// </summary>
        private readonly PasteSectionTests.Project mProject = new PasteSectionTests.Project { FilePath = "lock.d2p" };
        private readonly ITakeoffInstance mInstance;
        private readonly TakeoffEntityProcessor mProcessor;
        private readonly ITakeoffGroup mWalls;
        private readonly ITakeoffItem mWall;
        private readonly ITakeoffItem mDoor;

        public LockAndVisibilityUndoTests()
        {
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "GeometryProcessor", Fake<IGeometryProcessor>.Of() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "OnCommandEvent", (Func<object[], object>)(a => { mPushed.Add((UndoableCommandBlock)a[0]); return null; }) },
            });
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", core },
                { "ActiveProject", mProject },
                { "TakeoffSettings", Fake<ITakeoffSettings>.Of() },
            });
            // The project gets its connection and its entity processor before any entity is added
            // through that processor.
            mProject.ActiveDbConnection = new DbConnection();
            mProcessor = new TakeoffEntityProcessor(mInstance);
            mProject.EntityProcessor = mProcessor;
            mWalls = TakeoffEntityBuilder.CreateGroup(mInstance, "Walls");
            // A null parent puts the group at the top of the tree; the wall and the door go under
            // it.
            Assert.True(mProcessor.AddEntity(null, mWalls));
            mWall = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Linear, "Wall");
            Assert.True(mProcessor.AddEntity(mWalls, mWall));
            mDoor = TakeoffEntityBuilder.CreateTakeoffItem(mInstance, TakeoffEntityType.Count, "Door");
            Assert.True(mProcessor.AddEntity(mWalls, mDoor));
        }

        private AUndoableCommand Pushed()
        {
            // Fails unless exactly one block was pushed and that block holds exactly one command.
            return Assert.Single(Assert.Single(mPushed).CommandList);
        }

        [Fact]
        public void UndoingALockKeepsAnItemThatWasLockedBefore()
        {
            // The door is locked before the command runs, so undo has to give it back its own
            // earlier state, not the group's.
            mDoor.Locked = true;

            // Only the group is named; the handler reaches the wall and the door through it.
            new TakeoffEntityLockCmdHandler(mInstance).OnCommand(new TakeoffEntityLockedCmdContext(new List<ITakeoffEntity> { mWalls }, false));
            AUndoableCommand command = Pushed();
            command.Execute();
            Assert.True(mWalls.Locked && mWall.Locked && mDoor.Locked);
            command.Undo();

            Assert.False(mWalls.Locked);
            Assert.False(mWall.Locked);
            Assert.True(mDoor.Locked);
        }

        // Showing a group and one of its items reaches the item twice.
        [Fact]
        public void UndoingAShowHidesAnItemReachedTwice()
        {
            mWalls.Visible = false;
            mWall.Visible = false;
            mDoor.Visible = false;

            // The wall is in the list and also under the group. After undo it has to be hidden
            // again, which is the state it had before the command, not the visible state it has
            // after being reached the first time.
            new TakeoffEntityVisibleCmdHandler(mInstance).OnCommand(new TakeoffEntityVisibleCmdContext(new List<ITakeoffEntity> { mWalls, mWall }, true, false));
            AUndoableCommand command = Pushed();
            command.Execute();
            Assert.True(mWalls.Visible && mWall.Visible && mDoor.Visible);
            command.Undo();

            Assert.False(mWalls.Visible);
            Assert.False(mWall.Visible);
            Assert.False(mDoor.Visible);
        }
    }
}
