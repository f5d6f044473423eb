using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard
{
    // The WPF button: without this, Button names the forms framework's (016) Autodesk.Map.IM.Forms.Button of the enclosing namespace.
    using Button = System.Windows.Controls.Button;

    /// <summary>
    /// Represents a WPF wizard.
    /// </summary>
    public class WizardControl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Assigned in the static constructor before any instance exists, so FinishCommand never
        /// returns null.
        /// </summary>
        private static RoutedCommand finishCommand;
        /// <summary>
        /// These names must match the element names in the control template, because GetButton
        /// looks the buttons up by name.
        /// </summary>
        public const string BACK_BUTTON = "BackButton";
        public const string NEXT_BUTTON = "NextButton";
        public const string FINISH_BUTTON = "FinishButton";
        public const string CANCEL_BUTTON = "CancelButton";
        public const string HELP_BUTTON = "HelpButton";

        public static readonly DependencyProperty NavigationPanelProperty =
            DependencyProperty.Register("NavigationPanel", typeof(NavigationPanel), typeof(WizardControl));

        public static readonly DependencyProperty NavigationExpanderHeaderContentProperty =
            DependencyProperty.Register("NavigationExpanderHeaderContent", typeof(UIElement), typeof(WizardControl));

        public static readonly DependencyProperty NavigationExpanderContentPaddingProperty =
            DependencyProperty.Register("NavigationExpanderContentPadding", typeof(Thickness), typeof(WizardControl),
                                        new UIPropertyMetadata(new Thickness(10)));

        /// <summary>
        /// The default must be a double literal: a DependencyProperty default has to match the
        /// registered type exactly, and an int 350 would throw at registration.
        /// </summary>
        public static readonly DependencyProperty NavigationExpanderMaxWidthProperty =
            DependencyProperty.Register("NavigationExpanderMaxWidth", typeof(double), typeof(WizardControl),
                                        new UIPropertyMetadata(350.0));

        static WizardControl()
        {
            // This runs in the static constructor so the command exists before any binding or
            // template references FinishCommand.
            InitializeCommands();

            // Without this override no default style is found, so the control gets no template and
            // none of the named buttons or the content frame can be resolved.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardControl),
                                                     new FrameworkPropertyMetadata(typeof (WizardControl)));
        }

        /// <summary>
        /// Returns new instance of <see cref="WizardControl"/> without navigation panel.
        /// </summary>
        public WizardControl() : this((NavigationPanel)null) {}

        /// <summary>
        /// Returns new instance of <see cref="WizardControl"/> with navigation panel containing given links
        /// </summary>
        /// <param name="navigationLinks">elements that should be contained within <see cref="NavigationPanel"/></param>
        /// <exception cref="ArgumentNullException"><paramref name="navigationLinks"/> is null</exception>
        [BlameCallerForException(typeof (ArgumentNullException))]
        public WizardControl([NotNull] ICollection<UIElement> navigationLinks)
            : this(CreateNavigationPanelFromLinks(navigationLinks)) {}

        /// <summary>
        /// Returns new instance of <see cref="WizardControl"/> with given navigation panel
        /// </summary>
        /// <param name="navigationPanel">naviagtion panel</param>
        public WizardControl([CanBeNull] NavigationPanel navigationPanel)
        {
            // A null panel is allowed and means the wizard has no navigation links.
            NavigationPanel = navigationPanel;
        }

        [CanBeNull]
        public Button GetButton([NotNull] string buttonName)
        {
            // An empty name is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException("buttonName");
            }

            // This returns null when nothing of that name is in the applied template or the
            // element is not a Button.
            return Template.FindName(buttonName, this) as Button;
        }

        public Frame ContentFrame
        {
            get { return GetFrameFromTemplate("ContentFrame"); }
        }

        [CanBeNull]
        public Button HelpButton
        {
            get { return GetButton(HELP_BUTTON); }
        }

        [CanBeNull]
        public Button CancelButton
        {
            get { return GetButton(CANCEL_BUTTON); }
        }

        /// <summary>
        /// Returns a command that finished a wizard.
        /// </summary>
        [NotNull]
        public static RoutedCommand FinishCommand
        {
            get { return finishCommand; }
        }

        [CanBeNull]
        public Button NextButton
        {
            get { return GetButton(NEXT_BUTTON);}
        }
        
        [CanBeNull]
        public Button BackButton
        {
            get { return GetButton(BACK_BUTTON); }
        }

        [CanBeNull]
        public Button FinishButton
        {
            get { return GetButton(FINISH_BUTTON); }
        }

        /// <summary>
        /// This property controls the navigation panel.
        /// </summary>
        public NavigationPanel NavigationPanel
        {
            get { return (NavigationPanel) GetValue(NavigationPanelProperty); }
            set { SetValue(NavigationPanelProperty, value); }
        }

        /// <summary>
        /// This property represents content of navigation expander's header. By default is null which
        /// results in expander header visible only.
        /// </summary>
        [CanBeNull]
        public UIElement NavigationExpanderHeaderContent
        {
            get { return (UIElement) GetValue(NavigationExpanderHeaderContentProperty); }
            set { SetValue(NavigationExpanderHeaderContentProperty, value); }
        }

        /// <summary>
        /// This property represents paddings of the navigation expander's content.
        /// </summary>
        public Thickness NavigationExpanderContentPadding
        {
            get { return (Thickness) GetValue(NavigationExpanderContentPaddingProperty); }
            set { SetValue(NavigationExpanderContentPaddingProperty, value); }
        }

        /// <summary>
        /// This property represents max with of the navigation expander content.
        /// </summary>
        public double NavigationExpanderMaxWidth
        {
            get { return (double) GetValue(NavigationExpanderMaxWidthProperty); }
            set { SetValue(NavigationExpanderMaxWidthProperty, value); }
        }

        [CanBeNull]
        private Frame GetFrameFromTemplate([NotNull] string frameName)
        {
            if (string.IsNullOrEmpty(frameName))
            {
                throw new ArgumentNullException("frameName");
            }

            // This returns null when the named element is missing or is not a Frame, for example
            // when a custom template omits it.
            return Template.FindName(frameName, this) as Frame;
        }

        [NotNull]
        private static NavigationPanel CreateNavigationPanelFromLinks(
            [NotNull] ICollection<UIElement> navigationLinks)
        {
            // This check runs while the constructor arguments are evaluated, before any
            // WizardControl state is set.
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }

            // Links are added in the collection's enumeration order, and an empty collection gives
            // an empty panel.
            var panel = new NavigationPanel();
            foreach (UIElement navigationLink in navigationLinks)
            {
                // A UIElement can have only one parent, so adding a link that already sits in
                // another panel throws InvalidOperationException.
                panel.Children.Add(navigationLink);
            }
            return panel;
        }

        private static void InitializeCommands()
        {
            finishCommand = new RoutedCommand("FinishCommand", typeof (WizardControl));
        }
    }
}
