/*
 * Runs the menu-driven assignment for the current selection. The selection is split into
 * auto-takeoff items and takeoff objects, and exactly one of the two groups must be non-empty. The
 * user then picks target items in an ObjectBrowseDlg rooted at the project's root entity. After
 * the shared ShouldCancel check, selected items become an undoable AssignmentCommand to all chosen
 * targets, while selected objects become a DragDropEntityCmd into one chosen target. In both cases
 * the selection then moves to the targets.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.UI.Dialog;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Common.Events;

using Common = Autodesk.Takeoff.Common;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Utilities;

using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper;
using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Cmdhandler for handling the assignment
    /// </summary>
    internal class AssignmentCmdHandler : AAssignmentCmdHandler
    {
        #region Constructor
        /// <summary>
        /// Create a new instance with the given takeoffInstance
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance</param>
        public AssignmentCmdHandler(ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        {

        }
        #endregion
        /// <summary>
        /// Override OnCommand function to implement user operation logic
        /// </summary>
        /// <param name="context">The Command Context object</param>
        public override void OnCommand(CmdContext context)
        {
            // Reads the selection once up front. Everything below works on this snapshot, because
            // the later Select calls replace the selection.
            ReadOnlyCollection<ITakeoffEntity> selectedEntities = this.TakeoffInstance.TakeoffCore.SelectionSet.SelectedEntity;

            IList<ITakeoffItem> selectedModelItems = new List<ITakeoffItem>();
            IList<ITakeoffEntity> selectedCatalogEntities = new List<ITakeoffEntity>();

            ITakeoffItem selectedModelTakeoffItem;
            foreach (ITakeoffEntity selectedEntityTemp in selectedEntities)
            {
                if (selectedEntityTemp is ITakeoffItem)
                {
                    selectedModelTakeoffItem =selectedEntityTemp as ITakeoffItem;
                    // Items that are not auto-takeoff are dropped silently. A selection holding
                    // only manual items therefore leaves both lists empty and ends at the next
                    // check.
                    if (selectedModelTakeoffItem != null && selectedModelTakeoffItem.IsAutoTakeoff)
                    {
                        selectedModelItems.Add(selectedModelTakeoffItem);
                    }
                }
                else if(selectedEntityTemp is ITakeoffObject)
                {
                    // Despite its name, this list collects takeoff objects. They are later moved
                    // by a drag-drop command rather than assigned.
                    selectedCatalogEntities.Add(selectedEntityTemp);
                }
            }

            if (selectedModelItems.Count == 0 && selectedCatalogEntities.Count == 0)
            {
                return;
            }

            // A mixed selection (for example two items and one object) is ignored, because the two
            // branches below need different commands.
            if (selectedModelItems.Count > 0 && selectedCatalogEntities.Count > 0)
            {
                return;
            }
            //Assignment
            ObjectBrowseDlg takeoffItemSelectors = new ObjectBrowseDlg(new TemplateItemBrowseDlgHelper(null, this.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity));
            takeoffItemSelectors.Text = Resources.STR_ASSIGNTOITEM;

            if (takeoffItemSelectors.ShowDialog() == DialogResult.OK)
            {
                IList<ITakeoffItem> selectedItems = takeoffItemSelectors.SelectedItems;
                if (selectedItems != null && selectedItems.Count > 0)
                {
                    // When only objects are selected, selectedModelItems is empty, so neither
                    // check in ShouldCancel finds anything and it returns false.
                    if (this.ShouldCancel(selectedModelItems, selectedItems))
                    {
                        return;
                    }
                    if (selectedModelItems.Count > 0)
                    {
                        AssignmentCommand assignmentCommand = new AssignmentCommand(
                            this.TakeoffInstance, selectedItems, selectedModelItems);
                        // PushCommand routes the assignment through the command mechanism, so it
                        // can be undone.
                        this.PushCommand(assignmentCommand);

                        this.TakeoffInstance.TakeoffCore.SelectionSet.Select(selectedItems);
                    }
                    else if (selectedCatalogEntities.Count > 0 && selectedItems.Count == 1)
                    {
                        // This branch needs exactly one chosen target. If the user picks two or
                        // more items while objects are selected, the method ends without doing
                        // anything.
                        DragDropEntityCmd dragDropEntityCmd = new DragDropEntityCmd(
                            this.TakeoffInstance, selectedCatalogEntities, selectedItems[0]);
                        this.PushCommand(dragDropEntityCmd);

                        this.TakeoffInstance.TakeoffCore.SelectionSet.Select(selectedItems);
                    }
                }
            }
        }
    }
}
