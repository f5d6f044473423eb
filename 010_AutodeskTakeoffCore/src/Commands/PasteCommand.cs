/*
 * Starts disabled. When run, it hands the paste to the command manager under the PasteCmd
 * identifier, with a CopyPasteCmdContext built from true. The paste itself is carried out by
 * whichever handler the manager runs for that identifier.
 */
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.Commands
{
    class PasteCommand : ACommand
    {
        public PasteCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Stays disabled until other code enables it.
            Enabled = false;
        }

        public override void DoExecute()
        {
            this.mTakeoffInstance.TakeoffCore
                .TakeoffCommandsManager.ExcuteCommand(
                    CommandIdentifiers.PasteCmd,
                    new CopyPasteCmdContext(true));
        }
    }
}
