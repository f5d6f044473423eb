/*
 * Base page for the coordinate-system wizard that makes the Next button trigger validation of the
 * page's controls. On Loaded it subscribes to Next's Click, and CleanUpUI removes that handler.
 * InitUI first forces the button enabled. A click walks the page's visual tree, asking each
 * IForceValidation control it reaches to validate. The controller and data object are cast from
 * the base controller and cached on first successful read.
 */
using Autodesk.Gis.UI.CoordinateSystem.CustomControls;
using Autodesk.Gis.UI.WizardFramework.Navigation;
using Autodesk.Gis.UI.WizardFramework.Wizard.Pages;
using System;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Pages
{
    public class BaseCSWizardPage : BasePage
    {
        private CSWizardController controller;
        private CSWizardDataObject data;

        public BaseCSWizardPage()
            : base()
        {
            this.Loaded += new RoutedEventHandler(this.BaseCSWizardPage_Loaded);
            this.Margin = new Thickness(1, 0, 0, 0);
        }

        protected void BaseCSWizardPage_Loaded(object sender, RoutedEventArgs e)
        {
            var nextButton = base.Controller.GetButton("NextButton") as NavigationButton;
            if (nextButton != null)
            {
                nextButton.Click += new RoutedEventHandler(OnNextButtonClick);
            }
        }

        public override void InitUI()
        {
            var nextButton = CSController.GetButton("NextButton") as NavigationButton;
            if (nextButton != null && !nextButton.IsEnabled)
            {
                // A disabled Next button is forced on through its overriding value, so a click can
                // still reach OnNextButtonClick and run validation.
                nextButton.SetOverridingValueOfIsEnabled(true);
            }

            base.InitUI();
        }

        public override void CleanUpUI()
        {
            var nextButton = base.Controller.GetButton("NextButton") as NavigationButton;
            if (nextButton != null)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // handler added on Loaded.
                nextButton.Click -= new RoutedEventHandler(OnNextButtonClick);
            }

            base.CleanUpUI();
        }

        protected virtual void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            ForceValidationOnControls(this);
        }

        private void ForceValidationOnControls(DependencyObject uiElement)
        {
            if (uiElement == null)
                throw new ArgumentNullException("uiElement");
            // A control that validates itself ends the descent, and its children are not visited;
            // any other element recurses into each visual child.
            var element = uiElement as IForceValidation;
            if (element != null)
            {
                element.ForceValidation();
            }
            else
            {
                int count = VisualTreeHelper.GetChildrenCount(uiElement);
                for (int i = 0; i < count; i++)
                {
                    this.ForceValidationOnControls(VisualTreeHelper.GetChild(uiElement, i));
                }
            }
        }

        internal CSWizardController CSController
        {
            get
            {
                // Null is not cached, so the cast is retried on each read until the base
                // controller is a CSWizardController.
                if (controller == null)
                    controller = base.Controller as CSWizardController;
                return controller;
            }
        }

        /// <summary>
        /// The user's choices in the wizard's data.
        /// </summary>
        internal Autodesk.Gis.UI.CoordinateSystem.Wizard.Data.CSWizardUIData CSWizardUIData
        {
            get { return Data.CSWizardUIData; }
        }

        internal CSWizardDataObject Data
        {
            get
            {
                // Data stays null, and is resolved again on later reads, while no
                // CSWizardController or matching data object is available.
                if (data == null)
                {
                    if (controller == null)
                        controller = base.Controller as CSWizardController;
                    if (controller != null)
                        data = controller.DataObject as CSWizardDataObject;
                }

                return data;
            }
        }
    }
}
