/*
 * Carries a TreeStmtStmt to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StmtStmtCancelEventArgs : CancelEventArgs
    {
        private TreeStmtStmt _stmtStmt;

        public StmtStmtCancelEventArgs(TreeStmtStmt stmtStmt)
            : base()
        {
            _stmtStmt = stmtStmt;
        }

        public StmtStmtCancelEventArgs(TreeStmtStmt stmtStmt, bool cancel)
            : base(cancel)
        {
            _stmtStmt = stmtStmt;
        }

        public TreeStmtStmt StmtStmt
        {
            get { return _stmtStmt; }
        }
    }
}
