/*
 * Command that, when run, re-enables and focuses a native owner window given by its handle, then
 * clears the shared StyleRibbonInfoAccessor fields that track the rule being edited.
 */
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.Gis.UI.StyleEditor;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    class CloseCommand : ICommand
    {
        IntPtr ownerWindow = IntPtr.Zero;

        [System.Runtime.InteropServices.DllImport("USER32.dll")]
        static extern int EnableWindow(IntPtr hWnd, int enable);

        [System.Runtime.InteropServices.DllImport("USER32.dll")]
        static extern IntPtr SetFocus(IntPtr hWnd);

        public CloseCommand(IntPtr ownerWindow)
        {
            this.ownerWindow = ownerWindow;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// CanExecute is constantly true, so subscribers are simply dropped and the event never
        /// fires.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            // Passing 1 enables the window; this comes before SetFocus because a disabled window
            // takes no keyboard input.
            EnableWindow(ownerWindow, 1);
            SetFocus(ownerWindow);

            StyleRibbonInfoAccessor.EditingRuleInEnhancedStyleEditor = null;
            StyleRibbonInfoAccessor.EditingResetCommand = null;
            StyleRibbonInfoAccessor.EditingApplyCommand = null;
            // -1 marks both indices as unset, matching the null rule and commands cleared above.
            StyleRibbonInfoAccessor.EditingRuleFeatureTypeStyleIndex = -1;
            StyleRibbonInfoAccessor.EditingRuleCompositeRulesIndex = -1;
        }
    }
}
