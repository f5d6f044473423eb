using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Utilities for the Coordinate System Library
    /// </summary>
    public class Utils
    {
        #region Convert ordinates

        /// <summary>
        /// Converts all ordinates from a list
        /// </summary>
        /// <param name="sourceList">the source list</param>
        /// <param name="transformable">the transformable</param>
        /// <returns>list with converted ordinates</returns>
        /// <exception cref="ArgumentNullException">the transformable cannot be null</exception>
        /// <exception cref="ArgumentException">the source list's length must be even</exception>
        public static List<double> ConvertOrdinates2D( List<double> sourceList, ITransformation transformable )
        {
            if ( sourceList == null )
            {
                throw new ArgumentNullException( "sourceList" );
            }

            if ( transformable == null )
            {
                throw new ArgumentNullException( "transformable" );
            }

            // Ordinates come in easting/northing pairs; an odd count means the last value has no
            // partner and is rejected.
            if ( ( sourceList.Count % 2 ) != 0 )
            {
                throw new ArgumentException( "Length of sourceList has to be even." );
            }

            List<double> result = new List<double>();
            Coordinate c;

            // The index moves forward inside the body, two values per pass; for [1,2,3,4] the
            // pairs are (1,2) and (3,4).
            for ( int i = 0; i < sourceList.Count - 1; )
            {
                // Arguments are evaluated left to right, so the first i++ reads the easting and
                // the second reads the northing.
                c = new Coordinate( sourceList[i++], sourceList[i++] );
                c = transformable.Transform( c );
                result.Add( c.Easting );
                result.Add( c.Northing );
            }
            // A new list is returned and the source list is left unchanged; an empty input gives
            // an empty list.
            return result;
        }

        /// <summary>
        /// Converts an easting northing pair using the given transformable.
        /// </summary>
        /// <param name="easting">the easting coordinate, converted on output</param>
        /// <param name="northing">the northing coordinate, converted on output</param>
        /// <param name="transformable">the transformable</param>
        /// <exception cref="ArgumentNullException">the transformable cannot be null</exception>
        public static void ConvertEastingNorthing( ref double easting, ref double northing, ITransformation transformable )
        {
            if ( transformable == null )
            {
                throw new ArgumentNullException( "transformable" );
            }

            // Both values are replaced together only after the transform returns, so if Transform
            // throws, the caller's values stay as they were.
            Coordinate c = new Coordinate( easting, northing );
            c = transformable.Transform( c );

            easting = c.Easting;
            northing = c.Northing;
        }

        #endregion

        /// <summary>
        /// Creates a ICoordinateSystem instance using the information in the given <see cref="TBConnection">TBConnection</see>
        /// 
        /// Motor expects source and target coordinate systems in the wkt format.
        /// </summary>
        /// <param name="connection"> the <see cref="TBConnection">TBConnection</see> containing the CS information</param>
        /// <param name="csFactory">the coordinate system factory</param>
        /// <returns>a new <see cref="ICoordinateSystem">ICoordinateSystem</see> initialized with the data taken from the <see cref="TBConnection">TBConnection</see></returns>
        /// <exception cref="ArgumentNullException">connection cannot be null</exception>
        /// <exception cref="ArgumentException">no valid cs information in the connection</exception>
        public static ICoordinateSystem CreateCsFromConnection( TBConnection connection, ICoordinateSystems csFactory )
        {
            if ( connection == null )
            {
                throw new ArgumentNullException( "connection" );
            }

            // The connection is checked first, so a null connection is reported even when
            // csFactory is null too.
            Graphic.ICsDescription csDescription = connection.DefaultCoordinateSystem;

            if ( csDescription == null )
            {
                throw new ArgumentException( "The connection's coordinate system must not be null." );
            }

            // This check comes after the connection's coordinate system is read, so a missing
            // description is reported ahead of a null factory.
            if ( csFactory == null )
            {
                throw new ArgumentNullException( "csFactory" );
            }

            // The new system is built only from the WKT text of the connection's default
            // description.
            return csFactory.CreateFromWKT( csDescription.Wkt );
        }
    }
}
