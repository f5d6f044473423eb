namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// The login steps as named here, running from Validating through Sucessful. The member name
    /// Sucessful is spelled this way, and callers must use that spelling.
    /// </summary>
    public enum LoginStates
    {
        /// <summary>
        /// Validating server ID and Server Library name
        /// </summary>
        Validating,
        /// <summary>
        /// Validating server version compatibility
        /// </summary>
        TestServerCompatibility,
        /// <summary>
        /// Authenticating user credentials
        /// </summary>
        Authenticating,
        /// <summary>
        /// State: Sucessfully connected to server
        /// </summary>
        Sucessful,
    }
}
