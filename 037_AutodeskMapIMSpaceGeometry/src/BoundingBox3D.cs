namespace Autodesk.Map.IM.SpaceGeometry;

using Autodesk.Map.IM.PlaneGeometry;
using System;

/// <summary>
/// Abstract axis-aligned box; subclasses supply the bounds and extents, and this class derives
/// every test from MinX..MaxZ, so it also serves as a 2D box over X and Y.
/// </summary>
[Serializable]
public abstract class BoundingBox3D<T> : IBoundingBox, Autodesk.Map.IM.PlaneGeometry.IBoundingBox
{
    public abstract double MinX { get; }
    public abstract double MinY { get; }
    public abstract double MinZ { get; }
    public abstract double MaxX { get; }
    public abstract double MaxY { get; }
    public abstract double MaxZ { get; }

    public abstract Point3D MinPoint { get; }
    public abstract Point3D Center { get; }
    public abstract Point3D MaxPoint { get; }

    /// <summary>
    /// Returns the width of the bounding box.
    /// </summary>
    public abstract double Width { get; }

    /// <summary>
    /// Returns the depth of the bounding box.
    /// </summary>
    public abstract double Depth { get; }

    /// <summary>
    /// Returns the height of the bounding box.
    /// </summary>
    public abstract double Height { get; }

    /// <summary>
    /// Returns the diagonal distance of the bounding box
    /// </summary>
    public double DiagonalDistance
    {
        get
        {
            // Each extent is read once, because subclasses may compute it on every access.
            var width = Width;
            var depth = Depth;
            var height = Height;
            // Negative extents are squared like positive ones, so an inverted box still reports a
            // positive diagonal; a box of 3 by 4 by 12 gives 13.
            return Math.Sqrt(width * width + depth * depth + height * height);
        }
    }

    /// <summary>
    /// Returns the volume of the bounding box. An invalid bounding box has value of 0.0.
    /// </summary>
    public double Volume
    {
        get
        {
            var width = Width;
            // Each extent is checked before the next is read, so a zero or negative extent returns
            // 0.0 without touching the rest; this keeps inverted boxes from producing a positive
            // product out of two negatives.
            if (width <= 0)
            {
                return 0.0;
            }

            var depth = Depth;
            if (depth <= 0)
            {
                return 0.0;
            }

            var height = Height;
            if (height <= 0)
            {
                return 0.0;
            }

            return width * depth * height;
        }
    }

    /// <summary>
    /// Returns the margin of the box (defined as the sum of the
    /// surface of all faces, times two) An invalid bounding box
    /// has value of 0.0.
    /// </summary>
    public double Margin
    {
        get
        {
            // Only faces with both extents positive are counted, so a flat box (height 0) still
            // has margin 2*width*depth, while Volume gives 0 for it.
            double margin = 0.0;
            var width = Width;
            var depth = Depth;
            var height = Height;

            if (width > 0.0)
            {
                if (depth > 0.0)
                {
                    margin += width * depth;
                }

                if (height > 0.0)
                {
                    margin += width * height;
                }
            }

            if (depth > 0.0 && height > 0.0)
            {
                margin += depth * height;
            }

            // Each face pair is counted once above, so doubling gives the total surface; 1 by 2 by
            // 3 gives 2*(2+3+6) = 22.
            margin *= 2.0;
            return margin;
        }
    }

    /// <summary>
    ///     Returns the underlying bounded object.
    /// </summary>
    object Autodesk.Map.IM.PlaneGeometry.IBoundingBox.BoundedObject => BoundedObject;

    /// <summary>
    ///     Returns the underlying bounded object.
    /// </summary>
    public abstract T BoundedObject { get; }

    /// <summary>
    ///     Returns whether the bounding is a valid box.
    /// </summary>
    public bool IsValid => MinPoint.IsRegular && MaxPoint.IsRegular;

    /// <summary>
    ///     Returns whether the bounding box includes a specified point.
    /// </summary>
    /// <param name="point">The point to query.</param>
    public bool Includes(Point3D point)
    {
        var x = point.X;
        var y = point.Y;
        var z = point.Z;

        // Bounds are inclusive, so a point on a face is included.
        return MinX <= x && MinY <= y && MinZ <= z && MaxX >= x && MaxY >= y && MaxZ >= z;
    }

