/*
 * Starts single-click automatic takeoff when run, but only if the instance, its core and the
 * core's properties control are all present. Otherwise the command does nothing. It starts
 * disabled.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class TakeoffSelectionCommand : ACommand
    {
        public TakeoffSelectionCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        [DataOperation()]
        public override void DoExecute()
        {
            if (TakeoffInstance != null && TakeoffInstance.TakeoffCore != null)
            {
                IPropertiesControl propertyControl = TakeoffInstance.TakeoffCore.PropertiesControl;
                // The properties control is checked only for presence before the takeoff starts.
                if (propertyControl != null)
                {
                    TakeoffInstance.TakeoffCore.AutoTakeoffProcessor.StartSingleClickTakeoff();
                }
            }
        }
    }
}
