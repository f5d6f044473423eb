/*
 * Holds a band style string, a grid color stylization and a grid object as settable properties,
 * and looks up named bands on that grid. The constructor sets all three values.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util
{
  public class BandStyleHelper
  {
    GridColorStylization colorStyle = null;
    Autodesk.Gis.MgdGisGrid gisGrid = null;

    string style = "";

    public BandStyleHelper(string style, GridColorStylization colorStyle,Autodesk.Gis.MgdGisGrid gisGrid)
    {
      this.style = style;
      this.colorStyle = colorStyle;
      this.gisGrid = gisGrid;
    }

    public string Style
    {
      set
      {
        style = value;
      }
      get
      {
        return style;
      }
    }

    public Autodesk.Gis.MgdGisGrid GisGrid
    {
      get
      {
        return gisGrid;
      }

      set
      {
        gisGrid = value;
      }
    }

    /// <summary>
    /// Returns null when no grid is assigned, so callers must check the result before using the
    /// band.
    /// </summary>
    public Autodesk.Gis.MgdGisBand GetGisBand(string bandName)
    {
      if (GisGrid == null)
      {
        return null;
      }
      return GisGrid.GetBand(bandName);
    }

    public GridColorStylization ColorStyle
    {
      set
      {
        colorStyle = value;
      }
      get { return colorStyle; }
    }
  }
}
