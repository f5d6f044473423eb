/*
 * A cell that shows its value as an HTML checkbox and stores the posted checked state back as a
 * bool. Its own Checked event's Guid is the input's id, so a client click can be routed to
 * CheckedExecute.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  /// <summary>
  /// Cell containing a checkbox control.
  /// </summary>
  public class MatrixCheckBoxCell : MatrixCell
  {
    readonly WebEvent Checked;

    public MatrixCheckBoxCell(MatrixRow row, MatrixColumn column) : base(row, column)
    {
      Checked = new WebEvent();
      Checked.Execute += CheckedExecute;
    }

    /// <summary>
    /// Parses the posted value as bool and stores it.
    /// </summary>
    private void CheckedExecute(object sender, WebEventArgs e)
    {
      bool value;
      // Text that isn't "true" or "false" is ignored, and the value is left as it was.
      if (bool.TryParse(e.Value, out value))
      {
        Value = value;
      }
    }

    /// <summary>
    /// When the cell is bound, only the property's read-only state decides this, and the row and
    /// cell enabled flags are ignored.
    /// </summary>
    public override bool Enabled
    {
      get
      {
        if (DataDescriptor == null)
        {
          return base.Enabled;
        }
        return !DataDescriptor.IsReadOnly;
      }
    }

    #region HTML file template
    private const string HtmlTemplate = @"<input id='{0}' type='checkbox' {1} {2}
  onclick='MatrixCheckBoxCellClicked(""{0}"", this)'>
";
    #endregion

    protected override string GetInnerHtml()
    {
      bool checkState = false;
      if (Value != null)
      {
        // A value that can't be cast to bool is shown unchecked rather than failing the render.
        try
        {
          checkState = Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
        }
        catch (InvalidCastException)
        {
        }
      }

      //add <> to checked check box or checked disabled check box.
      string isChecked = checkState ? "Checked" : "";
      string enabled = Enabled ? "" : "Disabled";
      return string.Format(HtmlTemplate, Checked.Guid, isChecked, enabled);
    }
  }
}
