/*
 * Returned by IVaultTreeModel.GetChildrenAsync; GetChildren looks up the fetched child nodes of a
 * given parent.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IVaultTreeNodeRelationshipReporter
    {
        IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent);
    }
}
