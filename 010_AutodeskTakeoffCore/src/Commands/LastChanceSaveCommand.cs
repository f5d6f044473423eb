/*
 * Asks whether to save a modified project before its viewer closes, and can stop the close through
 * a CancelEventArgs passed in Tag. The viewer first switches to its default tool. The save prompt
 * appears only when a project is open and dirty. Yes runs the command registered as SAVE, and
 * Cancel flags the event and restores the earlier tool. No saves nothing and leaves the default
 * tool active.
 */
using Autodesk.Takeoff.Common;

using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Core.Commands.Resources;
using System.IO;

namespace Autodesk.Takeoff.Core.Commands
{
    class LastChanceSaveCommand : ACommand
    {
        public LastChanceSaveCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }

        public override void DoExecute()
        {
            var viewer = TakeoffInstance.TakeoffCore.ViewerControl as Autodesk.Takeoff.Interop.CompositeViewer;
            // When the viewer is not a CompositeViewer, the command ends here, with no tool change
            // and no prompt.
            if (viewer == null) return;
            Autodesk.Takeoff.Utilities.Common.ViewerTool currentTool = viewer.CurrentViewerTool;
            
            //The change to SelectTool was absolutely necessary. If you don't do this, the Measure Tools
            //will not "remember" where the last point was after a discontinuity (closing the viewer is a
            // discontinuity).
            TakeoffInstance.TakeoffCore.ChangeActiveTool(viewer.DefaultViewerTool);

            if (TakeoffInstance.ActiveProject != null &&
                TakeoffInstance.ActiveProject.IsDirty)
            {
                string message = Commands.Resources.Commands.STR_LASTCHANCESAVE_PROMPT;
                // The prompt is the resource text followed by the bare file name in single quotes
                // and a question mark, so a path ending in Site.tkp adds 'Site.tkp'?.
                message += "\'" + Path.GetFileName(TakeoffInstance.ActiveProject.FilePath) + "\'?";

                DialogResult result = MessageBox.Show(TakeoffInstance.TakeoffForm.Form , message,
                    TakeoffInstance.TakeoffApplication.ApplicationProductName, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    ACommand cmdSave = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("SAVE");
                    cmdSave.Execute();
                }               
                else if (result == DialogResult.Cancel)
                {
                    // Tag is used only if it is a CancelEventArgs; any other value is ignored. The
                    // earlier tool is restored either way.
                    if (Tag != null)
                    {
                        System.ComponentModel.CancelEventArgs arg = Tag as System.ComponentModel.CancelEventArgs;
                        if (arg != null)
                        {
                            arg.Cancel = true;
                        }
                    }
                    // go back to whatever tool we were using
                    TakeoffInstance.TakeoffCore.ChangeActiveTool(currentTool);
                }
            }
        }
    }
}
