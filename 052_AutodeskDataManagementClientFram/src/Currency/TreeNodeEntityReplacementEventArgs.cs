using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class TreeNodeEntityReplacementEventArgs : EventArgs
    {
        #region Methods

        /// <summary>
        /// Replacements are applied in the order they were added; nothing is checked for
        /// duplicates.
        /// </summary>
        public void AddReplacement(Replacement replacement)
        {
            m_replacements.Add(replacement);
        }
        #endregion Methods

        #region Properties

        internal IEnumerable<Replacement> Replacements
        {
            get { return m_replacements; }
        }
        #endregion Properties

        #region Members

        private List<Replacement> m_replacements = new List<Replacement>();
        #endregion Members

        /// <summary>
        /// One swap of a node's entity, with a flag saying whether the node keeps its existing
        /// children.
        /// </summary>
        public class Replacement
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="oldEntity"></param>
            /// <param name="node"></param>
            /// <param name="keepChildren"></param>
            public Replacement(IEntity oldEntity, IVaultTreeNodeData node, bool keepChildren)
            {
                this.OldEntity = oldEntity;
                this.Node = node;
                this.KeepChildren = keepChildren;
            }

            #region Properties

            /// <summary>
            /// The <see cref="IEntity" /> that is being swapped out.
            /// </summary>
            public IEntity OldEntity { get; private set; }

            /// <summary>
            /// The <see cref="IVaultTreeNodeData" /> to do the swap one.
            /// </summary>
            public IVaultTreeNodeData Node { get; private set; }

            /// <summary>
            /// To keep, or not to keep, children.
            /// </summary>
            public bool KeepChildren { get; private set; }
            #endregion
        }
    }
}
