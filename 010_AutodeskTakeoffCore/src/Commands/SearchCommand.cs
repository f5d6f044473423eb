/*
 * Runs a search for the text held in Tag and then turns off the search panel. Text that is empty
 * or contains any of / \ ? * [ ] : is rejected, and the invalid-text alert is shown for those
 * characters. When the search control reports success, VIEWSEARCH is unchecked and executed. Both
 * overloads follow this path; the data overload also sets Cancel on a CancelEventArgs when the
 * text is rejected.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using System.ComponentModel;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Properties;
    using Autodesk.Takeoff.Utilities.Controls;

    /// <summary>
    /// search commands
    /// </summary>
    internal class SearchCommand : ACommand
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public SearchCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            this.Enabled = true;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public override void DoExecute()
        {
            ITakeoffSearch searchControl = this.TakeoffInstance.TakeoffCore.SearchControl as ITakeoffSearch;

            // A Tag that is null or not a string counts as empty, and nothing is searched.
            string searchText = this.Tag as string;
            if (string.IsNullOrEmpty(searchText))
            {
                return;
            }

            // For example, "A/B" or "wall*" shows the alert and stops, while "wall 2" passes to
            // the search.
            if (searchText.Contains(@"/") || searchText.Contains(@"\") || searchText.Contains(@"?") ||
                searchText.Contains(@"*") || searchText.Contains(@"[") || searchText.Contains(@"]") ||
                searchText.Contains(@":"))
            {
                ErrMsgReporter.ShowExcliamMsgBox(Properties.Resources.STR_ALERT_INVALIDSEARCHSTRING);
                return;
            }

            // A false result from Search returns at once and leaves the search panel as it is.
            if (!searchControl.Search(this.Tag as string))
            {
                return;
            }

            // Unchecked the Show Search Panel item after finishing search
            ACommand command = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
            // VIEWSEARCH is executed with Checked already false, so the panel toggle ends up off
            // after a successful search.
            command.Checked = false;
            command.Execute();
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="data">
        /// The command data
        /// </param>
        public override void DoExecute(object data)
        {
            // Any argument that is not a CancelEventArgs, including null, makes this call do
            // nothing.
            CancelEventArgs e = data as CancelEventArgs;
            if (e == null)
            {
                return;
            }

            ITakeoffSearch searchControl = this.TakeoffInstance.TakeoffCore.SearchControl as ITakeoffSearch;

            string searchText = this.Tag as string;
            if (string.IsNullOrEmpty(searchText))
            {
                // Cancel is set only for empty or invalid text, so the caller can tell the input
                // was rejected.
                e.Cancel = true;
                return;
            }

            if (searchText.Contains(@"/") || searchText.Contains(@"\") || searchText.Contains(@"?") ||
                searchText.Contains(@"*") || searchText.Contains(@"[") || searchText.Contains(@"]") ||
                searchText.Contains(@":"))
            {
                ErrMsgReporter.ShowExcliamMsgBox(Properties.Resources.STR_ALERT_INVALIDSEARCHSTRING);
                e.Cancel = true;
                return;
            }

            // A failed search returns without touching Cancel, so it keeps the value the caller
            // passed in.
            if (!searchControl.Search(this.Tag as string))
            {
                return;
            }

            // Unchecked the Show Search Panel item after finishing search
            ACommand command = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWSEARCH");
            command.Checked = false;
            command.Execute();
        }
    }
}
