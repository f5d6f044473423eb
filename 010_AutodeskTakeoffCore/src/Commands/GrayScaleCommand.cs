/*
 * Toggles grayscale display. Each run first forwards the grayscale command to the composite viewer
 * if one is present. It then flips its own Checked state and keeps the related view-mode commands
 * in step.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
	/// <summary>
	/// Summary description for GrayScaleCommand.
	/// </summary>
	internal class GrayScaleCommand : ACommand
	{
		#region Constructors

		public GrayScaleCommand( ITakeoffInstance takeoffInstance) : base( takeoffInstance)
		{
			Checked = false;
			Enabled = false;
		}
		#endregion
		public override void DoExecute()
		{		
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;

            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.GrayScaleCommand);
            }

            // Checked holds the state from before this run. Turning grayscale off re-checks the
            // VIEWCOLOR command, and turning it on unchecks both VIEWCOLOR and VIEWBLACKANDWHITE,
            // so only grayscale shows as checked.
            if (Checked)
			{
				Checked = false;
				ACommand viewColorCmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWCOLOR");
				if(viewColorCmd != null)
				{
					viewColorCmd.Checked = true;
				}
			}
			else
			{
				Checked = true;
				ACommand viewColorCmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWCOLOR");
				if(viewColorCmd != null)
				{
					viewColorCmd.Checked = false;
				}
				viewColorCmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWBLACKANDWHITE");
				if(viewColorCmd != null)
				{
					viewColorCmd.Checked = false;
				}
			}
		}

	}
}
