/*
 * Collects the geometry strings of a simple symbol's path graphics and passes them all to the
 * stylization library's path extents routine, which fills the caller's rectangle and supplies the
 * result.
 */
using System.Collections.Generic;
using System.Drawing;
using OSGeo.MisaLor.Stylization;
using SD = Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.StylePreview
{
    public partial class StylePreview
    {
        /// <summary>
        /// The extents of a simple symbol's path graphics in symbol units; false when it has none.
        /// </summary>
        public bool GetSymbolExtents(SD.SimpleSymbolDefinition symbol, ref RectangleF extents)
        {
            List<string> geometries = new List<string>();
            if (symbol != null && symbol.Graphics != null && symbol.Graphics.GraphicBases != null)
            {
                foreach (SD.GraphicBase graphic in symbol.Graphics.GraphicBases)
                {
                    SD.Path path = graphic as SD.Path;
                    // A null symbol, graphics or graphic list leaves the list empty. Graphics that
                    // are not paths, and paths with null or empty geometry, are skipped.
                    if (path != null && !string.IsNullOrEmpty(path.Geometry))
                        geometries.Add(path.Geometry);
                }
            }
            return PreviewRenderer.GetPathExtents(geometries, ref extents);
        }
    }
}
