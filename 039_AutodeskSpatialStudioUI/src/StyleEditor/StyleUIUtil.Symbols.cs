using System;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The default mark and block symbols of the symbol editors and the symbol picker (moved
    /// out of StyleUIUtil.cs, which needs the CAD host's drawing and window API).
    /// </summary>
    public partial class StyleUIUtil
    {
        /// <summary>
        /// Builds a mark with the preferred fill and edge colours. The Edge and Fill objects must
        /// exist before their colours are set.
        /// </summary>
        public static MarkSymbol CreateDefaultMarkSymbol(Shape shape)
        {

            MarkSymbol mark = new MarkSymbol();

            mark.Shape = shape;
            mark.Edge = new Stroke();
            mark.Fill = new Fill();
            mark.Fill.ForegroundColor = Preference.Symbols.DefaultFillColor.Value;
            mark.Edge.Color = Preference.Symbols.DefaultEdgeColor.Value;

            return mark;
        }

        /// <summary>
        /// To create a default block symbol with specified attributes
        /// </summary>
        /// <param name="drawingName">drawing name</param>
        /// <param name="name">block name</param>
        public static BlockSymbol CreateDefaultBlockSymbol(String drawingName, 
                                                           String name)
        {
            // Edge and fill preferences are reused here for the block colour and the layer colour,
            // and the size is fixed at 1.5 on both axes.
            BlockSymbol block = new BlockSymbol();

            block.BlockColor = Preference.Symbols.DefaultEdgeColor.Value;
            block.BlockName = name;
            block.DrawingName = drawingName;
            block.LayerColor = Preference.Symbols.DefaultFillColor.Value;
            block.SizeX = "1.5";
            block.SizeY = "1.5";

            return block;
        }
    }
}
