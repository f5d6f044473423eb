/*
 * Pairs the text a cell shows with the value an editor works on. The two are set independently, so
 * a readable label can stand for a richer object. ToString returns the display text, which list
 * controls such as combo boxes show directly.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewCustomEditingValue
    {
        string _displayValue;
        object _editValue;

        public DataGridViewCustomEditingValue()
        {
        }

        public DataGridViewCustomEditingValue(string displayValue, object editValue)
        {
            _displayValue = displayValue;
            _editValue = editValue;
        }

        public string DisplayValue
        {
            get
            {
                return _displayValue;
            }
            set
            {
                _displayValue = value;
            }
        }

        public object EditValue
        {
            get
            {
                return _editValue;
            }
            set
            {
                _editValue = value;
            }
        }

        public override string ToString()
        {
            return _displayValue;
        }
    }
}
