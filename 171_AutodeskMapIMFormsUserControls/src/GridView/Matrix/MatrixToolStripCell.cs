/*
 * Hosts a web tool strip inside a cell, sized to the column width at construction and kept in step
 * with the cell's enabled state. The cell's HTML is the tool strip's own markup.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixToolStripCell : MatrixCell
  {
    #region Fields

    private ToolStripWeb.ToolStrip toolStrip;

    #endregion Fields

    #region Constructor

    public MatrixToolStripCell(MatrixRow row, MatrixColumn column)
      : base(row, column)
    {
      toolStrip = new ToolStripWeb.ToolStrip();
      toolStrip.Width = column.Width;
      toolStrip.Enabled = Enabled;
      toolStrip.AbsolutePositioned = false;
    }

    #endregion Constructor

    #region Property

    public ToolStripWeb.ToolStrip ToolStrip
    {
      get
      {
        return toolStrip;
      }

      // A replacement strip keeps its own width and enabled state, since neither is applied here.
      set
      {
        toolStrip = value;
      }
    }

    public override bool Enabled
    {
      set
      {
        base.Enabled = value;
        // Passes the value read back from Enabled rather than the assigned value.
        toolStrip.Enabled = Enabled;
      }
    }

    #endregion Property

    #region Member Methods

    protected override string GetInnerHtml()
    {
      ToolStripWeb.ToolStripWeb tsw = toolStrip.Web as ToolStripWeb.ToolStripWeb;
      return tsw.ToHtmlString();
    }

    #endregion Member Methods
  }
}
