/*
 * Carries a TreeCategory to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class CategoryEventArgs : EventArgs
    {
        private TreeCategory _category;

        public CategoryEventArgs(TreeCategory category)
            : base()
        {
            _category = category;
        }

        public TreeCategory Category
        {
            get { return _category; }
        }
    }
}
