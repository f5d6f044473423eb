/*
 * Event data carrying the rule that became focused, fixed when the event is raised.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    public sealed class FocusedRuleChangedEventArgs : EventArgs
    {
        public FocusedRuleChangedEventArgs(Rule selectedRule)
        {
            SelectedRule = selectedRule;
        }

        public Rule SelectedRule { get; private set; }
    }
}
