/*
 * Hands out a connection's internal working folder manager by reading that connection's
 * WorkingFoldersManagerInternal property, so code outside the connection can reach the internal
 * lookups.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    /// <summary>
    /// Entirely for internal use.  Developers do not call in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public static class WorkingFoldersManagerInternal
    {
        public static IWorkingFoldersManagerInternal GetWorkingFolderManagerInternal(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection connection)
        {
            return connection.WorkingFoldersManagerInternal;
        }
    }
}
