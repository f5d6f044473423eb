using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// A row of the configuration window's table lists: the table name it stands for, the colour
    /// and the link state the lists show it with.
    /// </summary>
    internal class ColoredListItem : ListViewItem
    {
        private string _Value = "";

        /// <summary>
        /// The name the row stands for; it is also the row's text.
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                Text = value;
            }
        }

        public Color Color { get; set; }

        public ItemState State { get; set; }
    }

    /// <summary>
    /// A row of the column lists: the column, its schema attribute and the type figures the link
    /// checks compare.
    /// </summary>
    internal class ColoredColumnListItem : ColoredListItem
    {
        public string ColumnName { get; set; }

        public IAttribute Attribute { get; set; }

        public int TypeLength { get; set; }

        public int TypePrecision { get; set; }

        public int TypeScale { get; set; }

        /// <summary>
        /// The column's type; the NULL placeholder, which has no attribute, has none.
        /// </summary>
        public DataType DataType
        {
            get { return Attribute == null ? DataType.Null : Attribute.TopobaseDataType; }
        }

        /// <summary>
        /// The NULL placeholder counts as nullable.
        /// </summary>
        public bool TypeIsNullable
        {
            get { return Attribute == null || Attribute.Nullable; }
        }

        /// <summary>
        /// The column's type as a column definition takes it: "NUMBER(10,2)", "VARCHAR2(50)",
        /// "DATE". Empty for the NULL placeholder.
        /// </summary>
        public string TypeDefinition()
        {
            if (Attribute == null)
                return "";
            string type = Attribute.DataType.ToUpper();
            switch (DataType)
            {
                case DataType.Number:
                    if (TypePrecision > 0)
                        return type + "(" + TypePrecision + (TypeScale > 0 ? "," + TypeScale : "") + ")";
                    return type;
                case DataType.Varchar2:
                case DataType.NVarchar2:
                case DataType.Char:
                case DataType.NChar:
                case DataType.Raw:
                case DataType.Text:
                    if (TypeLength > 0)
                        return type + "(" + TypeLength + ")";
                    return type;
                default:
                    return type;
            }
        }
    }

    /// <summary>
    /// A row of the domain value lists: the entry's key and caption.
    /// </summary>
    internal class ColoredKeyValueListItem : ColoredListItem
    {
        public string Key { get; set; }

        public string Caption { get; set; }
    }
}
