/*
 * An ICommand that is always executable, ignores its parameter and does nothing when executed.
 */
using System;
using System.Windows.Input;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.ColumnStyles {
    class CloseCommand : ICommand {
        #region ICommand Members

        public bool CanExecute(object parameter) {
            return true;
        }

        public event EventHandler CanExecuteChanged {
            add { }
            remove { }
        }

        public void Execute(object parameter) {
        }

        #endregion
    }
}
