/*
 * Holds the choice-list settings that a combo box column hands to each of its cells: a list plus
 * the names of the value and display members. MatrixComboBoxCell reads them in its constructor,
 * falling back to "Key", "Value" and the row's own choices when they are null or empty.
 */
using System.Collections;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixComboBoxColumn : MatrixColumn
  {
    #region Fields

    /// <summary>
    /// Null means each cell loads its choices from its row's bound item.
    /// </summary>
    private IList dataSourceField;
    private string valueMemberField;
    private string displayMemberField;

    #endregion Fields

    #region Constructor

    public MatrixComboBoxColumn(Matrix matrix)
      : base(matrix)
    {
    }

    #endregion Constructor

    #region Properties

    public IList DataSource
    {
      get
      {
        return dataSourceField;
      }

      set
      {
        dataSourceField = value;
      }
    }

    public string ValueMember
    {
      get
      {
        return valueMemberField;
      }

      set
      {
        valueMemberField = value;
      }
    }

    public string DisplayMember
    {
      get
      {
        return displayMemberField;
      }

      set
      {
        displayMemberField = value;
      }
    }

    #endregion Properties
  }
}
