/*
 * Feeds an object browse dialog with the direct children of a root entity and decides which items
 * it may add, rejecting the focused entity and items that are empty by assignment. The constructor
 * must receive a non-null root, because Populate reads its Children.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.DataModel.Entities;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
    internal class EntityTreeItemBrowseDlgHelper : IObjectBrowseDlgHelper
    {
        private ITakeoffEntity mRootEntity = null;
        private ITakeoffEntity mFocusedEntity = null;

        public EntityTreeItemBrowseDlgHelper(ITakeoffEntity focusedEntity, ITakeoffEntity rootEntity)
        {
            mFocusedEntity = focusedEntity;
            mRootEntity = rootEntity;
        }

        #region IObjectBrowseDlgHelper Members

        /// <summary>
        /// Each non-null child is handed to the dialog with a null second argument; a null dialog
        /// makes this call do nothing.
        /// </summary>
        public virtual void Populate(ObjectBrowseDlg dlg)
        {
            if (null == dlg)
                return;

            foreach (ITakeoffEntity childEntity in this.mRootEntity.Children)
            {
                if (null != childEntity)
                    dlg.Populate(childEntity, null);
            }
        }

        /// <summary>
        /// Comparison with the focused entity is by reference, so only that exact instance is
        /// rejected.
        /// </summary>
        public virtual bool CanAddItem(ITakeoffItem item)
        {
            // the item cannot be the focused entity itself, otherwise a infinite loop occurs when building item. 
            if (null != item && mFocusedEntity != item && !item.EmptyByAssignment)
                return true;
                
            return false;
        }

        /// <summary>
        /// No item is ever marked unselectable here; subclasses may override this.
        /// </summary>
        public virtual bool IsUnselectable(ITakeoffItem item)
        {
            return false;
        }

        #endregion
        /// <summary>
        /// Gives subclasses read access to the root entity.
        /// </summary>
        protected ITakeoffEntity RootEntity
        {
            get
            {
                return this.mRootEntity;
            }
        }
    }
}
