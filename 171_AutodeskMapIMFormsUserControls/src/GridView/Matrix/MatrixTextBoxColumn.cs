/*
 * Column with no settings beyond MatrixColumn; only its type distinguishes it.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixTextBoxColumn : MatrixColumn
  {
    #region Constructor

    public MatrixTextBoxColumn(Matrix matrix)
      :base(matrix)
    {
    }

    #endregion Constructor
  }
}
