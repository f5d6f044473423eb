/*
 * Carries a TreeStatement to event handlers; it is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class StatementEventArgs : EventArgs
    {
        private TreeStatement _statement;

        public StatementEventArgs(TreeStatement statement)
            : base()
        {
            _statement = statement;
        }

        public TreeStatement Statement
        {
            get { return _statement; }
        }
    }
}
