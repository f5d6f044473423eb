using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>The implementation of <see cref="ITransformation">ITransformation</see>.
    /// </summary>
    public abstract class Transformation : ITransformation
    {
        private readonly ICoordinateSystem from;
        private readonly ICoordinateSystem to;
        private bool disposed;
        private readonly bool autoDispose;
        private readonly bool transformationNeeded;

        /// <summary>Abstract method that performs the transformation in subclasses.</summary>
        /// <param name="coordinate"></param>
        /// <returns>A transformed coordinate.</returns>
        public abstract Coordinate Transform( Coordinate coordinate );

        /// <summary>
        /// Initializes a new instance of the <see cref="Transformation">Transformation</see> class.
        /// </summary>
        /// <param name="from">The source coordinate system.</param>
        /// <param name="to">The target coordinate system.</param>
        protected Transformation( ICoordinateSystem from, ICoordinateSystem to )
            : this( from, to, false )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transformation">Transformation</see> class.
        /// </summary>
        /// <param name="from">The source coordinate system.</param>
        /// <param name="to">The target coordinate system.</param>
        /// <param name="autoDispose">Should the source and target Coordinate Systems automatically be disposed when the Transformation is disposed</param>
        protected Transformation( ICoordinateSystem from, ICoordinateSystem to, bool autoDispose )
        {
            // Assign-and-test keeps the null checks in one statement; the fields are readonly and
            // can only be set here.
            if ( (this.from = from) == null )
            {
                throw new ArgumentNullException( "from" );
            }

            if ( (this.to = to) == null )
            {
                throw new ArgumentNullException( "to" );
            }

            // Only the names are compared: two systems with equal names count as no
            // transformation, and differing names mark one as needed even when the definitions
            // match.
            if ( from.Name != to.Name )
            {
                this.transformationNeeded = true;
            }

            // With autoDispose set, this transformation owns both coordinate systems and disposes
            // them when it is disposed.
            this.autoDispose = autoDispose;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Transformation()
        {
            // The finalizer passes false, so the coordinate systems are never disposed from the
            // finalizer thread, only from Dispose().
            if ( disposed == false )
                this.Dispose( false );
        }

        #region Implicit ITransformation implementation

        /// <summary>
        /// Transforms the geometry and returns a copy holding the changed information, the original geometry is not modified.
        /// </summary>
        /// <param name="geom">The geometry to be transformed.</param>
        /// <returns>The transformed geometry as a copy.</returns>
        public Geometry Transform( Geometry geom )
        {
            Geometry geometry;

            if ( geom != null )
            {
                // Order matters: LinePoint is tested before Point and Polygon before LineString,
                // since the more specific types must win when one derives from the other.
                if ( geom is LinePoint )
                {
                    geometry = Transform( (LinePoint)geom );
                }
                else if ( geom is Point )
                {
                    geometry = Transform( (Point)geom );
                }
                else if ( geom is Polygon )
                {
                    geometry = Transform( (Polygon)geom );
                }
                else if ( geom is LineString )
                {
                    geometry = Transform( (LineString)geom );
                }
                else if ( geom is MultiPoint )
                {
                    geometry = Transform( (MultiPoint)geom );
                }
                else if ( geom is MultiLineString )
                {
                    geometry = Transform( (MultiLineString)geom );
                }
                else if ( geom is MultiPolygon )
                {
                    geometry = Transform( (MultiPolygon)geom );
                }
                else if ( geom is Collection )
                {
                    geometry = Transform( (Collection)geom );
                }
                else
                {
                    // Any other Geometry type reports both coordinate system names so the failed
                    // conversion can be traced.
                    throw new UnsupportedGeometryException( geom, From.Name, To.Name );
                }
            }
            else
            {
                // Null input throws instead of passing through, unlike an empty collection, which
                // yields an empty result.
                throw new ArgumentNullException( "geom" );
            }

            return geometry;
        }

        /// <summary>
        /// Transforms the MultiPolygon and returns a copy holding the changed information, the original MultiPolygon is not modified.
        /// </summary>
        /// <param name="multiPolygon">The MultiPolygon to be transformed.</param>
        /// <returns>The transformed MultiPolygon as a copy.</returns>
        public MultiPolygon Transform( MultiPolygon multiPolygon )
        {
            if ( multiPolygon == null )
            {
                throw new ArgumentNullException( "multiPolygon" );
            }

            MultiPolygon transformedPolygon;
            Polygon transformedPart;

            // create a new MultiPolygon as new container for transformed parts
            transformedPolygon = new MultiPolygon();

            // transform all MultiPolygon parts
            foreach ( Polygon part in multiPolygon )
            {
                // Each part goes through the Polygon overload, so holes are transformed along with
                // the shells.
                transformedPart = Transform( part );
                transformedPolygon.Add( transformedPart );
            }

            // return transformation result
            return transformedPolygon;
        }

        /// <summary>
        /// Transforms the MultiLineString and returns a copy holding the changed information, the original MultiLineString is not modified.
        /// </summary>
        /// <param name="multiLineString">The MutiLineString to be transformed.</param>
        /// <returns>The transformed MultiLineString as a copy.</returns>
        public MultiLineString Transform( MultiLineString multiLineString )
        {
            if ( multiLineString == null )
            {
                throw new ArgumentNullException( "multiLineString" );
            }

            MultiLineString transformedLineString;
            LineString transformedPart;

            // create a new MultiLineString as new container for transformed parts
            transformedLineString = new MultiLineString();

            // transform all MultiLineString parts
            foreach ( LineString part in multiLineString )
            {
                transformedPart = Transform( part );
                transformedLineString.Add( transformedPart );
            }

            // return transformation result
            return transformedLineString;
        }

        /// <summary>
        /// Transforms the MultiPoint and returns a copy holding the changed information, the original MultiPoint is not modified.
        /// </summary>
        /// <param name="multiPoint">The MultiPoint to be transformed.</param>
        /// <returns>The transformed MultiPoint as a copy.</returns>
        public MultiPoint Transform( MultiPoint multiPoint )
        {
            if ( multiPoint == null )
            {
                throw new ArgumentNullException( "multiPoint" );
            }

            MultiPoint transformedMultiPoint;

            // create a new MultiPoint as new container for transformed parts
            transformedMultiPoint = new MultiPoint();

            // transform all MultiPoint parts
            foreach ( Point part in multiPoint )
            {
                transformedMultiPoint.Add( Transform( part ) );
            }

            // return transformation result
            return transformedMultiPoint;
        }

        /// <summary>
        /// Transforms the collection and returns a copy holding the changed information, the original collection is not modified.
        /// </summary>
        /// <param name="collection">The collection to be transformed.</param>
        /// <returns>The transformed collection as a copy.</returns>
        public Collection Transform( Collection collection )
        {
            if ( collection == null )
            {
                throw new ArgumentNullException( "collection" );
            }

            Collection transformedCollection;
            SimpleGeometry transformedPart;

            // create a new Collection as new container for transformed parts
            transformedCollection = new Collection();

            // transform all Collection parts
            foreach ( SimpleGeometry part in collection )
            {
                // Dispatch goes through the Geometry overload so each part keeps its concrete
                // type; the cast back to SimpleGeometry assumes that overload returns one.
                transformedPart = (SimpleGeometry)Transform( (Geometry)part );
                transformedCollection.Add( transformedPart );
            }

            // return transformation result
            return transformedCollection;
        }

        /// <summary>
        /// Transforms the Polygon and returns a copy holding the changed information, the original Polygon is not modified.
        /// </summary>
        /// <param name="polygon">The Polygon to be transformed.</param>
        /// <returns>The transformed Polygon as a copy.</returns>
        public Polygon Transform( Polygon polygon )
        {
            if ( polygon == null )
            {
                throw new ArgumentNullException( "polygon" );
            }

            Polygon transformedPolygon;
            int hc;

            // initialize transformation result with a new polygon
            transformedPolygon = new Polygon();

            // transform the linestring, that is inhererited by Polygon
            foreach ( LinePoint p in (LineString)polygon )
            {
                // The shell is walked as a LineString so each vertex keeps its LinePoint
                // interpretation.
                LinePoint transformedLinePoint = Transform( p );

                ((LineString)transformedPolygon).Add( transformedLinePoint );
            }

            // Transform the holes (holes are also polygons, largely)
            if ( ( hc = polygon.HolesCount ) > 0 )
            {
                // Holes are transformed recursively and appended in their original order, so hole
                // indexes stay the same in the result.
                for ( int i = 0; i < hc; i++ )
                {
                    Polygon holeTransformed = Transform( polygon.GetHoleAt( i ) );

                    transformedPolygon.AddHole( holeTransformed );
                }
            }

            // return transformation result
            return transformedPolygon;
        }

        /// <summary>
        /// Transforms the LineString and returns a copy holding the changed information, the original LineString is not modified.
        /// </summary>
        /// <param name="lineString">The LineString to be transformed.</param>
        /// <returns>The transformed LineString as a copy.</returns>
        public LineString Transform( LineString lineString )
        {
            if ( lineString == null )
            {
                throw new ArgumentNullException( "lineString" );
            }

            LineString transformedLineString;

            // initialize transformation result with a new LineString
            transformedLineString = new LineString();

            // transform linestring
            foreach ( LinePoint linepoint in lineString )
            {
                LinePoint transformedLinePoint = Transform( linepoint );
                transformedLineString.Add( transformedLinePoint );
            }

            // return transformed linestring
            return transformedLineString;
        }

        /// <summary>
        /// Transforms the Point and returns a copy holding the changed information, the original Point is not modified.
        /// </summary>
        /// <param name="point">The Point to be transformed.</param>
        /// <returns>The transformed Point as a copy.</returns>
        public Point Transform( Point point )
        {
            if ( point == null )
            {
                throw new ArgumentNullException( "point" );
            }

            // transform the coordinates contained in the point
            Coordinate coordinateIn = new Coordinate( point.X, point.Y );
            // Only easting and northing go through the transformation; Z is copied unchanged.
            Coordinate coordinateOut = Transform( coordinateIn );

            // create a new point and return is as the transformation result (z-value will be left unchanged)
            return new Point( coordinateOut.Easting, coordinateOut.Northing, point.Z );
        }

        /// <summary>
        /// Transforms the LinePoint and returns a copy holding the changed information, the original LinePoint is not modified.
        /// </summary>
        /// <param name="linePoint">The LinePoint to be transformed.</param>
        /// <returns>The transformed Point as a copy.</returns>
        /// <exception cref="TransformationException">an error occurred while transforming a linepoint</exception>
        public LinePoint Transform( LinePoint linePoint )
        {
            if ( linePoint == null )
            {
                throw new ArgumentNullException( "linePoint" );
            }

            // transform the coordinates contained in the point
            Coordinate coordinateIn = new Coordinate( linePoint.X, linePoint.Y );
            // Z and Interpretation are carried over unchanged, so only the planar position moves.
            Coordinate coordinateOut = Transform( coordinateIn );

            // create a new LinePoint and return is as the transformation result
            return new LinePoint( coordinateOut.Easting, coordinateOut.Northing, linePoint.Z, linePoint.Interpretation );
        }

        #endregion

        /// <summary>
        /// Performs the Dispose.
        /// </summary>
        /// <param name="disposing">If set to <b>true</b>, chained resources may be disposed, too</param>
        protected virtual void Dispose( bool disposing )
        {
            // Disposing the shared systems is done only on an explicit Dispose, and only if this
            // transformation owns them.
            if ( disposing && autoDispose )
            {
                from.Dispose();
                to.Dispose();
            }

            // Set even when nothing was released, so a second Dispose call does nothing.
            disposed = true;
        }

        #region ITransformation Members

        /// <summary>
        /// Disposes the transformation and releases resources.
        /// </summary>
        public void Dispose()
        {
            if ( disposed == false )
                this.Dispose( true );

            // Runs on every call, so the finalizer is skipped even if Dispose is called twice.
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Gets the source coordinate system.
        /// </summary>
        public ICoordinateSystem From
        {
            get { return from; }
        }

        /// <summary>
        /// Gets the target coordinate system.
        /// </summary>
        public ICoordinateSystem To
        {
            get { return to; }
        }

        /// <summary>
        /// <c>true</c> if the transformed coordinate is different from the input coordinate, otherwise <c>false</c>
        /// </summary>
        /// <remarks>If both systems are sharing the same ProjectionModule and their geographic reference settings are identical, transformation is actually not needed (<see cref="ICoordinateSystem"/>.IsTransformationNeeded).</remarks>
        public bool IsTransformationNeeded
        {
            get { return transformationNeeded; }
        }

        /// <summary>
        /// Gets a value wether the coordinate systems are disposed, too, when the transformation is disposed.
        /// </summary>
        public bool AutoDispose
        {
            get { return autoDispose; }
        }

        /// <summary>
        /// Gets a value indicating whether the transformation is alredy disposed
        /// </summary>
        public bool Disposed
        {
            get
            {
                return this.disposed;
            }
        }

        #endregion
    }
}
