using System;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// Names of model states as rules give them. A rule may name the primary model state by its
    /// language-neutral name, "[Primary]"; an empty name also means the primary state.
    /// </summary>
    internal class ModelStateNameUtils
    {
        internal const string NeutralPrimaryName = "[Primary]";

        private readonly InventorServer _server;

        internal ModelStateNameUtils(InventorServer server)
        {
            _server = server;
        }

        /// <summary>
        /// The host's name of the primary model state.
        /// </summary>
        internal string CurrentPrimaryModelStateName
        {
            get { return NeutralPrimaryName; }
        }

        /// <summary>
        /// The name the host knows a model state by: the primary state for its neutral name, any
        /// other name as it is.
        /// </summary>
        internal string GetLocalizedName(string modelStateName)
        {
            if (string.Equals(modelStateName?.Trim(), NeutralPrimaryName, StringComparison.OrdinalIgnoreCase))
                return CurrentPrimaryModelStateName;
            return modelStateName;
        }
    }
}
