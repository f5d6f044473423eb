using System;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using System.Windows.Input;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>
    /// Adapts the editor's apply action to the WPF ICommand interface by queuing an undoable
    /// ApplyCompositeSymbolizationCommand on the command handler.
    /// </summary>
    class ApplyCommand : ICommand
    {
        private CommandHandler _commandHandler;
        private CompositeRule _rule;
        private CompositeSymbolization _symbolization;

        public ApplyCommand(CommandHandler handler, CompositeRule rule, CompositeSymbolization symbolization)
        {
            _commandHandler = handler;
            _rule = rule;
            _symbolization = symbolization;
        }
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The command is always available, so subscriptions are discarded.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The parameter is ignored; the rule's symbolization is snapshotted when this runs, not at
        /// construction.
        /// </summary>
        public void Execute(object parameter)
        {
            this._commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(_rule, _symbolization));
        }

        #endregion
    }
}
