/*
 * Carries a TreeGroupDef to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class GroupDefEventArgs : EventArgs
    {
        private TreeGroupDef _groupDef;

        public GroupDefEventArgs(TreeGroupDef groupDef)
            : base()
        {
            _groupDef = groupDef;
        }

        public TreeGroupDef GroupDef
        {
            get { return _groupDef; }
        }
    }
}
