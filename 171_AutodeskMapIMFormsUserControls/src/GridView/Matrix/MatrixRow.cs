/*
 * Represents one grid row that owns its cells, knows its matrix and renders itself as an HTML
 * table row. Assigning DataBoundItem rebuilds the cells from the matrix's current columns through
 * MatrixCellFactory. For ICustomTypeDescriptor items, it also gives each cell the property
 * descriptor named by its column. Rendering colours the row by its selection and enabled state,
 * then joins each cell's HTML.
 */
using System.ComponentModel;
using System.Text;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixRow
  {
    #region Fields

    private const string HtmlTemplate =
@"<tr style='{0}' {1}>
  {2}
</tr>
";

    private readonly MatrixCellCollection cellsField;
    private readonly Matrix matrixField;

    private int heightField;
    private bool selectedField;
    private bool enabledField;

    private object dataSourceField;

    #endregion Fields

    #region Constructor

    public MatrixRow(Matrix matrix)
    {
      // ToHtmlString renders with Matrix.RowHeight, not with this value.
      heightField = 20;
      cellsField = new MatrixCellCollection();
      matrixField = matrix;
      selectedField = false;
      enabledField = true;
    }

    #endregion Constructor

    #region Properties

    public MatrixCellCollection Cells
    {
      get
      {
        return cellsField;
      }
    }

    public int Index
    {
      get
      {
        // A linear search that returns -1 when the row is not in the matrix; the header row that
        // MatrixWeb inserts at position 0 shifts every data row by one.
        return matrixField.Rows.IndexOf(this);
      }
    }

    public Matrix Matrix
    {
      get
      {
        return matrixField;
      }
    }

    public int Height
    {
      get
      {
        return heightField;
      }

      set
      {
        heightField = value;
      }
    }

    public bool Selected
    {
      get
      {
        return selectedField;
      }

      set
      {
        selectedField = value;
      }
    }

    public object DataBoundItem
    {
      get
      {
        return dataSourceField;
      }

      set
      {
        dataSourceField = value;
        // Cells are rebuilt before descriptors are assigned, because the loop walks the new cells;
        // any earlier cells are discarded.
        CreateCells();

        if (value is ICustomTypeDescriptor)
        {
          ICustomTypeDescriptor item = value as ICustomTypeDescriptor;
          PropertyDescriptorCollection argpdc = item.GetProperties();

          foreach (MatrixCell cell in Cells)
          {
            // Find ignores case and returns null for an unknown name, which leaves that cell
            // without a descriptor. Items without descriptors skip this step entirely.
            PropertyDescriptor pd = argpdc.Find(cell.OwningColumn.DataPropertyName, true);
            cell.DataDescriptor = pd;
          }
        }
      }
    }

    public bool Enabled
    {
      get
      {
        // A row counts as enabled only while its matrix is enabled too.
        return enabledField && Matrix.Enabled;
      }

      set
      {
        enabledField = value;
      }
    }

    #endregion Properties

    #region Member Methods

    public void CreateCells()
    {
      // Creates one cell per column, in column order.
      cellsField.Clear();

      foreach (MatrixColumn column in matrixField.Columns)
      {
        cellsField.Add(MatrixCellFactory.Create(this, column));
      }
    }

    public string ToHtmlString()
    {
      HtmlAttributes attributes = new HtmlAttributes(":", ";", false);
      attributes["height"] = string.Format("{0}px", Matrix.RowHeight);

      string bgColor = Selected ? Matrix.SelectedRowColor : "";

      // The disabled colour overrides the selection colour.
      if (!Enabled)
      {
        bgColor = Matrix.DisabledColor;
      }

      attributes["background-color"] = bgColor;

      HtmlAttributes subAttributes = new HtmlAttributes();

      // Hover handlers are added only for enabled, unselected rows, so hovering cannot overwrite
      // the selection or disabled colour.
      if (Enabled && !Selected)
      {
        subAttributes["onmouseover"] = string.Format("ChangeRowColor(this, '{0}')", Matrix.RowOverColor);
        subAttributes["onmouseout"] = "ChangeRowColor(this, '')";
      }

      StringBuilder blocks = new StringBuilder();

      foreach (MatrixCell cell in Cells)
      {
        blocks.AppendLine(cell.ToHtmlString());
      }

      return string.Format(HtmlTemplate, attributes, subAttributes, blocks);
    }

    #endregion Member Methods
  }
}
