/*
 * Feeds a fixed list of takeoff items into an object browse dialog and answers its questions about
 * adding and selecting items.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
    class ItemListBrowseDlgHelper:IObjectBrowseDlgHelper
    {

        IList<ITakeoffItem> mItems;
        public ItemListBrowseDlgHelper( IList<ITakeoffItem> items)
        {
            mItems = items;
        }

        public void Populate(ObjectBrowseDlg dlg)
        {
            // With no dialog there is nothing to fill, so it returns without touching the items.
            if (dlg == null) return;

            foreach(ITakeoffItem item in mItems)
            {
                dlg.Populate(item, null);
            }
        }


        public bool CanAddItem(ITakeoffItem item)
        {
            // Any non-null item may be added.
            return item != null;
        }


        /// <summary>
        /// Virtual so a subclass can mark some items unselectable; here every item stays
        /// selectable.
        /// </summary>
        public virtual bool IsUnselectable(ITakeoffItem item)
        {
            return false;
        }
    }
}
