/*
 * Carries a TreeDefStmt to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class DefStmtEventArgs : EventArgs
    {
        private TreeDefStmt _defStmt;

        public DefStmtEventArgs(TreeDefStmt defStmt)
            : base()
        {
            _defStmt = defStmt;
        }

        public TreeDefStmt DefStmt
        {
            get { return _defStmt; }
        }
    }
}
