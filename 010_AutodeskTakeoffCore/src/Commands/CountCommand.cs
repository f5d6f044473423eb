/*
 * Switches the takeoff core's active tool to the count tool, named by the key TAKEOFFCOUNT,
 * whenever the command runs; it keeps no state of its own.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class CountCommand : ACommand
    {
        #region Constructors
        public CountCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        #endregion

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("TAKEOFFCOUNT");
        }
    }
}
