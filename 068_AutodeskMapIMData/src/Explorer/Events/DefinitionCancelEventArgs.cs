/*
 * Carries a TreeDefinition to handlers of a cancelable event; the two-argument constructor presets
 * Cancel, while the one-argument constructor leaves the CancelEventArgs default of false.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Data.Explorer.Events
{
    public class DefinitionCancelEventArgs : CancelEventArgs
    {
        private TreeDefinition _definition;

        public DefinitionCancelEventArgs(TreeDefinition definition)
            : base()
        {
            _definition = definition;
        }

        public DefinitionCancelEventArgs(TreeDefinition definition, bool cancel)
            : base(cancel)
        {
            _definition = definition;
        }

        public TreeDefinition Definition
        {
            get { return _definition; }
        }
    }
}
