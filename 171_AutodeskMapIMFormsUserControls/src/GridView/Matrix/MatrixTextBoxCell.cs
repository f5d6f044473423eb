/*
 * Edits a cell through an HTML text input that shows the encoded cell text. Leaving the input or
 * pressing keys reports to the grid's end, next and cancel events by guid.
 */
using System.Net;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixTextBoxCell : MatrixCell
  {
    #region Fields

    /// <summary>
    /// The font is fixed here, while the combo cell takes the matrix font; key handling uses
    /// onkeydown rather than onkeypress.
    /// </summary>
    private const string HtmlTemplate =
@"<input
  type='text'
  id = '{0}_editing'
  name='{0}'
  style='width:100%;
  height:16px;
  border:0px;
  font:8.25pt Tahoma;
  cursor:default'
  onblur='EndEditCell(this, event, ""{1}"")'
  onkeydown='EditNextOrCancel(this, event, ""{2}"", ""{3}"")'
  value='{4}'/>
";

    #endregion Fields

    #region Constructor

    public MatrixTextBoxCell(MatrixRow row, MatrixColumn column)
      : base(row, column)
    {
      editingControl = "text";
    }

    #endregion Constructor

    #region Member Methods

    protected override string GetEditingInnerHtml()
    {
      return string.Format(
        HtmlTemplate,
        ClientID,
        EndEdit.Guid,
        BeginEditNext.Guid,
        CancelEdit.Guid,
        WebUtility.HtmlEncode(Text));
    }

    #endregion Member Methods
  }
}
