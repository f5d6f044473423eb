namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Drawing functions of a <see cref="Canvas"/>; they draw through the canvas's Graphics.
    /// </summary>
    public class CanvasDraw
    {
        private readonly Canvas mCanvas;

        internal CanvasDraw(Canvas canvas)
        {
            mCanvas = canvas;
        }
    }
}
