/*
 * Carries a TreeDefStmt to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class DefStmtCancelEventArgs : CancelEventArgs
    {
        private TreeDefStmt _defStmt;

        public DefStmtCancelEventArgs(TreeDefStmt defStmt)
            : base()
        {
            _defStmt = defStmt;
        }

        public DefStmtCancelEventArgs(TreeDefStmt defStmt, bool cancel)
            : base(cancel)
        {
            _defStmt = defStmt;
        }

        public TreeDefStmt DefStmt
        {
            get { return _defStmt; }
        }
    }
}
