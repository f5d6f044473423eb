namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Specifies the navigation context for a move operation.
    /// </summary>
    public enum NavigationContext
    {
        /// <summary>
        /// Continues the navigation operation without clearing the forward and back stacks.
        /// </summary>
        DrillDown,

        /// <summary>
        /// Restarts navigation, clearing the forward and back stacks.
        /// </summary>
        NewContext,

        /// <summary>
        /// Moves up to the parent of the current location.
        /// </summary>
        MoveUp
    }
}
