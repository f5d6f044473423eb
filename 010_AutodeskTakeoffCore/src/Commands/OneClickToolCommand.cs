/*
 * Makes the one-click linear takeoff tool, identified by the token TOKEN_TAKEOFFONECLICKLINEAR,
 * the active tool whenever the command executes; the command keeps no state of its own.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Commands
{
    class OneClickToolCommand : ACommand
    {
        public OneClickToolCommand(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFONECLICKLINEAR");
        }
    }
}
