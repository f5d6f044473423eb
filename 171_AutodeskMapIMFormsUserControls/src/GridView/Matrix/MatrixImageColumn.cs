/*
 * Column for image cells, fixed at width 20 and not sortable.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixImageColumn : MatrixColumn
  {
    #region Constructor

    public MatrixImageColumn(Matrix matrix)
      : base(matrix)
    {
      Sortable = false;
      Width = 20;
    }

    #endregion Constructor
  }
}
