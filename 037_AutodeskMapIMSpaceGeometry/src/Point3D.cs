using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.PlaneGeometry;
namespace Autodesk.Map.IM.SpaceGeometry
{
	/// <summary>
	/// Point3D is the structure that is used in Genuine for representing a 3D position.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Some methods of this data type take <see cref="Tolerance"/> as an argument. The tolerance is applied to any operation. The <c>Tolerance.DefaultTolerance</c> property initiate its value to a constant value.
	/// Depending on the environment, you can assign other values to this static property. This impacts the remainder of your session.
	/// </para>
	/// <para>
	/// There is dedicated support for three coordinate values not being a number (have the value <c>NaN</c>) or being infinity (<c>+infinity</c> or <c>-infinity</c>).
	/// A Point3D is undefined if it has at least one Coordinate value set to <c>NaN</c>.
	/// A Point3D is infinite if <c>X</c>, <c>Y</c> or <c>Z</c> coordinate value is <c>+infinity or -infinity</c> and no coordinate is <c>NaN</c>.
	/// </para>
	/// <para>
	/// The behavior for such Points3D are well defined by the concept of hyper jumps. Instead of giving such Points3D a unique artificial value
	/// and then get around problems with such values, it gets its strict definition whenever the system encounters such Point3Ds.
	/// This is the opposite way of solving the problems with a unique value.
	/// </para>
	/// <para>
	/// <see cref="Point3D.Undefined"/> is returned as the normal result for operations where the result isn't well defined. For instance the operation Point3D.CentralPoint
	/// returns Point3D.Undefined when any of the arguments (one or two) are Undefined.
	/// Code analysis in the calling code determines what action is taken by the invoker of the operation.
	/// </para>
	/// </remarks>
	/// <seealso cref="Vector3D"/>
	/// <seealso cref="Tolerance"/>
	[Serializable]
	[DebuggerDisplay("{X}/{Y}/{Z}")]
	public struct Point3D : IBoundingBoxable, IComparable<Point3D>, IEquatable<Point3D>
	{
		/// <summary>
		/// X part of the Point3D.
		/// </summary>
		public double X;

		/// <summary>
		/// Y part of the Point3D.
		/// </summary>
		public double Y;

		/// <summary>
		/// Z part of the Point3D.
		/// </summary>
		public double Z;

		/// <summary>
		/// The Origin Point, which is located at 0,0,0.
		/// </summary>
		public static Point3D Origin
		{
			// A new value is built on each access, so changing the result never affects other
			// callers.
			get { return new Point3D(0, 0, 0); }
		}

		/// <summary>
		/// Represents an undefined Point3D.
		/// </summary>
		/// <remarks>
		/// The values <c>NaN</c> are set for each coordinate.
		/// </remarks>
		public static Point3D Undefined
		{
			get { return new Point3D(double.NaN, double.NaN, double.NaN); }
		}

		/// <summary>
		/// Creates a valid Point3D instance from its parts.
		/// </summary>
		public Point3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

	    /// <summary>
	    /// Builds the point reached by moving p by v.
	    /// </summary>
	    public Point3D(Point3D p, Vector3D v)
	    {
	        X = p.X + v.X;
	        Y = p.Y + v.Y;
	        Z = p.Z + v.Z;
	    }

	    /// <summary>
		/// Returns true if any X, Y or Z value is NaN. Then this is an undefined point. Otherwise false.
		/// </summary>
		public bool IsUndefined
		{
			get { return double.IsNaN(X) || double.IsNaN(Y) || double.IsNaN(Z); }
		}

		/// <summary>
		/// Returns true if the location is +infinity -infinity a well defined or 
		/// otherwise ++ -- +- -+.
		/// </summary>
		public bool IsInfinite
		{
			get
			{
				// Any NaN coordinate gives false. If X is NaN, the later branches fail on their
				// NaN checks too.
				if (double.IsInfinity(X))
				{
					return !double.IsNaN(Y) && !double.IsNaN(Z);
				}
				else if (double.IsInfinity(Y))
				{
					return !double.IsNaN(X) && !double.IsNaN(Z);
				}
				else
				{
					return double.IsInfinity(Z) && !double.IsNaN(X) && !double.IsNaN(Y);
				}
			}
		}

