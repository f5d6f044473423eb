/*
 * Runs deletion through the command manager's delete handler and works out its own enabled state
 * from the active viewer tool and the selection type. The constructor leaves Enabled false, so
 * SetCommandState has to be called by other code before the command can be used. DoExecute does
 * not delete anything itself; it passes a TakeoffEntityDeleteCmdContext built with two true flags
 * to whatever handler is registered under CommandIdentifiers.DeleteCmd.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Core.CommandHandlers;


namespace Autodesk.Takeoff.Core.Commands
{
    class DeleteCommand : ACommand
    {
        /// <summary>
        /// DeleteCommand constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public DeleteCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        [DataOperation]
        public override void DoExecute()
        {
            // The registered delete handler, not this command, decides what is removed.
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.DeleteCmd, new TakeoffEntityDeleteCmdContext(true, true));
        }

        /// <summary>
        /// This method is retained because we had embedded IDCommands's UIEnable property implementation. 
        /// </summary>
        public void SetCommandState()
        {
            //determine if command should be enabled
            bool bEnable = false;
            CompositeViewer viewerControl = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // When the viewer control is not a CompositeViewer, Enabled keeps its previous value.
            if (viewerControl != null)
            {
                ViewerTool tool = viewerControl.CurrentViewerTool;
                if (tool == ViewerTool.SelectTool)
                {
                    // Example: a SinglePlanExtent selection under the select tool passes all three
                    // inequalities below and enables delete, while SingleInstance does not.
                    SelectionType type = TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectionType(TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable);

                    //for multi-plan extent, we not support
                    if (type != SelectionType.SingleInstance && type != SelectionType.SingleModificationExtent &&
                        type != SelectionType.MultiplePlanExtent)
                    {
                        bEnable = true;
                    }
                }
                else
                {
                    SelectionType type = TakeoffInstance.TakeoffCore.SelectionSet.Provider.ProvideSelectionType(TakeoffInstance.TakeoffCore.SelectionSet.SelectedObservable);
                    // With any tool other than select, only a single plan extent selection enables
                    // delete.
                    if (type == SelectionType.SinglePlanExtent)
                    {
                        bEnable = true;
                    }
                }
                Enabled = bEnable;
            }
        }
    }
}
