/*
 * Checks a requested new name for a sheet comparison result. A bad name is reported in a message
 * box; a good one is applied by pushing an undoable rename command. The context's Canceled flag
 * records which of the two happened. A name is rejected when it is empty or when CompareProcessor
 * reports it already exists for the result's source section. A context of the wrong type, or with
 * a null result or null name, is ignored and Canceled is left untouched.
 */
namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Commands.Undoable.Compare;
    using Autodesk.Takeoff.Core.Properties;

    internal class ModifySheetComparisonNameCmdHandler : CmdHandler
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public ModifySheetComparisonNameCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Called to process a command
        /// </summary>
        /// <param name="context">The context for this command</param>
        public override void OnCommand(CmdContext context)
        {
            ModifyComparisonNameCmdContext cmdContext = context as ModifyComparisonNameCmdContext;
            if(cmdContext == null)
            {
                return;
            }

            if (cmdContext.ComparisonResult == null || cmdContext.NewName == null)
            {
                return;
            }

            // Canceled is cleared first so it reflects only this call's checks and not an earlier
            // attempt with the same context.
            cmdContext.Canceled = false;
            
            string messageInfo = string.Empty;
            
            // Only the exact empty string is caught here; a whitespace-only name such as " " goes
            // on to the duplicate check.
            if (cmdContext.NewName == string.Empty)
            {
                cmdContext.Canceled = true;
                messageInfo = Resources.STR_EMPTYNAME;
            }
            else if (TakeoffInstance.TakeoffCore.CompareProcessor.ComparisonNameExists(cmdContext.ComparisonResult.SourceSectionHref, cmdContext.NewName))
            {
                // The duplicate test is scoped by the result's SourceSectionHref, as passed to
                // ComparisonNameExists.
                cmdContext.Canceled = true;
                var messageInfoBuilder = new StringBuilder();
                // The message is the description, formatted with the new name, then the suggested
                // solution, each followed by a newline.
                messageInfoBuilder.AppendFormat(Resources.STR_NAMEALREADYEXIST_DESCRIPTION, cmdContext.NewName);
                messageInfoBuilder.Append("\n");
                messageInfoBuilder.Append(Resources.STR_NAMEALREADYEXIST_SOLUTION);
                messageInfoBuilder.Append("\n");
                messageInfo = messageInfoBuilder.ToString();
            }

            if (cmdContext.Canceled)
            {
                if (!string.IsNullOrEmpty(messageInfo))
                {
                    MessageBox.Show(messageInfo, Resources.STR_INVALIDNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            else
            { 
                // The rename happens only through this command, which PushCommand wraps in a
                // single-command undoable block.
                ModifyComparisonNameCmd cmd = new ModifyComparisonNameCmd(TakeoffInstance, cmdContext.ComparisonResult, cmdContext.NewName);
                PushCommand(cmd);
            }
        }
    }
}
