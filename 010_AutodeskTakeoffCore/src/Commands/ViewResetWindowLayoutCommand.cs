/*
 * Restores the main form's window layout from XML when executed; the command keeps no state or
 * check mark.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class ViewResetWindowLayoutCommand : ACommand
    {
        public ViewResetWindowLayoutCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        public override void DoExecute()
        {
            this.TakeoffInstance.TakeoffForm.RestoreLayoutFromXml(true);
        }
    }
}
