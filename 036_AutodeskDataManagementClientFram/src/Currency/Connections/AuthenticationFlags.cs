/*
 * Flags describing how a connection authenticates and is licensed.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// Members are distinct powers of two, so they combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum AuthenticationFlags
    {
        Standard = 1,
        WindowsAuthentication = 2,
        Anonymous = 4,
        ReadOnly = 8,
        WindowsAuthenticationWithCredentials = 16,
        ServerOnly = 32,
        ServerLicense = 64,
        AutodeskAuthentication = 128,
        UserTokenLicense = 256,
    }
}
