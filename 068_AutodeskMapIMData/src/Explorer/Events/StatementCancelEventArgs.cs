/*
 * Carries a TreeStatement to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, while the other leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StatementCancelEventArgs : CancelEventArgs
    {
        private TreeStatement _statement;

        public StatementCancelEventArgs(TreeStatement statement)
            : base()
        {
            _statement = statement;
        }

        public StatementCancelEventArgs(TreeStatement statement, bool cancel)
            : base(cancel)
        {
            _statement = statement;
        }

        public TreeStatement Statement
        {
            get { return _statement; }
        }
    }
}
