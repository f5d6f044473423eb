/*
 * Column with no settings beyond MatrixColumn; only its type distinguishes it.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixToolStripColumn : MatrixColumn
  {
    public MatrixToolStripColumn(Matrix matrix)
      : base(matrix)
    {
    }
  }
}
