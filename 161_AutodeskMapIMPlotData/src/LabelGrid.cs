/*
 * Decides whether a new label point lies within a tolerance of any label already accepted, using a
 * dictionary of square cells whose side is the tolerance, measured from a start origin. Each
 * accepted point is listed under its own cell and the neighbouring cells in a 3x3 block. A later
 * point therefore only has to check the points listed under its own cell.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class LabelGrid
    {
        private double startX;
        private double startY;
        private double tolerance;

        private Dictionary<CoordinateIndex, List<Point>> grid = new Dictionary<CoordinateIndex, List<Point>>();

        internal LabelGrid(double startX, double startY, double tolerance)
        {
            this.startX = startX;
            this.startY = startY;
            this.tolerance = tolerance;
        }

        private void AddLabel(CoordinateIndex coordinate, Point labelPoint)
        {
            int minx = coordinate.WidthIndex;
            // The block starts one cell lower, except at index 0, where it covers cells 0 to 2
            // instead: index 5 covers 4 to 6, and index 0 covers 0 to 2.
            if (minx > 0) minx--;

            int miny = coordinate.HeighIndex;
            if (miny > 0) miny--;

            for (int x = minx; x <= minx + 2; x++)
            {
                for (int y = miny; y <= miny + 2; y++)
                {
                    CoordinateIndex index = new CoordinateIndex(x, y);

                    List<Point> markerAtCoord = null;
                    if (!grid.TryGetValue(index, out markerAtCoord))
                    {
                        grid.Add(index, markerAtCoord = new List<Point>());
                    }
                    markerAtCoord.Add(labelPoint);
                }
            }
        }

        internal bool AddLabel(Point labelPoint)
        {
            // Truncates the offset divided by the tolerance to get the cell: with startX 100,
            // tolerance 10 and X 137, xIndex is 3. Points before the origin are clamped to cell 0.
            int xIndex = (int)((labelPoint.X - startX) / tolerance);
            if (xIndex < 0)
            {
                xIndex = 0;
            }

            int yIndex = (int)((labelPoint.Y - startY) / tolerance);
            if (yIndex < 0)
            {
                yIndex = 0;
            }

            List<Point> markersAtCoord = null;
            CoordinateIndex index = new CoordinateIndex(xIndex, yIndex);

            // No point is listed under this cell, so none can be within the tolerance, and the
            // label is accepted without distance checks.
            if (!grid.TryGetValue(index, out markersAtCoord))
            {
                AddLabel(index, labelPoint);
                return true;
            }

            foreach (Point otherPoint in markersAtCoord)
            {
                // Any listed point at or within the tolerance rejects the new label, and the grid
                // is left unchanged.
                if (otherPoint.Distance2D(labelPoint) <= tolerance)
                {
                    return false;
                }
            }

            AddLabel(index, labelPoint);
            return true;
        }
    }
}
