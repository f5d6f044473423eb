namespace Autodesk.iLogic.Core
{
    namespace Security
    {
        /// <summary>
        /// Set to determine for how long the acceptance should be valid (depends also on the scope)
        /// </summary>
        public enum AcceptanceReach
        {
            /// <summary>
            /// All is 0, so it is the value of any unassigned field of this type.
            /// </summary>
            All,
            OwnFileOrRule,
            ContentBound
        }

        /// <summary>
        /// Which kind of file did the user have opened when the user clicked Accept?
        /// </summary>
        public enum AcceptedScope
        {
            /// <summary>
            /// None is 0, the default for an unset scope.
            /// </summary>
            None,
            InventorDocument,
            InventorProject,
            ExternalRuleFile,
            ExternalRuleFolder,
            SingleRule,
            TrustedRule,
            RuleUpdate
        }
    }
}
