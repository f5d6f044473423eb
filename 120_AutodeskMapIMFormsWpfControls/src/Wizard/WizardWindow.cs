/*
 * A window whose content is always a new WizardControl, with a navigation panel that is absent,
 * passed in, or built from a collection of link elements. Constructors that take an Application
 * pass a null icon on to the icon-taking constructors and then set an icon chosen from the running
 * product. The obsolete constructors without an application fill in Application.Active and are
 * marked so that calling them is a compile error. Each constructor that does not delegate binds
 * ApplicationCommands.Close so that the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard
{
    /// <summary>
    /// This class will allow the user to define a window that contains a wizard
    /// including navigation panel.
    /// </summary>
    public class WizardWindow : Window
    {
        #region Constructors

        [Obsolete("Use constructor with application or with icon instead.", true)]
        [DelegationMethod]
        public WizardWindow() : this(Application.Active)
        {
        }

        /// <summary>
        /// The chosen icon depends only on the running product, so it is the same whatever
        /// application is passed, including null.
        /// </summary>
        public WizardWindow([CanBeNull] Application application)
            : this((ImageSource)null)
        {
            SetApplicationSpecificIcon(application);
        }

        public WizardWindow([CanBeNull] ImageSource icon)
        {                     
            // No title is set on this path, so the window keeps the default title.
            Content = new WizardControl();
            // A null icon leaves the window's default icon in place.
            if (icon != null)
            {
                Icon = icon;
            }
            InitEventHandlers();
        }

        [Obsolete("Use constructor with application or with icon instead.", true)]
        [DelegationMethod]
        public WizardWindow([CanBeNull] string title, [CanBeNull] NavigationPanel navigationPanel) : this(Application.Active, title, navigationPanel)
        {
        }

        [DelegationMethod]
        public WizardWindow([CanBeNull] Application application, [CanBeNull] string title, [CanBeNull] NavigationPanel navigationPanel)
            : this((ImageSource)null, title, navigationPanel)
        {
            SetApplicationSpecificIcon(application);
        }

        [Obsolete("Use constructor with application or with icon instead.", true)]
        [DelegationMethod]
        public WizardWindow([CanBeNull] string title, [NotNull] ICollection<UIElement> navigationLinks) 
            : this(Application.Active, title, navigationLinks)
        {
        }

        [DelegationMethod]
        public WizardWindow([CanBeNull] Application application, [CanBeNull] string title, [NotNull] ICollection<UIElement> navigationLinks)
            : this((ImageSource)null, title, navigationLinks)
        {
            SetApplicationSpecificIcon(application);
        }

        public WizardWindow([CanBeNull] ImageSource icon, [CanBeNull]string title, [CanBeNull] NavigationPanel navigationPanel)
        {
            Title = title;
            // A null panel gives a wizard with no navigation panel.
            Content = new WizardControl(navigationPanel);
            if (icon != null)
            {
                Icon = icon;
            }
            InitEventHandlers();
        }

        public WizardWindow([CanBeNull] ImageSource icon, [CanBeNull]string title, [NotNull] ICollection<UIElement> navigationLinks)
        {
            // Checked before Title or Content is set, so a null collection fails before any window
            // state changes.
            if(navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }
            
            Title = title;
            // The WizardControl constructor copies these elements into a new NavigationPanel.
            Content = new WizardControl(navigationLinks);
            if (icon != null)
            {
                Icon = icon;
            }
            InitEventHandlers();
        }

        #endregion

        /// <summary>
        /// Returns the wizard control that resides in this window.
        /// </summary>
        [NotNull]
        public WizardControl WizardControl
        {
            // Every constructor assigns a WizardControl; if Content is later replaced with
            // something else, this cast throws InvalidCastException.
            get { return (WizardControl)Content; }
        }

        private void SetApplicationSpecificIcon([CanBeNull] Application application)
        {
            // When the running product is Map (the desktop client, Product.Client), the MapDesign icon is used. Any other product gets
            // the FDO icon.
            Icon = ProductInfo.CurrentlyRunning == Product.Client ? WPFIcons.GetWindowIcon(IconNames.MapDesign) : WPFIcons.GetWindowIcon(IconNames.FDO);
        }
        
        private void InitEventHandlers() 
        {
            // A Close command raised inside the window, for instance by a button whose Command is
            // ApplicationCommands.Close, bubbles up to this binding.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close,OnCancel));
        }

        private void OnCancel([NotNull]object sender, [NotNull]ExecutedRoutedEventArgs e) 
        {
            // Close goes through the normal WPF closing sequence, so a Closing handler can still
            // cancel it.
            Close();
        }

    }
}
