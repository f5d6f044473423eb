/*
 * Models one cell of an HTML-rendered grid, both drawing it and reacting to posted client events.
 * The constructor creates one WebEvent per client action and embeds each event's Guid into script
 * attributes, so a click or edit in the browser comes back to the matching handler here. The
 * handlers change shared state on the owning Matrix (EditingCell, SelectedRows, SelectedColumn)
 * and then raise Matrix events. Values are read from and written to the row's DataBoundItem
 * through DataDescriptor. ToHtmlString calls PrepareForRender on each render to rebuild the cell's
 * attributes from its current state, then appends a splitter cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Exception;
using DP = Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  //Matrix cell object.

  public class MatrixCell
  {
    /// <summary>
    /// Owner references are fixed at construction; the matrix is taken from the row, not from the
    /// column.
    /// </summary>
    private readonly MatrixRow owningRowField;
    private readonly MatrixColumn owningColumnField;
    private readonly Matrix owningMatrixField;

    /// <summary>
    /// Cached value: it is the only store when the row has no bound item or no descriptor,
    /// otherwise it is refreshed from the bound item on each read.
    /// </summary>
    private object valueField;
    private bool isInEditModeField;
    private bool enabledField;
    private System.ComponentModel.PropertyDescriptor descriptorField;

    /// <summary>
    /// Protected and never assigned in this class; its text is passed to the client hover script
    /// when an editable cell is rendered.
    /// </summary>
    protected string editingControl;
    /// <summary>
    /// Both attribute sets persist across renders, so PrepareForRender must overwrite or remove
    /// entries left by an earlier state.
    /// </summary>
    protected HtmlAttributes cssStyles;
    protected HtmlAttributes htmlEvents;

    /// <summary>
    /// Each event's Guid is written into client script; the browser posts it back, and the event's
    /// Execute handler wired in the constructor runs.
    /// </summary>
    protected WebEvent SelectRow;
    protected WebEvent BeginEdit;
    protected WebEvent EndEdit;
    protected WebEvent CancelEdit;
    protected WebEvent BeginEditNext;
    protected WebEvent ResizeColumn;
    protected WebEvent SortColumn;
    protected WebEvent DragDropColumn;

    private void DragDropColumnExecuted(object sender, WebEventArgs e)
    {
    }

    /// <summary>
    /// The sort direction toggles: only Asc becomes Desc; Unsorted or Desc both become Asc. This
    /// column then becomes the matrix's only selected column.
    /// </summary>
    private void SortColumnExecuted(object sender, WebEventArgs e)
    {
      OwningColumn.Selected = true;
      SortDirection sortDir = SortDirection.Asc;
      if (OwningColumn.SortDirection == SortDirection.Asc)
      {
       sortDir = SortDirection.Desc;
      }
      OwningColumn.SortDirection = sortDir;

      // Clears the previous column's highlight so that at most one column shows as selected.
      if(OwningMatrix.SelectedColumn != null && OwningMatrix.SelectedColumn != OwningColumn)
      {
        OwningMatrix.SelectedColumn.Selected = false;
      }
      OwningMatrix.SelectedColumn = OwningColumn;

      Matrix.ColumnEventArgs evtArg = new Matrix.ColumnEventArgs(OwningColumn);
      OwningMatrix.RaiseColumnSorted(evtArg);
    }

    private void CancelEditExecuted(object sender, WebEventArgs e)
    {
      IsInEditMode = false;
      OwningMatrix.EditingCell = null;
    }

    /// <summary>
    /// The posted value is a signed pixel offset. Example: width 100, offset -80 gives 20; with a
    /// minimum width of 30 it is clamped to 30, and the event reports the old width of 100.
    /// </summary>
    private void ResizeColumnExecuted(object sender, WebEventArgs e)
    {
      int beforeResize = OwningColumn.Width;
      int offset = Convert.ToInt32(e.Value);
      OwningColumn.Width += offset;
      if (OwningColumn.Width < OwningMatrix.MinimumColumnWidth)
      {
        OwningColumn.Width = OwningMatrix.MinimumColumnWidth;
      }
      Matrix.ColumnResizeEventArgs evnt = new Matrix.ColumnResizeEventArgs(OwningColumn, beforeResize);
      OwningMatrix.RaiseColumnResized(evnt);
    }

    /// <summary>
    /// Used to move from one cell to the next, as on a Tab key: commits this cell with the same
    /// posted value, then looks for the next editable, visible cell to the right in this row.
    /// </summary>
    private void BeginEditNextExecuted(object sender, WebEventArgs e)
    {
      EndEditExecuted(sender, e);
      MatrixCell nextEditCell = null;
      for (int i = (ColumnIndex + 1); i < OwningRow.Cells.Count; i++)
      {
        MatrixCell cell = OwningRow.Cells[i];
        if (cell.Editable && cell.OwningColumn.Visible)
        {
          cell.IsInEditMode = true;
          nextEditCell = cell;
          break;
        }
      }
      // If nothing qualifies to the right and this is not the last row, it scans the next row from
      // its first cell up to and including the current column position.
      if ((nextEditCell == null) && (RowIndex < (OwningMatrix.Rows.Count - 1)))
      {
        MatrixRow nextRow = OwningMatrix.Rows[RowIndex + 1];
        for (int i = 0; i <= ColumnIndex; i++)
        {
          MatrixCell nextRowCell = nextRow.Cells[i];
          if (nextRowCell.Editable && nextRowCell.OwningColumn.Visible)
          {
            nextRowCell.IsInEditMode = true;
            nextEditCell = nextRowCell;
            break;
          }
        }
      }
      // EditCell moves the matrix's editing cell to the new cell and selects its row exclusively;
      // if no target is found, editing simply ends.
      if (nextEditCell != null) EditCell(nextEditCell);
    }

    /// <summary>
    /// Validates and commits the data in the EditCell to the DataBoundItem.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">Array of proposed value objects.</param>
    private void EndEditExecuted(object sender, WebEventArgs e)
    {
        // Edit state is cleared before validation, so the cell leaves edit mode even when the
        // value is rejected or an exception is handled.
        IsInEditMode = false;
        OwningMatrix.EditingCell = null;
        try
        {
            // An empty posted value means "clear": the value is set to null only when its current
            // text is non-empty, which avoids writing to the bound item needlessly.
            if (!string.IsNullOrEmpty(e.Value))
            {
                bool isValid;
                object converted = DataValid(e.Value, out isValid);

                if (isValid)
                    this.Value = converted;
                else
                {
                    // An invalid value is not stored; the bound item keeps its old value and
                    // listeners get a DataInvalid error with the rejected text.
                    var exceptionArg = new Matrix.DataErrorEventArgs(Matrix.DataErrorEnum.DataInvalid,
                      string.Format(DP.Resources.Exception_InvalidData0, e.Value));
                    OwningMatrix.RaiseDataError(exceptionArg);
                }
            }
            else if (this.Value != null && !string.IsNullOrEmpty(this.Value.ToString()))
                this.Value = null;
        }
        catch (System.Exception ex)
        {
            // A handled exception, such as one from the bound property's setter, becomes a
            // DataError event only when its resolution asks for a message box; any other exception
            // is rethrown unchanged.
            var resolveResult = ex.CanHandleException();
            if (resolveResult.Response.Test(Response.ShowMessageBox))
            {
                var exceptionArg = new Matrix.DataErrorEventArgs(Matrix.DataErrorEnum.Exception,
                  resolveResult.GetMessageFor(Response.ShowMessageBox));
                OwningMatrix.RaiseDataError(exceptionArg);
            }
            else
            {
                throw;
            }
        }
    }

    private void BeginEditExecuted(object sender, WebEventArgs e)
    {
      EditCell(this);
    }

    //Occurs when a cell is pressed.
    private void SelectRowExecuted(object sender, WebEventArgs e)
    {
      // Defaults to Exclusive, so an unrecognised mode string changes no selection but still
      // raises RowSelected.
      Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix.RowSelectType selectType = Matrix.RowSelectType.Exclusive;

      if (e.Value == "exclusive")
      {
        // Replaces the whole selection with this row.
        selectType = Matrix.RowSelectType.Exclusive;
        foreach (MatrixRow row in OwningMatrix.SelectedRows)
        {
          row.Selected = false;
        }
        OwningMatrix.SelectedRows.Clear();
        OwningRow.Selected = true;
        OwningMatrix.SelectedRows.Add(OwningRow);
      }
      else if (e.Value == "appending")
      {
        // Toggles this row in or out of the selection and leaves the other rows as they are.
        selectType = Matrix.RowSelectType.Appending;
        if (OwningMatrix.SelectedRows.Contains(OwningRow))
        {
          OwningRow.Selected = false;
          OwningMatrix.SelectedRows.Remove(OwningRow);
        }
        else
        {
          OwningRow.Selected = true;
          OwningMatrix.SelectedRows.Add(OwningRow);
        }
      }
      else if (e.Value == "multiple")
      {
        // Range select: the first entry of SelectedRows acts as the anchor.
        selectType = Matrix.RowSelectType.Multiple;
        if (OwningMatrix.SelectedRows.Count == 0)
        {
          OwningMatrix.SelectedRows.Add(OwningRow);
        }
        else
        {
          // Example: anchor row 2, clicked row 5 gives the selection 2, 3, 4, 5; clicked row 0
          // gives 2, 1, 0. Clicking the anchor itself returns early and raises no event.
          int startIndex = OwningMatrix.SelectedRows[0].Index;
          int endIndex = OwningRow.Index;

          if (startIndex == endIndex)
            return;

          if (startIndex > endIndex)
          {
            startIndex = OwningRow.Index;
            endIndex = OwningMatrix.SelectedRows[0].Index;
          }

          // The anchor is saved before clearing so it stays first in the list and can serve as the
          // anchor for the next range click.
          MatrixRow initRow = OwningMatrix.SelectedRows[0];
          foreach (MatrixRow row in OwningMatrix.SelectedRows)
          {
            row.Selected = false;
          }
          OwningMatrix.SelectedRows.Clear();
          initRow.Selected = true;
          OwningMatrix.SelectedRows.Add(initRow);
          for (int rowIndex = (startIndex + 1); rowIndex < endIndex; rowIndex++)
          {
            MatrixRow row = OwningMatrix.Rows[rowIndex];
            if (!OwningMatrix.SelectedRows.Contains(row))
            {
              row.Selected = true;
              OwningMatrix.SelectedRows.Add(row);
            }
          }
          OwningRow.Selected = true;
          OwningMatrix.SelectedRows.Add(OwningRow);
        }
      }

      Matrix.RowSelectedEventArgs evtArg = new Matrix.RowSelectedEventArgs(OwningRow, selectType);
      OwningMatrix.RaiseRowSelected(evtArg);
    }

    /// <summary>
    /// Cells start enabled and with click-to-select behaviour; PrepareForRender may replace that
    /// behaviour later based on state.
    /// </summary>
    protected MatrixCell(MatrixRow row, MatrixColumn column)
    {
      owningColumnField = column;
      owningRowField = row;
      owningMatrixField = row.Matrix;
      enabledField = true;
      cssStyles = new HtmlAttributes(":", ";", false);
      cssStyles["padding"] = "0px 2px 0px 2px";
      htmlEvents = new HtmlAttributes();
      SelectRow = new WebEvent();
      BeginEdit = new WebEvent();
      EndEdit = new WebEvent();
      CancelEdit = new WebEvent();
      BeginEditNext = new WebEvent();
      ResizeColumn = new WebEvent();
      SortColumn = new WebEvent();
      DragDropColumn = new WebEvent();

      SelectRow.Execute += SelectRowExecuted;
      BeginEdit.Execute += BeginEditExecuted;
      EndEdit.Execute += EndEditExecuted;
      CancelEdit.Execute += CancelEditExecuted;
      BeginEditNext.Execute += BeginEditNextExecuted;
      ResizeColumn.Execute += ResizeColumnExecuted;
      SortColumn.Execute += SortColumnExecuted;
      DragDropColumn.Execute += DragDropColumnExecuted;

      // Uses the SelectRow Guid, so a click on the cell is routed back to SelectRowExecuted.
      htmlEvents["onclick"] = @"SelectRow(this, event, '" + SelectRow.Guid + @"')";      
    }

    /// <summary>
    /// Gets or sets the System.ComponentModel.PropertyDescriptor of the data bound property that
    /// this cell is associated with.
    /// </summary>
    public virtual PropertyDescriptor DataDescriptor
    {
      get
      {
        return descriptorField;
      }
      set
      {
        descriptorField = value;
      }
    }

    /// <summary>
    /// The state indicating when the cell can be edited. Returns true if the cell can be edited; otherwise false.
    /// </summary>
    public bool Editable
    {
      get
      {
        // A cell needs a bound, writable property to be editable; a cell without a descriptor is
        // never editable.
        return DataDescriptor != null && !DataDescriptor.IsReadOnly;
      }
    }

    public bool IsInEditMode
    {
      get
      {
        return isInEditModeField;
      }
      // Writes are ignored completely, true or false, when the cell is not editable.
      set
      {
        if (Editable)
        {
          isInEditModeField = value;
        }
      }
    }

    /// <summary>
    /// The row containing the cell.
    /// </summary>
    public int RowIndex
    {
      get
      {
        return owningRowField.Index;
      }
    }

    /// <summary>
    /// The column containing the cell.
    /// </summary>
    public int ColumnIndex
    {
      get
      {
        // This is the cell's position in the row's Cells list, which MatrixCellCollection keeps
        // sorted by column DisplayIndex, so it follows display order rather than the column's
        // position in the matrix.
        return OwningRow.Cells.IndexOf(this);
      }
    }

    /// <summary>
    /// Specifies the row containing the cell.
    /// </summary>
    public MatrixRow OwningRow
    {
      get
      {
        return owningRowField;
      }
    }

    /// <summary>
    /// Specifies the column containing the cell.
    /// </summary>
    public MatrixColumn OwningColumn
    {
      get
      {
        return owningColumnField;
      }
    }

    /// <summary>
    /// The current value of the cell.
    /// </summary>
    public virtual object Value
    {
      get
      {
        // When bound, each read goes to the data item, so changes made elsewhere show up; the
        // result is also cached.
        if ((OwningRow.DataBoundItem != null) && (DataDescriptor != null))
        {
          valueField = DataDescriptor.GetValue(OwningRow.DataBoundItem);
        }
        return valueField;
      }
      set
      {
        // After writing to the bound item, the value is read back so the cache holds whatever the
        // property actually stored.
        if (valueField != value)
        {
          if ((OwningRow.DataBoundItem != null) && (DataDescriptor != null))
          {
            DataDescriptor.SetValue(OwningRow.DataBoundItem, value);
            valueField = DataDescriptor.GetValue(OwningRow.DataBoundItem);
          }
          else
          {
            valueField = value;
          }
        }
      }
    }

    public virtual string Text
    {
      get
      {
        if (Value != null)
        {
          return Value.ToString();
        }
        return "";
      }
    }

    /// <summary>
    /// The identifier of the cell.
    /// </summary>
    public string ClientID
    {
      get
      {
        // The ID encodes the matrix Guid, row index and column position;
        // MatrixCellFactory.GetCellFromClientID reverses it.
        return MatrixCellFactory.GetClientID(this);
      }
    }

    /// <summary>
    /// Gets the owning matrix object.
    /// </summary>
    public Matrix OwningMatrix
    {
      get
      {
        return owningMatrixField;
      }
    }

    /// <summary>
    /// Determines whether the cell must be readonly or writable or not.
    /// </summary>
    public virtual bool Enabled
    {
      get
      {
        // A cell counts as enabled only if both its row and the cell itself are enabled.
        return OwningRow.Enabled && enabledField;
      }
      set
      {
        enabledField = value;
      }
    }

    /// <summary>
    /// HTML sinppet that represents the cell
    /// </summary>
    /// <returns></returns>
    public string ToHtmlString()
    {
      // A hidden column renders nothing, not even a splitter.
      if (!OwningColumn.Visible)
      {
        return "";
      }
      
      //content of table cell
      string cellContent = IsInEditMode ? GetEditingInnerHtml() : GetInnerHtml();

      //htmlCode that specifies this cell.
      StringBuilder sb = new StringBuilder();

      //determine rendering styles and rendering events.
      PrepareForRender();

      //append table cell and splitter html code.
      sb.AppendFormat(HtmlTemplate, ClientID, cssStyles, htmlEvents, cellContent).AppendLine();
      // Each cell is followed by a splitter cell, except the last one.
      sb.AppendLine(GetSplitterHtml());
      return sb.ToString();
    }

    /// <summary>
    /// Gets cell behind current cell.
    /// </summary>
    /// <returns>Returns cell behind current cell.</returns>
    protected MatrixCell GetRightCell()
    {
      MatrixCell rightCell = null;
      // Scans from the next position, stopping at the first visible column's cell; the result is
      // null when the loop does not run.
      for (int index = this.ColumnIndex + 1; index < (this.OwningRow.Cells.Count - 1); index++)
      {
        rightCell = this.OwningRow.Cells[index];
        if (rightCell.OwningColumn.Visible)
        {
          break;
        }
      }
      return rightCell;
    }

    #region html file template

    // Table Cell templete.
    private const string HtmlTemplate = @"<td id='{0}'
  style='{1}'
  {2}>
  {3}
</td>
";

    // Splitter templete.
    private const string SplitterCellHtmlTemplate =
      @"<td id='{0}' style='{1}' {2}></td>";

    // Html template
    private const string CellInnerHtmlTemplate = @"<div style='width:100%;
  overflow:hidden;
  text-overflow:ellipsis;
  white-space:nowrap'>{0}</div>
";

    #endregion

    /// <summary>
    /// Prepares the cell for rendering.
    /// </summary>
    protected virtual void PrepareForRender()
    {
        // Checks run in priority order: disabled, then editing, then editable, then selectable.
        // Each branch resets the attributes that an earlier render may have set.
        if (!Enabled)
        {
            htmlEvents.Remove("onclick");
            htmlEvents.Remove("onmouseover");
            return;
        }
        if(IsInEditMode)//while in edit mode
        {
            htmlEvents.Remove("onclick");
            htmlEvents.Remove("onmouseover");
            // The cell is highlighted while it is edited, and clicks are removed so they don't
            // restart editing.
            cssStyles["background-color"] = OwningMatrix.EditingCellColor;
            
            return;
        }
        if(Editable)
        {
            // Clicking an editable cell starts editing, and hovering shows the shadow editing
            // control.
            htmlEvents["onclick"] = @"EditCell(this, event, '" + BeginEdit.Guid + @"')";
            htmlEvents["onmouseover"] = @"DisplayShadowCell(this, event, '" + editingControl + @"')";
            cssStyles.Remove("background-color");
            return;
        }

        //cell is selectable
        htmlEvents.Remove("onmouseover");
        htmlEvents["onclick"] = @"SelectRow(this, event, '" + SelectRow.Guid + @"')";
        cssStyles.Remove("background-color");
    }

    /// <summary>
    /// Gets derived html code of splitter.
    /// </summary>
    /// <returns></returns>
    protected string GetSplitterHtml()
    {
      // No splitter is drawn after the final column position.
      if (ColumnIndex == OwningColumn.Matrix.Columns.Count - 1)
      {
        return "";
      }
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat(SplitterCellHtmlTemplate, ClientID + "_splitter", GetSplitterCssStyles(), GetSplitterHtmlEvents()).AppendLine();
      return sb.ToString();
    }

    /// <summary>
    /// Gets splitter color.
    /// </summary>
    /// <returns></returns>
    protected virtual HtmlAttributes GetSplitterCssStyles()
    {
      HtmlAttributes css = new HtmlAttributes(":", ";", false);
      MatrixCell rightCell = GetRightCell();

      // The selected-row colour is put in front of the border image so the splitter matches the
      // highlighted row.
      string borderBgColor = OwningRow.Selected ?
          OwningMatrix.SelectedRowColor : "";

      // Priority: the right neighbour being edited wins, then either side's column being selected,
      // then this cell being edited; otherwise no background is set.
      if (rightCell != null && rightCell.IsInEditMode)
      {
        css["background"] = string.Format("{0} url(Pics/MatrixColumnBorderEditLeft.gif)", borderBgColor);
      }
      else if ((rightCell != null && rightCell.OwningColumn.Selected) || OwningColumn.Selected)
      {
        css["background"] = string.Format("{0} url(Pics/MatrixColumnBorder.gif)", borderBgColor);
      }
      else if(IsInEditMode)
      {
        css["background"] = string.Format("{0} url(Pics/MatrixColumnBorderEditRight.gif)", borderBgColor);
      }
      return css;
    }

    protected virtual HtmlAttributes GetSplitterHtmlEvents()
    {
      HtmlAttributes css = new HtmlAttributes();
      if (Enabled)
      {
        css["onclick"] = @"SelectRow(this, event, '" + SelectRow.Guid + @"')";
      }
      else
      {
        css.Remove("onclick");
      }
      return css;
    }

    protected virtual string GetInnerHtml()
    {
      // The text is HTML-encoded before it is inserted into the markup.
      return string.Format(CellInnerHtmlTemplate, System.Net.WebUtility.HtmlEncode(Text));
    }

    /// <summary>
    /// Returns html string representing the cell when edit mode.
    /// Used by Matrixcell&lt;T&gt; this
    /// </summary>
    /// <returns></returns>
    protected virtual string GetEditingInnerHtml()
    {
      // By default an edited cell looks like a read-only one; derived cells override this to draw
      // an editor.
      return GetInnerHtml();
    }

    /// <summary>
    /// Validates the given data and converts it to the data bound by the bound item!
    /// </summary>
    /// <param name="data">The proposed value.</param>
    /// <param name="valid">Optional out parameter returning whether the data is valid or not.</param>
    /// <returns></returns>
    protected virtual object DataValid(string data, out bool valid)
    {
      // The parse uses the current culture. On failure, valid is false and the returned default is
      // discarded by the caller. Decimal properties are parsed as decimal.
      if (DataDescriptor.PropertyType == typeof(int))
      {
        // On a failed parse, TryParse leaves value at its default (for example 0), which is
        // returned together with valid = false.
        int value;
        valid = int.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(char))
      {
        char value;
        valid = char.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(long) || DataDescriptor.PropertyType == typeof(System.Int64))
      {
        long value;
        valid = long.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(double))
      {
        double value;
        valid = double.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(decimal))
      {
        decimal value;
        valid = decimal.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(bool))
      {
        bool value;
        valid = bool.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(DateTime))
      {
        DateTime value;
        valid = DateTime.TryParse(data, out value);
        return value;
      }
      else if (DataDescriptor.PropertyType == typeof(string))
      {
        valid = true;
        return data;
      }
      // Any other property type is passed through as the raw string, and it is always treated as
      // valid.
      valid = true;
      return data;
    }

    /// <summary>
    /// Makes the given cell the matrix's only editing cell and its row the only selected row, then
    /// reports an exclusive selection.
    /// </summary>
    private void EditCell(MatrixCell cell)
    {
      cell.IsInEditMode = true;
      if (cell.OwningMatrix.EditingCell != null)
      {
        OwningMatrix.EditingCell.IsInEditMode = false;
      }

      foreach (MatrixRow row in OwningMatrix.SelectedRows)
      {
        row.Selected = false;
      }
      OwningMatrix.EditingCell = cell;
      OwningMatrix.SelectedRows.Clear();
      OwningMatrix.SelectedRows.Add(cell.OwningRow);
      cell.OwningRow.Selected = true;

      Matrix.RowSelectedEventArgs evtArg = new Matrix.RowSelectedEventArgs(cell.OwningRow, Matrix.RowSelectType.Exclusive);
      OwningMatrix.RaiseRowSelected(evtArg);
    }
  }
}
