/*
 * Selects everything in the viewer and then sets the current viewer tool to invalid without
 * launching any tool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
	class SelectAllCommand : ACommand
	{
		public SelectAllCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{ 
			// Starts disabled until enabled elsewhere.
			this.Enabled = false;
		}

		public override void DoExecute() 
		{
			CompositeViewer viewerCtrl =  this.TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
			if (viewerCtrl != null)
			{
				//Execute the command in viewer side

				viewerCtrl.ExecuteViewerCommand(CompositeViewer.ViewerCommand.SELECT_ALL);
				// Runs after the select-all so the viewer is left with no active tool.
				viewerCtrl.SetCurrentViewerToolWithoutLaunch(ViewerTool.INVALID);
			}
		}
	}
}
