using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry.Properties;
using Autodesk.Map.IM.SpaceGeometry.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.SpaceGeometry
{
	/// <summary>
	/// Represents an infinite, cartesian plane in three dimensions.
	/// </summary>
	[Serializable]
	public sealed class Plane : IComparable<Plane>, IEquatable<Plane>, ISerializable
	{
		#region Public Classes

		/// <summary>
		/// Represents the local coordinate system of planar space in three dimensions.
		/// </summary>
		public sealed class PlaneTransformation
		{
			#region Private Fields

			private readonly Point3D origin;
			private readonly Vector3D x;
			private readonly Vector3D y;

			#endregion Private Fields

			#region Internal Constructors

			/// <summary>
			/// This constructor is internal since it does not protect the
			/// y axis against modifications by the caller of the Y property.
			/// </summary>
			internal PlaneTransformation(Plane plane)
			{
				if (plane == null)
					throw new ArgumentNullException("plane");

				// The normal is unit length, so -d times the normal is the point of the plane
				// nearest the world origin. It serves as the default 2D origin.
				this.origin = new Point3D(-plane.d * plane.a, -plane.d * plane.b, -plane.d * plane.c);
				Vector3D nA = new Vector3D(plane.a, plane.b, plane.c);

				// computing the new x axis

				if (Math.Abs(nA.X) < Math.Abs(nA.Y))
				{
					// The x axis is the cross product of the normal with the world axis it has the
					// smallest component along. Using an axis nearly parallel to the normal would
					// give a cross product near zero and an unstable direction.
					if (Math.Abs(nA.X) < Math.Abs(nA.Z))
					{
						this.x = Vector3D.XAxis.CrossProduct(nA);
					}
					else
					{
						this.x = Vector3D.ZAxis.CrossProduct(nA);
					}
				}
				else
				{
					if (Math.Abs(nA.Y) < Math.Abs(nA.Z))
					{
						// Example: for normal (0,0,1) this branch runs and gives x = (1,0,0) and
						// then y = (0,1,0).
						this.x = Vector3D.YAxis.CrossProduct(nA);
					}
					else
					{
						this.x = Vector3D.ZAxis.CrossProduct(nA);
					}
				}

				this.x.Normalize();
				// Because the normal and x are perpendicular unit vectors, y is unit length
				// without normalizing. Also x cross y equals the normal, so (x, y, normal) is
				// right-handed.
				this.y = nA.CrossProduct(this.x);
			}

			/// <summary>
			/// This constructor should only be called internally.
			/// </summary>
			internal PlaneTransformation(Plane plane, Point3D origin)
			{
				if (plane == null)
					throw new ArgumentNullException("plane");
				if (!origin.IsRegular)
					throw new ArgumentException("origin must be regular", "origin");

				// projecting the point onto to the plane
				Vector3D oVec = new Vector3D(plane.a, plane.b, plane.c);
				// Moving the point back along the unit normal by its signed distance puts the
				// origin on the plane. For any other origin the 2D mapping would not round-trip.
				oVec.Multiply(-(plane.a * origin.X + plane.b * origin.Y + plane.c * origin.Z + plane.d));
				this.origin = new Point3D(origin, oVec);

				// The axes come from the plane's cached default transformation, so both systems
				// have the same orientation and differ only in origin.
				PlaneTransformation pt = plane.Transformation;

				this.x = pt.x;
				this.y = pt.y;
			}

			#endregion Internal Constructors

			#region Public Properties

			/// <summary>
			/// Gets the origin of this plane.
			/// </summary>
			public Point3D Origin
			{
				get
				{
					return this.origin;
				}
			}

			/// <summary>
			/// Gets the direction of the x axis from the origin.
			/// </summary>
			public Vector3D X
			{
				get
				{
					return this.x;
				}
			}

			/// <summary>
			/// Gets the direction of the y axis from the origin.
			/// </summary>
			public Vector3D Y
			{
				get
				{
					return this.y;
				}
			}

			#endregion Public Properties

			#region Public Methods

			/// <summary>
			/// Returns the two-dimensional representation of a three-dimensional point in this plane.
			/// </summary>
			public Point2D Point(Point3D p)
			{
				// The normal component of p is dropped, so a point off the plane gets the
				// coordinates of its projection.
				Vector3D v = new Vector3D(origin, p);
				double x = this.x.DotProduct(v);
				double y = this.y.DotProduct(v);
				return new Point2D(x, y);
			}

			/// <summary>
			/// Returns the three-dimensional representation of a two-dimensional point lying in this plane.
			/// </summary>
			public Point3D Point(Point2D p)
			{
				// This inverts the other Point overload only for points on the plane. Converting
				// an off-plane point and back yields its projection.
				double x = this.origin.X + p.X * this.x.X + p.Y * this.y.X;
				double y = this.origin.Y + p.X * this.x.Y + p.Y * this.y.Y;
				double z = this.origin.Z + p.X * this.x.Z + p.Y * this.y.Z;
				return new Point3D(x, y, z);
			}

			#endregion Public Methods
		}

		#endregion Public Classes

		#region Private Fields

		/// <summary>
		/// Invariant: (a, b, c) is the unit normal and d = -(normal · any point on the plane).
		/// Distance and projection rely on the unit length.
		/// </summary>
		private readonly double a;
		private readonly double b;
		private readonly double c;
		private readonly double d;

		/// <summary>
		/// This is built lazily and is not serialized, so a deserialized plane rebuilds it on first
		/// use.
		/// </summary>
		private PlaneTransformation transformation = null;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// Constructs a Plane using a point located in the plane, and the normal of the plane.
		/// </summary>
		/// <param name="point">A point located in the plane.</param>
		/// <param name="normal">The normal of the plane.</param>
		/// <exception cref="ArgumentOutOfRangeException">Either the <i>point</i> parameter or the <i>normal</i> parameter is undefined or infinite.</exception>
		public Plane(Point3D point, Vector3D normal)
		{
			if (!point.IsRegular)
				throw new ArgumentOutOfRangeException("point", String.Format(Resources.ArgumentInfiniteOrUndefined, "point"));
			if (!normal.IsRegular)
				throw new ArgumentOutOfRangeException("normal", String.Format(Resources.ArgumentInfiniteOrUndefined, "normal"));
			if (normal.IsNullVector)
				throw new ArgumentOutOfRangeException("normal");

			// Normalizing makes a*x + b*y + c*z + d the true signed distance. Example: point
			// (0,0,5) with normal (0,0,2) gives normal (0,0,1) and d = -5.
			normal.Normalize();

			this.a = normal.X;
			this.b = normal.Y;
			this.c = normal.Z;
			this.d = -(point.X * normal.X + point.Y * normal.Y + point.Z * normal.Z);
		}

		/// <summary>
		/// Constructs a Plane using three non-collinear points located in the plane.
		/// </summary>
		/// <param name="firstPoint">A point located in the plane.</param>
		/// <param name="secondPoint">A point located in the plane.</param>
		/// <param name="thirdPoint">A point located in the plane.</param>
		/// <exception cref="PointsCollinearException">The three points are collinear and thus do not uniquely define a plane. No plane is created.</exception>
		/// <exception cref="ArgumentOutOfRangeException">One or more of the specified points are undefined or infinite.</exception>
		public Plane(Point3D firstPoint, Point3D secondPoint, Point3D thirdPoint)
		{
			if (!firstPoint.IsRegular)
				throw new ArgumentOutOfRangeException("firstPoint", String.Format(Resources.ArgumentInfiniteOrUndefined, "firstPoint"));
			if (!secondPoint.IsRegular)
				throw new ArgumentOutOfRangeException("secondPoint", String.Format(Resources.ArgumentInfiniteOrUndefined, "secondPoint"));
			if (!thirdPoint.IsRegular)
				throw new ArgumentOutOfRangeException("thirdPoint", String.Format(Resources.ArgumentInfiniteOrUndefined, "thirdPoint"));

			Vector3D dir1 = new Vector3D(firstPoint, secondPoint);
			Vector3D dir2 = new Vector3D(firstPoint, thirdPoint);
			// The normal follows the right-hand rule from first→second to first→third. Swapping
			// the second and third points flips it, and the planes then compare unequal.
			Vector3D normal = dir1.CrossProduct(dir2);

			if (normal.IsNullVector)
				throw new PointsCollinearException();

			normal.Normalize();

			this.a = normal.X;
			this.b = normal.Y;
			this.c = normal.Z;
			this.d = -(firstPoint.X * normal.X + firstPoint.Y * normal.Y + firstPoint.Z * normal.Z);
		}

		/// <summary>
		/// Creates a plane with the specified components.
		/// </summary>
		private Plane(double a, double b, double c, double d)
		{
			// The components are stored as given. Callers must pass a unit normal to keep the
			// class invariant.
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
		}

		#endregion Public Constructors

		#region Private Constructors

		private Plane(SerializationInfo information, StreamingContext context)
		{
			// The stored values are used without any check of the normal's length.
			this.a = (double) information.GetValue("a", typeof(double));
			this.b = (double) information.GetValue("b", typeof(double));
			this.c = (double) information.GetValue("c", typeof(double));
			this.d = (double) information.GetValue("d", typeof(double));
		}

		#endregion Private Constructors

		#region Public Properties

		/// <summary>
		/// Gets a point lying in the plane.
		/// </summary>
		public Point3D Point
		{
			get
			{
				// This is the point of the plane closest to the world origin.
				return new Point3D(-d * a, -d * b, -d * c);
			}
		}

		/// <summary>
		/// Gets a vector normal to the plane.
		/// </summary>
		public Vector3D Normal
		{
			get
			{
				return new Vector3D(a, b, c);
			}
		}

		/// <summary>
		/// Gets or makes the default coordinate system for the plane.
		/// </summary>
		public PlaneTransformation Transformation
		{
			get
			{
				// Concurrent first calls may each build an instance. Since the axes depend only on
				// a, b, c and d, they come out equal.
				if (this.transformation == null)
				{
					this.transformation = new PlaneTransformation(this);
				}

				return this.transformation;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Calculates the shortest distance from the specified point to the plane.
		/// </summary>
		public double DistanceTo(Point3D p)
		{
			// Example: with normal (0,0,1) and d = -5, the point (1,1,7) gives |7 - 5| = 2.
			// Non-finite coordinates give NaN or infinity.
			return Math.Abs(a * p.X + b * p.Y + c * p.Z + d);
		}

		/// <summary>
		/// Returns the point on the plane that is closest to a point in three-dimensional space.
		/// </summary>
		/// <param name="p">A three-dimensional point, not necessarily in the plane.</param>
		/// <returns>The point in the plane that is closest to the give point.</returns>
		public Point3D Projection(Point3D p)
		{
			Vector3D v = new Vector3D(a, b, c);
			// The signed distance is negated so that p moves onto the plane from either side.
			v.Multiply(-(a * p.X + b * p.Y + c * p.Z + d));
			return new Point3D(p, v);
		}

		/// <summary>
		/// Determines whether a three-dimensional point is located on the plane within a given tolerance.
		/// </summary>
		/// <returns>
		/// <para>true, if the specified point is within <i>tol</i> of the plane.</para>
		/// <para>false, otherwise.</para>
		/// </returns>
		public bool IsInTolerance(Point3D p, Tolerance tol)
		{
			double d = DistanceTo(p);
			// The zero test lets a point exactly on the plane pass even when tol.Value is 0. The
			// strict comparison alone would reject it.
			return ((d == 0) || (d < tol.Value));
		}

		/// <summary>
		/// Returns a new plane geometrically equal to this plane, except with the opposite normal.
		/// </summary>
		public Plane GetReversed()
		{
			// we can copy the private fields, since the a, b, c and d are readonly
			return new Plane(-this.a, -this.b, -this.c, -this.d);
		}

		#region IComparable Members

		/// <overloads>
		/// Compares the current Plane with one Planes and returns a value that
		/// indicates whether the current Plane comes before, after the provided one, the same
		/// as the provided one in the sort order.
		/// </overloads>
		/// <summary>
		/// Compares the current Plane with a given Plane and returns a value
		/// that indicates whether the current Plane comes before, after the
		/// provided one, the same as the provided one in the sort order.
		/// </summary>
		/// <remarks>
		/// <para>This method compares each member of the two
		/// Planes in turn until meets a sort order.</para>
		/// </remarks>
		/// <param name="other">Plane to compare with the current Plane.</param>
		/// <returns>A negative value, zero or a positive value if the current Plane comes before,
		/// is the same as, or comes after the provided one.</returns>
		public int CompareTo(Plane other)
		{
			// A non-null plane always sorts before null.
			if (other == null)
				return -1;

			int result = this.a.CompareTo(other.a);

			if (result == 0)
			{
				result = this.b.CompareTo(other.b);

				if (result == 0)
				{
					result = this.c.CompareTo(other.c);

					if (result == 0)
					{
						result = this.d.CompareTo(other.d);
					}
				}
			}

			return result;
		}

		#endregion

		#region IEquatable and object Members

		/// <summary>
		/// Overloaded. Indicates whether the current Plane is equal to another object of
		/// the same type.
		/// </summary>
		/// <param name="obj">A Plane to compare the current object with.</param>
		/// <returns><see langword="true"/> if the Planes are equal, or <see
		/// langword="false"/> otherwise.</returns>
		/// <seealso cref="Equals(object)"/>
		public override bool Equals(object obj)
		{
			return Equals(obj as Plane);
		}

		/// <summary>
		/// Overloaded. Indicates whether the current Plane is equal to a another Plane.
		/// </summary>
		/// <param name="plane">A Plane to compare the current Plane to.</param>
		/// <returns><see langword="true"/> if the Planes are equal, or <see
		/// langword="false"/> otherwise.</returns>
		public bool Equals(Plane plane)
		{
			if (plane == null)
				return false;

			// This compares components exactly. A reversed plane covers the same points but is not
			// equal.
			return (this.a == plane.a) && (this.b == plane.b) && (this.c == plane.c) && (this.d == plane.d);
		}

		/// <summary>
		/// Generates a hash for the current Plane. To be used this in hash tables
		/// where Plane objects can be stored along with others.
		/// </summary>
		/// <returns>Hash value to identify the Plane in hast tables.</returns>
		public override int GetHashCode()
		{
			uint res;

			res = (uint) this.a.GetHashCode();

			uint temp;
			temp = (uint) this.b.GetHashCode();
			// Each component's hash is rotated by a different amount before XOR, so swapping
			// components changes the result.
			res ^= (temp << 8) | (temp >> 24);

			temp = (uint) this.c.GetHashCode();
			res ^= (temp << 16) | (temp >> 16);

			temp = (uint) this.d.GetHashCode();
			res ^= (temp << 24) | (temp >> 8);

			return (int) res;
		}

		#endregion IEquatable and object Members

		/// <summary>
		/// Implements the ISerializable interface and returns the data needed to serialize the plane.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("a", this.a);
			info.AddValue("b", this.b);
			info.AddValue("c", this.c);
			info.AddValue("d", this.d);
		}

		#endregion Public Methods

		#region Public static member functions

		/// <summary>
		/// Finds the least squares fit of the set of points.
		/// </summary>
		[CanBeNull]
		public static Plane LeastSquaresFit(IEnumerable<Point3D> points)
		{
			// This returns null for null or empty input, or when the sums overflow.
			if (points == null)
				return null;

			double xsum = 0;
			double ysum = 0;
			double zsum = 0;
			double xxsum = 0;
			double xysum = 0;
			double xzsum = 0;
			double yysum = 0;
			double yzsum = 0;
			double zzsum = 0;

			using (IEnumerator<Point3D> enumerator = points.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					return null;

				// All points are shifted by the first point before summing. This limits
				// cancellation for coordinates far from the origin. The first point contributes
				// (0,0,0) but is still counted in n.
				double x = enumerator.Current.X;
				double y = enumerator.Current.Y;
				double z = enumerator.Current.Z;
				int n = 1;

				while (enumerator.MoveNext())
				{
					Point3D p = enumerator.Current;
					double newX = p.X - x;
					double newY = p.Y - y;
					double newZ = p.Z - z;

					xsum += newX;
					ysum += newY;
					zsum += newZ;

					xxsum += newX * newX;
					xysum += newX * newY;
					xzsum += newX * newZ;
					yysum += newY * newY;
					yzsum += newY * newZ;
					zzsum += newZ * newZ;

					n++;
				}

				if (Double.IsInfinity(xsum) || Double.IsNaN(xsum) || Double.IsInfinity(ysum) || Double.IsNaN(ysum) || Double.IsInfinity(zsum) || Double.IsNaN(zsum))
					return null;

				// Example: x = 10 and 12 shift to 0 and 2, giving a sum of 2, a square sum of 4
				// and n = 2. The mean is 1, the central square sum is 4 - 2*1 = 2, and the
				// centroid x is 10 + 1 = 11.
				double linFac = 1.0 / n;
				xsum *= linFac;
				ysum *= linFac;
				zsum *= linFac;

				xxsum -= (double) n * xsum * xsum;
				xysum -= (double) n * xsum * ysum;
				xzsum -= (double) n * xsum * zsum;
				yysum -= (double) n * ysum * ysum;
				yzsum -= (double) n * ysum * zsum;
				zzsum -= (double) n * zsum * zsum;

				xsum += x;
				ysum += y;
				zsum += z;
			}

			// A zero diagonal scatter means every point shares that coordinate, so that axis is
			// the normal. A single point gives all zeros and thus a horizontal plane through it.
			if (xxsum == 0 || yysum == 0 || zzsum == 0)
			{
				if (zzsum == 0)
					return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(0, 0, 1));
				else if (yysum == 0)
					return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(0, -1, 0));
				else
					return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(1, 0, 0));
			}

			// These are the lower coefficients of the monic characteristic polynomial λ³ -
			// trace·λ² + (sum of principal 2×2 minors)·λ - det of the scatter matrix. Its roots
			// are the eigenvalues.
			double[] roots = RootFinder.MonicCubicFunction(
				-(xxsum + yysum + zzsum),
				-(xysum * xysum + xzsum * xzsum + yzsum * yzsum - xxsum * yysum - xxsum * zzsum - yysum * zzsum),
				-(xxsum * yysum * zzsum - xxsum * yzsum * yzsum - xysum * xysum * zzsum + 2 * (xysum * xzsum * yzsum) - xzsum * xzsum * yysum));

			double lambda;

			// The smallest eigenvalue belongs to the direction of least spread, which is the
			// normal of the fitted plane.
			if (roots.Length == 3)
				lambda = Math.Min(roots[0], Math.Min(roots[1], roots[2]));
			else if (roots.Length == 1)
				lambda = roots[0];
			else if (roots.Length == 0)
				return null;
			else
				lambda = Math.Min(roots[0], roots[1]);

			// This solves (S - λI)v = 0 on a copy. The checks below still read the unreduced sums.
			double[][] matrix = new double[][] {
				new double[] {xxsum - lambda, xysum        , xzsum        },
				new double[] {xysum         , yysum - lambda, yzsum        },
				new double[] {xzsum         , yzsum        , zzsum - lambda}
			};

			// Partial pivoting on the first column keeps the elimination factors at magnitude 1 or
			// less.
			int cpivot = Math.Abs(matrix[0][0]) >= Math.Abs(matrix[1][0]) ?
						 (Math.Abs(matrix[0][0]) >= Math.Abs(matrix[2][0]) ? 0 : 2) :
						 (Math.Abs(matrix[1][0]) >= Math.Abs(matrix[2][0]) ? 1 : 2);

			if (cpivot != 0)
			{
				double[] temp = matrix[0];
				matrix[0] = matrix[cpivot];
				matrix[cpivot] = temp;
			}

			if (matrix[0][0] != 0)
			{
				double factor = matrix[1][0] / matrix[0][0];
				matrix[1][0] = 0;
				matrix[1][1] = matrix[1][1] - factor * matrix[0][1];
				matrix[1][2] = matrix[1][2] - factor * matrix[0][2];

				factor = matrix[2][0] / matrix[0][0];
				matrix[2][0] = 0;
				matrix[2][1] = matrix[2][1] - factor * matrix[0][1];
				matrix[2][2] = matrix[2][2] - factor * matrix[0][2];
			}

			if (Math.Abs(matrix[1][1]) < Math.Abs(matrix[2][1]))
			{
				double[] temp = matrix[1];
				matrix[1] = matrix[2];
				matrix[2] = temp;
			}

			// This first tries a normal with z = 1. It cannot succeed when the true normal is
			// horizontal.
			if (matrix[1][1] != 0 && matrix[0][0] != 0)
			{
				double normB = -matrix[1][2] / matrix[1][1];
				double normA = (-matrix[0][2] - normB * matrix[0][1]) / matrix[0][0];

				// The candidate is accepted only if it satisfies the unreduced system. The
				// tolerance is scaled by the candidate's length and by the spread of the points.
				double tol = Math.Sqrt(normA * normA + normB * normB + 1) * 1e-9 * Math.Max(1.0, xxsum + yysum + zzsum);

				if (Math.Abs(xxsum * normA + xysum * normB + xzsum - normA * lambda) < tol &&
					Math.Abs(xysum * normA + yysum * normB + yzsum - normB * lambda) < tol &&
					Math.Abs(xzsum * normA + yzsum * normB + zzsum - lambda) < tol)
				{
					return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(normA, normB, 1));
				}
			}

			// This next tries a horizontal normal (loneB, -1, 0), taken from the first reduced
			// row.
			if (matrix[0][0] != 0)
			{
				double loneB = matrix[0][1] / matrix[0][0];
				double tol = Math.Sqrt(loneB * loneB + 1) * 1e-9 * Math.Max(1.0, xxsum + yysum + zzsum);

				if (Math.Abs(xxsum * loneB - xysum - loneB * lambda) < tol &&
					Math.Abs(xysum * loneB - yysum + lambda) < tol &&
					Math.Abs(xzsum * loneB - yzsum) < tol)
				{
					return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(loneB, -1, 0));
				}
			}

			// Last, the x axis is tried as the normal, which holds when the first column of S - λI
			// vanishes.
			if (Math.Abs(xxsum - lambda) < 1e-9 && Math.Abs(xysum) < 1e-9 && Math.Abs(xzsum) < 1e-9)
			{
				return new Plane(new Point3D(xsum, ysum, zsum), new Vector3D(1, 0, 0));
			}

			return null;
		}

		#endregion Public static member functions
	}
}
