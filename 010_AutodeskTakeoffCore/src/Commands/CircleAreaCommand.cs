using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Class CircleAreaCommand
    /// Activates the circle area takeoff tool.
    /// </summary>
    class CircleAreaCommand : ACommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">TakeoffInstance</param>
        public CircleAreaCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }


        /// <summary>
        /// Do
        /// </summary>
        public override void DoExecute()
        {
            // This only switches the active tool. Measuring is done by the tool itself, which is
            // chosen by this token.
            TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFCIRCLEAREA");
        }
    }
}
