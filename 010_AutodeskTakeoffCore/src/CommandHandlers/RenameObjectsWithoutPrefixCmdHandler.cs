/*
 * Pushes a rename command for the first selected entity straight away, with no dialog, passing a
 * null prefix and false where the prefixed handler passes the user's prefix and true.
 */
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class RenameObjectsWithoutPrefixCmdHandler : CmdHandler
    {
        public RenameObjectsWithoutPrefixCmdHandler(ITakeoffInstance takeoffInstance): base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            // Entries after the first one in the selection are not passed on.
            ReadOnlyCollection<ITakeoffEntity> entitySelected = SelectionSet.SelectedEntity;

            // call the processor to rename
            RenameObjectsCommand command = new RenameObjectsCommand(TakeoffInstance, entitySelected[0], null, false);

            // submit the command to the command service
            PushCommand(command);
        }
    }
}
