namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// Marker interface for headers in a tree node
    internal interface IDesignViewHeaderTreeNodeData : IDesignViewTreeNodeData
    {
        /// <summary>
        /// The entity assigned to this tree node.
        /// </summary>
        HeaderEntity HeaderEntity { get; }
    }
}