    /// <summary>
    ///     Returns whether the specified bounding box is completely included
    ///     into the bounding box.
    /// </summary>
    /// <param name="boundingBox">A second bounding box.</param>
    public bool Includes(IBoundingBox boundingBox)
    {
        // Touching faces count as inclusion; a box always includes itself.
        return MinX <= boundingBox.MinX && MinY <= boundingBox.MinY && MinZ <= boundingBox.MinZ &&
               MaxX >= boundingBox.MaxX && MaxY >= boundingBox.MaxY && MaxZ >= boundingBox.MaxZ;
    }

    /// <summary>
    /// Try to calculate overlap of two bounding boxes. 
    /// </summary>
    /// <param name="boundingBox">The bounding box to overlap.</param>
    /// <returns>Return the overlap volume or 0.</returns>
    public double CalculateOverlap(IBoundingBox boundingBox)
    {
        double XOverLap;
        double YOverLap;
        double ZOverLap;
        

        // The box whose MaxX is smaller ends the overlap on the right, and the larger MinX starts
        // it on the left. For 0..4 and 2..6 that gives 4 - 2 = 2.
        if (MaxX <= boundingBox.MaxX)
        {
            // Strict "<=" treats touching boxes as disjoint, so shared faces return 0, unlike
            // OverlapsOrTouches.
            if (MaxX <= boundingBox.MinX)
            {
                return 0;
            }

            XOverLap = MaxX - Math.Max(MinX, boundingBox.MinX);
        }
        else
        {
            if (boundingBox.MaxX <= MinX)
            {
                return 0;
            }

            XOverLap = boundingBox.MaxX - Math.Max(MinX, boundingBox.MinX);
        }

        if (MaxY <= boundingBox.MaxY)
        {
            if (MaxY <= boundingBox.MinY)
            {
                return 0;
            }

            YOverLap = MaxY - Math.Max(MinY, boundingBox.MinY);
        }
        else
        {
            if (boundingBox.MaxY <= MinY)
            {
                return 0;
            }

            YOverLap = boundingBox.MaxY - Math.Max(MinY, boundingBox.MinY);            
        }

        if (MaxZ <= boundingBox.MaxZ)
        {
            if (MaxZ <= boundingBox.MinZ)
            {
                return 0;
            }

            ZOverLap = MaxZ - Math.Max(MinZ, boundingBox.MinZ);
        }
        else
        {
            if (boundingBox.MaxZ <= MinZ)
            {
                return 0;
            }

            ZOverLap = boundingBox.MaxZ - Math.Max(MinZ, boundingBox.MinZ);
        }
        // Every axis was checked, so each factor is positive here; for boxes 0..4 cubed and 2..6
        // cubed this is 2*2*2 = 8.
        return XOverLap * YOverLap * ZOverLap;
    }

