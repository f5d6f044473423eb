/*
 * Asks the user for a prefix, suggesting the first selected entity's WBS followed by an
 * underscore, and only after the dialog is confirmed pushes a rename command for that entity with
 * the chosen prefix. For example, a WBS of "1.2" gives the suggested prefix "1.2_".
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class RenameObjectsWithPrefixCmdHandler : CmdHandler
    {
        public RenameObjectsWithPrefixCmdHandler(ITakeoffInstance takeoffInstance): base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            // Only the first entry of the current selection is used, both as the rename target and
            // as the source of the suggested prefix.
            ReadOnlyCollection<ITakeoffEntity> entitySelected = SelectionSet.SelectedEntity;

            // show entities with prefix window
            RenameObjectsWithPrefixDlg dlg = new RenameObjectsWithPrefixDlg(entitySelected[0].WBS + "_");            
            // Any result other than OK pushes no command and leaves the entities unchanged.
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                // call the processor to add prefix and rename
                RenameObjectsCommand command = new RenameObjectsCommand(TakeoffInstance, entitySelected[0], dlg.mstrPrefix, true);                
                
                // submit the command to the command service
                PushCommand(command);

            }
        }
    }
}
