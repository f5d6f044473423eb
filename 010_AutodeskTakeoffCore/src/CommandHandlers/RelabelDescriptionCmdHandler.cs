/*
 * Starts a relabel of the current selection and pushes a RelabelDescriptionCommand for it. The
 * relabel mode is fixed when the handler is built, so each instance serves a single one of the
 * three modes. Two modes ask for a prefix in a dialog first, while the numbers-only mode builds
 * its command at once.
 */
using System.Windows.Forms;
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    internal class RelabelDescriptionCmdHandler : CmdHandler
    {
        private RelabelDescriptionType mtype;

        /// <summary>
        /// The constructor function
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public RelabelDescriptionCmdHandler(ITakeoffInstance takeoffInstance, RelabelDescriptionType type)
            : base(takeoffInstance)
        {
            mtype = type;
        }

        /// <summary>
        /// OnCommand function is the entry of command execution
        /// </summary>
        /// <param name="context">command context</param>
        public override void OnCommand(CmdContext context)
        {
            // Only the first selected entity is used, both to seed the dialog and as the command's
            // target. The selection must therefore hold at least one entity, because indexing an
            // empty collection throws.
            ReadOnlyCollection<ITakeoffEntity> selectedEntities = SelectionSet.SelectedEntity;
            switch (mtype)
            {
                case RelabelDescriptionType.SameLabelForAll:
                    // The dialog opens with the entity's name as the suggested prefix, and
                    // cancelling it pushes nothing.
                    RenameObjectsWithPrefixDlg dlg = new RenameObjectsWithPrefixDlg(selectedEntities[0].Name);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Here the first flag is true and the second false; the LabelAndNumbers
                        // branch sets both to true.
                        RelabelDescriptionCommand cmd = new RelabelDescriptionCommand(TakeoffInstance, selectedEntities[0],
                            dlg.mstrPrefix, true, false);
                        PushCommand(cmd);
                    }
                    break;

                case RelabelDescriptionType.LabelAndNumbers:
                    // The suggested prefix gets a trailing underscore, so for an entity named Wall
                    // the dialog opens with Wall_.
                    RenameObjectsWithPrefixDlg numberedPrefixDlg = new RenameObjectsWithPrefixDlg(selectedEntities[0].Name + "_");
                    if (numberedPrefixDlg.ShowDialog() == DialogResult.OK)
                    {
                        RelabelDescriptionCommand cmd = new RelabelDescriptionCommand(TakeoffInstance, selectedEntities[0],
                             numberedPrefixDlg.mstrPrefix, true, true);
                        PushCommand(cmd);
                    }
                    break;

                case RelabelDescriptionType.NumbersOnly:
                    // No dialog is shown: the prefix is null, the first flag is false and the
                    // second is true.
                    RelabelDescriptionCommand numbersOnlyCmd = new RelabelDescriptionCommand(TakeoffInstance, selectedEntities[0],
                              null, false, true);
                    PushCommand(numbersOnlyCmd);
                    break;

                default:
                    break;
            }
        }
    }
}
