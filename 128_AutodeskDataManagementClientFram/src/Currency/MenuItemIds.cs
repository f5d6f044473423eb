namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Define menu item id for menu item in dynamic menu
    /// </summary>
    public static class MenuItemIds
    {
        /// <summary>
        /// The "SelectAll" menu item
        /// </summary>
        public static readonly string SelectAll = "SelectAll";

        /// <summary>
        /// The "Refresh" menu item
        /// </summary>
        public static readonly string Refresh = "Refresh";

        /// <summary>
        /// The "View" menu item
        /// </summary>
        public static readonly string View = "View";
    }
}
