using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Duplicates every selected entity inside one group command, so a single undo removes all the
    /// copies.
    /// </summary>
    class TakeoffEntityDuplicateCmdHandler : CmdHandler
    {
        // flag to indicate whether the cloned objects should be selected after cloning
        private bool mbCloneObjects = false;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="bCloneObjects"></param>
        /// <param name="takeoffInstance"></param>
        public TakeoffEntityDuplicateCmdHandler(ITakeoffInstance takeoffInstance, bool bCloneObjects)
            : base(takeoffInstance)
        {
            mbCloneObjects = bCloneObjects;
        }

        /// <summary>
        /// Handle the process of Duplicate Command
        /// </summary>
        /// <param name="context"></param>
        public override void OnCommand(CmdContext context)
        {
            ReadOnlyCollection<ITakeoffEntity> selectedEntities = SelectionSet.SelectedEntity;
            // With nothing selected no command is pushed.
            if (selectedEntities.Count == 0)
                return;
            // If any selected entity has an assigned catalog item, the whole duplication is
            // refused, not just that entity.
            if(ShowAlertForAssignment(selectedEntities))
                return;
            //create a new group command
            GroupCommand pGroupCommand = new GroupCommand(TakeoffInstance, false, true, false);

            //add clone TakeoffEntityCommand  to the GroupCommand
            foreach (ITakeoffEntity te in selectedEntities)
            {
                // The clone flag is passed on unchanged to each per-entity command.
                TakeoffEntityDuplicateCommand pTakeoffDuplicateCommand = new TakeoffEntityDuplicateCommand(TakeoffInstance, te, mbCloneObjects);
                pGroupCommand.AddCommand(pTakeoffDuplicateCommand);
            }
            PushCommand(pGroupCommand);
        }


        /// <summary>
        /// Check whether some entities have been assigned catalog item
        /// if true then show an alert to indicate that user not to be allowed to duplicate any assigned entities
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        private bool ShowAlertForAssignment(ReadOnlyCollection<ITakeoffEntity> entities)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                if (AssignmentUtilities.HasAssignedCatalogItem(entity))
                {
                    //show alert information
                    ErrMsgReporter.ShowExcliamMsgBox(Autodesk.Takeoff.Core.Properties.Resources.STR_ALERT_DUPLICATEASSIGNMENT);
                    // Stops at the first assigned entity so the alert appears only once.
                    return true;
                }
            }
            return false;
        }
    }
}
