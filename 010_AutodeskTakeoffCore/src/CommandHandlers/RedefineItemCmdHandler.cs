/*
 * Redefines takeoff items as a new item type after a chain of confirmation dialogs. OnCommand
 * first runs RedefineObjects, which stops at the first refusal among three checks in this order:
 * an alert when cut or copied takeoff data is on the clipboard, an alert when any item is an
 * assembly or has components, and, unless the conflict dialog is turned off in settings, an alert
 * for items holding manual objects. Only when all checks pass does it build one grouped command,
 * push it, and reselect entities by the source items' database IDs. Show-again choices made in the
 * dialogs are written back to TakeoffSettings.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Utilities.Controls;


namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class RedefineItemCmdHandler : CmdHandler
    {
        #region Constructors

        public RedefineItemCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        #endregion

        #region Public Methods

        public override void OnCommand(CmdContext context)
        {
            RedefineItemContext redefineItemContext = context as RedefineItemContext;

            if (redefineItemContext == null)
            {
                return;
            }

            // RedefineObjects returns false when the user declines any dialog; in that case
            // nothing is pushed and the selection is left as it was.
            if (!RedefineObjects(redefineItemContext.SrcItems, TakeoffInstance))
            {
                // canceled
                return;
            }

            var group = new GroupCommand(TakeoffInstance);
            foreach (ITakeoffItem srcItem in redefineItemContext.SrcItems)
            {
                // Null items and items whose DatabaseID is zero or negative are skipped, so no
                // redefine command is built for them.
                if (srcItem == null || srcItem.DatabaseID <= 0)
                {
                    continue;
                }
                // A fresh item of the requested type is created for each source and reuses the
                // source's name. Each RedefineItemCommand is added to one GroupCommand, so all
                // redefinitions are pushed together as a single command.
                ITakeoffItem targetItem = TakeoffEntityBuilder.CreateTakeoffItem(TakeoffInstance, redefineItemContext.NewType, srcItem.Name);
                var command = new RedefineItemCommand(TakeoffInstance, srcItem, targetItem, false);
                group.AddCommand(command);
            }

            // Push command
            PushCommand(group);

            // sync select
            IList<ITakeoffEntity> reselectEntities = new List<ITakeoffEntity>();
            // This runs after the push. Each source item's DatabaseID is looked up again, and
            // whatever entity the processor now returns for that ID is selected; IDs that resolve
            // to null are left out.
            foreach (ITakeoffEntity takeoffEntity in redefineItemContext.SrcItems)
            {
                ITakeoffEntity newEntity = TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(takeoffEntity.DatabaseID);
                if (newEntity != null)
                {
                    reselectEntities.Add(newEntity);
                }
            }
            TakeoffInstance.TakeoffCore.SelectionSet.Select(reselectEntities);
        }

        /// <summary>
        /// Single-item form of RedefineObjects, with the same checks in the same order. A null
        /// owner returns false before any dialog is shown. If CheckEditState is declined, its false
        /// result falls through to the final return.
        /// </summary>
        public bool RedefineObject(ITakeoffItem owner, ITakeoffInstance takeoffInstance)
        {
            if (owner == null)
            {
                return false;
            }
            bool nextStep = CheckEditState();
            if (nextStep)
            {
                nextStep = CheckAssembliesAndComponents(new List<ITakeoffItem>() { owner }, takeoffInstance);
                if (!nextStep)
                {
                    return false;
                }
                if (!takeoffInstance.TakeoffSettings.TLPAlertTakeoffObjectConflictDlgInvisible)
                {
                    nextStep = CheckManulEntity(owner);
                    if (!nextStep)
                    {
                        return false;
                    }
                }
            }
            return nextStep;
        }

        /// <summary>
        /// Returns true only when every check passes. The manual-object check runs item by item and
        /// stops at the first cancellation. For example, with three items where the second item's
        /// dialog is cancelled, the third item is never checked.
        /// </summary>
        public bool RedefineObjects(IList<ITakeoffItem> items, ITakeoffInstance takeoffInstance)
        {
            bool nextStep = CheckEditState();
            if (!nextStep)
            {
                return false;
            }

            nextStep = CheckAssembliesAndComponents(items, takeoffInstance);
            if (!nextStep)
            {
                return false;
            }

            foreach (ITakeoffItem takeoffItem in items)
            {
                if (!takeoffInstance.TakeoffSettings.TLPAlertTakeoffObjectConflictDlgInvisible && !CheckManulEntity(takeoffItem))
                {
                    return false;
                }
            }

            return nextStep;
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Scans the item's children for one that is not auto takeoff. If the manual-object alert
        /// setting is on, the first such child shows the dialog and decides the result: Cancel
        /// gives false; otherwise the show-again choice is saved and true is returned without
        /// checking further children. With the setting off, with no manual children, or with a null
        /// item, the result is true.
        /// </summary>
        protected bool CheckManulEntity(ITakeoffItem takeoffItem)
        {
            if (takeoffItem == null)
            {
                return true;
            }

            foreach (ITakeoffEntity entity in takeoffItem.Children)
            {
                ITakeoffObject childEntity = entity as ITakeoffObject;
                if (childEntity.IsAutoTakeoff == false)
                {
                    if (TakeoffInstance.TakeoffSettings.ShowAlertForRedefiningItemContainManualObject)
                    {
                        AlertDlgWithShowAgainOption dlg = new AlertDlgWithShowAgainOption();
                        dlg.Text = Resources.STR_ALERT_TAKEOFFIITEMCONFLICTTITle;
                        dlg.AlertMessage = Resources.STR_ALERTREDEFINEDINSTANCES;
                        DialogResult result = dlg.ShowDialog();
                        if (DialogResult.Cancel == result)
                        {
                            return false;
                        }
                        TakeoffInstance.TakeoffSettings.ShowAlertForRedefiningItemContainManualObject = dlg.ShowThisDlgAgain;
                        return true;
                    }
                }
            }
            return true;
        }

        protected bool CheckEditState()
        {
            // The user sees an alert only when the clipboard holds data in this program's cut/copy
            // format, and any result other than OK stops the operation. If the alert text is
            // empty, the dialog is skipped and the operation continues.
            if (Clipboard.ContainsData(CommandIdentifiers.EditCutCopyClipBoardFormat))
            {
                string alertText = Resources.STR_ALERT_UNDO_DATA_LOSE;
                if (!string.IsNullOrEmpty(alertText))
                {
                    Entities.UI.AlertDlgWithShowAgainOption alertDlg = new Entities.UI.AlertDlgWithShowAgainOption();
                    alertDlg.Text = Resources.STR_ALERTBOXTITLE;
                    alertDlg.AlertMessage = alertText;
                    DialogResult result = alertDlg.ShowDialog();
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The first item that is an assembly or has at least one component decides the result
        /// through ShowAlertDialog, and the rest of the list is not examined. A null list, or a
        /// list with neither kind of item, returns true. The component sequence is copied into a
        /// list only so it can be counted.
        /// </summary>
        protected static bool CheckAssembliesAndComponents(IList<ITakeoffItem> items, ITakeoffInstance takeoffInstance)
        {
            if (items != null)
            {
                foreach (ITakeoffItem item in items)
                {
                    if (item.IsAssembly)
                    {
                        return ShowAlertDialog(takeoffInstance);
                    }

                    IEnumerable<ITakeoffComponent> components = takeoffInstance.ActiveProject.EntityProcessor.GetCompnents(item);
                    if (components == null)
                    {
                        continue;
                    }
                    IList<ITakeoffComponent> comps = new List<ITakeoffComponent>(components);
                    if (comps.Count > 0)
                    {
                        return ShowAlertDialog(takeoffInstance);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// With the assembly/component alert turned off in settings, this returns true without
        /// asking. Otherwise only OK continues, and the dialog's show-again choice is stored so
        /// that later calls can skip the prompt.
        /// </summary>
        private static bool ShowAlertDialog(ITakeoffInstance takeoffInstance)
        {
            if (takeoffInstance.TakeoffSettings.ShowAlertForRedefiningAssemblyOrComponent)
            {
                Entities.UI.AlertDlgWithShowAgainOption alertDlg = new Entities.UI.AlertDlgWithShowAgainOption();
                alertDlg.Text = Resources.STR_ALERTBOXTITLE;
                alertDlg.AlertMessage = Resources.STR_ALERT_REDEFINEASSEMBLIES;
                DialogResult result = alertDlg.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return false;
                }
                takeoffInstance.TakeoffSettings.ShowAlertForRedefiningAssemblyOrComponent = alertDlg.ShowThisDlgAgain;
                return true;
            }
            return true;
        }
        #endregion
    }
}
