using Autodesk.Takeoff;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Command to Set the sheet to scale
    /// </summary>
    class SheetScaleCommand : ACommand
    {
        public SheetScaleCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }

        /// <summary>
        /// Enabled but empty: executing this command has no effect.
        /// </summary>
        public override void DoExecute()
        {
        }
    }
}
