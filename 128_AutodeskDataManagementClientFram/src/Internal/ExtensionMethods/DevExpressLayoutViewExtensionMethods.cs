using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal.ExtensionMethods
{
    /// <summary>
    /// Keyboard scrolling for card-layout views, which move by rows of cards and whole pages
    /// instead of by single records.
    /// </summary>
    public static class DevExpressLayoutViewExtensionMethods
    {
        /// <summary>
        /// Handles page up/down keys for scrolling by whole pages in the LayoutView
        /// </summary>
        /// <param name="view">The LayoutView to perform the scroll on</param>
        /// <param name="keyCode">The keys that were pressed</param>
        public static bool DoScroll(this LayoutView view, Keys keyCode)
        {
            if (view == null)
                return false;
            // A view whose info is not a LayoutViewInfo can't report its visible cards, so the key
            // is left unhandled.
            var viewInfo = view.GetViewInfo() as LayoutViewInfo;
            if (viewInfo == null)
                return false;
            // The number of cards on screen is the page size for Page Up and Page Down. An empty
            // view has no page to scroll, so it returns false.
            var r = viewInfo.VisibleCards.Count; // this is the total number of visible cards in a view
            if (r <= 0)
                return false;
            // Column indexes are zero-based, so the highest index plus one is the card count per
            // row. For example, cards in columns 0, 1 and 2 give 3.
            var c = viewInfo.VisibleCards.Max(vc => vc.VisibleColumn) + 1; // this is the number of columns in a view
            var first = 0;
            // The furthest first-visible index that still fills the screen. For example, 50
            // records with 12 visible cards give 38.
            var last = view.RowCount - r;
            switch (keyCode) {
                case Keys.Left:
                case Keys.Up:
                    // go back one row
                    view.VisibleRecordIndex = Math.Max(first, view.VisibleRecordIndex - c);
                    break;
                case Keys.Right:
                case Keys.Down:
                    // go forward one row
                    view.VisibleRecordIndex = Math.Min(last, view.VisibleRecordIndex + c);
                    break;
                case Keys.Prior:
                    // go back one page
                    view.VisibleRecordIndex = Math.Max(first, view.VisibleRecordIndex - r);
                    break;
                case Keys.Next:
                    // go forward one page
                    view.VisibleRecordIndex = Math.Min(last, view.VisibleRecordIndex + r);
                    break;
                case Keys.Home:
                    // go to the first row
                    view.VisibleRecordIndex = first;
                    break;
                case Keys.End:
                    // go to the last row
                    view.VisibleRecordIndex = last;
                    break;
                default:
                    // Any other key returns false so the caller can still handle it.
                    return false;
            }
            return true;
        }
    }
}
