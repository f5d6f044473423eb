/*
 * Numeric iProperty editor built on the text property control, with numeric display and edit
 * formats and a validating handler. UpdateValue first records whether the current property value
 * is an int or a double. If it is neither, ExpressionIsValid accepts any text and ValueForProperty
 * falls back to the text behavior. Otherwise typed text is converted to an int or a double before
 * it is written back.
 */
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
    public class NumericPropertyControl : TextPropertyControl
    {
        private readonly NumericPropertyControlSpec numericPropertyControlSpec;
        /// <summary>
        /// False until UpdateValue runs; it is recomputed on every refresh.
        /// </summary>
        private bool PropertyValueIsNotNumber { get; set; }

        public NumericPropertyControl(NumericPropertyControlSpec numericPropertyControlSpec) : base(numericPropertyControlSpec)
        {
            this.numericPropertyControlSpec = numericPropertyControlSpec;
        }

        public NumericPropertyControl() : this(new NumericPropertyControlSpec()) { }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            var control = CreateTextEditControl(controlName, ReadOnly, controlHandlers);

            // controlHandlers is used without a null check here.
            control.Validating += controlHandlers.TextEditValidating;

            var editControl = control as DevExpress.XtraEditors.TextEdit;
            editControl.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            editControl.Properties.EditFormat.FormatType = FormatType.Numeric;

            return control;
        }

        public bool ExpressionIsValid(string expression)
        {
            // A property whose value is not a number accepts any text.
            if (PropertyValueIsNotNumber) return true;
            if (string.IsNullOrEmpty(expression)) return false;

            // Parsing uses the current culture's number format.
            return double.TryParse(expression, out _);
        }

        public override object ValueForProperty(object value)
        {
            if (PropertyValueIsNotNumber) return base.ValueForProperty(value);

            // Null and empty text both become the int 0.
            if (value == null) return 0;

            if (value is double || value is int) return value;

            var valueAsString = value.ToString();

            if (string.IsNullOrEmpty(valueAsString)) return 0;

            // With "." as the decimal separator, "42" becomes int 42, "42.5" becomes double 42.5,
            // and "4x" fails both parses and yields 0.
            if (!valueAsString.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
                if (int.TryParse(valueAsString, out int intValue))
                    return intValue;
            }

            // A failed parse leaves doubleValue at 0, so text that is not a number is written as
            // 0.
            double.TryParse(valueAsString, out double doubleValue);

            return doubleValue;
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            if (connector == null) return;

            object value = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName).Value;
            // Set before base.UpdateValue so validation and conversion follow the type of the
            // value just read.
            PropertyValueIsNotNumber = !(value is int || value is double);

            base.UpdateValue(connector);
        }
    }
}
