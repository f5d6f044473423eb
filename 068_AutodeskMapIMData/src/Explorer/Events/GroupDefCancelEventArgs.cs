/*
 * Carries a TreeGroupDef to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class GroupDefCancelEventArgs : CancelEventArgs
    {
        private TreeGroupDef _groupDef;

        public GroupDefCancelEventArgs(TreeGroupDef groupDef)
            : base()
        {
            _groupDef = groupDef;
        }

        public GroupDefCancelEventArgs(TreeGroupDef groupDef, bool cancel)
            : base(cancel)
        {
            _groupDef = groupDef;
        }

        public TreeGroupDef GroupDef
        {
            get { return _groupDef; }
        }
    }
}
