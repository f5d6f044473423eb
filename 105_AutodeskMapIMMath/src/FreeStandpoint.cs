using System;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// This structure is what we get at the end of precision studies when using
	/// the geodesic factor.
	/// The user obtain the accuracy you should have at the free standpoint if you
	/// want to measure distance between _point and peripheral, or the accuracy you 
	/// should have for the orientation, or both.
	/// </summary>
	public struct FreeStandpoint
	{
		private Point3D						point;
		/// <summary>
		/// NaN means no distance accuracy is required.
		/// </summary>
		private double						distance;	/*  In meters.		*/
		private double						orientation;/* In Gons (default) */
		private Calculations.UnitOfAngle	unit;



		#region Constructors
		/// <summary>
		/// Constructor of a standpoint.
		/// </summary>		
		/// <param name="point">
		/// The point where the free station should be.</param>
		/// <param name="distance">
		/// The upper bound for the accuracy of the distance measurement between _point and 
		/// a peripheral point
		/// NaN if you want not to make this measurement.</param>		
		/// <param name="orientation">
		/// The upper bound for the accuracy of the orientation measurement between _point and 
		/// a peripheral point NaN if you want not to make this measurement..</param>
		/// <param name="unitOfOrientation">
		/// The unit you want to set _orientation into. Default value: Gons</param>
		public FreeStandpoint(Point3D point, double distance, double orientation, Calculations.UnitOfAngle unitOfOrientation)
		{
			this.point			= point;
			this.distance		= distance;
			this.orientation	= orientation;
			this.unit			= unitOfOrientation;
		}

		/// <summary>
		/// Constructor of a standpoint.
		/// </summary>		
		/// <param name="point">
		/// The point where the free station should be.</param>
		/// <param name="distance">
		/// The upper bound for the accuracy of the distance measurement between _point and 
		/// a peripheral point
		/// NaN if you want not to make this measurement.</param>		
		public FreeStandpoint(Point3D point, double distance) : this(point, distance, Double.NaN, Calculations.UnitOfAngle.Gons)
		{			
		}

		/// <summary>
		/// Constructor of a standpoint.
		/// </summary>		
		/// <param name="point">
		/// The point where the free station should be.</param>				
		/// <param name="orientation">
		/// The upper bound for the accuracy of the orientation measurement between _point and 
		/// a peripheral point NaN if you want not to make this measurement..</param>
		/// <param name="unitOfOrientation">
		/// The unit you want to set _orientation into. Default value: Gons</param>
		public FreeStandpoint(Point3D point, double orientation, Calculations.UnitOfAngle unitOfOrientation) : this(point, Double.NaN, orientation, unitOfOrientation)
		{
		}

		/// <summary>
		/// Constructor of a standpoint.
		/// </summary>		
		/// <param name="point">
		/// The point where the free station should be.</param>
		/// <param name="distance">
		/// The upper bound for the accuracy of the distance measurement between _point and 
		/// a peripheral point
		/// NaN if you want not to make this measurement.</param>		
		/// <param name="orientation">
		/// The upper bound for the accuracy of the orientation measurement between _point and 
		/// a peripheral point NaN if you want not to make this measurement..</param>
		public FreeStandpoint(Point3D point, double distance, double orientation) : this(point, distance, orientation, Calculations.UnitOfAngle.Gons)
		{
		}

		/// <summary>
		/// Constructor of a standpoint.
		/// </summary>		
		/// <param name="point">
		/// The point where the free station should be.</param>		
		public FreeStandpoint(Point3D point) : this(point, Double.NaN, Double.NaN, Calculations.UnitOfAngle.Gons)
		{		
		}
		#endregion

		/// <summary>
		/// Test the definition of Distance.
		/// </summary>
		/// <returns>True if Distance is defined, false if not.</returns>
		public bool DistanceIsDefined()
		{
			// Infinity is treated like NaN, as not defined.
			return(!Double.IsNaN(this.Distance) && !Double.IsInfinity(this.Distance)) ;
		}

		/// <summary>
		/// Test the definition of Orientation.
		/// </summary>
		/// <returns>True if Orientation is defined, false if not.</returns>
		public bool OrientationIsDefined()
		{
			return(!Double.IsNaN(this.Orientation) && !Double.IsInfinity(this.Orientation)) ;
		}

		/// <summary>
		/// Sets the Distance parameter via the function. To be compatible with standpoints
		/// read from files (cf FreeStandpointFileHandler).
		/// </summary>
		public void SetDistance(double d)
		{
			this.Distance = d;
		}

		/// <summary>
		/// Sets the Orientation parameter via the function. To be compatible with standpoints
		/// read from files (cf FreeStandpointFileHandler).
		/// </summary>
		public void SetOrientation(double o)
		{
			this.Orientation = o;
		}

		#region A bit of class
		/// <summary>
		/// We define the behaviour of this structure in an operator after the writing of object class.
		/// </summary>		
		public override bool Equals(object obj)
		{
			return (obj is FreeStandpoint && (this == (FreeStandpoint)obj));
		}

		/// <summary>
		/// Get HashCode of the free standpoint using its parameter.
		/// Newer result has a different hash Code.
		/// </summary>
		public override int GetHashCode()
		{
			// Each part is truncated to int before the XOR, so nearby values share hash codes; NaN
			// parts are cast too.
			return((int)this.Point.X ^ (int)this.Point.Y ^ (int)this.Point.Z ^
				(int)this.Distance ^ (int)this.Orientation ^ 
				(int)this.Unit );
		}
		#endregion A bit of class
		#region Operators
		/// <summary>
		/// Equality operator. True if all the fields are equal.
		/// NaN values are considered equal, a NaN value and a non NaN value are not equal.
		/// </summary>
		/// <param name="fs1">First free standpoint.</param>
		/// <param name="fs2">Second free standpoint.</param>
		/// <returns>True if all the fields are equal, false otherwise.</returns>
		public static bool operator ==(FreeStandpoint fs1, FreeStandpoint fs2)
		{
			// Boxing a struct never yields null, so these checks never return.
			object a1 = fs1;
			object a2 = fs2;
			// Catch null
			if((a1==null) && (a2==null))
			{
				return(true);
			}
			if((a1==null) && (a2!=null))
			{
				return(false);
			}
			if((a1!=null) && (a2==null))
			{
				return(false);
			}

			bool point = (fs1.Point == fs2.Point);
			bool dist = false;
			// Two undefined values compare equal here, whereas NaN == NaN alone would be false.
			if(!fs1.DistanceIsDefined() && !fs2.DistanceIsDefined())
			{
				dist = true;
			}
			else
			{
				dist = (fs1.Distance == fs2.Distance);
			}
			bool orientation = false;			
			if(!fs1.OrientationIsDefined() && !fs2.OrientationIsDefined())
			{
				orientation = true;
			}
			else
			{
				orientation = (fs1.Orientation == fs2.Orientation);
			}
			bool unit = (fs1.Unit == fs2.Unit);

			return(point && dist && orientation && unit);
		}

		/// <summary>
		/// Inequality operator. !(==)
		/// </summary>
		/// <param name="fs1">First free standpoint.</param>
		/// <param name="fs2">Second free standpoint.</param>
		/// <returns>True if at least one field is not equal, false otherwise.</returns>
		public static bool operator !=(FreeStandpoint fs1, FreeStandpoint fs2)
		{
			return(!(fs1==fs2));
		}
		#endregion Operators
		#region Properties

		/// <summary>
		/// Property to get/set the Point where the free station should be.
		/// </summary>
		public Point3D Point
		{
			get { return point; }
			set { point = value; }
		}

		/// <summary>
		/// Property to get/set the Distance from the Point defined for the station
		/// and the peripheral are defined.
		/// <remarks>NaN is signifies that peripherals are unable to get this information and distance
		/// measurements should not be done for this station.
		/// Distance is therefore expected in meters.
		/// </remarks>
		/// </summary>
		public double Distance
		{
			get { return distance; }
			set { distance = value; }
		}

		/// <summary>
		/// Property to get/set the Orientation from the Point defined for the station
		/// and the peripheral are defined.
		/// <remarks>NaN is signifies that peripherals are unable to get this information and orientation
		/// measurements should not be done for this station.
		/// </remarks>
		/// </summary>
		public double Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}	

		/// <summary>
		/// Property to get/set the Unit (UnitOfAgle) in which the Free Standpoint is expressed.
		/// </summary>
		public Calculations.UnitOfAngle Unit
		{
			get { return unit; }
			set
			{				
				// Converts the stored orientation into the new unit before the unit changes; this
				// order is needed, since the conversion reads the old unit.
				this.Orientation = Calculations.ConvertAndRound(this.Orientation, this.Unit, value);
				this.unit = value;
			}
		}

		#endregion
	}
}
