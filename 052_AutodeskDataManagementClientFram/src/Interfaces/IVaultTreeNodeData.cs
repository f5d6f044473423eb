using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// The parent chain ends at a root whose ParentNodeData is null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IVaultTreeNodeData
    {
        /// <summary>
        /// Returns the node that is the direct parent of this node or null if this node
        /// has no parent.
        /// </summary>
        IVaultTreeNodeData ParentNodeData { get; }

        /// <summary>
        /// Gets the entity to which this node is bound.
        /// </summary>
        IEntity Entity { get; }
    }
}
