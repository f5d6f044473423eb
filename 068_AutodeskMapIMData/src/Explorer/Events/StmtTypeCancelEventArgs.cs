/*
 * Carries a TreeStmtType to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StmtTypeCancelEventArgs : CancelEventArgs
    {
        private TreeStmtType _stmtType;

        public StmtTypeCancelEventArgs(TreeStmtType stmtType)
            : base()
        {
            _stmtType = stmtType;
        }

        public StmtTypeCancelEventArgs(TreeStmtType stmtType, bool cancel)
            : base(cancel)
        {
            _stmtType = stmtType;
        }

        public TreeStmtType StmtType
        {
            get { return _stmtType; }
        }
    }
}
