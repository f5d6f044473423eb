using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// An immutable path-dependent bounding box. The parameter type indicates the type of object that is bounded.
    /// </summary>
    /// <typeparam name="T">The type supported by the bounding box</typeparam>
    /// <threadsafety static="true" instance="false"/>
#if !NETFRAMEWORK || NET461_OR_GREATER
    [Serializable]
#endif
    [DebuggerDisplay("BottomLeft: {BottomLeft.X}/{BottomLeft.Y}, TopRight: {TopRight.X}/{TopRight.Y}")]
    public abstract class BoundingBox<T> : IBoundingBox
    {
        /// <summary>
        /// Gets smallest X coordinate of the bounding box.
        /// </summary>
        public abstract double MinX { get; }
        
        /// <summary>
        /// Gets smallest Y coordinate of the bounding box.
        /// </summary>
        public abstract double MinY {get;}
        
        /// <summary>
        /// Gets largest X coordinate of the bounding box.
        /// </summary>
        public abstract double MaxX { get; }
        
        /// <summary>
        /// Gets largest Y coordinate of the bounding box.
        /// </summary>
        public abstract double MaxY { get; }
        
        /// <summary>
        /// Gets bottom left point (smallest X and Y coordinate) of the bounding box.
        /// </summary>
        public abstract Point2D BottomLeft { get; }

        /// <summary>
        /// Gets center point of the bounding box.
        /// </summary>
        public abstract Point2D Center { get; }

        /// <summary>
        /// Gets top right point of the bounding box.
        /// </summary>
        public abstract Point2D TopRight { get; }

        /// <summary>
        /// Gets width of the bounding box.
        /// </summary>
        public abstract double Width { get; }

        /// <summary>
        /// Gets height of the bounding box.
        /// </summary>
        public abstract double Height { get; }

        /// <summary>
        /// Gets the bounded object. May be null.
        /// </summary>
        public abstract T BoundedObject { get; }

        /// <summary>
        /// Gets area of the bounding box. May be infinity or zero.
        /// </summary>
        public double Area {
            get {
                double w = Width;
                if ( w <= 0 )
                    return 0;
                double h = Height;
                if ( h <= 0 )
                    return 0;
                return ( w * h );
            }
        }

        /// <summary>
        /// Gets surrounding margin of the bounding box. May be infinity or zero.
        /// </summary>
        public double Margin {
            get {
                double w = Width;
                if ( w <= 0 )
                    return 0;
                double h = Height;
                if ( h <= 0 )
                    return 0;
                double m = ( w + h );
                m += m;
                return m;
            }
        }

        /// <summary>
        /// Returns whether the bounding box's coordinates are regular numbers
        /// </summary>
        public bool IsValid {
            get {
                return BottomLeft.IsRegular && TopRight.IsRegular;
            }
        }

        object IBoundingBox.BoundedObject
        {
            get
            {
                return this.BoundedObject;
            }
        }

        /// <summary>
        /// Returns whether this bounding box includes a point
        /// </summary>
        /// <param name="point">The point to check</param>
        /// <returns>True, if the point is contained inside this bounding box, false otherwise</returns>
        public bool Includes( Point2D point )
        {
            double px = point.X;
            double py = point.Y;
            return MinX <= px && MinY <= py && MaxX >= px && MaxY >= py;
        }

        /// <summary>
        /// Returns whether this bounding box includes another bounding box
        /// </summary>
        /// <param name="boundingBox">The other bounding box to check</param>
        /// <returns>True, if the other bounding box is contained inside this one, false otherwise</returns>
        public bool Includes( IBoundingBox boundingBox )
        {
            return MinX <= boundingBox.MinX && MinY <= boundingBox.MinY &&
                MaxX >= boundingBox.MaxX && MaxY >= boundingBox.MaxY;
        }

        /// <summary>
        /// Calculates the overlap, the intersected area, of two bounding boxes
        /// </summary>
        /// <param name="boundingBox">The bounding box overlapping this one</param>
        /// <returns>The calculated overlap, 0 if no overlap is found</returns>
        public double CalculateOverlap( IBoundingBox boundingBox )
        {
            double xMax = MaxX;
            double thatXMax = boundingBox.MaxX;
            double ox;
            if ( xMax <= thatXMax ) {
                double thatXMin = boundingBox.MinX;
                if ( xMax <= thatXMin )
                    return 0.0;
                ox = xMax - Math.Max( MinX, thatXMin );
            }
            else {
                double xMin = MinX;
                if ( thatXMax <= xMin )
                    return 0.0;
                ox = thatXMax - Math.Max( xMin, boundingBox.MinX );
            }
            double yMax = MaxY;
            double thatYMax = boundingBox.MaxY;
            double oy;
            if ( yMax <= thatYMax ) {
                double thatYMin = boundingBox.MinY;
                if ( yMax <= thatYMin )
                    return 0.0;
                oy = yMax - Math.Max( MinY, thatYMin );
            }
            else {
                double yMin = MinY;
                if ( thatYMax <= yMin )
                    return 0.0;
                oy = thatYMax - Math.Max( yMin, boundingBox.MinY );
            }
            return ( ox * oy );
        }

        /// <summary>
        /// Tests whether two bounding boxes intersect or touch each other
        /// </summary>
        /// <param name="boundingBox">The bounding box which should intersect or touch this one.</param>
        /// <returns>True if they intersect or touch or overlap each other, false otherwise.</returns>
        public bool OverlapsOrTouches( IBoundingBox boundingBox )
        {
            double xMax = MaxX;
            double thatXMax = boundingBox.MaxX;
            if ( xMax <= thatXMax ) {
                if ( xMax < boundingBox.MinX )
                    return false;
            }
            else {
                if ( thatXMax < MinX )
                    return false;
            }
            double yMax = MaxY;
            double thatYMax = boundingBox.MaxY;
            if ( yMax <= thatYMax ) {
                if ( yMax < boundingBox.MinY )
                    return false;
            }
            else {
                if ( thatYMax < MinY )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a <see cref="Line2D"/> path from the bounding box.
        /// </summary>
        /// <returns>The new path.</returns>
        public Line2D ToLine2D()
        {
            Point2D bl = BottomLeft;
            Point2D tr = TopRight;
            return new Line2D( new LineSegment2D[]{ new StraightSegment2D( bl, new Point2D( tr.X, bl.Y ) ),
                new StraightSegment2D( new Point2D( tr.X, bl.Y ), tr ),
                new StraightSegment2D( tr, new Point2D( bl.X, tr.Y ) ),
                new StraightSegment2D( new Point2D( bl.X, tr.Y ), bl ) } );
        }

        /// <summary>
        /// Gets the squared minimum distance to the specified bounding box.
        /// </summary>
        /// <param name="box">Specified bounding box</param>
        /// <returns>Squared minimum distance, if not overlaping, otherwise zero</returns>
        public double SquaredDistanceTo( IBoundingBox box )
        {
            double d;
            if ( box.MaxX < MinX ) {
                d = MinX - box.MaxX;
                d *= d;
            }
            else if ( box.MinX > MaxX ) {
                d = box.MinX - MaxX;
                d *= d;
            }
            else {
                d = 0.0;
            }
            double ret;
            if ( box.MaxY < MinY ) {
                ret = MinY - box.MaxY;
                ret *= ret;
            }
            else if ( box.MinY > MaxY ) {
                ret = box.MinY - MaxY;
                ret *= ret;
            }
            else {
                ret = 0.0;
            }
            return ret + d;
        }

        /// <summary>
        /// Gets the squared maximum distance to the specified bounding box.
        /// </summary>
        /// <param name="box">Specified bounding box</param>
        /// <returns>Squared maximum distance</returns>
        public double MaximizedSquaredDistanceTo( IBoundingBox box )
        {
            double v = Math.Max( Math.Abs( MinX - box.MaxX ), Math.Abs( MaxX - box.MinX ) );
            v *= v;
            double w = Math.Max( Math.Abs( MinY - box.MaxY ), Math.Abs( MaxY - box.MinY ) );
            w *= w;
            return ( v + w );
        }
    }
}
