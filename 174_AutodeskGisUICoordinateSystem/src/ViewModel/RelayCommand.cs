using System;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// ICommand wrapper around a parameterless action; the command parameter is ignored.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action handler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handler"></param>
        public RelayCommand(Action handler)
        {
            this.handler = handler;
        }

        /// <summary>
        /// What happens when the command is invoked.
        /// e.g. When the button is clicked. The command is invoked.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // A null handler makes the command a no-op instead of throwing.
            if (null != handler)
            {
                handler();
            }
        }

        /// <summary>
        /// Whether the command can be invoked. Always returns true.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Never raised, since CanExecute is constant true.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
