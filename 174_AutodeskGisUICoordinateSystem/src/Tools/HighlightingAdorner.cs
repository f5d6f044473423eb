/*
 * Draws a translucent filled rectangle over part of an adorned element to mark a search hit; each
 * instance covers one rectangle, fixed when it is constructed.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class HighlightingAdorner : Adorner
    {
        Rect renderRect;

        public HighlightingAdorner(UIElement adornedElement, Rect rect)
            : base(adornedElement)
        {
            this.renderRect = rect;
            // Hit testing is off, so mouse input passes through to the element underneath.
            this.IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            SolidColorBrush renderBrush = new SolidColorBrush(Color.FromArgb(85, 255, 255, 40));
            drawingContext.DrawRectangle(renderBrush, null, this.renderRect);
        }
    }
}
