/*
 * Creates a takeoff item from the current selection through a TakeoffObjectDlg. OnCommand gathers
 * the selected takeoff objects into mSelectedObjects and seeds the dialog. On OK and on each Apply
 * it calls DoCreateItemFromSelection, which reads that list and the dialog data. The first
 * successful call creates the item, places it under FindUniqueParent's result, and moves or
 * redefines the selected objects. It then stores the item in dlg.TakeoffEntity, so later calls
 * edit that item instead of creating another. Each call collects its changes in one GroupCommand
 * and pushes it only when the group is not empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using AlertDlgWithShowAgainOption = Autodesk.Takeoff.Core.Entities.UI.AlertDlgWithShowAgainOption;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    internal class CreateItemFromSelectionCmdHandler : CmdHandler
    {
        /// <summary>
        /// Rebuilt by OnCommand on each command and read by DoCreateItemFromSelection and
        /// FindUniqueParent, so OnCommand must fill it before either runs.
        /// </summary>
        private List<ITakeoffObject> mSelectedObjects;

        public CreateItemFromSelectionCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        { 
        }

        public override void OnCommand(CmdContext context)
        {
            // When the selection is null or empty nothing happens and no dialog is shown.
            System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> entityList = SelectionSet.SelectedEntity;

            if (entityList != null
                && entityList.Count > 0)
            {
                mSelectedObjects = new List<ITakeoffObject>();
                foreach (ITakeoffEntity entity in entityList)
                { 
                    // Entities that are not ITakeoffObject are skipped here.
                    ITakeoffObject takeoffObject = entity as ITakeoffObject;
                    if (takeoffObject != null)
                    {
                        mSelectedObjects.Add(takeoffObject);
                    }
                }

                using (TakeoffObjectDlg dlg = new TakeoffObjectDlg(TakeoffInstance, null))
                { 
                    dlg.TakeoffEntity = null;
                
                    // The starting type is that of the first object whose type is not Undefined,
                    // so objects typed Undefined, A, B give A; type editing is enabled if any
                    // object is auto takeoff.
                    TakeoffEntityType dlgType = TakeoffEntityType.Undefined;
                    bool allowTypeModify = false;
                    foreach (ITakeoffObject obj in mSelectedObjects)
                    {
                        if(dlgType == TakeoffEntityType.Undefined
                            && TakeoffEntityType.Undefined != obj.Type)
                        {
                            dlgType = obj.Type;
                        }

                        if(!allowTypeModify
                            && obj.IsAutoTakeoff)
                        {
                            allowTypeModify = true;
                        }
                    }
                    dlg.AllowTypeModify = allowTypeModify;
                    dlg.InitialEntityType = dlgType;
                    // Apply can fire several times while the dialog is open; the handler is
                    // detached once the dialog closes.
                    dlg.OnApply += this.dlg_OnApply;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // OK runs the same path as Apply, so when an earlier Apply already created
                        // the item, this call edits it.
                        ITakeoffItem item = DoCreateItemFromSelection(dlg);

                        if (item != null)
                        {
                            // The selection is replaced only when an item came back; a declined
                            // alert yields null and leaves the selection as it was.
                            SelectionSet.ClearSelection();
                            SelectionSet.Select(item);
                        }
                    }
                    dlg.OnApply -= this.dlg_OnApply;
                }
            }
        }

        void dlg_OnApply(object sender, System.EventArgs e)
        {
            TakeoffObjectDlg dlg = sender as TakeoffObjectDlg;

            ITakeoffItem item = DoCreateItemFromSelection(dlg);
            // DoCreateItemFromSelection already assigns TakeoffEntity on success, so this branch
            // runs only after an early return such as a declined alert, when item is null.
            if (dlg.TakeoffEntity == null)
            {
                dlg.TakeoffEntity = item;
                dlg.AllowTypeModify = true;
            }
        }

        private ITakeoffItem DoCreateItemFromSelection(TakeoffObjectDlg dlg)
        {
            if (dlg == null)
            {
                return null;
            }

            // Every change made by one call goes into this group so it is pushed as a single
            // command.
            GroupCommand cmdList = new GroupCommand(TakeoffInstance);

            ITakeoffItem item = dlg.TakeoffEntity as ITakeoffItem;
            // An existing item means an earlier Apply created it, and this branch only edits it.
            if (item != null)
            {
                // A type change builds a new item of the new type with the old name, plus a
                // RedefineItemCommand that swaps it in, only when RedefineObject returns true; the
                // property changes below then target the new item.
                if (item.Type != dlg.Data.ItemType)
                {
                    RedefineItemCmdHandler handler = new RedefineItemCmdHandler(TakeoffInstance);
                    if (handler.RedefineObject(item, TakeoffInstance))
                    {
                        ITakeoffItem newItem = TakeoffEntityBuilder.CreateTakeoffItem(TakeoffInstance, dlg.Data.ItemType
                                                                                      , item.Name);
                        RedefineItemCommand rdc =
                            new RedefineItemCommand(TakeoffInstance, item, newItem, false);
                        cmdList.AddCommand(rdc);
                        item = newItem;
                    }
                }
                TakeoffItemPropertiesModifyCommand propModifyCmd =
                    new TakeoffItemPropertiesModifyCommand(TakeoffInstance, item, true);

                // The property command is added only when AddCommandsByData reports that it
                // produced commands.
                if (propModifyCmd.AddCommandsByData(dlg.Data))
                {
                    cmdList.AddCommand(propModifyCmd);
                }
            }
            else
            {                
                // On first creation the item takes the dialog's type and name, and the color
                // wheel's current color with the default alpha.
                item = TakeoffEntityBuilder.CreateTakeoffItem(TakeoffInstance, dlg.Data.ItemType
                                                                                , dlg.Data.Name);
                ITakeoffEntity parent = FindUniqueParent(mSelectedObjects);
                Color selectedColor = ColorWheel.CurrentColor;
                item.Color = Color.FromArgb(TakeoffUISettings.Colors.DefaultAlpha, selectedColor);

                // Added to the group before the commands that refer to the new item.
                CreateTakeoffItemCmd createCmd = new CreateTakeoffItemCmd(TakeoffInstance, item, parent, false);
                cmdList.AddCommand(createCmd);

                TakeoffItemPropertiesModifyCommand propModifyCmd =
                    new TakeoffItemPropertiesModifyCommand(TakeoffInstance, item, false);

                propModifyCmd.AddParam(eEntityCommandData.CreateItemFromSelection_NewItem, dlg.Data);

                if (propModifyCmd.AddCommandsByData(dlg.Data))
                {
                    cmdList.AddCommand(propModifyCmd);
                }

                List<ITakeoffEntity> typeMatched = new List<ITakeoffEntity>();
                List<ITakeoffEntity> autoTakeoff = new List<ITakeoffEntity>();

                bool autoTakeoffExist = false;

                // Each selected object falls into one case: same type as the dialog goes to
                // typeMatched, another type but auto takeoff goes to autoTakeoff, and any other
                // object sets autoTakeoffExist, which is what raises the alert.
                foreach (ITakeoffObject obj in mSelectedObjects)
                { 
                    if (obj.Type.Equals(dlg.Data.ItemType))
                    {
                        typeMatched.Add(obj as ITakeoffEntity);
                    }
                    else if (obj.IsAutoTakeoff)
                    {
                        autoTakeoff.Add(obj as ITakeoffEntity);
                    }
                    else
                    {
                        autoTakeoffExist = true;
                    }
                }

                // Declining the alert returns before anything is pushed, discarding the commands
                // built so far and marking the apply as failed; accepting stores the show-again
                // choice in the settings.
                if (autoTakeoffExist
                    && TakeoffInstance.TakeoffSettings.ShowAlertForCreateObjectFromSelection)
                {
                    using (AlertDlgWithShowAgainOption alertDlg = new AlertDlgWithShowAgainOption())
                    {
                        alertDlg.Text = Resources.STR_ALERTBOXTITLE;
                        alertDlg.AlertMessage = Resources.STR_ALERT_CREATEITEMFROMSELECTION;

                        if (alertDlg.ShowDialog(TakeoffInstance.TakeoffForm.Form) == DialogResult.OK)
                        {
                            TakeoffInstance.TakeoffSettings.ShowAlertForCreateObjectFromSelection = alertDlg.ShowThisDlgAgain;
                        }
                        else
                        { 
                            dlg.ApplySucceed = false;
                            return null;
                        }
                    }
                }

                if (typeMatched.Count > 0)
                {
                    GroupCommand grpCmd = new GroupCommand(TakeoffInstance);
                    foreach (ITakeoffEntity te in typeMatched)
                    {
                        ITakeoffEntity oldParent = te.Parent;
                        ITakeoffEntity newParent = item;
                        // Objects that the new item does not accept as children keep their current
                        // parent.
                        if (newParent != null && newParent.CanAddChild(te))
                        {
                            TakeoffEntityMoveCommand cmd = new TakeoffEntityMoveCommand(TakeoffInstance, te, oldParent, newParent);
                            grpCmd.AddCommand(cmd);
                        }
                    }
                    cmdList.AddCommand(grpCmd);
                }

                if (autoTakeoff.Count > 0)
                {
                    // Auto takeoff objects of a different type are redefined onto the new item
                    // instead of being moved under it.
                    RedefineObjectsCmd redefineCmd = new RedefineObjectsCmd(TakeoffInstance, autoTakeoff, item, true);
                    cmdList.AddCommand(redefineCmd);
                }
            }

            dlg.TakeoffEntity = item;
            dlg.ApplySucceed = true;

            if (cmdList != null)
            {
                bool pushCmd = false;

                // The loop only checks that the group holds at least one command, so an empty
                // group is never pushed.
                foreach (AUndoableCommand cmd in cmdList.Commands)
                {
                    pushCmd = true;
                    break;
                }

                if(pushCmd)
                {
                    PushCommand(cmdList);
                }

                return item;
            }

            return null;
        }

        private ITakeoffEntity FindUniqueParent(List<ITakeoffObject> selectedObjects)
        {
            ITakeoffEntity parent = TakeoffInstance.ActiveProject.EntityProcessor.RootEntity;

            if (selectedObjects == null)
            {
                return parent;
            }

            ITakeoffEntity returnEntity = null;
            foreach (ITakeoffObject selectedObject in selectedObjects)
            {
                if(returnEntity == null)
                { 
                    returnEntity = (selectedObject as ITakeoffEntity).Parent;
                }
                else if(returnEntity != (selectedObject as ITakeoffEntity).Parent)
                {
                    returnEntity = null;
                    break;
                }
            }

            // A shared parent that has no parent of its own also falls back to the root.
            if (returnEntity != null
                && returnEntity.Parent != null)
            {
                parent = returnEntity.Parent;
            }

            return parent;
        }
    }

}
