/*
 * Renders a cell as a centred 16-pixel image from the Pics folder. The image is named by the
 * feature image name of the row's bound FeaturePropertyItem, or by the base cell text for other
 * items.
 */
using System.Net;

using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixImageCell : MatrixCell
  {
    #region Fields

    private const string HtmlTemplate = "<img src='Pics/{0}' style='width:16px; height:16px'/>";

    #endregion Fields

    #region Constructor

    public MatrixImageCell(MatrixRow row, MatrixColumn column)
      : base(row, column)
    {
      cssStyles["text-align"] = "center";
    }

    #endregion Constructor

    #region Properties

    public override string Text
    {
      get
      {
        if (OwningRow.DataBoundItem is FeaturePropertyItem)
        {
          FeaturePropertyItem item = OwningRow.DataBoundItem as FeaturePropertyItem;
          return item.FeatureImageName;
        }
        else
        {
          return base.Text;
        }
      }
    }

    #endregion Properties

    #region Member Methods

    protected override string GetInnerHtml()
    {
      string imageName = Text;

      // Names without a dot get ".gif" appended, so "Point" becomes "Point.gif"; empty names stay
      // empty.
      if (!string.IsNullOrEmpty(imageName) && !imageName.Contains("."))
      {
        imageName += ".gif";
      }

      // The name is HTML-encoded into the src attribute.
      return string.Format(HtmlTemplate, WebUtility.HtmlEncode(imageName));
    }

    #endregion Member Methods
  }
}
