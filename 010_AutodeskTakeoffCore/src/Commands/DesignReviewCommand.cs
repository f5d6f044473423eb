/*
 * Undoable command whose Undo and Redo go to the composite viewer's own undo and redo, after
 * telling the core through OnUndoing or OnRedoing. It passes its chatter, dirtying and undo-killer
 * flags through, reports isDesignReviewCommand as true and is enabled on creation.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Interop;

    internal class DesignReviewCommand : AUndoableCommand
    {
        public DesignReviewCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance, bool isChatter, bool isDirtying, bool isUndoKiller)
            : base(takeoffInstance, isChatter, isDirtying, isUndoKiller)
        {
            Enabled = true;
        }

        public override bool isDesignReviewCommand
        {
            get
            {
                return true;
            }
        }

        public override void DoExecute()
        {
        }

        public override void Undo()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // The core is told before the viewer acts, and even when the viewer control is not a
            // CompositeViewer, in which case the notification is the only effect.
            TakeoffInstance.TakeoffCore.OnUndoing();

            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.Undo);
            }
        }

        public override void Redo()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            TakeoffInstance.TakeoffCore.OnRedoing();

            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.Redo);
            }
        }
    }
}
