/*
 * Carries a TreeGroup to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves it false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class GroupCancelEventArgs : CancelEventArgs
    {
        private TreeGroup _group;

        public GroupCancelEventArgs(TreeGroup group)
            : base()
        {
            _group = group;
        }

        public GroupCancelEventArgs(TreeGroup group, bool cancel)
            : base(cancel)
        {
            _group = group;
        }

        public TreeGroup Group
        {
            get { return _group; }
        }
    }
}
