namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// The help topics of the Vault dialogs, handed to the application's custom help provider.
    /// </summary>
    public static class HelpIds
    {
        public const string ChangeVaultPasswordDialog = "ChangeVaultPasswordDialog";
        public const string CopyDesignDialog = "CopyDesignDialog";
        public const string LoginDialog = "LoginDialog";
        public const string ManageDistributedConfigurationsDialog = "ManageDistributedConfigurationsDialog";
        public const string SelectVaultFolderDialog = "SelectVaultFolderDialog";
    }
}
