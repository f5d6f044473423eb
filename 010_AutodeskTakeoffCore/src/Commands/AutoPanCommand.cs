/*
 * Toggles viewer auto-pan on each execution and keeps Checked in step, restoring and persisting
 * that state through the takeoff settings.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
	class AutoPanCommand : ACommand
	{
		public AutoPanCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}
		public override void DoExecute()
		{
			CompositeViewer viewerCtrl =  this.TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
			// Without a CompositeViewer nothing changes, Checked included.
			if (viewerCtrl != null)
			{
				if (Checked == true)
				{
					viewerCtrl.PutAutoPanEnabled(false);
					Checked = false;
				}
				else
				{
					viewerCtrl.PutAutoPanEnabled(true);
					Checked = true;
				}
			}
		}

        public override void ApplySettings()
        {
            // Execute toggles, so this turns auto-pan on only if the command is unchecked at this
            // point; an unchecked setting leaves it alone.
            if(TakeoffInstance.TakeoffSettings.AutoPanChecked)
            {
                Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.AutoPanChecked = this.Checked;

            base.SaveSettings();
        }
	}
}
