/*
 * Fills its cell with a hidden, 20-pixel-wide pixel image, so the cell takes up space while
 * showing nothing.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixPlaceholderCell : MatrixCell
  {
    private const string HtmlTemplate = "<img src='Pics/Pixel.gif' style='width:20px; visibility:hidden'/>";

    public MatrixPlaceholderCell(MatrixRow row, MatrixColumn column)
      : base(row, column)
    {
    }

    protected override string GetInnerHtml()
    {
      return HtmlTemplate;
    }
  }
}
