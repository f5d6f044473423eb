/*
 * Column with no settings beyond MatrixColumn; only its type distinguishes it.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixLookupInputBoxColumn : MatrixColumn
  {
    #region Constructor

    public MatrixLookupInputBoxColumn(Matrix matrix)
      : base(matrix)
    {
    }

    #endregion Constructor
  }
}
