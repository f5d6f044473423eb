using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

    /// <summary>
    /// Event arguments for server filter setting notification.
    /// </summary>
    public class ServerFilterConditionArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityFilter"></param>
        public ServerFilterConditionArgs(SelectEntitySettings.EntityFilter entityFilter)
        {
            // The filter is stored as given, and null is not rejected.
            this.EntityFilter = entityFilter;
        }

        public SelectEntitySettings.EntityFilter EntityFilter { get; private set; }
    }
}
