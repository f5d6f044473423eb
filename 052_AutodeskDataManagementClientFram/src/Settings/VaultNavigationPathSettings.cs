using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    /// <summary>
    /// So the caller can specify settings for the Vault navigation path control.
    /// </summary>
    public class VaultNavigationPathSettings
    {
        /// <summary>
        /// Allows you to override the top level entities in the tree control.
        /// </summary>
        public IEnumerable<IEntity> TopLevelEntities { get; set; }
    }
}
