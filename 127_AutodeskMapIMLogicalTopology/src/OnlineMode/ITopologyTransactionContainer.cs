using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
    /// <summary>
    /// The interface defines the generic properties of an object that can access a TopologyTransaction.
    /// </summary>
    public interface ITopologyTransactionContainer : IDisposable
    {
        /// <summary>
        /// Gets the TopologyTransaction. The !!Environment will be set automatically by the getter!!.
        /// </summary>
        /// <value>The TopologyTransaction.</value>
        TopologyTransaction Transaction
        {
            // Unlike GetOrCreateTransaction, this getter is not marked NotNull, so callers should
            // allow for no transaction being held. Use GetOrCreateTransaction to obtain one.
            get;
        }

        /// <summary>
        /// Gets the TopologyTransaction. If no TopologyTransaction is held yet, a new one will be created.
        /// The created TopologyTransaction WILL BE HELD INTERNALLY. The caller should dispose the TopologyTransaction
        /// when it is appropriate.
        /// The !!Environment will be set automatically by the getter!!.
        /// </summary>
        /// <value>The TopologyTransaction.</value>
        [NotNull]
        TopologyTransaction GetOrCreateTransaction();
    }
}
