/*
 * A command that sets Enabled to false in its constructor, so it starts out disabled; its
 * DoExecute body contains no statements.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class RegisterCommand : ACommand
    {
        public RegisterCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        public override void DoExecute()
        {
        }
    }
}
