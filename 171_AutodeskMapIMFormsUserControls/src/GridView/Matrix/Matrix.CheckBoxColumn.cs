/*
 * Marks a column whose cells the factory creates as checkbox cells; it adds nothing else.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixCheckBoxColumn : MatrixColumn
  {
    public MatrixCheckBoxColumn(Matrix matrix) : base(matrix)
    {
    }
  }
}
