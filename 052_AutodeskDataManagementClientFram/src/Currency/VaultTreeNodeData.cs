/*
 * Holds the data behind a tree node: one entity plus a way to reach the parent node's data. The
 * abstract base stores the entity and exposes the parent through an overridable hook. The generic
 * subclass stores a typed parent and returns it both through the hook and through a strongly typed
 * property. The non-generic subclass fixes both type parameters to the general interfaces.
 */
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public abstract class VaultTreeNodeData<TEntityType> : IVaultTreeNodeData
        where TEntityType : IEntity
    {
        private readonly TEntityType m_entity;

        public VaultTreeNodeData(TEntityType entity)
        {
            m_entity = entity;
        }

        public TEntityType Entity { get { return m_entity; } }
        /// <summary>
        /// The explicit interface member returns the same stored entity, typed as IEntity for
        /// callers that only know the interface.
        /// </summary>
        IEntity IVaultTreeNodeData.Entity { get { return m_entity; } }

        /// <summary>
        /// Each read calls the hook, so the result depends on the subclass.
        /// </summary>
        public IVaultTreeNodeData ParentNodeData { get { return GetParentNodeData_(); } }

        protected abstract IVaultTreeNodeData GetParentNodeData_();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class VaultTreeNodeDataWithParent<TEntityType, TVaultTreeNodeDataParentType> : VaultTreeNodeData<TEntityType>
                                            where TEntityType : IEntity
                                            where TVaultTreeNodeDataParentType : IVaultTreeNodeData
    {
        private readonly TVaultTreeNodeDataParentType m_parentNodeData;

        public VaultTreeNodeDataWithParent(TEntityType entity, TVaultTreeNodeDataParentType parentNodeData)
            : base(entity)
        {
            m_parentNodeData = parentNodeData;
        }

        protected override IVaultTreeNodeData GetParentNodeData_()
        {
            return m_parentNodeData;
        }

        /// <summary>
        /// Hides the base property with a typed one. Both return the same stored parent object.
        /// </summary>
        public new TVaultTreeNodeDataParentType ParentNodeData { get { return m_parentNodeData; } }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class VaultEntityTreeNodeData : VaultTreeNodeDataWithParent<IEntity, IVaultTreeNodeData>
    {
        public VaultEntityTreeNodeData(IEntity entity, IVaultTreeNodeData parentNodeData)
            : base(entity, parentNodeData)
        {
        }
    }
}
