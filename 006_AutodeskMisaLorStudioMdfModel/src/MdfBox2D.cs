namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>
    /// A map's extents: the lower-left (MinX, MinY) and upper-right (MaxX, MaxY) corners.
    /// </summary>
    public struct MdfBox2D
    {
        public MdfBox2D(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }
    }
}
