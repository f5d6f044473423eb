using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class RectangleAreaCommand : ACommand
    {
        public RectangleAreaCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            // Only switches the active drawing tool; the rectangle area is drawn by that tool.
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFRECTANGLEAREA");
        }
    }
}
