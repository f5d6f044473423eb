/*
 * Prints the current viewer view for the active project, and only when the viewer control is a
 * CompositeViewer. The project's file path is handed to the viewer as its project name before
 * printing. A project with no file path stops the command before printing is enabled.
 */
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Print Command.
    /// </summary>
    internal class PrintCommand : ACommand
    {
        /// <summary>
        /// PrintCommand
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public PrintCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // The command begins disabled; nothing in this class turns it back on.
            Enabled = false;
        }

        /// <summary>
        /// Do command.
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            CompositeViewer controller = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (controller != null)
            {
                string filename = mTakeoffInstance.ActiveProject.FilePath;
                // A null or empty file path returns at once, so the viewer's PRINT command is
                // neither enabled nor run.
                if (!string.IsNullOrEmpty(filename))
                {
                    controller.TakeoffProjectName = filename;
                }
                else
                {
                    return;
                }
                // PRINT is enabled just before the print-current-view viewer command is run.
                controller.EnableCommand("PRINT", true);
                controller.ExecuteViewerCommand(CompositeViewer.ViewerCommand.VIEWER_PRINT_CURRENT_VIEW);
            }
        }
    }
}
