/*
 * Pairs one catalog item with a list of model items for a drag-drop assignment command. Both are
 * fixed at construction and exposed read-only.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class DragDropAssignmentCmdContext : CmdContext
    {
        private ITakeoffItem mCatalogItem;
        private IList<ITakeoffItem> mModelItems = new List<ITakeoffItem>();

        public DragDropAssignmentCmdContext(IList<ITakeoffItem> modelItems, 
            ITakeoffItem catalogItem)
        {
            // A null list leaves the empty list from the field initializer in place, so ModelItems
            // is never null. A non-null list is kept by reference.
            if (modelItems != null)
                mModelItems = modelItems;
            mCatalogItem = catalogItem;
        }

        public IList<ITakeoffItem> ModelItems
        {
            get { return mModelItems; }
        }

        public ITakeoffItem CatalogItem
        {
            get { return mCatalogItem; }
        }
    }
}
