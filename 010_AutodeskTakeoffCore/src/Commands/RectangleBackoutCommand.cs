using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Rectangular back out command
    /// </summary>
    class RectangleBackoutCommand : ACommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance</param>
        public RectangleBackoutCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Sets the rectangle back out tool as the active tool.
        /// </summary>
        public override void DoExecute()
        {
            // Only switches tools; the drawing itself is done by the tool registered under this
            // token.
            TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFRECTANGLEBACKOUT");
        }
    }
}
