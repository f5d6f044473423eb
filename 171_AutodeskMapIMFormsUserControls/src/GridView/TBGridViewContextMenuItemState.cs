namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// Sets when a grid context menu item is enabled, based on the current selection count or the
    /// row count.
    /// </summary>
    public enum TBGridViewContextMenuItemState
    {
        /// <summary>
        /// The specified menu item is always enabled.
        /// </summary>
        AlwaysEnabled,

        /// <summary>
        /// The specified menu item is only enabled, 
        /// if Select items in the context menu occured.
        /// </summary>
        EnableWhenItemsSelected,

        /// <summary>
        /// The specified menu item is only enabled, 
        /// if Select one item in the context menu occured.
        /// </summary>
        EnableWhenOneItemIsSelected,

        /// <summary>
        /// The specified menu item is only enabled, 
        /// if Select more as one items in the context menu occured.
        /// </summary>
        EnableWhenMoreThanOneItemsAreSelected,

        /// <summary>
        /// The specified menu item is only enabled, 
        /// if there are items in the table.
        /// </summary>
        EnableWhenItemsExists,

        /// <summary>
        /// The specified menu item is only enabled, 
        /// if no items are in the table.
        /// </summary>
        EnableWhenNoItemsExists,

        /// <summary>
        /// The specified menu item state is delegated to the event handler.
        /// </summary>
        DelegateToHandler
    }
}
