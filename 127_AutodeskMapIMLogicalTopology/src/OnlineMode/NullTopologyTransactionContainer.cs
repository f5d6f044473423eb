using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
    /// <summary>
    /// Stands in when there is no transaction: Transaction is always null and creating one always
    /// throws.
    /// </summary>
    public class NullTopologyTransactionContainer : ITopologyTransactionContainer
    {
        /// <summary>
        /// Gets the transaction associated with this container.
        /// </summary>
        public TopologyTransaction Transaction
        {
            get { return null; }
        }

        public TopologyTransaction GetOrCreateTransaction()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            //do nothing
        }
    }
}
