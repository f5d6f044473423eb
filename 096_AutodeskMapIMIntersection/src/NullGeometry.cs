/*
 * A placeholder geometry identified only by a positive size. Equality and hashing compare that
 * size, while every tolerance comparison and validation returns false. Rounding and arc
 * linearization do nothing, and the bounds are a zero-sized cube.
 */
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Intersection;

internal class NullGeometry : Unknown
{
    private readonly double size;

    public NullGeometry(double sizeOfGeometry)
    {
        // A NaN, zero or negative size throws SizeNotSupportedException, so every instance holds a
        // positive size.
        if (sizeOfGeometry is double.NaN || sizeOfGeometry <= 0)
        {
            throw new SizeNotSupportedException();
        }

        size = sizeOfGeometry;
    }

    public override object Clone()
    {
        return new NullGeometry(size);
    }

    public override bool Equals(object obj)
    {
        NullGeometry g = obj as NullGeometry;
        if (g == null)
        {
            return false;
        }

        return g.size.Equals(size);
    }

    public override int GetHashCode()
    {
        return size.GetHashCode();
    }

    public override bool Tolerance2DEquals(Graphic.Geometry g, double tolerance)
    {
        return false;
    }

    public override bool Tolerance3DEquals(Graphic.Geometry g, double tolerance)
    {
        return false;
    }

    public override void RoundGeometry(int digits)
    { }

    public override bool ValidateGeometry(double tolerance)
    {
        return false;
    }

    public override void LinearizeArcs2D(double tolerance)
    { }

    public override BoundingCube Bounds => new BoundingCube(0, 0, 0);
}
