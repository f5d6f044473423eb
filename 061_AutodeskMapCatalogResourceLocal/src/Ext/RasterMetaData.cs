using System;
using System.Drawing;
using System.IO;

namespace Autodesk.Map.Metadata.Ext
{
    /// <summary>
    /// Grid and georeference of a raster file: its size from the image, its cell size and extent
    /// from the world file beside it (for example a.tfw or a.tifw for a.tif). Without a world file
    /// a cell is one unit and the image's lower left corner lies at 0,0. The coordinate system
    /// code is only known to the host's raster engine, so it stays empty here.
    /// </summary>
    public class RasterMetaData
    {
        public RasterMetaData(string rasterPath)
        {
            using (Image image = Image.FromFile(rasterPath))
            {
                ColumnCount = image.Width;
                RowCount = image.Height;
            }
            RasterObjectType = "Pixel";
            VerticalCount = 1;
            CSCodeName = string.Empty;

            // World file lines: x cell size, two rotation terms, y cell size (negative), and the
            // centre of the upper left cell.
            double cellX = 1, cellY = -1, left = 0.5, top = RowCount - 0.5;
            string worldFile = FindWorldFile(rasterPath);
            if (worldFile != null)
            {
                string[] lines = File.ReadAllLines(worldFile);
                cellX = double.Parse(lines[0], System.Globalization.CultureInfo.InvariantCulture);
                cellY = double.Parse(lines[3], System.Globalization.CultureInfo.InvariantCulture);
                left = double.Parse(lines[4], System.Globalization.CultureInfo.InvariantCulture);
                top = double.Parse(lines[5], System.Globalization.CultureInfo.InvariantCulture);
            }
            CellSizeXDirection = cellX;
            CellSizeYDirection = Math.Abs(cellY);
            WestBoundingCoordinate = left - cellX / 2;
            EastBoundingCoordinate = WestBoundingCoordinate + cellX * ColumnCount;
            NorthBoundingCoordinate = top - cellY / 2;
            SouthBoundingCoordinate = NorthBoundingCoordinate + cellY * RowCount;
        }

        public string CSCodeName { get; private set; }
        public string RasterObjectType { get; private set; }
        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }
        public int VerticalCount { get; private set; }
        public double CellSizeXDirection { get; private set; }
        public double CellSizeYDirection { get; private set; }
        public double WestBoundingCoordinate { get; private set; }
        public double EastBoundingCoordinate { get; private set; }
        public double NorthBoundingCoordinate { get; private set; }
        public double SouthBoundingCoordinate { get; private set; }

        /// <summary>
        /// The world file is named after the raster with the first and last letters of its
        /// extension and a "w" (a.tif: a.tfw), or with a "w" added (a.tifw), or a.wld.
        /// </summary>
        private static string FindWorldFile(string rasterPath)
        {
            string extension = Path.GetExtension(rasterPath);
            string[] candidates = new string[] { ".wld", extension + "w", ".wld" };
            if (extension.Length >= 3)
                candidates[0] = "." + extension[1] + extension[extension.Length - 1] + "w";
            foreach (string candidate in candidates)
            {
                string path = Path.ChangeExtension(rasterPath, candidate);
                if (File.Exists(path))
                    return path;
            }
            return null;
        }
    }
}
