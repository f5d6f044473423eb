/*
 * Makes orbit the active tool by passing the ORBIT token to ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class OrbitCommand : ACommand
    {
        public OrbitCommand(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            TakeoffInstance.TakeoffCore.ChangeActiveTool("ORBIT");
        }
    }
}
