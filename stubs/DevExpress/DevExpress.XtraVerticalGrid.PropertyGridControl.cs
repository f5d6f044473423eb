// Stands in for the DevExpress WinForms suite: DevExpress.XtraVerticalGrid.PropertyGridControl on the WinForms property grid,
// its rows named "row" + property name, and the error marks of DXErrorProvider (only the members the parts call).
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>Edits the properties of its selected object, one row a property.</summary>
    public partial class PropertyGridControl : PropertyGrid
    {
        public PropertyGridControl()
        {
            AutoGenerateRows = true;
        }

        public bool AutoGenerateRows { get; set; }

        /// <summary>The focused cell's index within its row; a property row has one cell.</summary>
        public int FocusedRecordCellIndex { get { return 0; } }

        public BaseRow FocusedRow
        {
            get { return SelectedGridItem == null ? null : new BaseRow(SelectedGridItem); }
        }

        public object GetCellValue(BaseRow row, int recordIndex)
        {
            return row == null ? null : row.GridItem.Value;
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>A row of the grid, named "row" + the name of the property it shows.</summary>
    public class BaseRow
    {
        public BaseRow(GridItem gridItem)
        {
            GridItem = gridItem;
        }

        public GridItem GridItem { get; private set; }

        public RowProperties Properties
        {
            get { return new RowProperties(GridItem); }
        }

        public string Name
        {
            get { return GridItem.PropertyDescriptor == null ? GridItem.Label : "row" + GridItem.PropertyDescriptor.Name; }
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>What a row shows: the type of its property.</summary>
    public class RowProperties
    {
        private readonly GridItem m_gridItem;

        public RowProperties(GridItem gridItem)
        {
            m_gridItem = gridItem;
        }

        public System.Type RowType
        {
            get { return m_gridItem.PropertyDescriptor == null ? null : m_gridItem.PropertyDescriptor.PropertyType; }
        }

        public string FieldName
        {
            get { return m_gridItem.PropertyDescriptor == null ? null : m_gridItem.PropertyDescriptor.Name; }
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Marks controls whose value is wrong, with the error text as tool tip.</summary>
    public class DXErrorProvider : System.ComponentModel.Component
    {
        private readonly ErrorProvider m_errorProvider = new ErrorProvider();

        public void SetError(Control control, string errorText)
        {
            m_errorProvider.SetError(control, errorText);
        }

        public string GetError(Control control)
        {
            return m_errorProvider.GetError(control);
        }

        public void ClearErrors()
        {
            m_errorProvider.Clear();
        }
    }
}
