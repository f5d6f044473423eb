/*
 * Carries a TreeStmtType to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StmtTypeEventArgs : EventArgs
    {
        private TreeStmtType _stmtType;

        public StmtTypeEventArgs(TreeStmtType stmtType)
            : base()
        {
            _stmtType = stmtType;
        }

        public TreeStmtType StmtType
        {
            get { return _stmtType; }
        }
    }
}
