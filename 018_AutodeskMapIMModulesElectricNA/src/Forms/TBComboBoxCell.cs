using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;


namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    public class TBComboBoxCell : DataGridViewTextBoxCell
    {
        public TBComboBoxCell()
        {
        }

        public override Type EditType => typeof(TBComboBoxEditingControl);

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Rows that are not FeaturePropertyItem get plain text-box display.
            if (DataBoundItem == null)
                return value; // default text box behaviour

            if (value == null || DBNull.Value.Equals(value))
                return null;

            // Cascade the value retrieved from the property
            string fieldName = OwningColumn.Name;
            FeaturePropertyItem row = DataBoundItem;

            // The display text is the related value that the item reports for this column, not the
            // raw value.
            string result = row.GetParentValue(this.PropertyName);

            // With no related value, the raw value is shown in parentheses in grey italics.
            if (result == null)
            {
                // Translate to italic gray font
                result = string.Format("({0})", value);
                cellStyle.ForeColor = SystemColors.GrayText;
                cellStyle.Font = new Font(cellStyle.Font, FontStyle.Italic);
            }

            return result;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // The edited text is passed through unchanged; SetValue receives it as it is.
            return formattedValue;
        }

        public FeaturePropertyItem DataBoundItem
        {
            get { return OwningRow.DataBoundItem as FeaturePropertyItem; }
        }

        public string PropertyName
        {
            get { return OwningColumn.Name; }
        }

        internal PropertyDescriptor PropertyDescriptor
        {
            get
            {

                if (DataBoundItem == null)
                    return null;

                // Extracts the property descriptor of the data behind.
                PropertyDescriptorCollection des = ((DynamicPropertyItem)DataBoundItem).GetProperties();
                PropertyDescriptor pr = des[PropertyName];

                // A column whose name does not match a property of the bound item fails with an
                // exception.
                if (pr == null)
                    throw new ArgumentException(string.Format("Property {0} not found", PropertyName));

                return pr;
            }
        }

        // Retrieve the string value of the text box once it's edited.
        protected override bool SetValue(int rowIndex, object value)
        {
            if (DataBoundItem != null)
            {
                // Avoids a null for type String being serialized to {} instead of null on the server side.
                object pv = PropertyDescriptor.GetValue(DataBoundItem);
                if (pv == DBNull.Value)
                    pv = null;

                if (value != null)
                {
                    // This cast throws unless the value is a boxed long. long.MinValue is stored
                    // as null.
                    if ((long)value == long.MinValue) // long.MinValue is equivalent to NaN
                        value = null;
                }

                //The comparison between values should be in the way they are stored in the FDO.
                bool modified = true;
                if (pv != null && pv.Equals(value)) //PropertyDesc Current value  == New value
                    modified = false;
                else if (pv == null && value == null)
                    modified = false;

                // The property is written only on a real change, so setting an equal value does
                // not mark the item modified.
                if (modified)
                    PropertyDescriptor.SetValue(DataBoundItem, value);
                return true;
            }

            // Unknown items get a default treatment.
            return false;
        }

        // Updates the cell's value with the value from data source
        protected override object GetValue(int rowIndex)
        {
            if (DataBoundItem != null)
            {
                PropertyDescriptor pr = PropertyDescriptor;
                if (pr != null)
                {
                    object propertyValue = pr.GetValue(DataBoundItem);
                    return propertyValue;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
    }
}
