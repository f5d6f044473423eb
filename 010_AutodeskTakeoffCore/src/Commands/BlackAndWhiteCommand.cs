/*
 * Toggles the viewer between black-and-white and normal display and keeps the view-mode commands'
 * check marks consistent with the new state.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class BlackAndWhiteCommand : ACommand
	{
		public BlackAndWhiteCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
			// Starts unchecked and disabled, so it cannot run until something enables it.
			Checked = false;
			Enabled = false;
		}

        public override void DoExecute()
		{
			CompositeViewer viewerCtrl =  TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
			if (viewerCtrl != null)
			{
				// The viewer is toggled first; the check marks below flip even when no
				// CompositeViewer is present.
				viewerCtrl.ExecuteViewerCommand(CompositeViewer.ViewerCommand.TOGGLE_BW);
			}

			if(Checked)
			{
				Checked = false;
                // Leaving black-and-white marks the colour view command as checked.
                ACommand cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWCOLOR");
                if (cmd != null)
                {
                    cmd.Checked = (true);
                }
			}
			else
			{
				Checked = true;
                // Entering black-and-white unchecks both colour and grayscale, leaving this as the
                // only checked mode; commands not found are skipped.
                ACommand cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWCOLOR");
                if (cmd != null)
                {
                    cmd.Checked = (false);
                }
                cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWGRAYSCALE");
                if (cmd != null)
                {
                    cmd.Checked = (false);
                }

			}
		}
	}
}
