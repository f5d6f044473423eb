/*
 * Runs the unassign action for a single selected takeoff item. In a browse dialog the user picks
 * which of that item's assigned items to detach. If the setting asks for it and any picked item is
 * not empty by assignment, an alert must be confirmed first. The work itself is done by an
 * UnassignmentCommand pushed through the handler, so it can be undone.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable.TakeoffListPalette;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
   /// <summary>
   /// The command handler when users select "unassign" command 
   /// </summary>
   class UnassignmentCmdHandler : CmdHandler
   {
      public UnassignmentCmdHandler(ITakeoffInstance takeoffInstance)
         : base(takeoffInstance)
      {
      }

      public override void OnCommand(Autodesk.Takeoff.Common.Interfaces.CmdContext context)
      {
      System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> selectedObjects = TakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;
      // Nothing happens unless exactly one entity is selected.
      if (selectedObjects == null || selectedObjects.Count != 1)
         {
            return;
         }

         ITakeoffItem sourceItem = selectedObjects[0] as ITakeoffItem;
         // The selection must be an item with at least one assigned item, since only those are
         // offered in the dialog.
         if (sourceItem == null || sourceItem.AssignedItem == null || sourceItem.AssignedItem.Count == 0)
         {
            return;
         }

         ObjectBrowseDlg dlg = new ObjectBrowseDlg(new ItemListBrowseDlgHelper(sourceItem.AssignedItem));
         dlg.Text = Resources.STR_UNASSIGNDIALOGTITLE;
         if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            IList<ITakeoffItem> unassignItems = dlg.SelectedItems;
            // The alert is shown only when at least one chosen item has EmptyByAssignment false;
            // if all of them are empty by assignment, the loop finds nothing and the command goes
            // ahead.
            if (TakeoffInstance.TakeoffSettings.ShowAlertRemoveAssignRelationshipOnlyDlg)
            {
               bool hasAssignment = false;
               foreach (ITakeoffItem unassignItem in unassignItems)
               {
                  if (!unassignItem.EmptyByAssignment)
                  {
                     hasAssignment = true;
                     break;
                  }
               }

               if (hasAssignment)
               {
                  AlertDlgWithShowAgainOption tempDlg = new AlertDlgWithShowAgainOption();
                  tempDlg.Text = Resources.STR_ALERTBOXTITLE;
                  tempDlg.AlertMessage = Resources.STR_ALERT_REMOVEASSIGNRELATIONSHIPONLY;
                  if (tempDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                  {
                     // Confirming stores the user's show-again choice; cancelling drops the whole
                     // unassign.
                     TakeoffInstance.TakeoffSettings.ShowAlertRemoveAssignRelationshipOnlyDlg = tempDlg.ShowThisDlgAgain;
                  }
                  else
                  {
                     return;
                  }
               }
            }
            
            // Reached only when the browse dialog returns OK, so cancelling it pushes no command.
            UnassignmentCommand cmd = new UnassignmentCommand(TakeoffInstance, sourceItem, dlg.SelectedItems);
            this.PushCommand(cmd);
         }
      }
   }
}
