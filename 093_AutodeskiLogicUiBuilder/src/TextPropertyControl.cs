/*
 * Plain text iProperty editor. UpdateValue reads the property value and writes its text only when
 * the text differs. A null value clears the editor, and whole doubles keep one decimal place.
 */
using DevExpress.XtraEditors;
using Autodesk.iLogic.UiBuilderCore.Data;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    public class TextPropertyControl : iPropertyControl
    {
        private readonly TextPropertyControlSpec textPropertyControlSpec;

        public TextPropertyControl(TextPropertyControlSpec textPropertyControlSpec) : base(textPropertyControlSpec)
        {
            this.textPropertyControlSpec = textPropertyControlSpec;
        }

        public TextPropertyControl() : this(new TextPropertyControlSpec()) { }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            return CreateTextEditControl(controlName, ReadOnly, controlHandlers);
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            if (connector == null)
                return;

            if (Control is TextEdit editControl)
            {
                object value = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName).Value;
                // A null value clears the editor, but only if it is not already empty.
                if (value is null)
                {
                    if (!string.IsNullOrEmpty(editControl.Text))
                        editControl.Text = string.Empty;
                }
                else
                {
                    var displayString = value.ToString();
                    if (value is double d)
                    {
                        // IEEERemainder(d, 1) is 0 for whole numbers, so 5.0 shows as "5.0"
                        // instead of "5", while 5.25 keeps its ToString text "5.25".
                        if (System.Math.IEEERemainder(d, 1) == 0)
                            displayString = d.ToString("0.0");
                    }
                    // Writes only on a real difference, so a refresh with an unchanged value
                    // leaves the editor untouched.
                    if (editControl.Text != displayString)
                        editControl.Text = displayString;
                }
            }
        }
    }
}
