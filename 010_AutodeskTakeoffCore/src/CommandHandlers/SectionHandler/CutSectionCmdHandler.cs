/*
 * Cuts the sections carried by a copy/paste context. It stops with an error dialog if any of them
 * is locked, and copies them into a new data object. Only when that copy produced at least one
 * format does it delete them, through a pushed command block and then the project's data
 * processor, before placing the data on the clipboard. The copy and delete work is done by static
 * helpers of the copy and delete section handlers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CCP;

namespace Autodesk.Takeoff.Core.CommandHandlers.SectionHandler
{
    internal class CutSectionCmdHandler : CmdHandler
    {
        public CutSectionCmdHandler(ITakeoffInstance takeoffInstance): base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            CopyPasteCmdContext cutSectionContext = context as CopyPasteCmdContext;

            // A context of another type, or one with null elements, leaves this empty list, so the
            // helpers below always get a non-null list.
            IList<IDocumentElement> selectedSections = new List<IDocumentElement>();
            if (cutSectionContext != null && cutSectionContext.DocumentElements != null)
            {
                selectedSections = cutSectionContext.DocumentElements;
            }

            // Check for locked Sections objects, do not execute the following code block and display warning message to user.
            if ( DeleteSectionCmdHandler.ContainsLockedObjectOnSections(TakeoffInstance, selectedSections) )
            {
                CCPErrMsgCollection ccpMsgColl = new CCPErrMsgCollection();
                ccpMsgColl.AddErrMsg( new CCPSectionErrMSGItemLocked() );

                AlertCopyCutPasteErrMsgDlg alertCCPDlg = new AlertCopyCutPasteErrMsgDlg(ccpMsgColl);
                alertCCPDlg.ShowDialog();
                return;
            }

            DataObject clippedData = new DataObject();
             // Copy to clipboard
             CopySectionCmdHandler.DoCopySection( TakeoffInstance, selectedSections, clippedData);
            // Nothing was copied, so keep the sections rather than delete them.
            if (clippedData.GetFormats().Length == 0)
            {
                return;
            }

            // Process the delete...
            UndoableCommandBlock compositeCommand = new UndoableCommandBlock();
            DeleteSectionCmdHandler.DoDelete(TakeoffInstance, selectedSections, compositeCommand);

            // submit the command to the command service
            PushCommand(compositeCommand);

            TakeoffInstance.ActiveProject.DocumentManager.DataProcessor.Delete(selectedSections);

            // The clipboard is set last, after the deletion. Passing false means the data is not
            // kept on the clipboard after the application exits.
            System.Windows.Forms.Clipboard.SetDataObject(clippedData, false);
        }
    }
}
