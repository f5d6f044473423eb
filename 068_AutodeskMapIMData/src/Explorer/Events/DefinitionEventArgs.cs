/*
 * Carries a TreeDefinition to event handlers; the value is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class DefinitionEventArgs : EventArgs
    {
        private TreeDefinition _definition;

        public DefinitionEventArgs(TreeDefinition definition)
            : base()
        {
            _definition = definition;
        }

        public TreeDefinition Definition
        {
            get { return _definition; }
        }
    }
}
