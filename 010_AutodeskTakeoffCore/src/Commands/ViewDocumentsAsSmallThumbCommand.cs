/*
 * Switches the content browser to small-thumbnail view and makes this the only checked command
 * among the four document-view commands. It acts only when the core and the content browser exist.
 * The view is passed as the enum member's name.
 */
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.Commands
{
    class ViewDocumentsAsSmallThumbCommand : ACommand
    {
        public ViewDocumentsAsSmallThumbCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            if (TakeoffInstance != null && TakeoffInstance.TakeoffCore != null 
                && TakeoffInstance.TakeoffForm.HContentBrowser!=null)
            {
                /// Show documents as small thumbnails.
                TakeoffInstance.TakeoffForm.HContentBrowser.SetCurrentView(DocumentViewType.SmallThumbnail.ToString());
                /// update command state
                this.SetDependentCommandState(false);
                // Checked is set after the three other view commands are cleared, so only this one
                // shows as selected.
                this.Checked = true;
            }
        }

        /// <summary>
        /// Set other commands state as false;
        /// </summary>
        /// <param name="bState"></param>
        private void SetDependentCommandState(bool bState)
        {
            // Each identifier is looked up and its Checked set directly. DoExecute passes false,
            // so VIEWDOCDETAIL, VIEWDOCLIST and VIEWDOCLARGETHUMB end up unchecked.
            ACommand cmdChild;

            cmdChild = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCDETAIL");
            cmdChild.Checked = bState;

            cmdChild = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLIST");
            cmdChild.Checked = bState;

            cmdChild = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWDOCLARGETHUMB");
            cmdChild.Checked = bState;
        }
    }
}
