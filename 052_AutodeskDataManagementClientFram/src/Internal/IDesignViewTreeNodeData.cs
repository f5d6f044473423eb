using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
	/// The tree node data object for the tree node structure in the design view.
	/// </summary>
    internal interface IDesignViewTreeNodeData : IVaultTreeNodeData
    {
        /// <summary>
        /// The node that is the direct parent of this node or null if this node
        /// has no parent.
        /// </summary>
        new IDesignViewTreeNodeData ParentNodeData { get; }

        /// <summary>
        /// The direct children of this node.
        /// </summary>
        IEnumerable<IDesignViewTreeNodeData> Children { get; }

        /// <summary>
        /// Returns the unique child tree node that holds any parent headers associated to this nodes Entity,
        /// regardless of its population status.
        /// If no such child tree node exists, creates, links, and returns a new instance.
        /// </summary>
        ParentHeaderDesignViewTreeNodeData GetChildParentHeaderNodeData();

        /// <summary>
        /// Returns the unique child tree node that holds any attachment headers associated to this nodes Entity,
        /// regardless of its population status.
        /// If no such child tree node exists, creates, links, and returns a new instance.
        /// </summary>
        AttachmentHeaderDesignViewTreeNodeData GetChildAttachmentHeaderNodeData();

        /// <summary>
        /// Gets all relationship entities that are descendants of this node's entity,
        /// recursively concluding at parent-headers or attachments.
        /// </summary>
        IEnumerable<IEntity> GetAllRelatedEntitiesRecursively();

        /// <summary>
        /// Whether the children have been fetched from the vault server and
        /// linked to this tree node.
        /// </summary>
        bool AreChildrenPopulated();
    }
}
