using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// An Autodesk.Map.IM.PlaneGeometry.Point2D represents a vertex in a 2-dimensional
	/// Cartesian coordinate system.
	/// <para/>
	/// As this structure per se is not likely to get polymorphic, it is sealed.
	/// This in turn allows the JIT compiler to use faster calling sequences.
	/// </summary>
	[Serializable()]
	[System.Diagnostics.DebuggerDisplay("{X}/{Y}")]
	public struct Point2D :
		IBoundingBoxable,
		IComparable<Point2D>,
		IEquatable<Point2D>
	{
		#region Fields
		/// <summary>
		/// The array of zero Points
		/// </summary>
		/// <remarks>
		/// Software developers may use this field extensively as an potential
		/// optimization to avoid the large number of instantiations of the
		/// zero array (<c>new T[0]</c>).
		/// </remarks>
		public static readonly Point2D[] EmptyPointArray = new Point2D[0];


		/// <summary>
		/// The x and y coordinates of the point
		/// </summary>
		public double X, Y;
		#endregion


		#region Construction
		/// <summary>
		/// Constructs a <c>Point2D</c> instance with the specified coordinates.
		/// </summary>
		/// <param name="x">the x coordinate</param>
		/// <param name="y">the y coordinate</param>
		public Point2D(double x, double y)
		{
			X = x;
			Y = y;
		}
		/// <summary>
		/// Constructs a new <c>Point2D</c> instance by adding a <c>Vector2D</c>
		/// instance to its first argument,a Point2D. 
		/// </summary>
		/// <param name="p">The <c>Point2D</c> instance to which</param>
		/// <param name="v">the <c>Vector2D</c> instance is added.</param>
		public Point2D(
			Point2D p,
			Vector2D v	)
		{
			X = p.X + v.X;
			Y = p.Y + v.Y;
		}

		/// <summary>
		/// A degenerate box: every corner and the center are the point itself, and Width and Height
		/// are zero. It holds its own copy of the struct, so later changes to the source point do
		/// not reach it.
		/// </summary>
		[Serializable()]
		sealed class BoundingBox: Autodesk.Map.IM.PlaneGeometry.BoundingBox<Point2D>
		{
			Point2D point;

			public BoundingBox(Point2D point) { this.point = point; }

			public sealed override double MinX { get { return this.point.X; } }
			public sealed override double MinY { get { return this.point.Y; } }

			public sealed override double MaxX { get { return this.point.X; } }
			public sealed override double MaxY { get { return this.point.Y; } }

			public sealed override Point2D BottomLeft { get { return point; } }
			public sealed override Point2D Center { get { return point; } }
			public sealed override Point2D TopRight { get { return point; } }

			public sealed override double Width { get { return 0; } }
			public sealed override double Height { get { return 0; } }

			public sealed override Point2D BoundedObject { get { return this.point; } }
		}
		#endregion


		#region Undefined/Defined
		/// <summary>
		/// (<c>0,0</c>): The origin of the plane
		/// </summary>
		public static Point2D Origin
		{
			// default(Point2D) has both coordinates zero.
			get { return default(Point2D); }
		}
		/// <summary>
		/// A point whose coordinates are both undefined (<c>Double.NaN</c>).
		/// </summary>
		public static Point2D Undefined
		{
			get { return new Point2D(Double.NaN, Double.NaN); }
		}
		/// <summary>
		/// Returns <c>true</c> if either <c>X</c> or <c>Y</c> is undefined
		/// (<c>Double.NaN</c>), otherwise <c>false</c>
		/// </summary>
		public bool IsUndefined
		{
			get { return (Double.IsNaN(X) || Double.IsNaN(Y)); }
		}
		/// <summary>
		/// Returns <c>true</c> if at least one of <c>X</c> or <c>Y</c> is
		/// infinite, i.e. <c>Double.PositiveInfinity</c> or <c>Double.NegativeInfinity</c>,
		/// and the other one is not <c>Double.NaN</c>, otherwise <c>false</c>
		/// </summary>
		public bool IsInfinite
		{
			get
			{
				// A point with one infinite and one NaN coordinate counts as undefined, not
				// infinite. That makes IsUndefined, IsInfinite and IsRegular mutually exclusive.
				return
					(Double.IsInfinity(X) && !Double.IsNaN(Y))
					||
					(Double.IsInfinity(Y) && !Double.IsNaN(X));
			}
		}
		/// <summary>
		/// Returns <c>true</c> if neither <c>X</c> nor <c>Y</c> is
		/// <c>Double.NaN</c> or infinite, otherwise <c>false</c>.
		/// </summary>
		public bool IsRegular
		{
			get
			{
				return
					!Double.IsNaN(X)
					&&
					!Double.IsNaN(Y)
					&&
					!Double.IsInfinity(X)
					&&
					!Double.IsInfinity(Y);
			}
		}
		#endregion


		#region Operations
		/// <summary>
		/// Applies the specified <c>tolerance</c> object to round this Point2D's
		/// values.
		/// </summary>
		/// <param name="tol">The tolerance used for rounding.</param>
		public void RoundTo(Tolerance tol)
		{
			// This changes the instance itself. Called on a copy of a struct, such as a value read
			// from a list indexer, it leaves the stored point unchanged.
			if(tol==null) throw new ArgumentNullException("tol");
			X = tol.Round(X);
			Y = tol.Round(Y);
		}

		/// <summary>
		/// Returns the distance between this Point2D instance
		/// and another specified instance.
		/// </summary>
		/// <param name="p">The point to measure the distance to.</param>
		/// <returns>
		/// The distance between this instance and <c>p</c>.
		/// </returns>
		public double DistanceTo(Point2D p)
		{
			double x = this.X - p.X;
			double y = this.Y - p.Y;
			// Coordinate differences above about 1e154 square to infinity, so the distance becomes
			// infinite.
			double v = x*x + y*y;
			return Math.Sqrt(v);
		}

		/// <summary>
		/// Returns the square of the distance between this instance and
		/// the specified point <c>p</c>.
		/// <para/>
		/// This is a particularly good way for constructing a criterion for
		/// comparing the distance between two Point2D instances to another
		/// distance: For example, checking whether the distance between a
		/// given pair of points is smaller than the square root of fifty can be done
		/// using:
		/// <c>
		/// if(p.DistanceTo(q)&lt;Math.Sqrt(50.0)) ...
		/// </c>
		/// or the more efficient way:
		/// <c>
		/// if(p.SquaredDistanceTo(q)&lt;50.0) ...
		/// </c>
		/// When comparing against several distances, caching the result may accelerate further :
		/// <c>
		/// double d2 = p.SquaredDistanceTo(q);
		/// if(d2&lt;50.0 || d2&lt;100.0) ...
		/// </c>
		/// </summary>
		/// <param name="p">The Point2D instance to evaluate the squared distance to.</param>
		/// <returns>
		/// The squared distance between this instance and <c>p</c>.
		/// </returns>
		public double SquaredDistanceTo(Point2D p)
		{
			// Skipping the square root keeps the result monotonic with the distance, so
			// comparisons against a squared limit give the same answer.
			double x = this.X -p.X;
			double y = this.Y -p.Y;
			double v = x*x + y*y;
			return v;
		}

		/// <summary>
		/// Determines if the specified point, <c>p</c> lies within the specified
		/// tolerance's distance from this instance.
		/// </summary>
		/// <param name="p">The point that is evaluated for near-coincidence.</param>
		/// <param name="tol">the specified tolerance</param>
		/// <returns>
		/// <c>True</c> if <c>tol.Value</c> is nonzero and greater than the distance
		/// between this instance and <c>p</c>.
		/// <para/>
		/// If <c>tol.Value</c> is zero, the method return true if the
		/// corresponding coordinate values are equal.
		/// </returns>
		public bool Equals(Point2D p, Tolerance tol)
		{
			if(tol==null) throw new ArgumentNullException("tol");

			// Zero tolerance needs an exact test, since a squared distance is never below zero.
			// That test uses ==, so NaN coordinates never match here, whereas Equals(Point2D) and
			// the == operator treat NaN as equal to NaN. Otherwise points exactly tol.Value apart
			// are not equal, because the comparison is strict.
			if(tol.Value==0.0)	return (this.X==p.X && this.Y==p.Y);
			else				return SquaredDistanceTo(p)<tol.ValueSquared;
		}

		/// <summary>
		/// Returns the central point between two Point2D instances, i,e the
		/// Point2D being between the two.
		/// </summary>
		/// <param name="p">The other point.</param>
		/// <returns>
		/// The central Point2D, i.e. located at the average value of the corresponding
		/// x and y coordinates.
		/// </returns>
		public Point2D CentralPoint(Point2D p)
		{
			// The sum is formed before halving, so two coordinates near Double.MaxValue give an
			// infinite result.
			Point2D	cp = new Point2D(
				(this.X + p.X)*0.5,
				(this.Y + p.Y)*0.5);
			return cp;
		}

		/// <summary>
		/// Returns the Point2D instance being closest to this instance in a collection.
		/// </summary>
		/// <param name="points">
		/// The points to search.
		/// </param>
		/// <returns>
		/// The point in <c>points</c> that is closest to this
		/// instance. The distance is qualified using the Euclidean quadratic norm.
		/// <para/>
		/// If more than one point of the collection is closest to this instance,
		/// the first of those occurring in the collection is returned.
		/// </returns>
		public Point2D FindClosestPoint(ICollection<Point2D> points)
		{
			Point2D closestPointSoFar = Undefined;
			double closestSquaredDistSoFar = Double.PositiveInfinity;

			foreach(Point2D p in points)
			{
				double squaredDistance = this.SquaredDistanceTo(p);
				// The IsUndefined test takes the first point even when its squared distance is NaN
				// or infinite, so a candidate is always chosen. Strict less-than keeps the
				// earliest of equally close points. An empty collection returns Undefined. If an
				// undefined point is the current candidate, the next point replaces it regardless
				// of distance.
				if(closestPointSoFar.IsUndefined || squaredDistance<closestSquaredDistSoFar)
				{
					closestSquaredDistSoFar = squaredDistance;
					closestPointSoFar       = p;
				}
			}
			return closestPointSoFar;
		}
		#endregion


		#region Comparison
		/// <summary>
		/// Determines whether the specified objects are equal.
		/// </summary>
		/// <param name="x">An object.</param>
		/// <param name="y">An object.</param>
		/// <returns>
		/// <c>true</c> if <c>x</c> and <c>y</c> are equal, otherwise
		/// <c>false</c>
		/// </returns>
		public static bool operator ==(Point2D x, Point2D y)
		{   return x.Equals(y); }
		/// <summary>
		///	Determines whether the specified objects are unequal.
		/// </summary>
		/// <param name="x">An object.</param>
		/// <param name="y">An object.</param>
		/// <returns>
		/// <c>false</c> if <c>x</c> and <c>y</c> are equal,
		/// otherwise <c>true</c>
		/// </returns>
		public static bool operator !=(Point2D x, Point2D y)
		{   return !x.Equals(y); }
		/// <summary>
		/// Compares two Point2D objects, and like a true <c>IEquable</c> implementation
		/// <c>false</c> is also returned, if the arguments are not both of type <c>Point2D</c>.
		/// </summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns>
		/// <c>true</c> if <c>obj</c> is a Point2D equal to this instance, otherwise <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{   return obj is Point2D && Equals((Point2D)obj); }
		/// <summary>
		/// Determines whether the item held by this instance is equal to
		/// an item given as argument.
		/// </summary>
		/// <param name="p">The point to compare with.</param>
		/// <returns>
		/// <c>true</c> if <c>p</c> is equal to the item held by
		/// this instance, otherwise <c>false</c>.
		/// </returns>
		public bool Equals(Point2D p)
		{ return this.X.Equals(p.X) && this.Y.Equals(p.Y); }
		/// <summary>
		/// Returns the hashcode of this point.
		/// </summary>
		/// <returns>The hashcode.</returns>
		/// <remarks>All bits of the hashcode are used.</remarks>
		public override int GetHashCode()
		{
			//
			// Note:
			// The intention is to use both ends of X and of Y for
			// ensuring that all four ends are used.
			//
			uint h=(uint)this.X.GetHashCode();
			uint v=(uint)this.Y.GetHashCode();
			// Rotating Y's hash by 16 bits keeps swapped coordinates apart. A plain XOR would give
			// every point (a,a) the hash 0, and (a,b) the same hash as (b,a).
			h ^= ( v<<16 | v>>16 );
			return (int)h;
		}

		#endregion


		#region BoundingBox
		public Autodesk.Map.IM.PlaneGeometry.BoundingBox<Point2D> CalculateBoundingBox()
		{
			return new BoundingBox(this);
		}

		/// <summary>
		/// Forwards to the typed method, so both paths produce the same zero-size box.
		/// </summary>
		IBoundingBox IBoundingBoxable.CalculateBoundingBox()
		{
			return CalculateBoundingBox();
		}
		#endregion


		#region Sorting
		public int CompareTo(Point2D other)
		{
			//
			// Note:
			//		As weird as it may look, this code has been implemented to
			//		maintain a total ordering (and handles NaN specially).
			//
			// Home made decision tree.
			//
			double thisX = this.X, thatX = other.X;
			if(thisX<thatX)
				return -1;
			if(thisX>thatX)
				return 1;
			double thisY = this.Y, thatY = other.Y;
			// Here neither X is less or greater than the other, so they are equal or at least one
			// is NaN. NaN sorts before every number, including negative infinity, and two NaNs
			// rank equal, which keeps the order total. For example, (NaN,5) sorts before
			// (-Infinity,0).
			if(thisY==thatY)
			{
				if(thisX!=thatX)
				{
					if(Double.IsNaN(thisX))
					{
						if(Double.IsNaN(thatX)) return 0;
						else return -1;
					}
					else
						return 1;
				}
				else
					return 0;
			}
			else
			{
				// Same rule for Y once the X values match: (1,NaN) sorts before (1,2), and (1,NaN)
				// ranks equal to (1,NaN).
				if(thisX==thatX)
				{
					if(thisY<thatY)	return -1;
					if(thisY>thatY)	return 1;
					if(Double.IsNaN(thisY))
					{
						if(Double.IsNaN(thatY)) return 0;
						else return -1;
					}
					else
						return 1;
				}
				else
				{
					// thisX != thatX holds.
					if(Double.IsNaN(thisX))
					{
						// Both X values are NaN, so the order falls through to Y under the same
						// NaN-first rule.
						if(Double.IsNaN(thatX))
						{
							if(thisY<thatY)	return -1;
							if(thisY>thatY)	return 1;
							if(Double.IsNaN(thisY))
							{
								if(Double.IsNaN(thatY)) return 0;
								else return -1;
							}
							else
								return 1;
						}
						else
							return -1;
					}
					else
						return 1;
				}
			}
		}
		#endregion
	}
}
