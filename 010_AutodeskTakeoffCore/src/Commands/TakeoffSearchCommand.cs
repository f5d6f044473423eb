/*
 * Starts a search takeoff through the core's AutoTakeoffProcessor. The command starts disabled,
 * and DoExecute does nothing unless the instance, its core and the properties control are all
 * present.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Attributes;

    internal class TakeoffSearchCommand : ACommand
    {
        public TakeoffSearchCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        [DataOperationAttribute]
        public override void DoExecute()
        {
            if (TakeoffInstance != null && TakeoffInstance.TakeoffCore != null)
            {
                // The properties control is only tested for presence; it is not otherwise used
                // before the search starts.
                IPropertiesControl propertiesControl = TakeoffInstance.TakeoffCore.PropertiesControl;

                if (propertiesControl != null)
                {
                    TakeoffInstance.TakeoffCore.AutoTakeoffProcessor.StartSearchTakeoff();
                }
            }
        }
    }

}