		/// <summary>
		/// Checks if regular. Not undefined or not infinity in any dimension.
		/// </summary>
		public bool IsRegular
		{
			get
			{
				// True only when the point is neither undefined nor infinite.
				return !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z) &&
					!double.IsInfinity(X) && !double.IsInfinity(Y) && !double.IsInfinity(Z);
			}
		}

		/// <summary>
		/// Rounds all coordinates to given number of valid decimals.
		/// </summary>
		/// <param name="tol">The tolerance that is used for rounding.</param>
		public void RoundTo(Tolerance tol)
		{
			// This mutates the struct in place. When it is called on a copy, for example the value
			// of Origin, the rounding is lost.
			if (tol == null)
			{
				throw new ArgumentNullException("tol");
			}

			X = tol.Round(X);
			Y = tol.Round(Y);
			Z = tol.Round(Z);
		}

		/// <summary>
		/// Calculates the distance to anther Point3D.
		/// </summary>
		/// <param name="p">Point3D that is measured to.</param>
		/// <returns>The distance.</returns>
		public double DistanceTo(Point3D p)
		{
			var v = X - p.X;
			var length = v * v;
			v = Y - p.Y;
			length += v * v;
			v = Z - p.Z;
			length += v * v;
			// Example: (0,0,0) to (3,4,0) gives 5. Differences above about 1e154 overflow to
			// infinity when squared.
			return Math.Sqrt(length);
		}

		/// <summary>
		/// Calculates the squared distance to anther Point3D.
		/// </summary>
		/// <param name="p">Point3D that is measured to.</param>
		/// <returns>The distance squared.</returns>
		public double SquaredDistanceTo(Point3D p)
		{
			var v = X - p.X;
			var length = v * v;
			v = Y - p.Y;
			length += v * v;
			v = Z - p.Z;
			length += v * v;
			return length;
		}

		/// <summary>
		/// Checks if another Point3D coordinates are equal within a tolerance.
		/// </summary>
		/// <param name="p">The other Point3D.</param>
		/// <param name="tol">The tolerance that is applied.</param>
		/// <returns>True if design accepts them as equal or False, otherwise.</returns>
		public bool Equals(Point3D p, Tolerance tol)
		{
			if (tol == null)
			{
				throw new ArgumentNullException("tol");
			}

			if (tol.Value == 0.0)
			{
				// A zero tolerance needs exact equality, and this branch uses ==, so any NaN
				// coordinate makes the points unequal.
				return (X == p.X && Y == p.Y && Z == p.Z);
			}

			// Compares squared values to avoid a square root. The test is strict, so points
			// exactly one tolerance apart are unequal, and a NaN distance is never equal.
			return SquaredDistanceTo(p) < tol.ValueSquared;
		}

		/// <summary>
		/// Calculate the central point between this point and another.
		/// </summary>
		public Point3D CentralPoint(Point3D p)
		{
			// Example: (0,0,0) and (2,4,6) give (1,2,3). Opposite infinities add up to NaN, so the
			// result becomes undefined. Very large sums can overflow to infinity before they are
			// halved.
			return new Point3D((X + p.X) * 0.5, (Y + p.Y) * 0.5, (Z + p.Z) * 0.5);
		}

		/// <summary>
		/// Returns the point of a collection that has shortest distance to this point.
		/// </summary>
		/// <param name="points">Collection of points</param>
		/// <returns>One Point3D out of the collection that is closest to this point, or Undefined if the collection is empty.</returns>
		public Point3D FindClosestPoint(ICollection<Point3D> points)
		{
			Point3D minPoint = Undefined;

			double minDistance = double.PositiveInfinity;
			foreach (var point in points)
			{
				double distance = SquaredDistanceTo(point);
				// The IsUndefined test makes sure the first point is taken even if its distance is
				// NaN. Ties keep the earlier point because the comparison is strict. An empty
				// collection returns Undefined.
				if (minPoint.IsUndefined || distance < minDistance)
				{
					minDistance = distance;
					minPoint = point;
				}
			}
			return minPoint;
		}

		/// <summary>
		/// Operator == for easier comparisons. Calls <see cref="Equals(Point3D)"/>.
		/// </summary>
		public static bool operator ==(Point3D x, Point3D y)
		{
			return x.Equals(y);
		}

		/// <summary>
		/// Operator != for easier comparisons. Calls <see cref="Equals(Point3D)"/>.
		/// </summary>
		public static bool operator !=(Point3D x, Point3D y)
		{
			return !x.Equals(y);
		}

