/*
 * Event arguments that collect parent-child pairs of tree node data. Handlers call AddRelationship
 * for each link, and internal code reads the pairs back through Relationships in the order they
 * were added.
 */
using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class TreeRelationshipEventArgs : EventArgs
    {
        #region Methods

        public void AddRelationship(IVaultTreeNodeData parent, IVaultTreeNodeData child)
        {
            // Each call appends one pair, so adding the same parent and child twice gives two
            // entries.
            m_relationships.Add(new Tuple<IVaultTreeNodeData, IVaultTreeNodeData>(parent, child));
        }
        #endregion Methods

        #region Properties

        internal List<Tuple<IVaultTreeNodeData, IVaultTreeNodeData>> Relationships
        {
            get { return m_relationships; }
        }
        #endregion Properties

        #region Members

        private List<Tuple<IVaultTreeNodeData, IVaultTreeNodeData>> m_relationships = new List<Tuple<IVaultTreeNodeData, IVaultTreeNodeData>>();
        #endregion Members
    }
}
