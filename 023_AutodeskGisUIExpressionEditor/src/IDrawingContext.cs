/*
 * Contract for an item that sizes, lays out and paints itself. A caller can measure it with
 * GetPreferedSize, place it with PerformLayout, then draw it from a paint handler, and can ask
 * whether it holds a named hyperlink.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IDrawingContext
    {
        //We need to declare explicitly the interface
        //for draw item handling
        #region Drawing Methods
            IList DrawingList { get; }
            int LinesCount { get; }

            void DrawItem(PaintEventArgs e);
            Size GetPreferedSize(Size constrainingSize);
            Size PerformLayout(Rectangle bounds);

            Rectangle DrawingBounds { get; set; }
            Rectangle ItemBounds { get; set; }
            bool Visible { get; set; }
        #endregion

        bool ContainsHyperlink(string linkName);
    }
}
