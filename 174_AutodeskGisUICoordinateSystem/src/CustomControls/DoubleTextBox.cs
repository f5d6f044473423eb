using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ValidationRules;
using System.Windows.Input;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    /// <summary>
    /// This Class is custom implementation of TextBox to enforce the input of only doubles values in the TextBox
    /// This controls takes the input in Control's culture and bind the value to the Value DependencyProperty in
    /// Invariant format.
    /// Refer the static functions present in the Double Extension class for checking the format.
    /// 
    /// IForceValidation is custom interface written to force validation update to the binding property
    /// </summary>
    
    internal class DoubleTextBox : TextBox, IForceValidation
    {
        #region private properties
        /// <summary>
        /// Read once when the type is first used, so a later change of the thread culture does not
        /// update this separator.
        /// </summary>
        private static readonly string decimalSeperator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        private bool isBindingSet = false;
        private int _maxDisplayDigits = 25;
        private int _maxSignificantDigits = 15;
        private int _maxPrecision = 25;
        private string valueBindingPath;
        /// <summary>
        /// Set while TextChanged writes Value, so that ValueChangedCallBack does not reformat the
        /// text the user is typing.
        /// </summary>
        private bool isValuePropertyInternalSet = false;
        private bool _updateSourceOnValueChanged = false;
        /// <summary>
        /// One Binding instance is reused; its trigger, path and rules are changed in place and
        /// must be set before the control loads for the first time.
        /// </summary>
        private readonly Binding valueBinding;
        readonly NumericValueValidationRule numericValidationRule;
        #endregion

        #region dependency properties

        /// <summary>
        /// This is value that app uses internally to do calculations 
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double),
                                                typeof(DoubleTextBox), new PropertyMetadata(double.NaN, new PropertyChangedCallback(ValueChangedCallBack)));

        /// <summary>
        /// This property helps the user with letting know the field that is in error.
        /// </summary>
        public static DependencyProperty PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string),
                                                typeof(DoubleTextBox), new PropertyMetadata(string.Empty, new PropertyChangedCallback(PropertyNameChangedCallBack)));

        /// <summary>
        /// This property is minimum value that the double entry can take.
        /// If the value is less than min, the control is marked as error
        /// </summary>
        public static DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double),
                                                typeof(DoubleTextBox), new PropertyMetadata(Double.MinValue, new PropertyChangedCallback(MinValueChangedCallBack)));

        /// <summary>
        /// This property is max value that the double entry can take.
        /// If value is more than max, the control is marked as error
        /// </summary>
        public static DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double),
                                                typeof(DoubleTextBox), new PropertyMetadata(double.MaxValue, new PropertyChangedCallback(MaxValueChangedCallBack)));

        #endregion

        #region constructors
        /// <summary>
        /// Handlers are attached here instead of in XAML, and the binding is only applied later,
        /// when the control is loaded.
        /// </summary>
        public DoubleTextBox()
        {
            PreviewTextInput += DoubleTextBox_PreviewTextInput;
            TextChanged += DoubleTextBox_TextChanged;
            PreviewKeyDown += DoubleTextBox_PreviewKeyDown;
            Loaded += DoubleTextBox_Loaded;
            IsEnabledChanged += DoubleTextBox_IsEnabledChanged;
            DataObject.AddPastingHandler(this, this.DoubleTextBox_PastingEventHandler);

            valueBinding = new Binding();
            numericValidationRule = new NumericValueValidationRule();

            valueBinding.Mode = BindingMode.TwoWay;
            // LostFocus is the default trigger; UpdateSourceOnValueChanged switches it to
            // PropertyChanged.
            valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            valueBinding.ValidationRules.Add(numericValidationRule);
        }

        /// <summary>
        /// Adds the numeric rule when the control is enabled and removes it when disabled, then
        /// pushes the value again so that the error state follows at once.
        /// </summary>
        private void DoubleTextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Each enable adds the rule again without first checking whether the list already
                // holds it.
                valueBinding.ValidationRules.Add(numericValidationRule);
                var bExpr = this.GetBindingExpression(DoubleTextBox.ValueProperty);
                if (bExpr != null)
                {
                    bExpr.UpdateSource();
                }
            }
            else
            {
                valueBinding.ValidationRules.Remove(numericValidationRule);
                var bExpr = this.GetBindingExpression(DoubleTextBox.ValueProperty);
                if (bExpr != null)
                {
                    bExpr.UpdateSource();
                }
            }
        }
        /*
            * control can only be changed once it is Loaded     
            * Setting the Binding in XAML results in multiple data binding errors when application is loading. 
            * In order to get rid of it, wait till control is loaded and then do the binding.
            * Set the Flag isBindingSet so that we bind once.
            */


        /*
        * Attaching to the Loaded Event of the control 
        * to set the binding explicitly
        * XAML binding was throwing multiple binding errors in spite of TargetNullValue.
        * For same reason, Loaded event registered through code.
        */
        private void DoubleTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The binding is set only on the first Loaded; later Loaded events, such as after the
            // control is moved in the tree, only push the current value to the source again.
            if (!isBindingSet)
            {
                SetBinding(ValueProperty, valueBinding);
                isBindingSet = true;
            }
            else
            {
                var bExpr = this.GetBindingExpression(DoubleTextBox.ValueProperty);
                if (bExpr != null)
                {
                    bExpr.UpdateSource();
                }
            }

            numericValidationRule.IsEnabled = true;
        }


        #endregion

        #region event Handlers

        /// <summary>
        /// This is change event of Text, whcih sets the Value property of the control with numeric value
        /// in invariant culture.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoubleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text maps to NaN. Text that fails to parse leaves parsedValue at 0, so Value
            // becomes 0 for that text.
            isValuePropertyInternalSet = true;
            if (string.IsNullOrEmpty(this.Text))
                Value = double.NaN;
            else
            {
                double parsedValue;
                double.TryParse(this.Text, out parsedValue);
                Value = parsedValue;
            }
            isValuePropertyInternalSet = false;
        }

        /// <summary>
        /// preventing the delete key and backspace being hold to create out of range numbers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DoubleTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            {
                if (e.Key == Key.Space)
                {
                    /*
                     * preventing the  appearing of two radio boxes being selected at the same time when user hit "space".
                     * If so, a " " will appear in the text and will never be selected.
                     * So we need to block the space keyboard input
                     */
                    e.Handled = true;
                    return;
                }
                // Works out the text that would remain after the deletion and blocks the key if
                // that text is not a legal number, so holding the key cannot leave an out-of-range
                // value.
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    string strDeleted = Text;
                    if (SelectionLength > 0)
                        strDeleted = this.Text.Substring(0, this.SelectionStart) + this.Text.Substring(this.SelectionStart + this.SelectionLength);
                    else if (e.Key == Key.Back)
                    {
                        // With no selection, Backspace removes the character before the caret. For
                        // example, with "12.5" and the caret at 3, the result is "125".
                        strDeleted = this.Text.Substring(this.SelectionStart + this.SelectionLength);
                        if (this.SelectionStart >= 1)
                            strDeleted = this.Text.Substring(0, this.SelectionStart - 1) + strDeleted;
                    }
                    else //Delete
                    {
                        // Delete removes the character after the caret. The "<" check skips the
                        // tail when the caret is on the last character, so the tail is not
                        // duplicated.
                        strDeleted = this.Text.Substring(0, this.SelectionStart);
                        if (this.SelectionStart + this.SelectionLength + 1 < this.Text.Length)
                            strDeleted += this.Text.Substring(this.SelectionStart + this.SelectionLength + 1);
                    }

                    if (!IsLegalText(strDeleted))
                    {
                        e.Handled = true;
                    }
                }
            }
            // OnKeyDown is called here from the preview handler, so the base key handling also
            // runs during the preview phase.
            base.OnKeyDown(e);
        }

        private void DoubleTextBox_PastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted data is trimmed, and that trimmed data replaces what gets inserted. The whole
            // result is then checked, and the paste is cancelled if the result is not legal.
            var text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null)
            {
                e.CancelCommand();
                e.Handled = true;
                return;
            }

            var dataObject = new DataObject();
            dataObject.SetData(DataFormats.Text, text.Trim());
            e.DataObject = dataObject;

            string pastedText = Text.Substring(0, SelectionStart) + text.Trim() + Text.Substring(SelectionStart + SelectionLength);

            if (!IsLegalText(pastedText))
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Preventing typing text into the textbox. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoubleTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the composition is checked, so a composition of several
            // characters is judged by its final character.
            var ch = e.Text[e.Text.Length - 1];

            if (!char.IsControl(ch))
            {
                // "+" is rejected here because a plus sign would otherwise be accepted at the
                // start.
                if (ch.ToString() == " " || ch.ToString() == "+") //preventing radio button issue
                {
                    e.Handled = true;
                    return;
                }
                // The text as it would look after the input, with any selection replaced by the
                // new character.
                string strNow = this.Text.Substring(0, this.SelectionStart) + ch + this.Text.Substring(this.SelectionStart + this.SelectionLength);
                if (!IsLegalText(strNow))
                    e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        #endregion

        #region Callbacks

        public static void ValueChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleTextBox doubleTextBox = d as DoubleTextBox;
            if (doubleTextBox != null)
            {
                double newValue = (double)e.NewValue;
                if (doubleTextBox != null && !doubleTextBox.isValuePropertyInternalSet)
                {
                    // Outside changes are formatted in the current culture, limited by the
                    // significant-digit and precision settings. NaN is passed through as it is.
                    doubleTextBox.Text = DoubleExtension.GetNormalizedDoubleString((double)newValue, CultureInfo.CurrentCulture, doubleTextBox._maxSignificantDigits, doubleTextBox._maxPrecision);
                }
            }
        }

        /// <summary>
        /// The settings for name, minimum and maximum are copied into the shared validation rule,
        /// so the next update of the source checks against them.
        /// </summary>
        public static void PropertyNameChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleTextBox doubleTextBox = d as DoubleTextBox;
            if (doubleTextBox != null)
            {
                string newValue = (string)e.NewValue;
                if (doubleTextBox != null)
                {
                    doubleTextBox.numericValidationRule.PropertyName = newValue;
                }
            }
        }
        public static void MaxValueChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleTextBox doubleTextBox = d as DoubleTextBox;
            if (doubleTextBox != null)
            {
                double maxValue = (double)e.NewValue;
                if (doubleTextBox != null)
                {
                    doubleTextBox.numericValidationRule.MaxValue = maxValue;
                }

            }
        }
        public static void MinValueChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleTextBox doubleTextBox = d as DoubleTextBox;
            if (doubleTextBox != null)
            {
                double minValue = (double)e.NewValue;
                if (doubleTextBox != null)
                {
                    doubleTextBox.numericValidationRule.MinValue = minValue;
                }
            }
        }


        #endregion

        #region Public Properties
        /// <summary>
        /// Property specifying the time to force update of source for the binding.
        /// If true, the source for the binding is updated as soon as the value changes.
        /// If false, the update to the source happens when the text flips to out of focus
        /// Default is false.
        /// </summary>
        public bool UpdateSourceOnValueChanged
        {
            get { return _updateSourceOnValueChanged; }
            // Takes effect on the shared binding. It only changes behaviour if it is set before
            // the binding is applied on the first Loaded.
            set
            {
                _updateSourceOnValueChanged = value;
                if (_updateSourceOnValueChanged)
                {
                    valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                }
                else
                {
                    valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
                }
            }
        }

        /// <summary>
        /// The actual dependency property that stores the value
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// The dependency property stores the property that is in error as a string.
        /// </summary>
        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        /// <summary>
        /// Minimum double value that the textbox can take. Any value less than MinValue is error in the control
        /// </summary>
        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Maximum double value that the textbox can take. Any value greater than MaxValue is error in the control
        /// </summary>
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Number of Max Significant Digits that the user can input in the textbox. Default is set to 15
        /// </summary>
        public int SignificantDigits
        {
            get
            {
                return _maxSignificantDigits;
            }
            set
            {
                _maxSignificantDigits = value;
            }
        }

        /// <summary>
        /// Number of Max Display digits the control can contain. Default is 25.
        /// </summary>
        public int DisplayDigits { get { return _maxDisplayDigits; } set { _maxDisplayDigits = value; } }

        /// <summary>
        /// Number of Max Precisions the user can input in the textbox. Default is set to 25.
        /// </summary>
        public int MaxPrecision { get { return _maxPrecision; } set { _maxPrecision = value; } }

        /// <summary>
        /// Binding path used for the dependency property value - Internal usage only.
        /// </summary>
        public string ValueBindingPath
        {
            get
            {
                return valueBindingPath;
            }
            // Must be set before the first Loaded; changes after that are not applied to the
            // binding that is already in place.
            set
            {
                valueBindingPath = value;
                this.valueBinding.Path = new PropertyPath(valueBindingPath);
            }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Informs whether the value in textbox is a valid double.
        /// </summary>
        /// <returns>boolean result</returns>
        public bool IsValid()
        {
            // Empty text is invalid even though it maps to NaN. NaN cannot fail either comparison,
            // so this check is the one that catches it.
            if (string.IsNullOrEmpty(this.Text))
                return false;

            if (Value < MinValue || Value > MaxValue)
                return false;

            return true;
        }

        public void ForceValidation()
        {
            var bExpr = this.GetBindingExpression(DoubleTextBox.ValueProperty);
            if (bExpr != null)
            {
                bExpr.UpdateSource();
            }
        }
        #endregion

        #region Private Functions

        //Checks whether the given string is a legal double string
        private bool IsLegalText(string val)
        {
            // The legal format depends on CultureInfo.CurrentCulture and the three digit limits,
            // so changing the limits changes which keystrokes are allowed.
            return val.IsNormalizedDoubleString(CultureInfo.CurrentCulture, _maxDisplayDigits,
                _maxSignificantDigits, _maxPrecision);
        }
        #endregion
    }
}
