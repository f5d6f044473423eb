/*
 * Shows a properties dialog for a takeoff entity and turns the user's edits into undoable commands
 * pushed through the base handler. OnCommand picks the entity from the command context, or else
 * the focused selection, and dispatches by interface: groups get GroupPropertiesDlg, items (or the
 * item a component references) get TakeoffObjectDlg, and objects get InstancePropertiesDlg. An
 * entity that implements more than one of these interfaces gets each matching dialog in turn. Item
 * edits go through UpdateItemProperties both when the dialog closes with OK and from its Apply
 * event, and mItemApply is passed along as the chatter flag.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// command handler responsible for managing object properties
    /// </summary>
    public class TakeoffEntityPropertiesCmdHandler : CmdHandler
    {
        #region Constructor
        public TakeoffEntityPropertiesCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance) { }
        /// <summary>
        /// Passed as the isChatter argument of UpdateItemProperties; reset to false after a
        /// successful Apply and again when the item dialog closes.
        /// </summary>
        private bool mItemApply = false;
        #endregion

        #region OnCommand
        /// <summary>
        /// handle the command. context is an 'owner-draw' type of data.
        /// </summary>
        /// <param name="context">data specifying the entity whose properties are to be displayed</param>
        public override void OnCommand(CmdContext context)
        {
            // The focused entity is the default; a TakeoffEntityContext carrying a non-null entity
            // overrides it, and any other context type is ignored.
            ITakeoffEntity entity = SelectionSet.FocusedEntity;
            TakeoffEntityContext entityContext = context as TakeoffEntityContext;
            if (entityContext != null && entityContext.TakeoffEntity != null)
            {
                entity = entityContext.TakeoffEntity;
            }

            if (entity != null)
            {
                // The three checks below are not exclusive, so an entity matching several
                // interfaces opens several dialogs, one after another.
                ITakeoffGroup group = entity as ITakeoffGroup;
                if (group != null)
                {
                    ShowGroupProperty(group);
                }

                ITakeoffItem item = entity as ITakeoffItem;
                // A component is edited through the item it references; if that Reference is null,
                // no item dialog appears.
                ITakeoffComponent component = item as ITakeoffComponent;
                if (component != null)
                {
                    item = component.Reference;
                }

                if (item != null)
                {
                    ShowItemProperty(item);
                }

                ITakeoffObject takeoffObject = entity as ITakeoffObject;
                if (takeoffObject != null)
                {
                    ShowObjectProperty(takeoffObject);
                }
            }
        }
        #endregion
        /// <summary>
        /// On OK, WBS, name and remarks changes go into one TakeoffEntityPropertyiesModifyCommand,
        /// so a single undo reverts them all together.
        /// </summary>
        private void ShowGroupProperty(ITakeoffGroup group)
        {
            GroupPropertiesDlg dlg = new GroupPropertiesDlg(TakeoffInstance, group);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                TakeoffEntityPropertyiesModifyCommand cmd = new TakeoffEntityPropertyiesModifyCommand(TakeoffInstance, group, false);
                bool bModified = cmd.AddWBSModifyCmd(dlg.WBS);
                // The non-short-circuit |= makes every Add call run even after one has reported a
                // change; the command is pushed only when at least one reported true, so an
                // unchanged OK leaves the undo stack as it was.
                bModified |= cmd.AddNameModifyCmd(dlg.GroupName);
                bModified |= cmd.AddRemarksModifyCmd(group, dlg.Remarks);
                if (bModified)
                {
                    PushCommand(cmd);
                }
            }
            // Runs after both OK and cancel.
            dlg.Dispose();
        }

        /// <summary>
        /// Subscribing to OnApply lets edits be committed while the dialog stays open; on OK,
        /// changes are applied only if the dialog reports modifications.
        /// </summary>
        private void ShowItemProperty(ITakeoffItem item)
        {
            TakeoffObjectDlg dlg = new TakeoffObjectDlg(TakeoffInstance, item);

            dlg.OnApply += new EventHandler(dlg_OnApply);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.IsModifided)
                {
                    // Reads the dialog's current entity rather than the item argument, because a
                    // successful Apply may have pointed the dialog at a different, newly focused
                    // entity.
                    ITakeoffItem curItem = dlg.TakeoffEntity as ITakeoffItem;

                    if (curItem != null)
                    {
                        UpdateItemProperties(dlg.Data, curItem, mItemApply);
                    }
                }
            }
            dlg.Dispose();
            mItemApply = false;
        }
        /// <summary>
        /// dialog's Apply button was clicked
        /// </summary>
        /// <param name="sender">dialog</param>
        /// <param name="e">event arguments</param>
        private void dlg_OnApply(object sender, EventArgs e)
        {
            // Commits the dialog data on Apply and reports the outcome through ApplySucceed; if
            // the dialog's entity is no item, ApplySucceed is left untouched.
            TakeoffObjectDlg dlg = sender  as TakeoffObjectDlg;
            if (dlg != null)
            {
                ITakeoffItem item = dlg.TakeoffEntity as ITakeoffItem;
                ITakeoffComponent component = item as ITakeoffComponent;
                if (component != null)
                {
                    item = component.Reference;
                }
                if (item != null)
                {
                    if (UpdateItemProperties(dlg.Data, item, mItemApply))
                    {
                        // UpdateItemProperties may have replaced the item and reselected it, so
                        // the dialog is retargeted to whatever is focused now.
                        dlg.TakeoffEntity = TakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity;
                        mItemApply = false;
                        dlg.ApplySucceed = true;
                        return;
                    }
                    else
                    {
                        dlg.ApplySucceed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the group dialog, over more fields: WBS, name, remarks, complexity, the
        /// mapping list and the overridable takeoff values, all gathered into one command that is
        /// pushed only if something changed.
        /// </summary>
        private void ShowObjectProperty(ITakeoffObject takeoffObject)
        {
            InstancePropertiesDlg dlg = new InstancePropertiesDlg(takeoffObject, TakeoffInstance.TakeoffCore);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                TakeoffObjectPropertiesModifyCmd cmd = new TakeoffObjectPropertiesModifyCmd(this.TakeoffInstance, takeoffObject, false);

                bool bModified = cmd.AddWBSModifyCmd(dlg.WBS);
                bModified |= cmd.AddNameModifyCmd(dlg.ObjectName);

                bModified |= cmd.AddRemarksModifyCmd(takeoffObject, dlg.Remarks);
                bModified |= cmd.AddComplexityCommand(dlg.Complexity);

                bModified |= cmd.AddMapObjectCommand(dlg.TeltaTroList);
                bModified |= cmd.AddTakeoffValueModifyCommand(dlg.OverridableValueInfoList);

                if (bModified)
                {
                    PushCommand(cmd);
                }
            }

            dlg.Dispose();
        }

        /// <summary>
        /// If the type is unchanged, one modify command is pushed when AddCommandsByData reports
        /// changes. If the type changed, RedefineObject must succeed first; then a new item of the
        /// new type replaces the old one and the property changes are grouped with that
        /// redefinition. Returns false only when the redefinition is refused.
        /// </summary>
        private bool UpdateItemProperties(TakeoffItemDialogData dlgData, ITakeoffItem item, bool isChatter)
        {
            bool bRet = false;
            if ((item.Type != dlgData.ItemType))
            {
                RedefineItemCmdHandler redefineItemCmdHandler = new RedefineItemCmdHandler(this.TakeoffInstance);
                if (redefineItemCmdHandler.RedefineObject(item, TakeoffInstance))
                {
                    //If the cmd execute successfully then start the property modify cmd
                    GroupCommand groupCommand = new GroupCommand(TakeoffInstance);
                    ITakeoffItem newItem = TakeoffEntityBuilder.CreateTakeoffItem(TakeoffInstance, dlgData.ItemType, item.Name);

                    //set new WBS according to old one.
                    newItem.WBS = TakeoffInstance.ActiveProject.EntityProcessor.GetNameForChild(item.WBS, item.Parent);
                    // dlgData still holds the old WBS; overwriting it keeps the property changes
                    // read from dlgData consistent with the WBS just given to the new item.
                    dlgData.WBS = newItem.WBS;

                    // Added to the group before modifyCmd, so an undo reverts the property changes
                    // first and the redefinition last.
                    RedefineItemCommand redefineCmd = new RedefineItemCommand(TakeoffInstance, item, newItem, false);

                    //Undo items with TakeoffItemPropertiesModifyCommand and then undo the redefine.
                    groupCommand.AddCommand(redefineCmd);

                    // Targets newItem, not the item being replaced.
                    TakeoffItemPropertiesModifyCommand modifyCmd = new TakeoffItemPropertiesModifyCommand(TakeoffInstance, newItem, isChatter);
                    modifyCmd.AddParam(eEntityCommandData.ITEM_SETTINGS, dlgData);
                    if (modifyCmd.AddCommandsByData(dlgData))
                    {
                        groupCommand.AddCommand(modifyCmd);
                    }
                    // The group is pushed even when modifyCmd adds nothing, so the redefinition
                    // alone can still be undone.
                    this.PushCommand(groupCommand);

                    // Reselect the item in case the element got new IDs
                    ITakeoffEntity entity = TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(item.DatabaseID);
                    if (entity != null)
                        TakeoffInstance.TakeoffCore.SelectionSet.Select(entity); 

                    bRet = true;
                }
            }
            else
            {
                TakeoffItemPropertiesModifyCommand cmd = new TakeoffItemPropertiesModifyCommand(TakeoffInstance, item, isChatter);
                cmd.AddParam(eEntityCommandData.ITEM_SETTINGS, dlgData);
                if (cmd.AddCommandsByData(dlgData))
                {
                    this.PushCommand(cmd);
                }
                // True even when no change was recorded; only a refused redefinition returns
                // false.
                bRet = true;
            }
            return bRet;
        }
    }
}
