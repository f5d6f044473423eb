/*
 * Places a WizardControl in the window as its content, built with no arguments, from a navigation
 * panel or from a collection of links. The window closes whenever ApplicationCommands.Close is
 * executed from within it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    public class WizardWindow : Window
    {
        #region Constructor
        public WizardWindow()
        {
            this.Content = new WizardControl();

            InitEventHandlers();
        }

        public WizardWindow(string title, NavigationPanel navigationPanel)
        {
            this.Title = title;
            this.Content = new WizardControl(navigationPanel);

            InitEventHandlers();
        }

        public WizardWindow(string title, ICollection<UIElement> navigationLinks)
        {
            // Checked here as well, so a null collection fails before the title is set.
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }

            this.Title = title;
            this.Content = new WizardControl(navigationLinks);

            InitEventHandlers();
        }

        #endregion

        #region Public Methods

        public WizardControl WizardControl
        {
            get
            {
                // The cast throws InvalidCastException if Content has been replaced with anything
                // other than a WizardControl.
                return (WizardControl)this.Content;
            }
        }

        #endregion

        #region Private Methods

        private void InitEventHandlers()
        {
            // Routing the close through a command lets any element inside the content that
            // executes Close shut the window without holding a reference to it.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, OnCancel));
        }

        private void OnCancel(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
