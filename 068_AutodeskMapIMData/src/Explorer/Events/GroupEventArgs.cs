/*
 * Carries a TreeGroup to event handlers; set once in the constructor and exposed read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class GroupEventArgs : EventArgs
    {
        private TreeGroup _group;

        public GroupEventArgs(TreeGroup group)
            : base()
        {
            _group = group;
        }

        public TreeGroup Group
        {
            get { return _group; }
        }
    }
}
