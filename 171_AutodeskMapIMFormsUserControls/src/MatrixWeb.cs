/*
 * Renders the grid as an absolutely positioned, scrollable div holding a table, with a splitter
 * div below it for resizing. PreRender reads the scroll position posted back in two hidden inputs.
 * Render makes sure a header row exists, then writes the rows and any context menu. PostRender
 * writes script that restores the scroll position and focuses the editing cell. Dragging the
 * splitter fires ResizeMatrix, whose handler changes the owner's height without going below
 * MinimumHeight and raises Resized.
 */
using System;
using System.Windows.Forms;
using System.Text;

using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Forms.UserControls.GridView.Matrix;

using WindowsControl = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Forms.UserControls
{
  // the grid's own Matrix, not 016's logical Forms.Matrix (COGO grid), which the enclosing namespace finds first
  using Matrix = Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix;

  class MatrixWeb : Forms.Ui.Web.Control, IMatrix
  {
    #region Fields

    private readonly Matrix owner;

    private BorderStyle borderStyle;
    private ToolStripWeb.ContextMenuStrip contextMenuField;

    private int scrollTop;
    private int scrollLeft;
    private bool autoScroll;

    /// <summary>
    /// Placeholders: {0} owner guid for the ids; {1} to {4} left, top, width and height minus the
    /// splitter; {5} background; {6} and {7} font; {8} splitter top; {9} resize event guid; {10}
    /// rows; {11} splitter height.
    /// </summary>
    private const string HtmlTemplate =
@"<script language='javascript' type='text/javascript' >
var matrixContainer = null;
</script>
<script language='javascript' type='text/javascript' src='jsFiles/Matrix.js'></script>
<div
  id='{0}'
  style='border:solid 1px #6b6b6c;
  position:absolute;
  left:{1}px;
  top:{2}px;
  width:{3}px;
  height:{4}px;
  overflow: auto;
  background:{5}'>
  <input type='hidden' id='{0}_scrollTop' name='{0}_scrollTop'/>
  <input type='hidden' id='{0}_scrollLeft' name='{0}_scrollLeft'/>
  <table
    border='0'
    cellpadding='0'
    cellspacing='0'
    width='100%'
    style='font:{6} {7};
      background-color:{5};
      cursor:default;
      table-layout:fixed;
      text-align:left'>
    {10}
  </table>
</div>
<div
  id ='{0}_Splitter'
  style='position:absolute;
  font-size: 0px;
  left:{1}px;
  top:{8}px;
  width:{3}px;
  height:{11}px;
  border:solid 1px #6b6b6c;
  border-top:solid 1px #8f908f;
  cursor:row-resize;
  text-align:left;
  background:url(Pics/MatrixSplitter.gif) no-repeat center;'
  onmousedown='StartResizeContainer(this, event, ""{9}"")'>
    <img src='Pics/pixel.gif' height='6' />
</div>
";

    /// <summary>
    /// Its guid is written into the splitter's mousedown script, which is how the client triggers a
    /// resize.
    /// </summary>
    private readonly WebEvent ResizeMatrix;

    #endregion Fields

    #region Constructor

    public MatrixWeb(Matrix owner)
      : base(owner)
    {
      this.owner = owner;

      ResizeMatrix = new WebEvent();
      ResizeMatrix.Execute += new WebEventHandler(ResizeMatrixExecuted);
    }

    #endregion Constructor

    #region Properties

    public BorderStyle BorderStyle
    {
      get
      {
        return borderStyle;
      }

      set
      {
        borderStyle = value;
      }
    }

    public ToolStripWeb.ContextMenuStrip ContextMenu
    {
      get
      {
        return contextMenuField;
      }

      set
      {
        contextMenuField = value;
      }
    }

    public bool AutoScroll
    {
      get
      {
        return autoScroll;
      }

      set
      {
        autoScroll = value;
      }
    }

    #endregion Properties

    #region Member Methods

    public void ReDraw()
    {
      // Do nothing.
    }

    public override void PreRender(Forms.Web.Page page)
    {
      // The scroll fields are read only when scrollLeft was posted non-empty, so the first render
      // keeps both at 0.
      if (page.get_Form(string.Format("{0}_scrollLeft", owner.Guid)) != "")
      {
        scrollTop = Convert.ToInt32(page.get_Form(string.Format("{0}_scrollTop", owner.Guid)));
        scrollLeft = Convert.ToInt32(page.get_Form(string.Format("{0}_scrollLeft", owner.Guid)));
      }
    }

    public override void Render(Forms.Web.Page page)
    {
      // The header row must exist before the rows are written, so that it renders first.
      CreateColumnHeaderRow();
      page.WriteLine(ToHtmlString());

      if (ContextMenu != null)
      {
        page.WriteLine(ContextMenu.ToHtmlString());
      }
    }

    public override void PostRender(Forms.Web.Page page)
    {
      // Targets the grid div through the same owner guid used for id {0}.
      page.WriteLine(string.Format("document.getElementById('{0}').scrollTop  = {1};", owner.Guid, scrollTop));
      page.WriteLine(string.Format("document.getElementById('{0}').scrollLeft = {1};", owner.Guid, scrollLeft));
      page.WriteLine(string.Format("var matrixEditingCell = null;"));

      if (owner.EditingCell != null)
      {
        page.WriteLine(string.Format("SelectEditingCell('{0}_editing');", owner.EditingCell.ClientID));
      }
    }

    public string ToHtmlString()
    {
      StringBuilder rowSB = new StringBuilder();

      foreach (MatrixRow row in owner.Rows)
      {
        rowSB.AppendLine(row.ToHtmlString());
      }

      StringBuilder result = new StringBuilder();
      // Example: Top 10, Height 200 and SplitterHeight 8 give a grid div 192 pixels high and a
      // splitter top of 10 + 200 - 8 - 1 = 201.
      result.AppendFormat(
        HtmlTemplate,
        owner.Guid,
        owner.Left,
        owner.Top,
        owner.Width,
        owner.Height - owner.SplitterHeight,
        owner.BackgroundColor,
        owner.FontSize,
        owner.FontFamily,
        owner.Top + Owner.Height - owner.SplitterHeight - 1,
        ResizeMatrix.Guid,
        rowSB,
        owner.SplitterHeight).AppendLine();

      return result.ToString();
    }

    #endregion Member Methods

    #region Non-Public Member Methods

    private void CreateColumnHeaderRow()
    {
      // An existing header cell in the first position means a header row is already present, so
      // repeated renders add no further headers.
      if (owner.Rows.Count > 0 && owner.Rows[0].Cells.Count > 0 && owner.Rows[0].Cells[0] is MatrixColumnHeaderCell)
      {
        return;
      }

      // Create header row and cells.
      MatrixRow headerRow = new MatrixRow(owner);

      foreach (MatrixColumn column in owner.Columns)
      {
        // Header cells are built directly rather than through CreateCells, so every column gets a
        // header cell.
        MatrixColumnHeaderCell headerCell = new MatrixColumnHeaderCell(headerRow, column);
        headerRow.Cells.Add(headerCell);
      }

      owner.Rows.Insert(0, headerRow);
    }

    #endregion Non-Public Member Methods

    #region Event Handlers

    private void ResizeMatrixExecuted(object sender, WebEventArgs e)
    {
      // e.Value is the drag distance in pixels, and the delta is clamped so Height cannot fall
      // below MinimumHeight. Example: with MinimumHeight 100 and Height 150, a drag of -80 is
      // clamped to -50, giving 100; a drag of +30 gives 180.
      int deltaY = owner.MinimumHeight - owner.Height;
      int newDelta = Convert.ToInt32(e.Value);

      if (newDelta < deltaY)
      {
        newDelta = deltaY;
      }

      owner.Height += newDelta;

      //Raise resized event;
      Matrix.ResizeEventArgs args = new Matrix.ResizeEventArgs(newDelta);
      // Listeners receive the clamped delta, not the raw drag distance.
      owner.RaiseResized(args);
    }

    #endregion Event Handlers
  }
}
