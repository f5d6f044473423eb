using System;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry.Properties;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// An immutable 2D circle.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
#if !NETFRAMEWORK || NET461_OR_GREATER
    [Serializable]
#endif
    [System.Diagnostics.DebuggerDisplay("Center: {Center.X}/{Center.Y}, Radius: {Radius}")]
    public sealed class Circle2D :
        IBoundingBoxable,
#if !NETFRAMEWORK || NET461_OR_GREATER
        IComparable<Circle2D>,
        IEquatable<Circle2D>
#else
        System.IComparable<Circle2D>,
        System.IEquatable<Circle2D>
#endif
    {
        private readonly Point2D _center;
        private readonly double _radius;

        /// <summary>
        /// Instantiates a new circle.
        /// </summary>
        /// <param name="center">Center point</param>
        /// <param name="radius">Radius</param>
        /// <exception cref="ArgumentException">If center is infinite or undefined, or if the radius is undefined or infinite.</exception>
        public Circle2D(Point2D center, double radius)
        {
            if ( !center.IsRegular )
                throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "center" );
            if ( Double.IsNaN( radius ) || Double.IsInfinity( radius ) )
                throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "radius" );
            _center = center;
            _radius = Math.Abs( radius );
        }

        /// <summary>
        /// Instantiates a new circle, based on two points on its border and a bulge. The arc turns counter-clockwise from the start point to the endpoint.
        /// </summary>
        /// <param name="arcStart">Start point</param>
        /// <param name="arcEnd">End point</param>
        /// <param name="bulge">Bulge of the arc. If 0, the points are considered to be collinear (and <see cref="PointsCollinearException"/> is thrown), otherwise the bulge is the stretch of the arc in its middle towards your right when walking on the path from the start to the end. In other words, the absolute value of <paramref name="bulge"/> is the distance between the middle of the path (between 2 points on the path) and the middle of the described arc (between the same points). Tip: The higher the bulge, the closer the arc is to a half circle. For bulges greater than the distance between the points, the described arcs explode immensely.</param>
        public Circle2D( Point2D arcStart, Point2D arcEnd, double bulge )
        {
            if ( !arcStart.IsRegular )
                throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "arcStart" );
            if ( !arcEnd.IsRegular )
                throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "arcEnd" );
            if ( arcStart.Equals( arcEnd ) )
                throw new PointsEqualException( arcStart );
            if ( Double.IsNaN( bulge ) || Double.IsInfinity( bulge ) || bulge == 0.0 )
                throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "bulge" );
            if ( arcStart.CompareTo( arcEnd ) > 0 ) {
                Point2D temp = arcStart;
                arcStart = arcEnd;
                arcEnd = temp;
                bulge = -bulge;
            }
            // Part 1: Calculate the straight from the start of the arc to its bulge at half the path.
            Vector2D startToEnd = new Vector2D( arcStart, arcEnd );
            startToEnd.Multiply( 0.5 );
            Vector2D halfStartToEnd = startToEnd;
            halfStartToEnd.TurnByQuarterClockwise();
            halfStartToEnd.Multiply( bulge );
            Vector2D startBulge = new Vector2D( startToEnd, halfStartToEnd );
            Point2D center = new Point2D( arcStart, startBulge );
            // Part 2: Calculate the straight from the half the path to the end of the arc
            startBulge = new Vector2D( arcStart, center );
            startBulge.Multiply( 0.5 );
            Point2D centerMid = new Point2D( arcStart, startBulge );
            startBulge.TurnByQuarterCounterClockwise();
            Straight2D centerMidStraight = new Straight2D( centerMid, startBulge );
            startBulge = new Vector2D( center, arcEnd );
            startBulge.Multiply( 0.5 );
            Point2D bulgeMid = new Point2D( center, startBulge );
            startBulge.TurnByQuarterCounterClockwise();
            Straight2D otherStraight = new Straight2D( bulgeMid, startBulge );
            _center = centerMidStraight.CalculateIntersectionPoint( otherStraight );
            // In case of collinear points, no circle exists
            if ( !_center.IsRegular )
                throw new PointsCollinearException( new List<Point2D>{arcStart, _center, arcEnd} );
            _radius = _center.DistanceTo( arcStart );
        }

        /// <summary>
        /// Instantiates a new circle based on three points on its border. The arc is turning counter-clockwise from the start point to the endpoint.
        /// </summary>
        /// <param name="arcStart">Start point</param>
        /// <param name="arcMid">Mid point</param>
        /// <param name="arcEnd">End point</param>
        public Circle2D( Point2D arcStart, Point2D arcMid, Point2D arcEnd )
        {
            if ( !TryCalculateCircle( arcStart, arcMid, arcEnd,
                out _center, out _radius ) ) {
                if ( !arcStart.IsRegular )
                    throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "arcStart" );
                if ( !arcMid.IsRegular )
                    throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "arcMid" );
                if ( !arcEnd.IsRegular )
                    throw new ArgumentException( Resources.ArgumentInfiniteOrUndefined, "arcEnd" );
                if ( arcStart.Equals( arcMid ) || arcMid.Equals( arcEnd ) || arcStart.Equals( arcEnd ) )
                    throw new PointsEqualException( arcStart );
                throw new PointsCollinearException( new List<Point2D>{arcStart, arcMid, arcEnd} );
            }
        }

        /// <summary>
        /// Returns the center point of the circle.
        /// </summary>
        public Point2D Center
        {
            get
            {
                return _center;
            }
        }

        /// <summary>
        /// Returns the radius of the circle.
        /// </summary>
        public double Radius
        {
            get
            {
                return _radius;
            }
        }

        /// <summary>
        /// Calculates the point on the border of the circle at the given angle.
        /// </summary>
        /// <param name="angle">The angle, counter-clockwise from east.</param>
        /// <returns>The new point.</returns>
        public Point2D CalculatePoint( double angle )
        {
            // Never return Vector2D.Undefined
            if ( _radius == 0.0 )
                return _center;
            Vector2D v = new Vector2D( _radius, 0.0 );
            v.Direction = angle;
            return new Point2D( _center, v );
        }

        /// <summary>
        /// Calculates the intersection between a straight and a circle.
        /// </summary>
        /// <param name="s">The straight.</param>
        /// <returns>The two intersection points, if they exist, otherwise <see cref="Point2D.EmptyPointArray"/>.</returns>
        public Point2D[] CalculateIntersectionPoints( Straight2D s )
        {
            if ( s == null )
                throw new ArgumentNullException( "s" );
            Vector2D v = new Vector2D( -_center.X, -_center.Y );
            Point2D p = new Point2D( s.Point, v ); // translated circle: now - c.center -> (0,0)
            double slope = s.Slope;
            Vector2D ip;
            Vector2D dir;
            double len; // the translated straight: translate with - c.center
            if ( Double.IsInfinity( slope ) ) {
                len = Math.Abs( p.X );
                if ( len > _radius )
                    return Point2D.EmptyPointArray;
                ip = new Vector2D( p.X, 0.0 );
                dir = new Vector2D( 0.0, Math.Sqrt( ( _radius * _radius ) - ( len * len ) ) );
            }
            else if ( slope == 0.0 ) {
                len = Math.Abs( p.Y );
                if ( len > _radius )
                    return Point2D.EmptyPointArray;
                ip = new Vector2D( 0.0, p.Y );
                dir = new Vector2D( Math.Sqrt( ( _radius * _radius ) - ( len * len ) ), 0.0 );
            }
            else {
                double centerSlope = -1.0 / slope;
                double c = ( ( centerSlope * p.X ) - p.Y ) / ( slope - centerSlope );
                double intersectionX = c + p.X;
                double intersectionY = p.Y + ( ( intersectionX - p.X ) * slope );
                len = Math.Sqrt( ( intersectionX * intersectionX ) + ( intersectionY * intersectionY ) );
                if ( len > _radius )
                    return Point2D.EmptyPointArray;
                ip = new Vector2D( intersectionX, intersectionY );
                dir = new Vector2D( 1.0, slope );
                dir.Multiply( Math.Sqrt( ( _radius * _radius - len * len ) / ( 1.0 + slope * slope ) ) );
            }
            Point2D[] points = new Point2D[2];
            Vector2D temp = new Vector2D( ip, dir );
            points[0] = new Point2D( _center, temp );
            dir.Reverse();
            temp = new Vector2D( ip, dir );
            points[1] = new Point2D( _center, temp );
            return points;
        }

        /// <summary>
        /// Calculates the intersection points between a circle and a straight, or the single point a straight touches a circle, based on the given tolerance.
        /// </summary>
        /// <param name="s">The straight.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>An array with 0 (no intersection), 1 (touching) or 2 (cutting) points.</returns>
        public Point2D[] CalculateIntersectionPoints( Straight2D s, Tolerance tol )
        {
            if ( s == null )
                throw new ArgumentNullException( "s" );
            if ( tol == null )
                throw new ArgumentNullException( "tol" );
            Vector2D v = new Vector2D( -_center.X, -_center.Y );
            Point2D p = new Point2D( s.Point, v ); // translated circle: now - c.center -> (0,0)
            double slope = s.Slope;
            Vector2D ip;
            Vector2D dir;
            double len; // the translated straight: translate with - c.center
            if ( Double.IsInfinity( slope ) ) {
                len = Math.Abs( p.X );
                if ( len > _radius - tol.Value ) {
                    if ( len >= _radius + tol.Value )
                        return Point2D.EmptyPointArray;
                    return new Point2D[]{new Point2D( p.X > 0.0 ? _center.X + _radius : _center.X - _radius, _center.Y )};
                }
                ip = new Vector2D( p.X, 0.0 );
                dir = new Vector2D( 0.0, Math.Sqrt( ( _radius * _radius ) - ( len * len ) ) );
            }
            else if ( slope == 0.0 ) {
                len = Math.Abs( p.Y );
                if ( len > _radius - tol.Value ) {
                    if ( len >= _radius + tol.Value )
                        return Point2D.EmptyPointArray;
                    return new Point2D[]{new Point2D( _center.X, p.Y > 0.0 ? _center.Y + _radius : _center.Y - _radius )};
                }
                ip = new Vector2D( 0.0, p.Y );
                dir = new Vector2D( Math.Sqrt( ( _radius * _radius ) - ( len * len ) ), 0.0 );
            }
            else {
                double centerSlope = -1.0 / slope;
                double c = ( ( centerSlope * p.X ) - p.Y ) / ( slope - centerSlope );
                double intersectionX = c + p.X;
                double intersectionY = p.Y + ( ( intersectionX - p.X ) * slope );
                len = Math.Sqrt( ( intersectionX * intersectionX ) + ( intersectionY * intersectionY ) );
                if ( len > _radius - tol.Value ) {
                    if ( len >= _radius + tol.Value )
                        return Point2D.EmptyPointArray;
                    Vector2D tangentPoint = new Vector2D( intersectionX, intersectionY );
                    tangentPoint.Length = _radius;
                    return new Point2D[]{new Point2D( _center, tangentPoint )};
                }
                ip = new Vector2D( intersectionX, intersectionY );
                dir = new Vector2D( 1.0, slope );
                dir.Multiply( Math.Sqrt( ( _radius * _radius - len * len ) / ( 1.0 + slope * slope ) ) );
            }
            if ( dir.X == 0.0 && dir.Y == 0.0 )
                return new Point2D[]{new Point2D( _center, ip )};
            Point2D[] intersections = new Point2D[2];
            Vector2D temp = new Vector2D( ip, dir );
            intersections[0] = new Point2D( _center, temp );
            dir.Reverse();
            temp = new Vector2D( ip, dir );
            intersections[1] = new Point2D( _center, temp );
            return intersections;
        }

        /// <summary>
        /// Calculates the intersection of two circles.
        /// </summary>
        /// <param name="c">The other circle.</param>
        /// <returns>The two intersection points, <see cref="Point2D.EmptyPointArray"/> or one submitted circle's center.</returns>
        public Point2D[] CalculateIntersectionPoints( Circle2D c )
        {
            Vector2D distance = new Vector2D( _center, c._center );
            double r = distance.Length;
            if ( r == 0.0 || r > _radius + c._radius || r < Math.Abs( _radius - c._radius ) )
                return Point2D.EmptyPointArray;
            // Using the theorem "intersecting straights are proportional", build the proportion of
            // the distances of the four points on the straight defined by the two circle's centers:
            // (my_radius+c._radius)/(distance.Length) = (my_radius-d)/(my_radius+d)
            double d = ( ( ( _radius + c._radius ) * ( _radius - c._radius ) ) / ( r * 2.0 ) ) + ( r * 0.5 );
            if ( d >= _radius ) {
                if ( d > _radius )
                    return Point2D.EmptyPointArray;
                distance.Length = d;
                return new Point2D[]{new Point2D( _center, distance ), 
                                    new Point2D( _center, distance )};
            }
            double orthogonalLength = Math.Sqrt( ( _radius * _radius ) - ( d * d ) );
            Vector2D orthogonalAxis = distance;
            orthogonalAxis.TurnByQuarterClockwise();
            distance.Length = d;
            orthogonalAxis.Length = orthogonalLength;
            return new Point2D[]{new Point2D( _center.X + distance.X + orthogonalAxis.X, _center.Y + distance.Y + orthogonalAxis.Y ),
                                new Point2D( _center.X + distance.X - orthogonalAxis.X, _center.Y + distance.Y - orthogonalAxis.Y )};
        }

        /// <summary>
        /// Calculates the intersection of two circles, with respect to the given <see cref="Tolerance"/>.
        /// </summary>
        /// <param name="c">The other circle.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>The two intersection points, the single touching point, or <see cref="Point2D.EmptyPointArray"/>.</returns>
        public Point2D[] CalculateIntersectionPoints( Circle2D c, Tolerance tol )
        {
            if ( tol == null )
                throw new ArgumentNullException( "tol" );
            Vector2D distance = new Vector2D( _center, c._center );
            double r = distance.Length;
            if ( r == 0.0 || r < tol.Value )
                return Point2D.EmptyPointArray;
            double sumOfRadii = _radius + c._radius;
            if ( r > sumOfRadii - tol.Value ) {
                if ( r >= sumOfRadii + tol.Value )
                    return Point2D.EmptyPointArray;
                distance.Length = _radius;
                return new Point2D[]{new Point2D( _center, distance )};
            }
            double differenceOfRadii = Math.Abs( _radius - c._radius );
            if ( r < differenceOfRadii + tol.Value ) {
                if ( r <= differenceOfRadii - tol.Value )
                    return Point2D.EmptyPointArray;
                distance.Length = _radius;
                if ( _radius < c._radius )
                    distance.Reverse();
                return new Point2D[]{new Point2D( _center, distance )};
            }
            // Using the theorem "intersecting straights are proportional", build the proportion of
            // the distances of the four points on the straight defined by the two circle's centers:
            // (my_radius+c._radius)/(distance.Length) = (my_radius-d)/(my_radius+d)
            double d = ( ( sumOfRadii * ( _radius - c._radius ) ) / ( r * 2.0 ) ) + ( r * 0.5 );
            if ( d >= _radius ) {
                if ( d > _radius )
                    return Point2D.EmptyPointArray;
                distance.Length = d;
                return new Point2D[]{new Point2D( _center, distance )};
            }
            double orthogonalLength = Math.Sqrt( ( _radius * _radius ) - ( d * d ) );
            Vector2D orthogonalAxis = distance;
            orthogonalAxis.TurnByQuarterClockwise();
            distance.Length = d;
            orthogonalAxis.Length = orthogonalLength;
            return new Point2D[]{new Point2D( _center.X + distance.X + orthogonalAxis.X, _center.Y + distance.Y + orthogonalAxis.Y ),
                                new Point2D( _center.X + distance.X - orthogonalAxis.X, _center.Y + distance.Y - orthogonalAxis.Y )};
        }

        /// <summary>
        /// Projects an irrelevant point onto this circle.
        /// </summary>
        /// <param name="p">The irrelevant point.</param>
        /// <returns>The point that lies on the border of the circle nearest to <paramref name="p"/>.</returns>
        public Point2D Projection( Point2D p )
        {
            Vector2D v = new Vector2D( _center, p );
            if ( v.IsNullVector )
                v = new Vector2D( _radius, 0.0 );
            else
                v.Length = _radius;
            return new Point2D( _center, v );
        }

        /// <summary>
        /// Calculates the tangent that starts at point P on the circle and has its direction perpendicular to the direction from the center to P.
        /// </summary>
        /// <param name="angle">The angle indicating the direction of the distance between the center of this circle and the the point on the border of this circle, pointing to the point that lies on the tangent, where the angle is counter-clockwise from east.</param> 
        /// <returns>The new tangent.</returns>
        public Straight2D Tangent( double angle )
        {
            Vector2D dir = Vector2D.CreateNormalizedVector( angle );
            if ( Math.Abs( dir.X ) == 1.0 ) {
                dir.Y = 0.0;
            }
            else if ( Math.Abs( dir.Y ) == 1.0 ) {
                dir.X = 0.0;
            }
            dir.Multiply( _radius );
            Point2D p = new Point2D( _center, dir );
            dir.TurnByQuarterCounterClockwise();
            return new Straight2D( p, dir );
        }

        /// <summary>
        /// Converts the circle to a two-arc <see cref="Line2D"/> object.
        /// </summary>
        /// <returns>The new Line2D</returns>
        public Line2D ToLine2D()
        {
            Point2D norm = new Point2D( _center.X, _center.Y - _radius );
            Point2D rev = new Point2D( _center.X, _center.Y + _radius );
            Point2D q90 = new Point2D( _center.X + _radius, _center.Y );
            Point2D q270 = new Point2D( _center.X - _radius, _center.Y );
            LineSegment2D[] halves = new ArcSegment2D[]{new ArcSegment2D( norm, q90, rev, this, false ),
                new ArcSegment2D( rev, q270, norm, this, false )};
            return new Line2D( halves );
        }

        /// <summary>
        /// Returns whether two circles are within a given tolerance.
        /// </summary>
        /// <param name="circle">The other circle.</param>
        /// <param name="tol">The tolerance.</param>
        /// <returns>If the distance of their centers plus the difference of their radii is below <see cref="Tolerance.Value"/>.</returns>
        public bool IsInTolerance( Circle2D circle, Tolerance tol )
        {
            double v = _center.DistanceTo( circle._center );
            v += Math.Abs( _radius - circle._radius );
            return ( v == 0.0 || v < tol.Value );
        }

        #region Comparison/Equality

        /// <inheritdoc/>
        public int CompareTo( Circle2D other )
        {
            if ( other == null )
                return 1;
            int result = _center.CompareTo( other._center );
            if ( result == 0 )
                result = _radius.CompareTo( other._radius );
            return result;
        }

        /// <inheritdoc/>
        public override bool Equals( object obj )
        {
            Circle2D other = obj as Circle2D;
            return ( other != null ) && Equals( other );
        }

        /// <inheritdoc/>
        public bool Equals( Circle2D c )
        {
            return ( CompareTo( c ) == 0 );
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _center.GetHashCode() ^ _radius.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Calculates the bounding box of this circle.
        /// </summary>
        /// <returns>The bounding box.</returns>
        public PlaneGeometry.BoundingBox<Circle2D> CalculateBoundingBox()
        {
            return new BoundingBox( this );
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return this.CalculateBoundingBox();
        }

        /// <summary>
        /// Instantiates a new circle based on three points on its border (without throwing exceptions).
        /// </summary>
        /// <param name="arcStart">Start point</param>
        /// <param name="arcMid">Mid point</param>
        /// <param name="arcEnd">End point</param>
        /// <param name="circle">The circle, if the method returns true, otherwise null.</param>
        /// <returns>True on success, false on failure.</returns>
        public static bool TryCreate( Point2D arcStart, Point2D arcMid, Point2D arcEnd, out Circle2D circle )
        {
            Point2D center;
            double radius;
            if ( !TryCalculateCircle( arcStart, arcMid, arcEnd, out center, out radius ) ) {
                circle = null;
                return false;
            }
            circle = new Circle2D( center, radius );
            return true;
        }

        private static bool TryCalculateCircle( Point2D arcStart,
            Point2D arcMid, Point2D arcEnd, out Point2D center, out double radius )
        {
            if ( !arcStart.IsRegular || !arcMid.IsRegular || !arcEnd.IsRegular ) {
                center = Point2D.Undefined;
                radius = Double.NaN;
                return false;
            }
            // Part 1: Calculate the perpendicular bisector between the start and the mid point
            Vector2D startMid = new Vector2D( arcMid, arcStart ); // Half vector between mid and start
            startMid.Multiply( 0.5 );
            if ( startMid.IsNullVector ) {
                center = Point2D.Undefined;
                radius = Double.NaN;
                return false;
            }
            Point2D startMidStraightPoint = new Point2D( startMid.X, startMid.Y );
            startMid.TurnByQuarterClockwise();
            Straight2D startMidStraight = new Straight2D( startMidStraightPoint, startMid );
            // Part 2: Calculate the perpendicular bisector between the mid and the end point
            startMid = new Vector2D( arcMid, arcEnd );
            startMid.Multiply( 0.5 );
            if ( startMid.IsNullVector ) {
                center = Point2D.Undefined;
                radius = Double.NaN;
                return false;
            }
            startMidStraightPoint = new Point2D( startMid.X, startMid.Y );
            startMid.TurnByQuarterCounterClockwise();
            Straight2D arcRange = new Straight2D( startMidStraightPoint, startMid );
            // Calculate stable intersection point of the previously constructed straights
            // CalculateIntersectionPoint is instable if the straights's slopes are parallel/tangent: s1 * s2 = -1
            int compareOrder = Math.Abs( Math.Abs( startMidStraight.Slope ) - 1 ).CompareTo(
                Math.Abs( Math.Abs( arcRange.Slope ) - 1 ) );
            if ( compareOrder == 0 )
                compareOrder = startMidStraight.Point.CompareTo( arcRange.Point );
            Point2D intersection;
            if ( compareOrder <= 0 )
                intersection = startMidStraight.CalculateIntersectionPoint( arcRange );
            else
                intersection = arcRange.CalculateIntersectionPoint( startMidStraight );
            center = new Point2D( intersection.X + arcMid.X, intersection.Y + arcMid.Y );
            if ( !center.IsRegular ) { // No circle exists
                radius = Double.NaN;
                return false;
            }
            radius = ( center.DistanceTo( arcStart ) + center.DistanceTo( arcEnd ) ) * 0.5; // Find average radius
            return !Double.IsInfinity( radius );
        }

        /// <summary>
        /// Represents a bounding box for <see cref="Circle2D"/> objects.
        /// </summary>
#if !NETFRAMEWORK || NET461_OR_GREATER
        [Serializable]
#endif
        private sealed class BoundingBox : PlaneGeometry.BoundingBox<Circle2D>
        {
            private readonly Circle2D _myCircle;

            /// <summary>
            /// Creates a new bounding box.
            /// </summary>
            public BoundingBox( Circle2D circle )
            {
                _myCircle = circle;
            }

            /// <inheritdoc/>
            public override double MinX {
                get {
                    return _myCircle._center.X - _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override double MinY {
                get {
                    return _myCircle._center.Y - _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override double MaxX {
                get {
                    return _myCircle._center.X + _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override double MaxY {
                get {
                    return _myCircle._center.Y + _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override Point2D Center {
                get {
                    return _myCircle._center;
                }
            }

            /// <inheritdoc/>
            public override Point2D BottomLeft {
                get {
                    return new Point2D( MinX, MinY );
                }
            }

            /// <inheritdoc/>
            public override Point2D TopRight {
                get {
                    return new Point2D( MaxX, MaxY );
                }
            }

            /// <inheritdoc/>
            public override double Width {
                get {
                    return _myCircle._radius + _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override double Height {
                get {
                    return _myCircle._radius + _myCircle._radius;
                }
            }

            /// <inheritdoc/>
            public override Circle2D BoundedObject {
                get {
                    return _myCircle;
                }
            }
        }
    }
}
