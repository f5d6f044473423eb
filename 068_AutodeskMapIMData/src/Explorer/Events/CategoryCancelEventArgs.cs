/*
 * Carries a TreeCategory to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class CategoryCancelEventArgs : CancelEventArgs
    {
        private TreeCategory _category;

        public CategoryCancelEventArgs(TreeCategory category)
            : base()
        {
            _category = category;
        }

        public CategoryCancelEventArgs(TreeCategory category, bool cancel)
            : base(cancel)
        {
            _category = category;
        }

        public TreeCategory Category
        {
            get { return _category; }
        }
    }
}
