using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// Hidden from the designer. Tree views load root content, then fetch children on demand.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IVaultTreeModel
    {
        #region Events

        event EventHandler RootContentLoading;
        event EventHandler RootContentLoaded;
        event EventHandler<TreeRelationshipEventArgs> NodesAdded;
        event EventHandler<EntitiesEventArgs> EntitiesUpdated;
        event EventHandler<EntitiesEventArgs> EntitiesRemoved;
        event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced;
        /// <summary>
        /// BeginUpdates and EndUpdates bracket batches of node changes so the view can hold back
        /// redraws.
        /// </summary>
        event EventHandler BeginUpdates;
        event EventHandler EndUpdates;

        #endregion

        #region Methods

        /// <summary>
        /// Determine whether an expand node should be generated for the specified node data.
        /// </summary>
        bool? CanExpand(IVaultTreeNodeData nodeData);

        /// <summary>
        /// Asynchronously fetches the children for the specified view tree node.
        /// </summary>
        /// <param name="parent">The node data for whose children will be fetched.</param>
        /// <param name="depth">The number of levels under the parent that should be fetched.
        /// A depth of zero will only fetch the direct children of the parent node.
        /// A depth of one will fetch the immediate children of the parent node and their immediate children.
        /// </param>
        /// <param name="ct">Cancellation token.</param>
        Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct);

        #endregion
    }
}
