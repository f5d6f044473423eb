/*
 * Handles model items dropped onto one catalog item. It validates the drop context and runs the
 * shared ShouldCancel check for that single target. It then pushes an undoable AssignmentCommand
 * and selects the catalog item that received the drop.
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
using Autodesk.Takeoff.Utilities;

using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.Calculate;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Cmdhandler for handling the drag/drop assignment
    /// </summary>
    internal class DragDropAssignmentCmdHandler : AAssignmentCmdHandler
    {
        #region Constructor
        /// <summary>
        /// Create a new instance with the given takeoffInstance
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance</param>
        public DragDropAssignmentCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }
        #endregion

        #region Implementation of ICmdHandler
        /// <summary>
        /// Override OnCommand function to implement user operation logic
        /// </summary>
        /// <param name="context">The Command Context object</param>
        public override void OnCommand(CmdContext context)
        {
            DragDropAssignmentCmdContext dragDropAssignmentCmdContext = context as DragDropAssignmentCmdContext;
            // The cast yields null for any other context type. So a wrong context, a missing drop
            // target or an empty item list all end the handler quietly, before any dialog can
            // appear.
            if (dragDropAssignmentCmdContext == null ||
                dragDropAssignmentCmdContext.CatalogItem == null ||
                dragDropAssignmentCmdContext.ModelItems.Count == 0)
            {
                return;
            }
            // May show the inconsistent-object alert and the assembly alert. Cancelling either of
            // them aborts the drop.
            if (this.ShouldCancel(dragDropAssignmentCmdContext.ModelItems, dragDropAssignmentCmdContext.CatalogItem))
            {
                return;
            }

            // AssignmentCommand takes a list of targets, so the single drop target is wrapped in a
            // one-element list.
            IList<ITakeoffItem> takeoffItems = new List<ITakeoffItem>();
            takeoffItems.Add(dragDropAssignmentCmdContext.CatalogItem);

            AssignmentCommand assignmentCommand = new AssignmentCommand(this.TakeoffInstance, takeoffItems, dragDropAssignmentCmdContext.ModelItems);
            this.PushCommand(assignmentCommand);

            // Selection moves to the drop target only after the command has been pushed.
            this.TakeoffInstance.TakeoffCore.SelectionSet.Select(dragDropAssignmentCmdContext.CatalogItem);
        }
        #endregion
    }
}