		/// <summary>
		/// Casts the Point3D to a Point2D instance ignoring the Z parameter.
		/// </summary>
		/// <returns>The Point2D of this point.</returns>
		public Point2D ToPoint2D()
		{
			return new Point2D(X, Y);
		}

		/// <summary>
		/// Simpler comparison method that checks if the argument is a Point3D.
		/// Calls <see cref="Equals(Point3D)"/>.
		/// </summary>
		/// <returns>True if argument is equal, else false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is Point3D)
			{
				return Equals((Point3D)obj);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Checks is the coordinates are equal. 
		/// </summary>
		/// <param name="p">The other Point3D.</param>
		/// <returns>True if equal.</returns>
		public bool Equals(Point3D p)
		{
			// Uses double.Equals, so NaN matches NaN and Undefined equals Undefined, unlike the ==
			// test in Equals(Point3D, Tolerance). This keeps equality consistent with CompareTo
			// and GetHashCode.
			return X.Equals(p.X) && Y.Equals(p.Y) && Z.Equals(p.Z);
		}

		/// <summary>
		/// Calculates a hash code value (useful for inclusion in HashTables and Dictionaries).
		/// </summary>
		/// <returns>The hash code value.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				var lo = (uint)X.GetHashCode();
				var q = (uint)Y.GetHashCode();
				// Y's hash is rotated by 11 bits and Z's by 21 before the XOR, so swapped
				// coordinates such as (1,2,0) and (2,1,0) do not always collide as a plain XOR
				// would.
				lo ^= (q << 11) | (q >> 21);
				q = (uint)Z.GetHashCode();
				lo ^= (q << 21) | (q >> 11);
				return (int)lo;
			}
		}

		/// <summary>
		/// Calculates the bounding box for this Point3D.
		/// </summary>
		/// <returns>BoundingBox3D</returns>
		public BoundingBox3D<Point3D> CalculateBoundingBox()
		{
			// A single point gives a degenerate box. Min, max and center are the point, and every
			// extent is zero.
			return new BoundingBox(this);
		}

		/// <summary>
		/// The explicit interface member forwards to the typed method, so both return the same box.
		/// </summary>
		IBoundingBox IBoundingBoxable.CalculateBoundingBox()
		{
			return CalculateBoundingBox();
		}

		/// <summary>
		/// Orders by X, then Y, then Z. In each coordinate a NaN sorts before every number and two
		/// NaNs count as equal, so the order stays total and returns 0 exactly when Equals is true.
		/// </summary>
		public int CompareTo(Point3D other)
		{
			var value = X;
			var value2 = other.X;
			if (value < value2)
			{
				return -1;
			}
			if (value > value2)
			{
				return 1;
			}
			if (double.IsNaN(value))
			{
				if (!double.IsNaN(value2))
				{
					return -1;
				}
			}
			else if (double.IsNaN(value2))
			{
				return 1;
			}
			value = Y;
			value2 = other.Y;
			if (value < value2)
			{
				return -1;
			}
			if (value > value2)
			{
				return 1;
			}
			if (double.IsNaN(value))
			{
				if (!double.IsNaN(value2))
				{
					return -1;
				}
			}
			else if (double.IsNaN(value2))
			{
				return 1;
			}
			value = Z;
			value2 = other.Z;
			if (value < value2)
			{
				return -1;
			}
			if (value > value2)
			{
				return 1;
			}
			if (double.IsNaN(value))
			{
				return double.IsNaN(value2) ? 0 : -1;
			}
			return double.IsNaN(value2) ? 1 : 0;
		}

		[Serializable]
		sealed class BoundingBox : BoundingBox3D<Point3D>
		{
			private Point3D point;

			public BoundingBox(Point3D point)
			{
				this.point = point;
			}

			public override double MinX => point.X;

			public override double MinY => point.Y;

			public override double MinZ => point.Z;

			public override double MaxX => point.X;

			public override double MaxY => point.Y;

			public override double MaxZ => point.Z;

			public override Point3D MinPoint => point;

			public override Point3D Center => point;

			public override Point3D MaxPoint => point;

			public override double Width => 0;

			public override double Height => 0;

			public override double Depth => 0;

			public override Point3D BoundedObject => point;
		}

		/// <summary>
		/// An empty point array for reuse.
		/// </summary>
		public static readonly Point3D[] EmptyPointArray = new Point3D[0];
	}
}
