/*
 * Decides whether an assignment of model items to catalog items should go ahead, and shows up to
 * two alerts on the way. The first check looks for manual takeoff objects under the model items
 * that a target catalog item cannot accept. The second looks for model items that are assemblies.
 * Each check runs only while its settings flag is on. Pressing OK in an alert saves the dialog's
 * show-again checkbox into that flag and lets the assignment continue; any other result cancels
 * it. Derived handlers call ShouldCancel after the user has chosen targets and before they push an
 * AssignmentCommand.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.UI.Dialog;
using Autodesk.Takeoff.Utilities.Controls;
using AlertDlgWithShowAgainOption = Autodesk.Takeoff.Core.Entities.UI.AlertDlgWithShowAgainOption;

using Common = Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.Calculate;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Cmdhandler for handling all the assignment.
    /// </summary>
    internal abstract class AAssignmentCmdHandler : CmdHandler
    {
        public AAssignmentCmdHandler(ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        {
            
        }

        /// <summary>
        /// Convenience overload for a single drop target: it wraps the catalog item in a
        /// one-element list and defers to the list overload, so both paths apply the same checks.
        /// </summary>
        protected bool ShouldCancel(IList<ITakeoffItem> modelItems, ITakeoffItem catalogItem)
        {
            IList<ITakeoffItem> catalogItems = new List<ITakeoffItem>();
            catalogItems.Add(catalogItem);
            return this.ShouldCancel(modelItems, catalogItems);
        }
        /// <summary>
        /// Displays dlg of inconsistent manual takeoff objects, snap objects, markup data, and takeoff data download hypers dependency.
        /// </summary>
        /// <param name="modelItems">Model items</param>
        /// <param name="catalogItems">Catalog items</param>
        /// <returns>True to cancel, False to continue</returns>
        protected bool ShouldCancel(IList<ITakeoffItem> modelItems, IList<ITakeoffItem> catalogItems)
        {
            //Verify have we displayed the warning dialog for inconsistent manual takeoff object

            bool shouldCancel = false;

            // The first check is skipped entirely once the user has unchecked "show this dialog
            // again" in an earlier alert.
            if (TakeoffInstance.TakeoffSettings.ShowAlertAssignedItemWithManualObjectDlg)
            {
                foreach (ITakeoffItem catalogItem in catalogItems)
                {
                    foreach (ITakeoffItem modelItem in modelItems)
                    {
                        // Every catalog item is tested against every child of every model item.
                        // The first manual child (IsAutoTakeoff false) that the catalog item
                        // rejects through CanAddChild triggers the alert.
                        foreach (ITakeoffObject childObject in modelItem.Children)
                        {
                            //找到不一致的人工Takeoff对象
                            if (!childObject.IsAutoTakeoff && !catalogItem.CanAddChild(childObject))
                            {
                                AlertDlgWithShowAgainOption lDlg = new AlertDlgWithShowAgainOption();
                                lDlg.Text = Resources.STR_ALERTBOXTITLE;
                                lDlg.AlertMessage = Resources.STR_ALERT_INCONSISTENTMANUALTAKEOFFOBJECTSWILLBEMOVEDINTOUNCATEGORIZEDFOLDER;
                                // On OK, the checkbox value becomes the new setting, so clearing
                                // it suppresses this alert in later assignments. The shouldCancel
                                // flag then only ends the three loops, so the alert appears at
                                // most once per call; it is not what the method returns.
                                if (lDlg.ShowDialog() == DialogResult.OK)
                                {
                                    this.TakeoffInstance.TakeoffSettings.ShowAlertAssignedItemWithManualObjectDlg = lDlg.ShowThisDlgAgain;

                                    shouldCancel = true;

                                    break;//break to handler more child object.
                                }
                                else
                                {
                                    // Any result other than OK ends the method at once, so the
                                    // assembly check below is never reached.
                                    return true;
                                }
                            }
                        }

                        if (shouldCancel)
                        {
                            break;//break to handler more model items.
                        }
                    }

                    if (shouldCancel)
                    {
                        break;//break to handler more model items.
                    }
                }
            }

            // This check runs even after the first alert was accepted, so one assignment can show
            // both alerts in turn.
            if (TakeoffInstance.TakeoffSettings.ShowAlertRemoveAssembliesWhenAssignedDlg)
            {
                foreach (ITakeoffItem modelItem in modelItems)
                {
                    // Only the first assembly found matters: the method returns right after its
                    // alert, and the remaining model items are not examined.
                    if (modelItem.IsAssembly)
                    {
                        AlertDlgWithShowAgainOption lDlg = new AlertDlgWithShowAgainOption();
                        lDlg.Text = Resources.STR_ALERTBOXTITLE;
                        lDlg.AlertMessage = Resources.STR_ALERT_REMOVEASSEMBLIESWHENASSIGNEDDLG;
                        if (lDlg.ShowDialog() == DialogResult.OK)
                        {
                            this.TakeoffInstance.TakeoffSettings.ShowAlertRemoveAssembliesWhenAssignedDlg = lDlg.ShowThisDlgAgain;

                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
          
            // Reached when neither alert was shown, or when the inconsistent-object alert was
            // accepted and no assembly alert followed.
            return false;
        }
    }
}
