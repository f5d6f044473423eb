using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Standin for <see cref="Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.IGridPreferencesService"/> as it is Internal.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IGridPreferencesServiceInternal
    {
        /// <summary>
        /// Returns vault application preference settings.
        /// </summary>
        /// <param name="conn">Connection.</param>
        IApplicationPreferencesService GetGridPreferences(Connection conn);
    }
}
