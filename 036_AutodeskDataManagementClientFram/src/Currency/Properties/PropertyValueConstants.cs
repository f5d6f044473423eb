namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Display texts of property values that the client shows in place of the server's raw values.
    /// </summary>
    public static class PropertyValueConstants
    {
        /// <summary>
        /// Link state of a file to its model: up to date or out of date.
        /// </summary>
        public static class FMLinkStateStrings
        {
            public static string UpToDate
            {
                get { return Resource.FileLinkState_Current; }
            }

            public static string OutOfDate
            {
                get { return Resource.FileLinkState_OutOfDate; }
            }
        }
    }
}
