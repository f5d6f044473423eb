/*
 * Toggles the viewer's snapping to geometry on each execution, keeping Checked in step, and
 * restores and saves that state through the takeoff settings.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Commands
{
    class ViewSnapToPointCommand : ACommand
    {
        public ViewSnapToPointCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        public override void DoExecute()
        {
            CompositeViewer viewerCtrl = this.TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            // Without a CompositeViewer neither snapping nor Checked changes.
            if (viewerCtrl != null)
            {
                if (Checked == true)
                {
                    viewerCtrl.SnapToGeometry = (false);
                    Checked = (false);
                }
                else
                {
                    viewerCtrl.SnapToGeometry = (true);
                    Checked = (true);
                }
            }
        }

        public override void ApplySettings()
        {
            // Execute toggles, so a checked setting turns snapping on only if the command is
            // unchecked when settings are applied.
            if (TakeoffInstance.TakeoffSettings.ViewSnapToPointChecked)
            {
                Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            // Saving stores the current check mark, which ApplySettings later reads back.
            TakeoffInstance.TakeoffSettings.ViewSnapToPointChecked = this.Checked;

            base.SaveSettings();
        }
    }
}
