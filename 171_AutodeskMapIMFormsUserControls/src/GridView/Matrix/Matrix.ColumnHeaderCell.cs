/*
 * Draws a column header: its caption over a sort-state image, with a splitter that can be dragged
 * to resize. It reuses the base cell's render flow but replaces the body-cell click and hover
 * behaviour with mousedown handlers for sorting, dragging and resizing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
    /// <summary>
    /// Owning matrix cell class.
    /// </summary>
    public class MatrixColumnHeaderCell : MatrixCell
    {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="row">Owning row.</param>
      /// <param name="column">Owning column.</param>
      public MatrixColumnHeaderCell(MatrixRow row, MatrixColumn column)
        : base(row, column)
      {

      }

      protected override void PrepareForRender()
      {
          // The base method runs first so its click and hover attributes can be removed here; a
          // header never selects rows or starts editing.
          base.PrepareForRender();
          cssStyles["width"] = OwningColumn.Width.ToString() + "px";
          cssStyles["background"] = string.Format("url(Pics/{0}.gif) no-repeat center", GetBackgroundImageName(false));
          cssStyles["-moz-user-select"] = "none";
          cssStyles["-khtml-user-select"] = "none";
          htmlEvents.Remove("onclick");
          htmlEvents.Remove("onmouseover");
          htmlEvents.Remove("onkeydown");
          // A mousedown passes both the sort and the drag Guids, so the client decides which event
          // to post; otherwise the attribute is blanked.
          if (Enabled && OwningColumn.Sortable)
          {
              htmlEvents["onmousedown"] = @"StartSortOrDrag(this, event, '" + SortColumn.Guid + @"', '" +
                                                DragDropColumn.Guid + @"')";
          }
          else
            htmlEvents["onmousedown"] = "";
      }

      #region HTML File Template
      // Html Template.
      private const string HtmlTemplate = @"<div
  style='width:100%;
  overflow:hidden;
  text-overflow:ellipsis;
  white-space:nowrap'>
    <span
      style='background:url(Pics/{0}.gif)
      repeat-x left'>{1}
   </span>
</div>
";
      #endregion

      protected override string GetInnerHtml()
      {
        return string.Format(HtmlTemplate, GetBackgroundImageName(false), OwningColumn.Caption);
      }

      protected override HtmlAttributes GetSplitterCssStyles()
      {
        HtmlAttributes css = base.GetSplitterCssStyles();
        css["background"] = "url(Pics/MatrixHeaderSplitter.gif) no-repeat";
        css["width"] = "3px";
        if (Enabled && OwningColumn.Resizable)
        {
          css["cursor"] = "col-resize";
        }
        return css;
      }

      /// <summary>
      /// The base events are cleared, so a header splitter never selects a row; it only starts a
      /// resize when enabled and resizable.
      /// </summary>
      protected override HtmlAttributes GetSplitterHtmlEvents()
      {
        HtmlAttributes css = base.GetSplitterHtmlEvents();
        css.Clear();
        if (Enabled && OwningColumn.Resizable)
        {
          css["onmousedown"] = @"StartResizeColumn(this, event, '" + ResizeColumn.Guid + @"')";
        }
        return css;
      }

      /// <summary>
      /// A selected column uses the pressed image for its direction, for example
      /// "MatrixHeader_Desc_MouseDown"; an unselected one uses the Unsorted image, because this
      /// class only calls it with rollOver false.
      /// </summary>
      private string GetBackgroundImageName(bool rollOver)
      {
        string imageName;
        if (!OwningColumn.Selected)
        {
          if (rollOver)
          {
            imageName = string.Format("MatrixHeader_{0}", OwningColumn.SortDirection);
          }
          else
          {
            imageName = string.Format("MatrixHeader_Unsorted");
          }
        }
        else
        {
          imageName = string.Format("MatrixHeader_{0}_MouseDown", OwningColumn.SortDirection);
        }
        return imageName;
      }
    }
}
