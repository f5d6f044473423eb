/*
 * Keeps the undo and redo history as stacks of UndoableCommandBlock. Push executes every command
 * in a block, then decides how to record it: an undo-killer command clears both stacks and stops,
 * a block made only of chatter commands is not recorded, and any other block goes on the undo
 * stack and empties the redo stack. Undo runs a block's commands in reverse order and Redo runs
 * them in forward order, moving the block between the two stacks and enabling the UNDO and REDO
 * menu commands to match. TakeoffInstance must be set before Push, Undo or Redo is called.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core
{
    class CommandStack
    {
        private ITakeoffInstance    mTakeoffInstance = null;
        private Stack<UndoableCommandBlock>     mUndoStack  = new Stack<UndoableCommandBlock>();
        private Stack<UndoableCommandBlock>     mRedoStack  = new Stack<UndoableCommandBlock>();
        /// <summary>
        /// Looked up by identifier on the first recorded push; they stay null until then.
        /// </summary>
        private ACommand            UndoMenuCommand = null;
        private ACommand            RedoMenuCommand = null;
        CompositeViewer             mCompositeViewer = null;
 
        public CommandStack()
        {
        }

        public void OnCommandEvent(UndoableCommandBlock block)
        {
            Push(block);
        }

        public void Push(UndoableCommandBlock block)
        {
            // Every command runs before any flag is inspected, so undo-killer and chatter blocks
            // still take effect.
            foreach (AUndoableCommand cmd in block.CommandList)
            {
                cmd.Execute();
            }

            bool chatter = true;
            foreach (AUndoableCommand cmd in block.CommandList)
            {
                // The loop returns at the first undo-killer, so the dirty flags of commands after
                // it are not examined here.
                if (cmd.isUndoKiller)
                {
                    Clear();
                    // Design-review commands clear only this stack and leave the viewer's command
                    // stack intact.
                    if ((mCompositeViewer != null) && !cmd.isDesignReviewCommand)
                    {
                        mCompositeViewer.ClearCommandStack();
                    }
                    return;
                }

                // Stays true only if every command is chatter: a block of [chatter, non-chatter]
                // is recorded, and an empty block is not.
                chatter &= cmd.isChatter;    // chatter-only commands do not undo/redo, so don't add them to the undo stack

                if (cmd.isDirtying)
                    mTakeoffInstance.ActiveProject.IsDirty = true;
            }

            if (chatter)
                return;

            mUndoStack.Push(block);
            // Any newly recorded action makes the redo history invalid.
            mRedoStack.Clear();

            if (UndoMenuCommand == null)
            {
                UndoMenuCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("UNDO");
                RedoMenuCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("REDO");
            }
            UndoMenuCommand.Enabled = true;
            RedoMenuCommand.Enabled = false;
        }

        public void Clear()
        {
            mUndoStack.Clear();
            mRedoStack.Clear();
            // Clear can run before any recorded push, when the menu commands are still null.
            if (UndoMenuCommand != null)
            {
                UndoMenuCommand.Enabled = false;
                RedoMenuCommand.Enabled = false;
            }
        }

        public void Undo()
        {
            if (mUndoStack.Count <= 0)
                return;

            UndoableCommandBlock block = mUndoStack.Pop();
            mRedoStack.Push(block);

            bool dirty = false;
            int nCmdInBlock = block.CommandList.Count;
            // Reverse order: a block [A, B] undoes B and then A. The logged index counts down from
            // n-1 to 0, while Redo logs 1 to n.
            for(int j=nCmdInBlock-1; j>=0; j--){
                AUndoableCommand cmd = block.CommandList[j];
                MetricMonitor.Instance.WriteInfo(string.Format("Undo {0}/{1}", j, nCmdInBlock), cmd.GetType().Name);
                cmd.Undo();
                if (cmd.isDirtying)
                    dirty = true;
            }

            if (dirty)
                mTakeoffInstance.ActiveProject.IsDirty = true;

            // The menu commands are non-null here, because blocks only reach these stacks through
            // a recorded push, which looks them up.
            UndoMenuCommand.Enabled = (mUndoStack.Count > 0);
            RedoMenuCommand.Enabled = true;
        }

        public void Redo()
        {
            if (mRedoStack.Count <= 0)
                return;

            UndoableCommandBlock block = mRedoStack.Pop();
            mUndoStack.Push(block);

            bool dirty = false;
            int nCmdInBlock = block.CommandList.Count;
            int i = 0;
            foreach (AUndoableCommand cmd in block.CommandList)
            {
                MetricMonitor.Instance.WriteInfo(string.Format("Redo {0}/{1}", ++i, nCmdInBlock), cmd.GetType().Name);
                cmd.Redo();
                if (cmd.isDirtying)
                    dirty = true;
            }

            if (dirty)
                mTakeoffInstance.ActiveProject.IsDirty = true;

            UndoMenuCommand.Enabled = true;
            RedoMenuCommand.Enabled = (mRedoStack.Count > 0);
        }
        public ITakeoffInstance TakeoffInstance
        {
            get
            {
                return mTakeoffInstance;
            }
            set
            {
                mTakeoffInstance = value;
            }
        }

        public CompositeViewer CompositeViewer
        {
            set
            {
                mCompositeViewer = value;
            }
        }
    }
}
