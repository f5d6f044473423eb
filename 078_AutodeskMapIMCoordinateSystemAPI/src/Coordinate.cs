using System;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// Represents a Coordinate with double ordinates.
    /// </summary>
    public struct Coordinate
    {
        /// <summary>
        /// Coordinate is a mutable struct: changing Easting on a copy leaves the original
        /// untouched.
        /// </summary>
        private double easting;
        private double northing;

        /// <summary>
        /// Initializes a new instance of the <see cref="Coordinate">Coordinate</see> class.
        /// </summary>
        public Coordinate( double eastingCoord, double northingCoord )
        {
            easting = eastingCoord;
            northing = northingCoord;
        }

        /// <summary>
        /// Gets or sets the easting coordinate.
        /// </summary>
        public double Easting
        {
            get { return easting; }
            set { easting = value; }
        }

        /// <summary>
        /// Gets or sets the northing coordinate.
        /// </summary>
        public double Northing
        {
            get { return northing; }
            set { northing = value; }
        }

        /// <summary>
        /// Determines whether the specified coordinate is equal to this instance.
        /// </summary>
        public override bool Equals( object obj )
        {
            if ( !(obj is Coordinate) )
            {
                return false;
            }

            Coordinate c2 = (Coordinate)obj;
            // Uses the exact double comparison of operator ==, with no tolerance, so NaN ordinates
            // never compare equal, not even to themselves.
            return ( this == c2 );
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR makes (a, b) and (b, a) hash alike, and any point with equal ordinates hashes to
            // 0; such cases are legal but collide.
            return easting.GetHashCode() ^ northing.GetHashCode();
        }

        /// <summary>
        /// Calculates the distance between two coordinates.
        /// </summary>
        /// <param name="otherCoordinate">The other coordinate.</param>
        /// <returns></returns>
        /// <remarks>Calculates raw Euclidean distance between two coordinates. This does not constitute as distance between latitude/longitude coordinates</remarks>
        public double CalculateDistance( Coordinate otherCoordinate )
        {
            // Plain planar distance in the units of the ordinates; for (0,0) and (3,4) it gives 5,
            // even if the values are degrees.
            return Math.Sqrt( Math.Pow( otherCoordinate.Easting - this.Easting, 2 ) + Math.Pow( otherCoordinate.Northing - this.Northing, 2 ) );
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="c1">The first coordinate.</param>
        /// <param name="c2">The second coordinate.</param>
        /// <returns>true if both coordinates are equal</returns>
        public static bool operator ==( Coordinate c1, Coordinate c2 )
        {
            return ( c1.Easting == c2.Easting && c1.Northing == c2.Northing );
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="c1">The first coordinate.</param>
        /// <param name="c2">The second coordinate.</param>
        /// <returns>true if the coordinates are not equal</returns>
        public static bool operator !=( Coordinate c1, Coordinate c2 )
        {
            return !( c1 == c2 );
        }
    }
}
