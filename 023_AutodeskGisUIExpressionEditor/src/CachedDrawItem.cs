using System;
using System.Drawing;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The height of one laid-out line; every piece on the line shares it, so the tallest piece
    /// sets it.
    /// </summary>
    internal class HeightProvider
    {
        private int height;

        public HeightProvider()
        {
        }

        public HeightProvider(int height)
        {
            this.height = height;
        }

        public int Height
        {
            get { return height; }
            set { height = Math.Max(height, value); }
        }
    }

    /// <summary>
    /// One laid-out piece of a text region: the characters from StartPos (Length -1 for the rest
    /// of the text) and where they are drawn, as high as their line.
    /// </summary>
    internal class CachedDrawItem
    {
        private int startPos;
        private int length;
        private Rectangle bounds;

        public CachedDrawItem(int startPos, int length, Rectangle bounds)
        {
            this.startPos = startPos;
            this.length = length;
            this.bounds = bounds;
        }

        public HeightProvider HeightProvider { get; set; }

        /// <summary>
        /// Where the owning paragraph was last drawn; Bounds are relative to it.
        /// </summary>
        public Point Offset { get; set; }

        public int StartPos
        {
            get { return startPos; }
        }

        public int Length
        {
            get { return length; }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(bounds.Location, new Size(bounds.Width, HeightProvider != null ? HeightProvider.Height : bounds.Height)); }
        }
    }
}