    /// <summary>
    ///     Checks if overlap of bounding boxes is not empty, including touching.
    /// </summary>
    /// <param name="boundingBox">The bounding box to compare with.</param>
    /// <returns>
    ///     true if overlap is not empty.
    ///     false otherwise.
    /// </returns>
    public bool OverlapsOrTouches(IBoundingBox boundingBox)
    {
        // Uses "<" where CalculateOverlap uses "<=", so boxes sharing only a face, edge or corner
        // still return true.
        if (MaxX <= boundingBox.MaxX)
        {
            if (MaxX < boundingBox.MinX)
            {
                return false;
            }
        }
        else
        {
            if (boundingBox.MaxX < MinX)
            {
                return false;
            }
        }

        if (MaxY <= boundingBox.MaxY)
        {
            if (MaxY < boundingBox.MinY)
            {
                return false;
            }
        }
        else
        {
            if (boundingBox.MaxY < MinY)
            {
                return false;
            }
        }

        if (MaxZ <= boundingBox.MaxZ)
        {
            if (MaxZ < boundingBox.MinZ)
            {
                return false;
            }
        }
        else
        {
            if (boundingBox.MaxZ < MinZ)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the square of the distance between this bbox and another bbox. This will return 0 if the bboxs overlap.
    /// </summary>
    /// <param name="box"></param>
    /// <returns></returns>
    public double SquaredDistanceTo(IBoundingBox box)
    {
        double deltaX;
        // Per axis the gap is the space between the nearer faces, or 0 when the intervals meet, so
        // overlap on every axis returns 0.
        if (box.MaxX < MinX)
        {
            deltaX = MinX - box.MaxX;
            deltaX *= deltaX;
        }
        else if (box.MinX > MaxX)
        {
            deltaX = box.MinX - MaxX;
            deltaX *= deltaX;
        }
        else
        {
            deltaX = 0.0;
        }

        double deltaY;

        if (box.MaxY < MinY)
        {
            deltaY = MinY - box.MaxY;
            deltaY *= deltaY;
        }
        else if (box.MinY > MaxY)
        {
            deltaY = box.MinY - MaxY;
            deltaY *= deltaY;
        }
        else
        {
            deltaY = 0.0;
        }

        double deltaZ;

        if (box.MaxZ < MinZ)
        {
            deltaZ = MinZ - box.MaxZ;
            deltaZ *= deltaZ;
        }
        else if (box.MinZ > MaxZ)
        {
            deltaZ = box.MinZ - MaxZ;
            deltaZ *= deltaZ;
        }
        else
        {
            deltaZ = 0.0;
        }

        // Stays squared so callers can compare distances without a square root; gaps of 3 and 4
        // with Z overlapping give 25.
        return deltaX + deltaY + deltaZ;
    }

    /// <summary>
    /// Returns the maximum square distance between the two bounding boxes.
    /// </summary>
    /// <param name="box"></param>
    /// <returns></returns>
    public double MaximizedSquaredDistanceTo(IBoundingBox box)
    {
        // Per axis this takes the larger of the two far-side spans, the widest separation any two
        // points can have; for 0..1 and 3..5 on X that is 5.
        var deltaX = Math.Max(Math.Abs(MinX - box.MaxX), Math.Abs(MaxX - box.MinX));
        deltaX *= deltaX;

        var deltaY = Math.Max(Math.Abs(MinY - box.MaxY), Math.Abs(MaxY - box.MinY));
        deltaY *= deltaY;

        var deltaZ = Math.Max(Math.Abs(MinZ - box.MaxZ), Math.Abs(MaxZ - box.MinZ));
        deltaZ *= deltaZ;

        return deltaX + deltaY + deltaZ;
    }

    #region IBoundingBox Members

    /// <summary>
    /// The 2D view drops Z and keeps X and Y from the 3D corners.
    /// </summary>
    Point2D Autodesk.Map.IM.PlaneGeometry.IBoundingBox.BottomLeft
    {
        get
        {
            var minPnt = MinPoint;
            return new Point2D(minPnt.X, minPnt.Y);
        }
    }

    Point2D Autodesk.Map.IM.PlaneGeometry.IBoundingBox.Center
    {
        get
        {
            var cntrPnt = Center;
            return new Point2D(cntrPnt.X, cntrPnt.Y);
        }
    }

    Point2D Autodesk.Map.IM.PlaneGeometry.IBoundingBox.TopRight
    {
        get
        {
            var maxPnt = MaxPoint;
            return new Point2D(maxPnt.X, maxPnt.Y);
        }
    }

    /// <summary>
    /// In the plane the 2D height is the Y extent, which this box calls Depth; the 3D Height is the
    /// Z extent.
    /// </summary>
    double Autodesk.Map.IM.PlaneGeometry.IBoundingBox.Height => Depth;

    /// <summary>
    /// Only X and Y of the corners are checked, so a box with an irregular Z can be valid in 2D but
    /// not in 3D.
    /// </summary>
    bool Autodesk.Map.IM.PlaneGeometry.IBoundingBox.IsValid => ((Autodesk.Map.IM.PlaneGeometry.IBoundingBox)this).BottomLeft.IsRegular && ((Autodesk.Map.IM.PlaneGeometry.IBoundingBox)this).TopRight.IsRegular;

    public bool Includes(Point2D point)
    {
        var x = point.X;
        var y = point.Y;

        return MinX <= x && MinY <= y && MaxX >= x && MaxY >= y;
    }

    public bool Includes(Autodesk.Map.IM.PlaneGeometry.IBoundingBox boundingBox)
    {
        return MinX <= boundingBox.MinX && MinY <= boundingBox.MinY && MaxX >= boundingBox.MaxX && MaxY >= boundingBox.MaxY;
    }

    /// <summary>
    /// Same inclusive rule as the 3D overload, with the Z test left out.
    /// </summary>
    public bool OverlapsOrTouches(Autodesk.Map.IM.PlaneGeometry.IBoundingBox boundingBox)
    {
        if (MaxX <= boundingBox.MaxX)
        {
            if (MaxX < boundingBox.MinX)
            {
                return false;
            }
        }
        else
        {
            if (boundingBox.MaxX < MinX)
            {
                return false;
            }
        }

        if (MaxY <= boundingBox.MaxY)
        {
            if (MaxY < boundingBox.MinY)
            {
                return false;
            }
        }
        else
        {
            if (boundingBox.MaxY < MinY)
            {
                return false;
            }
        }

        return true;
    }
    #endregion
}
