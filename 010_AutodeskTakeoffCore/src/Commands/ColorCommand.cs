/*
 * Switches the composite viewer to full-color display and treats the color, grayscale and
 * black-and-white view commands as one group, leaving this command checked after it runs. It is
 * created checked and disabled.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Interop;

    internal class ColorCommand : ACommand
    {
        public ColorCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Checked = true;
            Enabled = false;
        }

        public override void DoExecute()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.Color);
            }

            // The grayscale and black-and-white checks are cleared only when this command was not
            // already checked, and any command that cannot be found is skipped.
            if (!Checked)
            {
                ACommand command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWGRAYSCALE");
                if (command != null)
                {
                    command.Checked = false;
                }

                command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWBLACKANDWHITE");
                if (command != null)
                {
                    command.Checked = false;
                }

                Checked = true;
            }
        }
    }
}
