namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// System names of the property definitions, as the property dictionaries are keyed.
    /// </summary>
    public static class PropertyDefinitionIds
    {
        /// <summary>
        /// Properties computed on the client (EntityPropertyExtensions defines them).
        /// </summary>
        public static class Client
        {
            public const string EntityIcon = "EntityIcon";
            public const string Thumbnail = "Thumbnail";
        }
    }
}
