namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// The system names of the property definitions that the dialogs set up as columns (in no
    /// part; written from the select-folder dialog's calls), as the property dictionaries key them.
    /// </summary>
    public static class SystemPropertyDefinitions
    {
        public static class Names
        {
            public const string Name = "Name";
            public const string CategoryGlyph = "CategoryGlyph";
        }
    }
}
