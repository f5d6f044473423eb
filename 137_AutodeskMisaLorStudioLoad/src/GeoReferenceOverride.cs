/*
 * Holds, for one source file, a location and an X and Y scale that replace the raster file's own
 * georeference; the class is marked Serializable.
 */
using System;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// The location and scale that replace a raster file's own georeference.
    /// </summary>
    [Serializable]
    public class GeoReferenceOverride
    {
        public GeoReferenceOverride(string sourceFile, double locationX, double locationY, double scaleX, double scaleY)
        {
            SourceFile = sourceFile;
            LocationX = locationX;
            LocationY = locationY;
            ScaleX = scaleX;
            ScaleY = scaleY;
        }

        /// <summary>
        /// SourceFile can be set only by the constructor, while the location and scale values can
        /// be changed afterwards.
        /// </summary>
        public string SourceFile { get; private set; }
        public double LocationX { get; set; }
        public double LocationY { get; set; }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }
}
