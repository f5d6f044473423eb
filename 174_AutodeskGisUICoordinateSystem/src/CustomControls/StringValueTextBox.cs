/*
 * Base for text boxes whose Text is bound two-way, in code, to a path given through
 * ValueBindingPath, with one validation rule supplied by the subclass. The constructor builds the
 * binding with explicit updates and asks the subclass for its rule. The binding is attached on the
 * first Loaded event. After that, the source is pushed and the rule runs on later Loaded events,
 * on losing focus, and on ForceValidation. Set the path before the control first loads, since that
 * is when the binding is attached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Gis.UI.CoordinateSystem.ValidationRules;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    internal abstract class StringValueTextBox : TextBox, IForceValidation
    {
        #region Protected member Functions
        
        /// <summary>
        /// Texbox can have only one validation rule in application. Not implemented as inherit from xaml is not working.
        /// </summary>
        public abstract void InitilizeValidationRule();
        #endregion

        #region Constructors
        public StringValueTextBox()
        {
            Loaded += this.StringValueTextBox_Loaded;
            LostFocus += this.StringValueTextBox_LostFocus;

            this.valueBindingPath = string.Empty;
            this.textValueBinding = new Binding();
            this.textValueBinding.Mode = BindingMode.TwoWay;
            // With an explicit trigger, typing never updates the source; only the UpdateSource
            // calls in this class do.
            this.textValueBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;

            // This virtual call runs the subclass override before any derived constructor body, so
            // the override must not depend on derived fields.
            InitilizeValidationRule();

            // If the subclass leaves the rule null, the binding simply has no rule.
            if (this.validationRule != null)
                this.textValueBinding.ValidationRules.Add(this.validationRule);
        }
        #endregion

        #region Public properties
        public string ValueBindingPath
        {
            get
            {
                return this.valueBindingPath;
            }
            set
            {
                this.valueBindingPath = value;
                this.textValueBinding.Path = new PropertyPath(this.valueBindingPath);
            }
        }
        #endregion

        #region Public Functions
        public void ForceValidation()
        {
            // The expression is null until the first Loaded has attached the binding, so calls
            // made before then do nothing.
            var bExpr = this.GetBindingExpression(TextProperty);
            if (bExpr != null)
            {
                bExpr.UpdateSource();
            }
        }
        #endregion

        #region EventHandlers

        private void StringValueTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The first Loaded attaches the binding. Any later Loaded pushes the current text
            // again so the rule re-runs.
            if (!this.bindingSet)
            {
                this.SetBinding(TextProperty, this.textValueBinding);
                this.bindingSet = true;
            }
            else
            {
                var bExpr = this.GetBindingExpression(TextProperty);
                if (bExpr != null)
                {
                    bExpr.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Losing focus is where typed text normally reaches the source and is validated.
        /// </summary>
        private void StringValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var bExpr = this.GetBindingExpression(TextProperty);
            if (bExpr != null)
            {
                bExpr.UpdateSource();
            }
        }
        #endregion

        #region Private members
        private bool bindingSet = false;
        protected ValidationRule validationRule;
        protected Binding textValueBinding;
        protected string valueBindingPath;
        #endregion
    }
}
