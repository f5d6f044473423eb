/*
 * Holds a check state for takeoff model colour that only mirrors the stored setting; executing it
 * does nothing.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class EnableTakeoffModelColorCommand : ACommand
    {
        public EnableTakeoffModelColorCommand(ITakeoffInstance takeoffInstance)
            :base(takeoffInstance)
        {

        }

        public override void DoExecute()
        {
        }

        public override void ApplySettings()
        {
            // Checked is copied from the setting on apply and written back on save, so the setting
            // and the check mark round-trip.
            base.Checked = base.TakeoffInstance.TakeoffSettings.TakeoffModelColorEnabled;
            base.ApplySettings();
        }
        public override void SaveSettings()
        {
            base.TakeoffInstance.TakeoffSettings.TakeoffModelColorEnabled = base.Checked;
            base.SaveSettings();
        }
    }
}
