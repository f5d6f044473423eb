using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils
{
    /// <summary>
    /// A tree list node operation collect all the selected or di-selected takeoff entities for all the nodes.  
    /// </summary>
    internal class TreeListOperationEntitiesSelection : TreeListOperation
    {
        /// <summary>
        /// Collection of selected takeoff entities
        /// </summary>
        private Collection<ITakeoffEntity> mSelectedEntities;

        /// <summary>
        /// Collection of selected takeoff entities
        /// </summary>
        private Collection<ITakeoffEntity> mDeselectedEntities;

        /// <summary>
        /// The constructor
        /// </summary>
        public TreeListOperationEntitiesSelection()
            : base()
        {
            this.mSelectedEntities = new Collection<ITakeoffEntity>();
            this.mDeselectedEntities = new Collection<ITakeoffEntity>();
        }

        /// <summary>
        /// Perform the collection operation
        /// </summary>
        /// <param name="node">
        /// The node to be collected
        /// </param>
        public override void Execute(TreeListNode node)
        {
            //validate tag type
            PropertiesCollection collection = node.Tag as PropertiesCollection;
            // Nodes without a property collection tag, such as category rows, are skipped.
            if (collection == null)
            {
                return;
            }

            //validate takeoff entity
            ITakeoffEntity takeoffEntity = collection.Tag as ITakeoffEntity;
            // Tables built from design ids carry no entity and are ignored, so only takeoff
            // entities are reported.
            if (takeoffEntity == null)
            {
                return;
            }

            //selected states
            if (node.Selected)
            {
                this.mSelectedEntities.Add(takeoffEntity);
            }
            else
            {
                this.mDeselectedEntities.Add(takeoffEntity);
            }
        }

        /// <summary>
        /// The collection of selected entities
        /// </summary>
        public IList<ITakeoffEntity> SelectedEntities
        {
            // The live collection is returned, so results keep growing if the operation is run
            // again on the same instance.
            get { return this.mSelectedEntities; }
        }

        /// <summary>
        /// The collection of di-selected entities
        /// </summary>
        public IList<ITakeoffEntity> DeselectedEntities
        {
            get { return this.mDeselectedEntities; }
        }
    }
}
