/*
 * Carries a TreeStmtStmt to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StmtStmtEventArgs : EventArgs
    {
        private TreeStmtStmt _stmtStmt;

        public StmtStmtEventArgs(TreeStmtStmt stmtStmt)
            : base()
        {
            _stmtStmt = stmtStmt;
        }

        public TreeStmtStmt StmtStmt
        {
            get { return _stmtStmt; }
        }
    }
}
