/*
 * Keeps a style string, a GridColorStylization and a grid object together so they can travel as
 * one value, such as a data table cell. GetGisBand looks a band up by name on that grid.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    public class BandStyleHelper
    {
        private GridColorStylization colorStyle;
        private Autodesk.Gis.MgdGisGrid gisGrid;
        private string style = "";
        
        public BandStyleHelper(string style, GridColorStylization colorStyle, Autodesk.Gis.MgdGisGrid gisGrid)
        {
            this.style = style;
            this.colorStyle = colorStyle;
            this.gisGrid = gisGrid;
        }

        public string Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        public Autodesk.Gis.MgdGisGrid GisGrid
        {
            get { return this.gisGrid; }
            set { this.gisGrid = value; }
        }

        /// <summary>
        /// With no grid attached this returns null instead of calling into the grid.
        /// </summary>
        public Autodesk.Gis.MgdGisBand GetGisBand(string bandName)
        {
            if (this.GisGrid != null)
            {
                return this.GisGrid.GetBand(bandName);
            }
            return null;
        }

        public GridColorStylization ColorStyle
        {
            get { return this.colorStyle; }
            set { this.colorStyle = value; }
        }
    }
}
