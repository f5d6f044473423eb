/*
 * Hosts a wizard's content frame, navigation panel and standard buttons, and finds the frame and
 * the buttons by name in the applied control template on each access instead of storing them. The
 * static constructor registers the dependency properties and creates the finish command before it
 * overrides the default style key. Every instance constructor ends in the NavigationPanel
 * constructor; the link-collection form first wraps the links in a new panel. The frame and the
 * Back, Next, Finish, Cancel and Help buttons can be reached only after the template is applied,
 * and a missing part or a part of another type comes back as null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Gis.UI.WizardFramework.Navigation;

namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    public class WizardControl : Control
    {
        #region Constructor
        /// <summary>
        /// The dependency property fields are readonly and assigned here, so registration runs once
        /// for the type before any instance exists; the expander padding defaults to 10 on every
        /// side and the maximum width to 350.
        /// </summary>
        static WizardControl()
        {
            NavigationPanelProperty = DependencyProperty.Register("NavigationPanel", typeof(NavigationPanel), typeof(WizardControl));
            NavigationExpanderHeaderContentProperty = DependencyProperty.Register("NavigationExpanderHeaderContent", typeof(UIElement), typeof(WizardControl));
            NavigationExpanderContentPaddingProperty = DependencyProperty.Register("NavigationExpanderContentPadding", typeof(Thickness), typeof(WizardControl), new UIPropertyMetadata(new Thickness(10)));
            NavigationExpanderMaxWidthProperty = DependencyProperty.Register("NavigationExpanderMaxWidth", typeof(double), typeof(WizardControl), new UIPropertyMetadata(350d));
            InitializeCommands();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardControl), new FrameworkPropertyMetadata(typeof(WizardControl)));
        }

        /// <summary>
        /// A null panel is allowed; NavigationPanel stays null until it is set or bound.
        /// </summary>
        public WizardControl() : this((NavigationPanel)null)
        {
        }

        /// <summary>
        /// A null collection throws ArgumentNullException from the helper before the chained
        /// constructor body runs.
        /// </summary>
        public WizardControl(ICollection<UIElement> navigationLinks)
            : this(CreateNavigationPanelFromLinks(navigationLinks))
        {
        }

        public WizardControl(NavigationPanel navigationPanel)
        {
            this.NavigationPanel = navigationPanel;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Searches the applied template on every call, so nothing is cached. A null or empty name
        /// throws ArgumentNullException. A name that is absent from the template, or that names an
        /// element which is not a Button, yields null.
        /// </summary>
        public Button GetButton(string buttonName)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException("buttonName");
            }

            return this.Template.FindName(buttonName, this) as Button;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Queries the template again on each read, so this returns null until a template holding a
        /// Frame named ContentFrame has been applied.
        /// </summary>
        public Frame ContentFrame
        {
            get
            {
                return GetFrameFromTemplate("ContentFrame");
            }
        }

        public Button HelpButton
        {
            get
            {
                return GetButton(HELP_BUTTON);
            }
        }

        public Button CancelButton
        {
            get
            {
                return GetButton(CANCEL_BUTTON);
            }
        }

        /// <summary>
        /// Created once in the static constructor; this class registers no command binding for it.
        /// </summary>
        public static RoutedCommand FinishCommand
        {
            get
            {
                return finishCommand;
            }
        }

        public Button NextButton
        {
            get
            {
                return GetButton(NEXT_BUTTON);
            }
        }

        public Button BackButton
        {
            get
            {
                return GetButton(BACK_BUTTON);
            }
        }

        public Button FinishButton
        {
            get
            {
                return GetButton(FINISH_BUTTON);
            }
        }

        public NavigationPanel NavigationPanel
        {
            get
            {
                return (NavigationPanel)GetValue(NavigationPanelProperty);
            }
            set
            {
                SetValue(NavigationPanelProperty, value);
            }
        }

        public UIElement NavigationExpanderHeaderContent
        {
            get
            {
                return (UIElement)GetValue(NavigationExpanderHeaderContentProperty);
            }
            set
            {
                SetValue(NavigationExpanderHeaderContentProperty, value);
            }
        }

        public Thickness NavigationExpanderContentPadding
        {
            get
            {
                return (Thickness)GetValue(NavigationExpanderContentPaddingProperty);
            }
            set
            {
                SetValue(NavigationExpanderContentPaddingProperty, value);
            }
        }

        public double NavigationExpanderMaxWidth
        {
            get
            {
                return (double)GetValue(NavigationExpanderMaxWidthProperty);
            }
            set
            {
                SetValue(NavigationExpanderMaxWidthProperty, value);
            }
        }
        #endregion

        #region Class Variables
        /// <summary>
        /// Each value has to match an element name in the control template, because the button
        /// properties resolve their buttons through GetButton by name.
        /// </summary>
        public const string BACK_BUTTON = "BackButton";
        public const string NEXT_BUTTON = "NextButton";
        public const string FINISH_BUTTON = "FinishButton";
        public const string CANCEL_BUTTON = "CancelButton";
        public const string HELP_BUTTON = "HelpButton";

        private static RoutedCommand finishCommand;

        public static readonly DependencyProperty NavigationPanelProperty;
        public static readonly DependencyProperty NavigationExpanderHeaderContentProperty;
        public static readonly DependencyProperty NavigationExpanderContentPaddingProperty;
        public static readonly DependencyProperty NavigationExpanderMaxWidthProperty;
        #endregion

        #region Private Methods
        private Frame GetFrameFromTemplate(string frameName)
        {
            if (string.IsNullOrEmpty(frameName))
            {
                throw new ArgumentNullException("frameName");
            }

            return this.Template.FindName(frameName, this) as Frame;
        }

        /// <summary>
        /// Moves the links into a new panel in enumeration order. In WPF, adding an element that
        /// already belongs to another panel makes Children.Add throw, so the links must not have a
        /// parent yet.
        /// </summary>
        private static NavigationPanel CreateNavigationPanelFromLinks(ICollection<UIElement> navigationLinks)
        {
            if (navigationLinks == null)
            {
                throw new ArgumentNullException("navigationLinks");
            }

            NavigationPanel navigationPanel = new NavigationPanel();

            foreach (UIElement element in navigationLinks)
            {
                navigationPanel.Children.Add(element);
            }

            return navigationPanel;
        }

        /// <summary>
        /// Runs only from the static constructor, so the command is created once; its owner type
        /// ties it to WizardControl.
        /// </summary>
        private static void InitializeCommands()
        {
            finishCommand = new RoutedCommand("FinishCommand", typeof(WizardControl));
        }

        #endregion
    }
}
