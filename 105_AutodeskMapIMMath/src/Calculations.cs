using System;
using System.Collections;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// Calculations is a collection of analytic routines. 
	/// </summary>
	public class Calculations
	{
		/// <summary>
		/// Minimal value to approximate the Coordinates.
		/// </summary>
		private static double tolerance = 0.0005;

		/// <summary>
		/// true means angles are measured clockwise. The polar routines negate angles when it is
		/// set.
		/// </summary>
		private static bool senseOfRotation = true;
		private static bool _safeModus = true;

		/// <summary>
		/// Different units for measuring angles.
		/// Radions, Gons, Degrees
		/// </summary>
		public enum UnitOfAngle
		{
			/// <summary>
			/// Angles are measured in radians
			/// </summary>
			Radians,
			/// <summary>
			/// Angles are measured in Gons
			/// </summary>
			Gons,
			/// <summary>
			/// Angles are measured in Degrees
			/// </summary>
			Degrees
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Calculations()
		{
		}

		/// <summary>
		/// Calculates the angle between two vectors.
		/// </summary>
		/// <param name="vect1">First vector.</param>
		/// <param name="vect2">Second vector.</param>
		/// <param name="unit">Unit that the result is measured in (Degrees, Gons, Radians).</param>
		/// <returns>Angle between the two vectors in the unit specified Default unit is <b>radians</b></returns>
		public static double Angle(Vector3D vect1, Vector3D vect2, UnitOfAngle unit)
		{
			return vect1.Angle(vect2, unit);
		}

		/// <summary>
		/// Calculates the azimuth between two points in anticlockwise systems. 
		/// </summary>
		/// <param name="point1">Starting point.</param>
		/// <param name="point2">End point.</param>
		/// <param name="unit">UnitOfAngle. Default unit is <b>rad</b></param>
		/// <param name="clockWise">Angle should be measured clockwise (<c>true</c>) or anticlockwise (<c>false</c>)</param>
		/// <returns>angle between the two points</returns>
		/// <remarks>If one of the points is not defined NaN is returned.</remarks>
		public static double Azimuth(Point3D point1, Point3D point2, UnitOfAngle unit, bool clockWise)
		{
			// Null and undefined points give NaN instead of an exception, so callers must test the
			// result for NaN.
			if (point1 == null || point2 == null || point1.IsDefined() == false || point2.IsDefined() == false)
			{
				return double.NaN;
			}
			Vector3D vect12 = new Vector3D(point1, point2);
			Vector3D northVect = new Vector3D(0, 1, 0.0);
			double angle;

			// Azimuths are measured from the +Y axis (north). Some other routines below measure
			// from +X instead.
			angle = northVect.Angle(vect12, unit);
			if (clockWise == false)
			{
				angle = -1 * angle;
			}
			// Converting to the same unit folds the value into one full turn, so the negated
			// anticlockwise angle stays positive. Example: -90 degrees becomes 270.
			return ConvertAndRound(angle, unit, unit);
		}

		/// <summary>
		/// Calculates the azimuth between two points in anticlockwise systems. 
		/// </summary>
		/// <param name="point1">Starting point.</param>
		/// <param name="point2">End point.</param>
		/// <param name="unit">UnitOfAngle. Default unit is <b>rad</b></param>
		/// <returns>angle between the two points</returns>
		public static double Azimuth(Point3D point1, Point3D point2, UnitOfAngle unit)
		{
			return Azimuth(point1,point2,unit,true);
		}

		/// <summary>
		/// Calculates the azimuth between two points in an anticlockwise system 
		/// </summary>
		/// <param name="point1">Starting point.</param>
		/// <param name="point2">End point.</param>
		/// <returns>angle between the two points in radiants</returns>
		public static double Azimuth(Point3D point1, Point3D point2)
		{
			return Azimuth(point1, point2, UnitOfAngle.Radians, true);
		}

		/// <summary>
		/// Calculates the point on the arc through three points for which the chord from the start point
		/// has the given pitch (height of the arc above the chord).
		/// </summary>
		/// <param name="point1">First point of the arc.</param>
		/// <param name="point2">Second point of the arc.</param>
		/// <param name="point3">Third point of the arc.</param>
		/// <param name="pitch">Pitch.</param>
		/// <param name="pitchPoint">The calculated point, <c>null</c> if it can't be calculated.</param>
		/// <returns><c>true</c> if the calculated point is located on the arc, else <c>false</c>.</returns>
		public static bool PitchPoint(Point3D point1, Point3D point2, Point3D point3, double pitch, out Point3D pitchPoint)
		{
			try
			{
				pitchPoint = null;
				if (point1 == null || point2 == null || point3 == null || point1.IsDefined() == false || point2.IsDefined() == false || point3.IsDefined() == false)
				{
					return false;
				}
				Arc arc = new Arc(point1, point2, point3);
				// Only arcs up to a half circle are accepted. On those, the sagitta grows steadily
				// with the chord, so a single chord end matches a given pitch.
				if (arc == null || arc.IsDefined() == false || arc.Sigma > System.Math.PI)
				{
					return false;
				}
				// height of the whole arc above its chord
				double arcHeight = arc.Radius - arc.Radius * System.Math.Cos(arc.Sigma / 2);
				// A pitch higher than the whole arc's sagitta would put the chord end beyond the
				// arc. For a pitch above 2R it would also push the cosine below -1, where Acos
				// returns NaN.
				if (ToleranceSmaller(arcHeight, pitch))
				{
					return false;
				}
				// The pitch (sagitta) of a chord with half-angle a is R - R*cos(a), so cos(a) = (R
				// - pitch) / R. Example: R = 10 and pitch = 2 give cos(a) = 0.8, a ≈ 0.6435 rad,
				// and a rotation of ≈ 1.287 rad from the start point.
				double cosinus = (arc.Radius - pitch) / arc.Radius;
				double halfAngle = System.Math.Acos(cosinus);
				Vector3D radiusVector = new Vector3D(arc.Center, arc.StartPoint);
				// The rotation sign follows the arc direction so that the rotated radius moves
				// from the start point into the arc, not away from it.
				if (arc.Clockwise)
				{
					radiusVector.Rotate(-2 * halfAngle, UnitOfAngle.Radians);
				}
				else
				{
					radiusVector.Rotate(2 * halfAngle, UnitOfAngle.Radians);
				}
				pitchPoint = new Point3D(arc.Center.X + radiusVector.XComponent, arc.Center.Y + radiusVector.YComponent, arc.Center.Z + radiusVector.ZComponent);
				// The point is rounded before the on-arc test, so the test judges exactly the
				// coordinates that are handed back.
				Round(pitchPoint);
				return arc.IsPointOnArc(pitchPoint);
			}
			catch (IMException)
			{
				pitchPoint = null;
				return false;
			}
		}

		/// <summary>
		/// Calculates the signed area of a triangle.
		/// </summary>
		/// <param name="p1">First point.</param>
		/// <param name="p2">Second point.</param>
		/// <param name="p3">Third point.</param>
		/// <returns>The signed area, 0 if the result is lost in rounding errors.</returns>
		public static double TriangleArea(Point3D p1, Point3D p2, Point3D p3)
		{
			double first = (p1.X - p2.X) * (p3.Y - p1.Y);
			double second = (p1.X - p3.X) * (p1.Y - p2.Y);
			double sum = first + second;
			// The two cross-product terms are compared with their sum. If their difference is more
			// than 1e14 times the sum, the sum is cancellation noise and the area is reported as
			// 0. Example: first = 1.0 and second = -1.0 + 1e-16 give a sum near 1e-16, while the
			// difference is about 2. Since 2 is greater than 1e-16 * 1e14 = 0.01, the result is 0.
			if (System.Math.Abs(first - second) > System.Math.Abs(sum) * 1e+14)
			{
				return 0;
			}
			return sum / 2;
		}

		/// <summary>
		/// Calculates the non negative remainder of a division.
		/// </summary>
		/// <param name="number">Number.</param>
		/// <param name="basis">Basis.</param>
		/// <returns>The remainder in the range [0; basis[.</returns>
		public static double Modulo(double number, double basis)
		{
			// Floor is used instead of the % operator so that negative input wraps into [0,
			// basis). Example: Modulo(-30, 360) gives -30/360 = -0.0833, floor -1, fraction
			// 0.9167, result 330. A basis of 0 yields NaN.
			double fraction = number / basis - System.Math.Floor(number / basis);
			return fraction * basis;
		}

		/// <summary>
		/// Calculates the center of the defined points of a list.
		/// </summary>
		/// <param name="listOfPoints">List of points.</param>
		/// <param name="center">The center.</param>
		/// <returns><c>true</c> if at least one point is defined, else <c>false</c>.</returns>
		public static bool Center(ArrayList listOfPoints, out Point3D center)
		{
			double sumX = 0;
			double sumY = 0;
			int count = 0;
			center = new Point3D();
			if (listOfPoints.Count != 0)
			{
				foreach (Point3D point in listOfPoints)
				{
					if (point.IsDefined())
					{
						sumX += point.X;
						sumY += point.Y;
						count++;
					}
				}
			}
			if (count != 0)
			{
				center = new Point3D(sumX / count, sumY / count, 0);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts an angle from one unit into another.
		/// </summary>
		/// <param name="angle">Angle.</param>
		/// <param name="unitOfAngleToBeConverted">Unit of the given angle.</param>
		/// <param name="unitToBeConvertedTo">Unit of the result.</param>
		/// <returns>The converted angle.</returns>
		public static double Convert(double angle, UnitOfAngle unitOfAngleToBeConverted, UnitOfAngle unitToBeConvertedTo)
		{
			double result = double.NaN;
			switch (unitOfAngleToBeConverted)
			{
				case UnitOfAngle.Degrees:
					if (unitToBeConvertedTo == UnitOfAngle.Gons)
					{
						result = FromDegreesToGons(angle);
					}
					else if (unitToBeConvertedTo == UnitOfAngle.Radians)
					{
						result = FromDegreesToRadians(angle);
					}
					else
					{
						result = angle;
						// A conversion into the same unit still normalises the angle into [0,
						// 360). Example: -30 becomes 330 and 725 becomes 5.
						result %= 360;
						if (result < 0)
						{
							result += 360;
						}
					}
					break;
				case UnitOfAngle.Gons:
					if (unitToBeConvertedTo == UnitOfAngle.Degrees)
					{
						result = FromGonsToDegrees(angle);
					}
					else if (unitToBeConvertedTo == UnitOfAngle.Radians)
					{
						result = FromGonsToRadians(angle);
					}
					else
					{
						result = angle;
						// A conversion into the same unit still normalises into [0, 400) gons.
						result %= 400;
						if (result < 0)
						{
							result += 400;
						}
					}
					break;
				case UnitOfAngle.Radians:
					if (unitToBeConvertedTo == UnitOfAngle.Degrees)
					{
						result = FromRadiansToDegrees(angle);
					}
					else if (unitToBeConvertedTo == UnitOfAngle.Gons)
					{
						result = FromRadiansToGons(angle);
					}
					else
					{
						result = angle;
						// A conversion into the same unit still normalises into [0, 2*PI) radians.
						result %= 2 * System.Math.PI;
						if (result < 0)
						{
							result += 2 * System.Math.PI;
						}
					}
					break;
				// An unknown unit returns the angle unchanged and unnormalised.
				default:
					result = angle;
					break;
			}
			return result;
		}

		/// <summary>
		/// Converts an angle from one unit into another.
		/// </summary>
		/// <param name="angle">Angle.</param>
		/// <param name="unitOfAngleToBeConverted">Unit of the given angle.</param>
		/// <param name="unitToBeConvertedTo">Unit of the result.</param>
		/// <returns>The converted angle.</returns>
		public static double ConvertAndRound(double angle, UnitOfAngle unitOfAngleToBeConverted, UnitOfAngle unitToBeConvertedTo)
		{
			// The result is currently not rounded; it only passes on the normalised output of
			// Convert.
			double result = Convert(angle, unitOfAngleToBeConverted, unitToBeConvertedTo);
			return result;
		}

		/// <summary>
		/// Converts an angle into radians.
		/// </summary>
		/// <param name="angle">Angle.</param>
		/// <param name="unit">Unit of the given angle.</param>
		/// <returns>The angle in radians.</returns>
		public static double ConvertToRadians(double angle, UnitOfAngle unit)
		{
			// Unlike Convert, this path does not normalise a radian input. Only degree and gon
			// input end up in [0, 2*PI).
			switch (unit)
			{
				case UnitOfAngle.Degrees:
					return FromDegreesToRadians(angle);
				case UnitOfAngle.Gons:
					return FromGonsToRadians(angle);
				case UnitOfAngle.Radians:
				default:
					return angle;
			}
		}

		/// <summary>
		/// Converts an angle from degrees into radians.
		/// </summary>
		/// <param name="angleInDegrees">Angle in degrees.</param>
		/// <returns>The angle in radians.</returns>
		public static double FromDegreesToRadians(double angleInDegrees)
		{
			// The angle is normalised before scaling, so the result always lies in [0, 2*PI).
			// Example: -90 degrees becomes 270, which gives about 4.712 rad.
			angleInDegrees %= 360;
			if (angleInDegrees < 0)
			{
				angleInDegrees += 360;
			}
			double result = angleInDegrees * System.Math.PI / 180;
			return result;
		}

		/// <summary>
		/// Converts an angle from gons into degrees.
		/// </summary>
		/// <param name="angleInGons">Angle in gons.</param>
		/// <returns>The angle in degrees.</returns>
		public static double FromGonsToDegrees(double angleInGons)
		{
			// The angle is normalised before scaling. Example: -100 gon becomes 300 gon, which
			// gives 270 degrees.
			angleInGons %= 400;
			if (angleInGons < 0)
			{
				angleInGons += 400;
			}
			double result = angleInGons * 180 / 200;
			return result;
		}

		/// <summary>
		/// Converts an angle from gons into radians.
		/// </summary>
		/// <param name="angleInGons">Angle in gons.</param>
		/// <returns>The angle in radians.</returns>
		public static double FromGonsToRadians(double angleInGons)
		{
			// The angle is normalised before scaling, so the result lies in [0, 2*PI). Example:
			// 500 gon becomes 100 gon, which gives PI/2.
			angleInGons %= 400;
			if (angleInGons < 0)
			{
				angleInGons += 400;
			}
			double result = angleInGons * System.Math.PI / 200;
			return result;
		}

		/// <summary>
		/// Converts an angle from radians into degrees.
		/// </summary>
		/// <param name="angleInRadians">Angle in radians.</param>
		/// <returns>The angle in degrees.</returns>
		public static double FromRadiansToDegrees(double angleInRadians)
		{
			// Here the angle is scaled first and then folded into [0, 360). Example: -PI/2 becomes
			// -90, which becomes 270.
			double result = angleInRadians * 180 / System.Math.PI;
			result %= 360;
			if (result < 0)
			{
				result += 360;
			}
			return result;
		}

		/// <summary>
		/// Converts an angle from radians into gons.
		/// </summary>
		/// <param name="angleInRadians">Angle in radians.</param>
		/// <returns>The angle in gons.</returns>
		public static double FromRadiansToGons(double angleInRadians)
		{
			// Scaled then folded into [0, 400). Example: -PI/2 becomes -100, which becomes 300
			// gon.
			double result = angleInRadians * 200 / System.Math.PI;
			result %= 400;
			if (result < 0)
			{
				result += 400;
			}
			return result;
		}

		/// <summary>
		/// Converts an angle from degrees into gons.
		/// </summary>
		/// <param name="angleInDegrees">Angle in degrees.</param>
		/// <returns>The angle in gons.</returns>
		public static double FromDegreesToGons(double angleInDegrees)
		{
			// Scaled then folded into [0, 400). Example: 450 degrees becomes 500 gon, which
			// becomes 100 gon.
			double result = angleInDegrees * 200 / 180;
			result %= 400;
			if (result < 0)
			{
				result += 400;
			}
			return result;
		}

		/// <summary>
		/// Calculates the distance of a point from a straight line.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="line">Line.</param>
		/// <returns>The distance.</returns>
		public double Distance(Point3D point, StraightLine2D line)
		{
			return line.Distance(point);
		}

		/// <summary>
		/// Calculates the horizontal distance between two points.
		/// </summary>
		/// <param name="pt1">First point.</param>
		/// <param name="pt2">Second point.</param>
		/// <returns>The distance.</returns>
		public static double Distance2D(Point3D pt1, Point3D pt2)
		{
			double dx = pt1.X - pt2.X;
			double dy = pt1.Y - pt2.Y;
			return System.Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Calculates the spatial distance between two points.
		/// </summary>
		/// <param name="pt1">First point.</param>
		/// <param name="pt2">Second point.</param>
		/// <returns>The distance.</returns>
		public static double Distance3D(Point3D pt1, Point3D pt2)
		{
			double horizontal = Distance2D(pt1, pt2);
			double dz = pt1.Z - pt2.Z;
			return System.Math.Sqrt(horizontal * horizontal + dz * dz);
		}

		/// <summary>
		/// Checks whether two points are equal.
		/// </summary>
		/// <param name="p1">First point.</param>
		/// <param name="p2">Second point.</param>
		/// <returns><c>true</c> if the points are equal.</returns>
		public static bool Equals(Point3D p1, Point3D p2)
		{
			return p1.Equals((object)p2);
		}

		/// <summary>
		/// Checks whether two numbers are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(double d1, double d2, double tolerance)
		{
			// The absolute value of the tolerance is used, so a negative tolerance behaves like a
			// positive one.
			return System.Math.Abs(d1 - d2) <= System.Math.Abs(tolerance);
		}

		/// <summary>
		/// Checks whether two numbers are equal within <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceEquals(double d1, double d2)
		{
			return System.Math.Abs(d1 - d2) <= Tolerance;
		}

		/// <summary>
		/// Checks whether two points are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(Point2D p1, Point2D p2, double tolerance)
		{
			return Point2D.ToleranceEquals(p1, p2, tolerance);
		}

		/// <summary>
		/// Checks whether two points are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(Point3D p1, Point3D p2)
		{
			return Point3D.Tolerance3DEquals(p1, p2);
		}

		/// <summary>
		/// Checks whether two points are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(Point3D p1, Point3D p2, double tolerance)
		{
			return Point3D.Tolerance3DEquals(p1, p2, tolerance);
		}

		/// <summary>
		/// Checks whether two points are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(Point2D p1, Point2D p2)
		{
			return Point2D.ToleranceEquals(p1, p2);
		}

		/// <summary>
		/// Checks whether two lines are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(StraightLine2D l1, StraightLine2D l2, double tolerance)
		{
			return StraightLine2D.ToleranceEquals(l1, l2, tolerance);
		}

		/// <summary>
		/// Checks whether two lines are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(StraightLine2D l1, StraightLine2D l2)
		{
			return StraightLine2D.ToleranceEquals(l1, l2);
		}

		/// <summary>
		/// Checks whether two vectors are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(Vector3D v1, Vector3D v2, double tolerance)
		{
			return Vector3D.ToleranceEquals(v1, v2, tolerance);
		}

		/// <summary>
		/// Checks whether two vectors are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(Vector v1, Vector v2)
		{
			return Vector.ToleranceEquals(v1, v2);
		}

		/// <summary>
		/// Checks whether two vectors are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(Vector v1, Vector v2, double tolerance)
		{
			return Vector.ToleranceEquals(v1, v2, tolerance);
		}

		/// <summary>
		/// Checks whether two vectors are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(Vector3D v1, Vector3D v2)
		{
			return Vector3D.ToleranceEquals(v1, v2);
		}

		/// <summary>
		/// Checks whether two matrices are equal within the default tolerance.
		/// </summary>
		public static bool ToleranceEquals(Matrix m1, Matrix m2)
		{
			return Matrix.ToleranceEquals(m1, m2);
		}

		/// <summary>
		/// Checks whether two matrices are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(Matrix m1, Matrix m2, double tolerance)
		{
			return Matrix.ToleranceEquals(m1, m2, tolerance);
		}

		/// <summary>
		/// Checks whether two symmetric matrices are equal within <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceEquals(SymmetricMatrix m1, SymmetricMatrix m2)
		{
			return SymmetricMatrix.ToleranceEquals(m1, m2, Tolerance);
		}

		/// <summary>
		/// Checks whether two symmetric matrices are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(SymmetricMatrix m1, SymmetricMatrix m2, double tolerance)
		{
			return SymmetricMatrix.ToleranceEquals(m1, m2, tolerance);
		}

		/// <summary>
		/// Checks whether two diagonal matrices are equal within <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceEquals(DiagonalMatrix m1, DiagonalMatrix m2)
		{
			return DiagonalMatrix.ToleranceEquals(m1, m2, Tolerance);
		}

		/// <summary>
		/// Checks whether two diagonal matrices are equal within the given tolerance.
		/// </summary>
		public static bool ToleranceEquals(DiagonalMatrix m1, DiagonalMatrix m2, double tolerance)
		{
			return DiagonalMatrix.ToleranceEquals(m1, m2, tolerance);
		}

		/// <summary>
		/// Checks whether the first number is greater than the second one beyond the given tolerance.
		/// </summary>
		public static bool ToleranceGreater(double d1, double d2, double tolerance)
		{
			// Half the tolerance is taken off each side, so the test is d1 - d2 > |tolerance|.
			// Example: with tolerance 0.0005, 1.0004 is not greater than 1.0, but 1.0006 is.
			return d1 - System.Math.Abs(tolerance) / 2 > d2 + System.Math.Abs(tolerance) / 2;
		}

		/// <summary>
		/// Checks whether the first number is greater than the second one beyond <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceGreater(double d1, double d2)
		{
			// Same rule with the class Tolerance. With the default 0.0005, the gap must exceed
			// 0.0005.
			return d1 - Tolerance / 2 > d2 + Tolerance / 2;
		}

		/// <summary>
		/// Checks whether the first number is greater than or equal to the second one within the given tolerance.
		/// </summary>
		public static bool ToleranceGreaterOrEqual(double d1, double d2, double tolerance)
		{
			// Equality within tolerance is checked first. Together with ToleranceGreater this
			// covers every d1 that is not below d2 - |tolerance|.
			return ToleranceEquals(d1, d2, tolerance) || ToleranceGreater(d1, d2, tolerance);
		}

		/// <summary>
		/// Checks whether the first number is greater than or equal to the second one within <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceGreaterOrEqual(double d1, double d2)
		{
			return ToleranceGreaterOrEqual(d1, d2, Tolerance);
		}

		/// <summary>
		/// Checks whether the first number is smaller than the second one beyond the given tolerance.
		/// </summary>
		public static bool ToleranceSmaller(double d1, double d2, double tolerance)
		{
			// The test is d2 - d1 > |tolerance|. Values closer than the tolerance count as neither
			// smaller nor greater.
			return d1 + System.Math.Abs(tolerance) / 2 < d2 - System.Math.Abs(tolerance) / 2;
		}

		/// <summary>
		/// Checks whether the first number is smaller than the second one beyond <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceSmaller(double d1, double d2)
		{
			// Same rule with the class Tolerance.
			return d1 + Tolerance / 2 < d2 - Tolerance / 2;
		}

		/// <summary>
		/// Checks whether the first number is smaller than or equal to the second one within the given tolerance.
		/// </summary>
		public static bool ToleranceSmallerOrEqual(double d1, double d2, double tolerance)
		{
			// Equality within tolerance or strictly smaller beyond it, which means any d1 not
			// above d2 + |tolerance|.
			return ToleranceEquals(d1, d2, tolerance) || ToleranceSmaller(d1, d2, tolerance);
		}

		/// <summary>
		/// Checks whether the first number is smaller than or equal to the second one within <c>Tolerance</c>.
		/// </summary>
		public static bool ToleranceSmallerOrEqual(double d1, double d2)
		{
			return ToleranceSmallerOrEqual(d1, d2, Tolerance);
		}

		/// <summary>
		/// Checks whether two points are horizontally equal within the given tolerance.
		/// </summary>
		public static bool Tolerance2DEquals(Point3D p1, Point3D p2, double tolerance)
		{
			// The reference check also makes two null references equal without touching
			// Distance2D.
			if (p1 == p2)
			{
				return true;
			}
			return p1.Distance2D(p2) <= System.Math.Abs(tolerance);
		}

		/// <summary>
		/// Checks whether two points are horizontally equal within <c>Tolerance</c>.
		/// </summary>
		public static bool Tolerance2DEquals(Point3D p1, Point3D p2)
		{
			// Same reference shortcut as above, using the class Tolerance.
			if (p1 == p2)
			{
				return true;
			}
			return p1.Distance2D(p2) <= Tolerance;
		}

		/// <summary>
		/// Checks whether two points are spatially equal within the given tolerance.
		/// </summary>
		public static bool Tolerance3DEquals(Point3D p1, Point3D p2, double tolerance)
		{
			// The reference shortcut comes before the spatial distance, which includes the Z
			// difference.
			if (p1 == p2)
			{
				return true;
			}
			return p1.Distance3D(p2) <= System.Math.Abs(tolerance);
		}

		/// <summary>
		/// Checks whether two points are spatially equal within <c>Tolerance</c>.
		/// </summary>
		public static bool Tolerance3DEquals(Point3D p1, Point3D p2)
		{
			if (p1 == p2)
			{
				return true;
			}
			return p1.Distance3D(p2) <= Tolerance;
		}

		/// <summary>
		/// Calculates intersection of an arc and a straightLine2D
		/// </summary>
		/// <param name="arc">arc</param>
		/// <param name="straightLine">straightLine2D</param>
		/// <param name="intersection1">First Intersection.</param>
		/// <param name="intersection2">Second Intersection.</param>
		/// <returns>n intersection points between the two segments if (0 &lt; n &lt;= 2) :<br></br>
		/// intersection1 and intersection2 dimension are n (if n=2) or n+1<br></br>
		/// else intersection1 et intersection2 are (0,0,NaN).
		/// </returns>
		public static double Intersection(Arc arc, StraightLine2D straightLine, out Point3D intersection1, out Point3D intersection2)
		{
			return arc.IntersectionWithStraightLine2D(straightLine, out intersection1, out intersection2);
		}

		/// <summary>
		/// Calculates intersection of two arcs
		/// </summary>
		/// <param name="arc1">first arc</param>
		/// <param name="arc2">second arc</param>
		/// <param name="intersection1">First Intersection.</param>
		/// <param name="intersection2">Second Intersection.</param>
		/// <returns>n intersection points between the two segments if (0 &lt; n &lt;= 2) :<br></br>
		/// intersection1 and intersection2 dimension are n (if n=2) or n+1<br></br>
		/// else intersection1 et intersection2 are (0,0,NaN).
		/// </returns>
		public static double Intersection(Arc arc1, Arc arc2, out Point3D intersection1, out Point3D intersection2)
		{
			return arc1.IntersectionWithArc(arc2, out intersection1, out intersection2);
		}

		/// <summary>
		///  Checks whether a point is located on an arc.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="arc">Arc.</param>
		/// <param name="intersection">Intersection.</param>
		/// <returns>1 if the point is located on the arc else 0.</returns>
		public static int Intersection(Point3D point, Arc arc, out Point3D intersection)
		{
			if (arc.IsPointOnCircleDefinedByArc(point))
			{
				intersection = point;
				return 1;
			}

				intersection = null;
			return 0;
		}

		/// <summary>
		/// Checks whether two points are the same.
		/// </summary>
		/// <param name="point1">First point.</param>
		/// <param name="point2">Second point.</param>
		/// <param name="intersection">Intersection.</param>
		/// <returns>1 if the two points are same else 0.</returns>
		public static int Intersection(Point3D point1, Point3D point2, out Point3D intersection)
		{
			if (point1 == point2)
			{
				intersection = point1;
				return 1;
			}

				intersection = null;
			return 0;
		}

		/// <summary>
		/// Checks whether a point is located on a straightLine2D.
		/// </summary>
		/// <param name="point">Point.</param>
		/// <param name="line">Line.</param>
		/// <param name="intersection">The given point if it's on the straight line else NaN.</param>
		/// <returns>1 if the point is located on the straightLine2D else 0.</returns>
		public static int Intersection(Point3D point, StraightLine2D line, out Point3D intersection)
		{
			if (line.IsPointOnLine(point))
			{
				intersection = point;
				return 1;
			}

				intersection = null;
			return 0;
		}
		/// <summary>
		/// Calculates intersection of two straightLines2D
		/// </summary>
		/// <param name="straightLine1">First straightLine2D.</param>
		/// <param name="straightLine2">Second straightLine2D.</param>
		/// <param name="intersection">Intersection.</param>
		/// <returns>0 if the intersection doesn't exist, else 1</returns>
		public static double Intersection(StraightLine2D straightLine1, StraightLine2D straightLine2, out Point3D intersection)
		{
			return straightLine1.Intersection(straightLine2, out intersection);
		}

		/// <summary>
		/// Calculated the intersection of two segments<br></br>
		/// p11 and p12 are the start and end points of segment 1.<br></br>
		/// p21 and p22 are the start and end points of segment 2.<br></br>
		/// </summary>
		/// <param name="p11">First Point of the first segment.</param>
		/// <param name="p12">Second Point of the first segment.</param>
		/// <param name="p21">First Point of the second segment.</param>
		/// <param name="p22">Second Point of the second segment.</param>
		/// <param name="intersection">Intersection.</param>
		/// <returns>0 if no intersection exists else 1</returns>
		public static int SegmentIntersection(Point3D p11, Point3D p12, Point3D p21, Point3D p22,
			out Point3D intersection)
		{
			double par1, par2;

			return Math.Calculations.SegmentIntersection(p11, p12, p21, p22, out intersection, out par1, out par2);
		}

		/// <summary>
		/// Calculated the intersection of two segments<br></br>
		/// p0 and p1 are the end points of segment 1.<br></br>Following the convention:
		/// p2 and p3 are the end points of segment 2.<br></br>
		/// </summary>
		/// <param name="p11">First Point of the first segment.</param>
		/// <param name="p12">Second Point of the first segment.</param>
		/// <param name="p21">First Point of the second segment.</param>
		/// <param name="p22">Second Point of the second segment.</param>
		/// <param name="intersection">Intersection, NaN if does't exists.</param>
		/// <param name="par1">Parameter of the intersection del to the line defined by the points <paramref name="p11"/> and <paramref name="p12"/>.
		/// <c>[0;1] = line inside, 0 = <b>p11</b>, 1 = <b>p12</b>, else = line definied by  the points <paramref name="p11"/> and <paramref name="p12"/></c></param>
		/// <param name="par2">Parameter of the intersection del to the line defined by the points <paramref name="p21"/> and <paramref name="p22"/>.
		/// <c>[0;1] = line inside, 0 = <b>p21</b>, 1 = <b>p22</b>, else = line definied by  the points <paramref name="p21"/> and <paramref name="p22"/></c></param>
		/// <returns>0 if no intersection exists else 1</returns>
		public static int SegmentIntersection(Point3D p11, Point3D p12, Point3D p21,
			Point3D p22, out Point3D intersection, out double par1, out double par2)
		{
			// Only X and Y of the intersection are set; Z stays 0.
			intersection = new Point3D(0,0,0);
			par1 = par2 = 0;
			double det =
				(p12.X-p11.X)*(p21.Y-p22.Y)-(p21.X-p22.X)*(p12.Y-p11.Y);
			// Lines whose determinant is at most 1e-10 in size count as parallel and report no
			// intersection. par1 and par2 are not clipped to [0, 1], so the return value 1 also
			// covers crossings outside the segments.
			if(System.Math.Abs(det)>0.0000000001)
			{
				// One reciprocal is taken and reused for both parameters.
				det = 1/det;
				par1 = ((p21.X-p11.X)*(p21.Y-p22.Y)
					-(p21.X-p22.X)*(p21.Y-p11.Y))*det;
				par2 = ((p12.X-p11.X)*(p21.Y-p11.Y)
					-(p12.Y-p11.Y)*(p21.X-p11.X))*det;
				// The point is rebuilt from par1 along the first line. par2 only tells where it
				// lies on the second line.
				intersection.X = p11.X + par1*(p12.X-p11.X);
				intersection.Y = p11.Y + par1*(p12.Y-p11.Y);

				return 1;
			}
			return 0;
		}
		/// <summary>
		/// Calculated the intersection of two segments<br></br>
		/// p0 and p1 are the end points of segment 1.<br></br>Following the convention:
		/// p2 and p3 are the end points of segment 2.<br></br>
		/// </summary>
		/// <param name="x11">abscissa of the first Point of the first segment.</param>
		/// <param name="y11">ordinate of the first Point of the first segment.</param>
		/// <param name="x12">abscissa of the second Point of the first segment.</param>
		/// <param name="y12">ordinate of the second Point of the first segment.</param>
		/// <param name="x21">abscissa of the first Point of the second segment.</param>
		/// <param name="y21">ordinate of the first Point of the second segment.</param>
		/// <param name="x22">abscissa of the second Point of the second segment.</param>
		/// <param name="y22">ordinate of the second Point of the second segment.</param>
		/// <param name="intersection">Intersection, NaN if does't exists.</param>
		/// <param name="par1">Parameter of the intersection del to the line defined by the points <paramref name="x11"/> with <paramref name="x12"/>
		/// and <paramref name="y11"/> with <paramref name="y12"/>.
		/// <c>[0;1] = line inside, 0 = <b>p11</b>, 1 = <b>p12</b>, else = line definied by  the points <paramref name="p11"/> and <paramref name="p12"/></c></param>
		/// <param name="par2">Parameter of the intersection del to the line defined by the points <paramref name="x21"/> with <paramref name="x22"/>
		/// and <paramref name="y21"/> with <paramref name="y22"/>.
		/// <c>[0;1] = line inside, 0 = <b>p21</b>, 1 = <b>p22</b>, else = line definied by  the points <paramref name="p21"/> and <paramref name="p22"/></c></param>
		/// <returns>0 if no intersection exists else 1</returns>
		public static int SegmentIntersection(double x11, double y11, double x12, double y12, double x21, double y21, double x22, double y22,
			out Point3D intersection, out double par1, out double par2)
		{
			intersection = new Point3D(0,0,0); 
			par1 = par2 = 0;
			double det =
				(x12-x11)*(y21-y22)-(x21-x22)*(y12-y11);
			// Same 1e-10 parallel threshold as the point-based overload.
			if(System.Math.Abs(det)>0.0000000001)
			{
				det = 1/det;
				par1 = ((x21-x11)*(y21-y22)
					-(x21-x22)*(y21-y11))*det;
				par2 = ((x12-x11)*(y21-y11)
					-(y12-y11)*(x21-x11))*det;
				intersection.X = x11 + par1*(x12-x11);
				intersection.Y = y11 + par1*(y12-y11);

				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Calculated the intersection of two segments<br></br>
		/// p0 and p1 are the end points of segment 1.<br></br>Following the convention:
		/// p2 and p3 are the end points of segment 2.<br></br>
		/// </summary>
		/// <param name="p11">First Point of the first segment.</param>
		/// <param name="p12">Second Point of the first segment.</param>
		/// <param name="shiftOfElement1">Shift of the first Segment.</param>
		/// <param name="p21">First Point of the second segment.</param>
		/// <param name="p22">Second Point of the second segment.</param>
		/// <param name="shiftOfElement2">Shift of the second Segment.</param>
		/// <param name="intersection">Intersection, NaN if does't exists.</param>
		/// <param name="par1">Parameter of the intersection del to the line defined by the points <paramref name="p11"/> and <paramref name="p12"/>.
		/// <c>[0;1] = line inside, 0 = <b>p11</b>, 1 = <b>p12</b>, else = line definied by  the points <paramref name="p11"/> and <paramref name="p12"/></c></param>
		/// <param name="par2">Parameter of the intersection del to the line defined by the points <paramref name="p21"/> and <paramref name="p22"/>.
		/// <c>[0;1] = line inside, 0 = <b>p21</b>, 1 = <b>p22</b>, else = line definied by  the points <paramref name="p21"/> and <paramref name="p22"/></c></param>
		/// <returns>0 if no intersection exists else 1</returns>
		public static int SegmentIntersection(Point3D p11, Point3D p12, double shiftOfElement1, Point3D p21,
			Point3D p22, double shiftOfElement2,
			out Point3D intersection, out double par1, out double par2)
		{
			// Shifts the two segments according with the value
			Vector3D vector1 = new Vector3D(p11);
			Vector3D vector2 = new Vector3D(p12);
			Vector3D directionVector = new Vector3D(p11, p12);

			// The shift moves the segment along the negated normalised orthogonal of its
			// direction. A positive shift goes to the side opposite that orthogonal vector.
			Vector3D orthogonalVector = - 1 * shiftOfElement1 * directionVector.NormalisedOrthogonalVector();

			Vector3D shiftedVector1 = vector1 + orthogonalVector;
			Vector3D shiftedVector2 = vector2 + orthogonalVector;
			Point3D shiftedPoint1 = new Point3D(shiftedVector1);
			Point3D shiftedPoint2 = new Point3D(shiftedVector2);

			Vector3D vector3 = new Vector3D(p21);
			Vector3D vector4 = new Vector3D(p22);
			Vector3D directionVector2 = new Vector3D(p21, p22);

			// The second segment is shifted by the same rule with its own shift value.
			Vector3D orthogonalVector2 = -1 * shiftOfElement2 * directionVector2.NormalisedOrthogonalVector();

			Vector3D shiftedVector3 = vector3 + orthogonalVector2;
			Vector3D shiftedVector4 = vector4 + orthogonalVector2;
			Point3D shiftedPoint3 = new Point3D(shiftedVector3);
			Point3D shiftedPoint4 = new Point3D(shiftedVector4);

			return SegmentIntersection(shiftedPoint1, shiftedPoint2, shiftedPoint3, shiftedPoint4, out intersection, out par1, out par2);
		}

		/// <param name="p11">start point of first element.</param>
		/// <param name="shiftOfElement1">Shift of element.</param>
		/// <param name="tangent1">Tangent at the start point of the first element.</param>
		/// <param name="p21">start point of first element.</param>
		/// <param name="shiftOfElement2">Shift of element.</param>
		/// <param name="tangent2">Tangent at the start point of the first element.</param>
		/// <param name="omega">Omega.</param>
		/// <param name="unit">Unit.</param>
		/// <param name="intersection">Intersection,</param>
		/// <param name="p12">p12.</param>
		/// <param name="p22">p22.</param>
		/// <returns>0 if both elements are parralel, else 1.</returns>
		public static int SegmentIntersection(Point3D p11, double shiftOfElement1, double tangent1, Point3D p21, double shiftOfElement2,
			double tangent2, double omega, UnitOfAngle unit, out Point3D intersection, out Point3D p12, out Point3D p22)
		{

			// Shifts the first segment according with the value
			Vector3D vector1 = new Vector3D(p11);
			Vector3D tangentVector1 = new Vector3D(tangent1, omega, unit);
			// The tangent vector is built from the tangent angle and omega. The shifted start
			// point plus that vector gives the second point of each line.
			Vector3D orthogonalVector = -1 * shiftOfElement1 * tangentVector1.NormalisedOrthogonalVector();
			Vector3D shiftedVector1 = vector1 + orthogonalVector;
			Point3D shiftedP11 = new Point3D(shiftedVector1);
			p12 = new Point3D(shiftedP11, tangentVector1);

			// Shifts the second segment according with the value
			Vector3D vector2 = new Vector3D(p21);
			Vector3D tangentVector2 = new Vector3D(tangent2, omega, unit);
			Vector3D orthogonalVector2 = -1 * shiftOfElement2 * tangentVector2.NormalisedOrthogonalVector();
			Vector3D shiftedVector2 = vector2 + orthogonalVector2;
			Point3D shiftedP21 = new Point3D(shiftedVector2);
			p22 = new Point3D(shiftedP21, tangentVector2);
			
			// p12 and p22 are handed back so that the caller gets the shifted lines that were
			// intersected.
			return SegmentIntersection(shiftedP11, p12, shiftedP21, p22, out intersection);
		}

		/// <summary>
		/// Calcultated the Point of abscissa <paramref name="abscissa"/> and ordinate <paramref name="ordinate"/> from the <paramref name="point1"/>.
		/// </summary>
		/// <param name="point1">An given pointen on the straightLine2D.</param>
		/// <param name="point2">An given point on the straightLine2D.</param>
		/// <param name="abscissa">Abscissa.</param>
		/// <param name="ordinate">Ordinate.</param>
		/// <param name="shift1">Shifting value of the orthogonal vector of the element at the level of the first point.</param>
		/// <param name="shift2">Shifting value of the orthogonal vector of the element at the level of the second point.</param>
		/// <param name="point">An pointen with the distance <paramref name="ordinate"/> from a orthogonalen vector which has a distance <paramref name="abscissa"/> from the point <paramref name="point1"/>.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined Exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined Exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void OrthogonalPoint(Point3D point1, Point3D point2, double abscissa, double ordinate
			, double shift1, double shift2, out Point3D point)
		{
			// The coincidence check runs before the defined checks, so undefined input may first
			// reach Tolerance2DEquals.
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(abscissa) || Double.IsNaN(ordinate))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(abscissa) || Double.IsInfinity(ordinate))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}

			Vector3D orthogonalVector = new Vector3D(point1, point2).NormalisedOrthogonalVector();

			// shift part
			Vector3D shiftVector1 = - 1 * orthogonalVector * shift1; // shift of point 1
			// Each end point can be shifted by its own amount, so the offset line may be tilted
			// against the original one.
			Vector3D shiftVector2 = - 1 * orthogonalVector * shift2; // shift of point 2
			Point3D pointShift1 = new Point3D(point1.X + shiftVector1.XComponent, point1.Y + shiftVector1.YComponent, point1.Z + shiftVector1.ZComponent);
			Point3D pointShift2 = new Point3D(point2.X + shiftVector2.XComponent, point2.Y + shiftVector2.YComponent, point2.Z + shiftVector2.ZComponent);
			// calculates the point respecting given abscissa and ordinate
			Vector3D vectorP1 = new Vector3D(pointShift1);
			Vector3D vectorP1P2 = new Vector3D(pointShift1, pointShift2);
			// The direction is normalised so that abscissa and ordinate are lengths along and
			// across the shifted line.
			vectorP1P2.Normalise();
			Vector3D abList = vectorP1P2 * abscissa;
			Vector3D abscissaVector = vectorP1P2.NormalisedOrthogonalVector();
			// The ordinate runs along the orthogonal of the shifted direction, while the shift
			// used the negated orthogonal of the original one. A positive ordinate and a positive
			// shift therefore point to opposite sides.
			Vector3D ordList = abscissaVector * ordinate;
			Vector3D sumVector = vectorP1 + abList + ordList;
			point = new Point3D(sumVector);
		}

		/// <summary>
		/// Calcultate abscissa and ordinate from the given <paramref name="point"/>.
		/// </summary>
		/// <param name="point1">An given point on  straightLine2D.</param>
		/// <param name="point2">An given point on  straightLine2D.</param>
		/// <param name="point">An pointen with the distance <paramref name="ordinate"/> from a orthogonalen vector which has a distance <paramref name="abscissa"/> from the point <paramref name="point1"/>.</param>
		/// <param name="shift1">Shifting value of the orthogonal vector of the element at the level of the first point.</param>
		/// <param name="shift2">Shifting value of the orthogonal vector of the element at the level of the second point.</param>
		/// <param name="abscissa">Abscissa.</param>
		/// <param name="ordinate">Ordinate.</param>
		/// <param name="pointOnLine">The Point on the straightLine2D which has the distance <paramref name="abscissa"/>.</param>
		/// <returns><c>true</c> if abscissa and ordinate arre well calculated else <c>false</c>.</returns>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="shift1"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="shift2"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="shift1"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="shift2"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static bool OrthogonalAbscissaAndOrdinate(Point3D point1, Point3D point2, Point3D point
			, double shift1, double shift2, out double abscissa, out double ordinate, out Point3D pointOnLine)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}	
			if(Double.IsNaN(shift1) || Double.IsNaN(shift2))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(shift1) || Double.IsInfinity(shift2))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			
			// Defines the normalised orthogonal vector
			Vector3D orthogonalVector = new Vector3D(point1, point2).NormalisedOrthogonalVector();

			// shift part
			Vector3D shiftVector1 = - 1 * orthogonalVector * shift1; // shift of point 1
			Vector3D shiftVector2 = - 1 * orthogonalVector * shift2; // shift of point 2
			Point3D pointShift1 = new Point3D(point1.X + shiftVector1.XComponent, point1.Y + shiftVector1.YComponent, point1.Z + shiftVector1.ZComponent);
			Point3D pointShift2 = new Point3D(point2.X + shiftVector2.XComponent, point2.Y + shiftVector2.YComponent, point2.Z + shiftVector2.ZComponent);
			
			// create an orthogal down the line through the point
			Vector3D orthogonalVectorShift = new Vector3D(pointShift1, pointShift2);
			Vector3D orthogonalVectorToBeProjected = orthogonalVectorShift.NormalisedOrthogonalVector();
			// create the lines
			StraightLine2D axis = new StraightLine2D(pointShift1, pointShift2);
			// A perpendicular through the point is intersected with the shifted axis. The foot
			// point splits the offset into an abscissa and an ordinate.
			StraightLine2D orthogonal = new StraightLine2D(point, orthogonalVectorToBeProjected);
			// get the intersection
			Point3D intersectionPoint;
			if (axis.Intersection(orthogonal, out intersectionPoint) == 1)
			{
				Vector3D abscissaVector = new Vector3D(pointShift1, intersectionPoint);
				Vector3D ordinateVector = new Vector3D(intersectionPoint, point);
				abscissa = abscissaVector.Length;
				double scalarProduct = (orthogonalVectorShift.ScalarProduct(abscissaVector));
				// The lengths are always positive, so the sign comes from a scalar product with
				// the axis direction. A foot point behind pointShift1 gives a negative abscissa.
				if (ToleranceSmaller(scalarProduct, 0))
				{
					abscissa = -1 * abscissa;
				}
				ordinate = ordinateVector.Length;
				scalarProduct = (orthogonalVectorToBeProjected.ScalarProduct(ordinateVector));
				// The ordinate is negative when the point lies on the side opposite the orthogonal
				// vector.
				if (ToleranceSmaller(scalarProduct, 0))
				{
					ordinate = -1 * ordinate;
				}
				pointOnLine = intersectionPoint;
				return true;
			}

			// If the axis and the perpendicular do not meet, all outputs become NaN and false is
			// returned.
			abscissa = double.NaN;
			ordinate = double.NaN;
			pointOnLine = new Point3D(double.NaN, double.NaN, double.NaN);
			return false;
		}

		/// <summary>
		/// Calcultate the point on the arc with the shift <paramref name="shift"/> with the distance <paramref name="abscissa"/> from the start point
		/// and the distance <paramref name="ordinate"/> from a orthogonal vector at this this point.
		/// </summary>
		/// <param name="point1">An given point on the arc.</param>
		/// <param name="point2">An given point on the arc.</param>
		/// <param name="abscissa">Abscissa.</param>
		/// <param name="ordinate">Ordinate.</param>
		/// <param name="radius">Radius of the arc.</param>
		/// <param name="shift">Shifting value from the middle.</param>
		/// <param name="clockwise">True if the arc is clockwise defined else false.</param>
		/// <param name="point">An pointen with the distance <paramref name="ordinate"/> from a orthogonalen vector which has a distance <paramref name="abscissa"/> from the point <paramref name="point1"/>.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="shift"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="shift"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void OrthogonalPointArc(Point3D point1, Point3D point2, double abscissa, double ordinate
			, double radius, double shift, bool clockwise, out Point3D point)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(abscissa) || Double.IsNaN(ordinate) || Double.IsNaN(shift) || Double.IsNaN(radius))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(abscissa) || Double.IsInfinity(ordinate) || Double.IsInfinity(shift) || Double.IsInfinity(radius))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}

			Arc arc = new Arc(point1, point2, shift, radius, clockwise);
			Vector3D center = new Vector3D(arc.Center);
			// The abscissa is measured along the arc from the start point.
			Point3D pointOnArc = arc.PointOnArc(abscissa, true);
			Vector3D vector = new Vector3D(arc.Center, pointOnArc);
			vector.Normalise();
			Vector3D ordinateVector;
			if(arc.Clockwise) 
			{
				// On a clockwise arc a positive ordinate moves away from the center. On an
				// anticlockwise arc it moves toward the center.
				ordinateVector = vector * (System.Math.Abs(arc.Radius) + ordinate);
			} 
			else 
			{
				ordinateVector = vector * (System.Math.Abs(arc.Radius) - ordinate);
			}
			point = new Point3D(center + ordinateVector);
		}
		/// <summary>
		/// Calcultate the point on the arc with the distance <paramref name="abscissa"/> from the start point
		/// and the distance <paramref name="ordinate"/> from a orthogonal vector at this this point.
		/// </summary>
		/// <param name="point1">An given point on the arc.</param>
		/// <param name="point2">An given point on the arc.</param>
		/// <param name="abscissa">Abscissa.</param>
		/// <param name="ordinate">Ordinate.</param>
		/// <param name="radius">Radius of the arc.</param>
		/// <param name="clockwise">True if the arc is clockwise defined else false.</param>
		/// <param name="point">An pointen with the distance <paramref name="ordinate"/> from a orthogonalen vector which has a distance <paramref name="abscissa"/> from the point <paramref name="point1"/>.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="abscissa"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="ordinate"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void OrthogonalPointArc(Point3D point1, Point3D point2, double abscissa, double ordinate
			, double radius, bool clockwise, out Point3D point)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(abscissa) || Double.IsNaN(ordinate) || Double.IsNaN(radius))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(abscissa) || Double.IsInfinity(ordinate) || Double.IsInfinity(radius))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			Arc arc = new Arc(point1, point2, radius, clockwise);
			Vector3D center = new Vector3D(arc.Center);
			Point3D pointOnArc = arc.PointOnArc(abscissa, true);
			Vector3D vector = new Vector3D(arc.Center, pointOnArc);
			vector.Normalise();
			// Only ordinateVector builds the result: on a clockwise arc a positive ordinate moves
			// away from the center, on an anticlockwise arc it moves toward the center.
			Vector3D ordinateVector = vector * (System.Math.Abs(arc.Radius) - ordinate);
			if(arc.Clockwise) 
			{
				ordinateVector = vector * (System.Math.Abs(arc.Radius) + ordinate);
			} 
			point = new Point3D(center + ordinateVector);
		}

		/// <summary>
		/// Calcultate the abscissa and ordinate of the point on the arc, from the point on the arc with the shift <paramref name="shift"/>, the abscissa <paramref name="abscissa"/> and the ordinate <paramref name="ordinate"/>.
		/// </summary>
		/// <param name="point1">An given point on the arc.</param>
		/// <param name="point2">An given point on the arc.</param>
		/// <param name="point">point</param>
		/// <param name="radius">Radius of the arc.</param>
		/// <param name="shift">Shifting value from the middle.</param>
		/// <param name="clockwise">True if the arc is clockwise defined else false.</param>
		/// <param name="abscissa">Abscissa.</param>
		/// <param name="ordinate">Ordinate.</param>
		/// <param name="pointOnArc">pointOnArc.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static bool OrthogonalAbscissaAndOrdinateArc(Point3D point1, Point3D point2, Point3D point
			, double radius, double shift, bool clockwise, out double abscissa, out double ordinate, out Point3D pointOnArc)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(radius))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(radius))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			abscissa = Double.NaN;
			ordinate = Double.NaN;

			Arc arc = new Arc(point1, point2, shift, radius, clockwise);
			// the abscissa: angle * radius (e / l = s / sigma)
			Vector3D startVector = new Vector3D(arc.Center, point1);
			Vector3D givenVector = new Vector3D(arc.Center, point);
			// The given point is scaled radially onto the circle, giving the foot point on the
			// arc.
			Vector3D pointOnArcVector = new Vector3D(givenVector * System.Math.Abs(arc.Radius) / givenVector.Length);
			double angle = startVector.Angle(pointOnArcVector, UnitOfAngle.Radians, clockwise);
			// The arc length scales with the angle. Example: with Length 50 and Sigma 1 rad, an
			// angle of 0.2 rad gives an abscissa of 10.
			abscissa = System.Math.Abs(arc.Length * (angle / arc.Sigma));
			// the ordinate
			ordinate = System.Math.Abs(givenVector.Length - System.Math.Abs(arc.Radius));
			// On a clockwise arc, points outside the circle get a negative ordinate. On an
			// anticlockwise arc, points inside do.
			if(arc.Clockwise && arc.IsPointInCircleDefinedByArc(point) == false)
			{
				ordinate *= -1;
			}
			if(arc.Clockwise == false && arc.IsPointInCircleDefinedByArc(point))
			{
				ordinate *= -1;
			}
			Vector3D center = new Vector3D(arc.Center);
			Vector3D pointOnArcVectorProj = center + pointOnArcVector;
			pointOnArc = new Point3D(pointOnArcVectorProj);
			// The result only says whether the foot lies on the full circle. The foot and the
			// values are returned either way.
			if(arc.IsPointOnCircleDefinedByArc(pointOnArc))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Calculated the point of <paramref name="distance"/> from point <paramref name="point1"/> in the direction of <paramref name="angle"/> from point <paramref name="point2"/> by measuring in <paramref name="unit"/> angle .
		/// </summary>
		/// <param name="point1">An given point form which the point <paramref name="point"/> is calucalted.</param>
		/// <param name="point2">An given point which, with respect to <paramref name="point1"/>, helps to define the angle measured from the overture direction.</param>
		/// <param name="angle">An given angle.</param>
		/// <param name="omega">An given overture direction</param>
		/// <param name="unit">An given parameter which defines the unit that the angle is measured in.</param>
		/// <param name="distance">Distance between the given point <paramref name="point1"/> and the intersection point.</param>
		/// <param name="orientation">Angle between overture direction and the direction to polar <paramref name="point"/> in <paramref name="unit"/>.</param>
		/// <param name="point">Res Point3D.</param>
		/// <param name="azimuth">Azimuth.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="angle"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="angle"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void PolarPoint(Point3D point1, Point3D point2, double angle, double omega, UnitOfAngle unit,
			double distance, out double orientation, out Point3D point, out double azimuth)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(angle) || Double.IsNaN(distance))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(angle) || Double.IsInfinity(distance))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}

			// calculates the polar point
			Vector3D vector1 = new Vector3D(point1);
			Vector3D vector12 = new Vector3D(point1, point2);
			Vector3D direction;
			if(SenseOfRotation) 
			{
				// SenseOfRotation true negates the angle, so positive angles turn clockwise.
				direction = new Vector3D(vector12, -angle, unit);
			} 
			else 
			{  // !Calculations.senseOfRotation 
				direction = new Vector3D(vector12, angle, unit);
			}
			// The direction is normalised so that the distance can be applied as a plain length.
			direction.Normalise();
			direction *= distance;
			Vector3D vector = vector1 + direction;
			point = new Point3D(vector);

			// orientation , azimuth
			Vector3D orientationVector = new Vector3D(0,omega,unit);
			orientation = orientationVector.Angle(direction, unit);
			Vector3D azimuthVector = new Vector3D(0,1, 0.0);
			azimuth = azimuthVector.Angle(direction, unit);
			if(SenseOfRotation) 
			{
				orientation *= -1;
				azimuth *= -1;
			}
		}

		/// <summary>
		/// Calculated the point of <paramref name="distance"/> from point <paramref name="point1"/> in the direction of <paramref name="orientation"/> from overture direction by measuring in <paramref name="unit"/>  angle .
		/// </summary>
		/// <param name="point1">An given point form which the point <paramref name="point"/> is calucalted.</param>
		/// <param name="orientation">An given orientation.</param>
		/// <param name="direction">An given direction</param>
		/// <param name="omega">An given overture direction</param>
		/// <param name="unit">An given parameter which defines the unit that the angle is measured in.</param>
		/// <param name="distance">Distance between the given point <paramref name="point1"/> and the intersection point.</param>
		/// <param name="point2">Angle between overture direction and the direction from point1 to polar <paramref name="point"/> in <paramref name="unit"/>.</param>
		/// <param name="point">Res Point3D.</param>
		/// <param name="azimuth">Azimuth.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="orientation"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="omega"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="orientation"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="omega"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void PolarPoint(Point3D point1, double orientation, double direction, double omega, UnitOfAngle unit,
			double distance, out Point3D point2, out Point3D point, out double azimuth)
		{
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(omega) || Double.IsNaN(orientation) || Double.IsNaN(distance))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(omega) || Double.IsInfinity(orientation) || Double.IsInfinity(distance))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			
			// calculates the point on the orientation line
			Vector3D vector1 = new Vector3D(point1);
			Vector3D vectorOmega;
			if(SenseOfRotation) 
			{
				// The omega direction is turned by the orientation, with a sign that follows
				// SenseOfRotation. point2 is one unit from point1 along that direction.
				vectorOmega = new Vector3D(0,omega-orientation,unit);
			} 
			else 
			{  // !Calculations.senseOfRotation 
				vectorOmega = new Vector3D(0,orientation+omega,unit);
			}
			Vector3D vector = vector1 + vectorOmega;
			point2 = new Point3D(vector);
			// calculates the polar point on the direction
			Vector3D directionVector;
			if(SenseOfRotation) 
			{
				// The direction is turned from the orientation line, with the same sign rule.
				directionVector = new Vector3D(vectorOmega, -direction, unit);
			} 
			else 
			{  // !Calculations.senseOfRotation 
				directionVector = new Vector3D(vectorOmega, direction, unit);
			}
			directionVector.Normalise();
			directionVector *= distance;
			vector = vector1 + directionVector;
			point = new Point3D(vector);

			// azimuth
			Vector3D azimuthVector = new Vector3D(0,1, 0.0);
			azimuth = azimuthVector.Angle(directionVector, unit);
			if(SenseOfRotation) 
			{
				azimuth *= -1;
			}
		}

		/// <summary>
		/// Calculcates a point defined by the azimuth or by the angle and the length of a starting point.<br></br>
		/// If you are using the angle to define the point, the respective measurements from the last 2 successive points have to be given.
		/// </summary>
		/// <param name="point1">Starting point.</param>
		/// <param name="azimuth">Azimuth.</param>
		/// <param name="unit">Unit of azimuth or angle.</param>
		/// <param name="distance"> : length of the line between the fixed points and the polar point</param>
		/// <param name="point">The point that has been calculated.</param>		
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="azimuth"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is NaN exception -> IMExceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="azimuth"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		/// <exception cref="IMException">if <paramref name="distance"/> is <c>Infinity</c> exception -> IMExceptionType = INFINITYVALUE</exception>
		public static void PolarPoint(Point3D point1, double azimuth, UnitOfAngle unit
			, double distance, out Point3D point)
		{
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(azimuth) || Double.IsNaN(distance))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(azimuth) || Double.IsInfinity(distance))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			
			// calculates the polare point
			Vector3D vector0 = new Vector3D(point1);
			Vector3D vector = new Vector3D(0, 1, 0.0);
			Vector3D direction;
			if(SenseOfRotation) 
			{
				// The azimuth is turned from the +Y axis, clockwise when SenseOfRotation is true.
				direction = new Vector3D(vector, -azimuth, unit);
			} 
			else 
			{  // !Calculations.senseOfRotation 
				direction = new Vector3D(vector, azimuth, unit);
			}
			direction.Normalise();
			direction *= distance;
			vector = vector0 + direction;
			point = new Point3D(vector);
		}

		/// <summary>
		/// Calculates the angle and the distance between a starting point and a <c>Point3D</c>
		/// </summary>
		/// <param name="point1">Starting point.</param>
		/// <param name="point2">Point which with <paramref name="point1"/> helps to define the overture direction.</param>
		/// <param name="point">Final point.</param>
		/// <param name="omega">An overture direction.</param>
		/// <param name="unit">Unit.</param> 
		/// <param name="orientation">Angle between overture direction and the direction to polar <paramref name="point"/> in "<paramref name="unit"/>".</param>
		/// <param name="angle">Angle between the line <paramref name="point1"> - <paramref name="point2">  and the polar line <paramref name="point1"> - <paramref name="point">.</param>
		/// <param name="distance">Distance between the starting point <paramref name="point1"> and the point <paramref name="point">.</param>
		/// <param name="azimuth">Azimuth.</param>
		/// <exception cref="IMException">if <paramref name="point1"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point"/> not is defined exception -> IMExceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point2"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> equals equals to <paramref name="point"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> equals equals to <paramref name="point"/> exception -> IMExceptionType = IDENTICALPOINTS</exception>
		public static void PolarAngleAndDistance(Point3D point1, Point3D point2, Point3D point,
			double omega, UnitOfAngle unit, out double orientation, out double angle, out double distance,
			out double azimuth)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(Tolerance2DEquals(point, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(Tolerance2DEquals(point, point1))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point.IsDefined() == false) 
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point1.IsDefined() == false) 
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false) 
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			Vector3D vectOmega = new Vector3D(0,omega,unit);
			Vector3D northVector = new Vector3D(0,1, 0.0);
			Vector3D vectorFinalPoint = new Vector3D(point1, point);
			Vector3D vector12 = new Vector3D(point1, point2);

			// Orientation is taken from the omega direction, angle from the point1-point2 line,
			// and azimuth from +Y along point1-point2, not toward point.
			orientation = vectOmega.Angle(vectorFinalPoint, unit);
			azimuth = northVector.Angle(vector12, unit);
			distance = vectorFinalPoint.Length;
			angle = vector12.Angle(vectorFinalPoint, unit);
		}

		/// <summary>
		/// Defines the different cases of oversizing between the oversizing of an impression (edit point data) on the ouding system
		/// and the  processing/comparaison precision of the computations. 
		/// </summary>
		/// <param name="tolerance">An given tolerance.</param>
		/// <returns>Number of case. 3 if variable <paramref name="tolerance"/> is NaN.</returns>
		public static int Precision(double tolerance)
		{
			// A NaN tolerance falls back to 3 decimal places.
			if(Double.IsNaN(tolerance))
				return 3;
			// Decimal places implied by a tolerance. Example: 0.0005 gives log10 ≈ -3.30, which
			// rounds to -3 and yields 3 places. 0.01 yields 2.
			int result = -1*(int)System.Math.Round(System.Math.Log10(tolerance));
			return result;
		}
		/// <summary>
		/// Defines the different cases of oversizing (rounding number) between the oversizing of an impression (edit point data) on the ouding system
		/// and the  processing/comparaison precision of the computations. 
		/// </summary>
		/// <returns>Number of case derived from <c>Tolerance</c>.</returns>
		public static int Precision()
		{
			// With the default Tolerance of 0.0005 this gives 3 decimal places.
			return -1*(int)System.Math.Round(System.Math.Log10(Tolerance));
		}
		/// <summary>
		///  Rounds the number to the nearest number whth the precision of <c>Tolerance</c>.
		/// </summary>
		/// <param name="number">Number of case.</param>
		/// <returns>An rounded number.</returns>
		public static double Round(double number)
		{
			return System.Math.Round(number, (int)Precision());
		}
		/// <summary>
		/// Rounds the number to the nearest number whth the specific precision <c>"precison"</c>.
		/// </summary>
		/// <param name="number">Number of case.</param>
		/// <param name="precision">An given precision.</param>
		/// <returns>An rounded number.</returns>
		public static double Round(double number, int precision)
		{
			// Math.Round rejects negative digit counts, so a negative precision is replaced by 3
			// places.
			if(precision < 0)
			{
				precision = 3;
			}
			return System.Math.Round(number, precision);
		}
		/// <summary>
		/// Rounds the abscissa and ordinate to the nearest number whth the precision of <c>Tolerance</c>.
		/// </summary>
		/// <param name="point">An point2D.</param>
		/// <returns>An rounded.</returns>
		public static Point2D Round(Point2D point)
		{
			if(point != null)
			{
				// The point passed in is modified in place and also returned.
				point.X = System.Math.Round(point.X, (int)Precision());
				point.Y = System.Math.Round(point.Y, (int)Precision());
			}			
			return point;
		}
		/// <summary>
		/// Rounds the abscissa and ordinate to the nearest number whth the specific precision <c>"precison"</c>.
		/// </summary>
		/// <param name="point">An point2D.</param>
		/// <param name="precision">An given precision.</param>
		/// <returns>An rounded point.</returns>
		public static Point2D Round(Point2D point, int precision)
		{
			if(point != null)
			{
				point.X = System.Math.Round(point.X, precision);
				point.Y = System.Math.Round(point.Y, precision);
			}
			return point;
		}

		/// <summary>
		/// Rounds the abscissa, ordinate and altitude to the nearest number whth the precision of <c>Tolerance</c>.
		/// </summary>
		/// <param name="point">An point3D.</param>
		/// <returns>An rounded point.</returns>
		public static Point3D Round(Point3D point)
		{
			if(point != null)
			{
				// The point is rounded in place, including Z, and the same object is returned.
				point.X = System.Math.Round(point.X, (int)Precision());
				point.Y = System.Math.Round(point.Y, (int)Precision());
				point.Z = System.Math.Round(point.Z, (int)Precision());
			}
			return point;
		}

		/// <summary>
		/// Rounds the abscissa, ordinate and altitude to the nearest number whth the specific precision <c>"precison"</c>.
		/// </summary>
		/// <param name="point">An point3D.</param>
		/// <param name="precision">An given precision.</param>
		/// <returns>An rounded point.</returns>
		public static Point3D Round(Point3D point, int precision)
		{
			if(point != null)
			{
				point.X = System.Math.Round(point.X, precision);
				point.Y = System.Math.Round(point.Y, precision);
				point.Z = System.Math.Round(point.Z, precision);
			}	
			return point;
		}

		/// <summary>
		/// Rounds the abscissa, ordinate and altitude to the nearest number whth the precision of <c>Tolerance</c>.
		/// </summary>
		/// <param name="vect">An vector3D.</param>
		/// <returns>An rounded vector.</returns>
		public static Vector3D Round(Vector3D vect)
		{
			if(vect != null)
			{
				// The vector components are rounded in place.
				vect.XComponent = System.Math.Round(vect.XComponent, (int)Precision());
				vect.YComponent = System.Math.Round(vect.YComponent, (int)Precision());
				vect.ZComponent = System.Math.Round(vect.ZComponent, (int)Precision());
			}	
			return vect;
		}

		/// <summary>
		/// Rounds the abscissa, ordinate and altitude to the nearest number whth the specific precision <c>"precison"</c>.
		/// </summary>
		/// <param name="vect">An Vector3D.</param>
		/// <param name="precision">An given precision.</param>
		/// <returns>An rounded Vector3D.</returns>
		public static Vector3D Round(Vector3D vect, int precision)
		{
			if(vect != null)
			{
				vect.XComponent = System.Math.Round(vect.XComponent, precision);
				vect.YComponent = System.Math.Round(vect.YComponent, precision);
				vect.ZComponent = System.Math.Round(vect.ZComponent, precision);
			}	
			return vect;
		}

		/// <summary>
		/// Projects the given point onto the straightLine2D through the both given points and calculates the geodetic string value of result.
		/// </summary>
		/// <param name="point1">First Point define the given straightLine2D.</param>
		/// <param name="point2">Second Point define the given straightLine2D.</param>
		/// <param name="pointToBeProjected">Second Point define the given straightLine2D.</param>
		/// <param name="projection">Point projecting onto the straightLine2D through the points <paramref name="point1"/> and <paramref name="point2"/>.</param>
		/// <param name="radius">Radius from the circle (arc).</param>
		/// <returns><c>False</c> if point is off the defined arc, else true.</returns>
		/// <exception cref="IMException">if estimated point is off the defined arc, exception -&gt; IMEceptionType = PROJECTIONPROBLEM</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="pointToBeProjected"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/>equalling <paramref name="point2"/>, exception -&gt; IMEceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="point1"/>equalling <paramref name="pointToBeProjected"/>, exception -&gt; IMEceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="point2"/>equalling <paramref name="pointToBeProjected"/>, exception -&gt; IMEceptionType = IDENTICALPOINTS</exception>
		public static bool Projection(Point3D point1, Point3D point2, Point3D pointToBeProjected, double radius
			, out Point3D projection)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(Tolerance2DEquals(point1, pointToBeProjected))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(Tolerance2DEquals(point2, pointToBeProjected))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(pointToBeProjected.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			// A radius of 0, NaN or infinity means a straight line.
			if(ToleranceEquals(radius, 0) || Double.IsNaN(radius) || Double.IsInfinity(radius))
			{
				StraightLine2D line = new StraightLine2D(point1, point2);
				return line.Projection(pointToBeProjected, out projection);
			}

			Arc arc = new Arc(point1, point2, radius);
			return arc.Projection(pointToBeProjected, out projection);
		}

		/// <summary>
		/// Checks whether three points are alligned.
		/// </summary>
		/// <param name="point1">First point.</param>
		/// <param name="point2">Second point.</param>
		/// <param name="point3">Third point.</param>
		/// <returns>True if the tree points are alligned.</returns>
		public static bool ArePointsAligend(Point3D point1, Point3D point2, Point3D point3)
		{
			Vector3D vector1 = new Vector3D(point1, point2);
			Vector3D vector2 = new Vector3D(point2, point3);
			return vector1.IsColinear(vector2);
		}

		/// <summary>
		/// Projects the given point onto the straightLine2D through the both given points and calculates the geodetic string value of result.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="pointToBeProjected">Points which has to be projected.</param>
		/// <param name="projection">Point projecting onto the straightLine2D through the points <paramref name="point1"/> and <paramref name="point2"/>.</param>
		/// <returns><c>False</c> if point is off the defined arc, else true.</returns>
		/// <exception cref="IMException">if estimated point is off the defined arc, exception -&gt; IMEceptionType = PROJECTIONPROBLEM</exception>
		/// <exception cref="IMException">if given <paramref name="pointToBeProjected"/> is not defined, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		public static bool Projection(StraightLine2D line, Point3D pointToBeProjected
			, out Point3D projection)
		{
			return line.Projection(pointToBeProjected, out projection);
		}

		/// <summary>
		/// Projects the given point onto the arc through the both given points and calculates the geodetic string value of result.
		/// </summary>
		/// <param name="arc"></param>
		/// <param name="pointToBeProjected">Points which has to be projected.</param>
		/// <param name="projection">Point projecting onto the arc through the points <paramref name="point1"/> and <paramref name="point2"/>.</param>
		/// <returns><c>False</c> if point is off the defined arc, else true.</returns>
		/// <exception cref="IMException">if estimated point is off the defined arc, exception -&gt; IMEceptionType = PROJECTIONPROBLEM</exception>
		/// <exception cref="IMException">if given <paramref name="pointToBeProjected"/> is not defined, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		public static bool Projection(Arc arc, Point3D pointToBeProjected
			, out Point3D projection)
		{
			return arc.Projection(pointToBeProjected, out projection);
		}

		/// <summary>
		/// Projects the given point onto the straightLine2D defined through the both given points and calculates the geodetic string value of result.
		/// </summary>
		/// <param name="point1">First point define a straightLine2D.</param>
		/// <param name="point2">Second point define a straightLine2D.</param>
		/// <param name="point">Point which has to be projected.</param>
		/// <param name="projection">Point projecting onto the straightLine2D through the points <paramref name="point1"/> and <paramref name="point2"/>.</param>
		/// <param name="distance">Distance from the point to be projected from the point projected.</param>
		/// <returns><c>False</c> if point is off the defined arc, else true.</returns>
		/// <exception cref="IMException">if estimated point is off the defined arc, exception -&gt; IMEceptionType = PROJECTIONPROBLEM</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/>equalling <paramref name="point2"/>, exception -&gt; IMEceptionType = IDENTICALPOINTS</exception>
		public static bool Projection(Point3D point1, Point3D point2, Point3D point
			, out Point3D projection, out double distance)
		{
			double ord;
			return Calculations.OrthogonalAbscissaAndOrdinate(point1, point2, point
				, 0, 0
				, out distance, out ord, out projection);
		}

		/// <summary>
		/// Projects the given point onto the arc through the both given points and calculates the geodetic string value of result.
		/// </summary>
		/// <param name="point1">First point define a arc.</param>
		/// <param name="point2">Second point define a arc.</param>
		/// <param name="point">Point which has to be projected.</param>
		/// <param name="radius">Radius of a circle (arc) or the height of the orthogonal triangle build with the given <paramref name="point1"> -
		/// <paramref name="point2"> line.</param>
		/// <param name="distance">Distance from the point to be projected from the point projected.</param>
		/// <param name="pointOnArc">Point projecting onto the arc through the points <paramref name="point1"/> and <paramref name="point2"/>.</param>
		/// <returns><c>False</c> if point is off the defined arc, else true.</returns>
		/// <exception cref="IMException">if estimated point is off the defined arc, exception -&gt; IMEceptionType = PROJECTIONPROBLEM</exception>
		/// <exception cref="IMException">if <paramref name="point1"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point2"/> is not given, exception -&gt; IMEceptionType = NODEFINEDPOINT</exception>
		/// <exception cref="IMException">if <paramref name="point1"/>equalling <paramref name="point2"/>, exception -&gt; IMEceptionType = IDENTICALPOINTS</exception>
		/// <exception cref="IMException">if <paramref name="radius"/>=<c>NaN</c>, exception -&gt; IMEceptionType = INVALIDVALUE</exception>
		/// <exception cref="IMException">if <paramref name="radius"/>=<c>Infinity</c>, exception -&gt; IMEceptionType = INFINITYVALUE</exception>
		public static bool Projection(Point3D point1, Point3D point2, Point3D point
			, double radius, out double distance, out Point3D pointOnArc)
		{
			if(Tolerance2DEquals(point1, point2))
			{
				throw new IMException(IMExceptionType.MathIdenticalPoints);
			}
			if(point1.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(point2.IsDefined() == false)
			{
				throw new IMException(IMExceptionType.MathUndefinedPoint);
			}
			if(Double.IsNaN(radius))
			{
				throw new IMException(IMExceptionType.MathUndefinedNumber);
			}
			if(Double.IsInfinity(radius))
			{
				throw new IMException(IMExceptionType.MathInfiniteNumber);
			}
			distance = Double.NaN;

			// defines the arc
			Arc arc = new Arc(point1, point2, 0, radius, SenseOfRotation);

			// creates the vectors from the circle's middle to: the given points and the given point
			Vector3D vectorP1 = new Vector3D(arc.Center, point1);
			Vector3D vectorP2 = new Vector3D(arc.Center, point2);
			Vector3D vector = new Vector3D(arc.Center, point);
			// normalizes and size acording to the circunference
			vector.Normalise();
			// The point's direction from the center is scaled to the radius, which gives the
			// nearest point on the full circle.
			Vector3D vector2 = vector * System.Math.Abs(arc.Radius);
			// projects the vector on the radius, so that it shows to the point on the arc
			Vector3D center = new Vector3D(arc.Center);
			Vector3D pointOnArcVect = center + vector2;
			pointOnArc = new Point3D(pointOnArcVect);
			if(arc.IsPointOnCircleDefinedByArc(pointOnArc))
			{
				// If pointOnArcVect isn't on the arc / define the opposite vector.
				if(arc.IsPointOnArc(pointOnArc) == false)
				{
					vector2 *= -1;
					pointOnArcVect = center + vector2;
					Point3D backPointOnArc = new Point3D(pointOnArcVect);
					if(arc.IsPointOnArc(backPointOnArc))
					{
						pointOnArc = backPointOnArc;
					}
				}
				// calculates the distance
				vector2 = new Vector3D(arc.Center, pointOnArc);
				double angle = vectorP1.Angle(vector2, UnitOfAngle.Radians);
				// The distance along the arc from point1 is the arc length times the angle ratio
				// to Sigma.
				distance = System.Math.Abs(arc.Length * (angle / arc.Sigma));
				return true;
			}

			// Returns false when the radial point is not on the circle, with distance left as NaN.
			return false;
		}

		// ***********************************************************************
		// *            The intersection algorithmes for forward platting        *
		// ***********************************************************************
		/// <summary>
		/// Calculates intersection of an arc with a straightLine.
		/// </summary>
		/// <param name="p11">First point from the arc.</param>
		/// <param name="p12">Second point from the arc.</param>
		/// <param name="radius1">Radius of the arc.. 0 if unknown.</param>
		/// <param name="shiftOfElement1">Shift of the arc.</param>
		/// <param name="p21">First Point from teh straightLine2D.</param>
		/// <param name="p22">Second point from the straightLine2D.</param>
		/// <param name="radius2">Radius of the straightLine2D. 0 if unknown. not used</param>
		/// <param name="shiftOfElement2">Shift of the straightLine2D.</param>
		/// <param name="intersection1">First Intersection.</param>
		/// <param name="intersection2">Second Intersection.</param>
		/// <returns>n intersection points between the two segments if (0 &lt; n &lt;= 2) :<br></br>
		/// intersection1 and intersection2 dimension are n (if n=2) or n+1<br></br>
		/// else intersection1 et intersection2 are (0,0,NaN).
		/// </returns>
		public static double ArcIntersection(Point3D p11, Point3D p12, double radius1, double shiftOfElement1, Point3D p21,
			Point3D p22, double radius2, double shiftOfElement2, 
			out Point3D intersection1, out Point3D intersection2)
		{
			intersection1 = new Point3D(0,0,0);
			intersection2 = new Point3D(0,0,0);

			Arc Arc1 = new Arc(p11, p12, radius1, true);
			Point3D O1 = Arc1.Center;
			Vector3D vectP11 = new Vector3D(p11);
			Vector3D vectP12 = new Vector3D(p12);
			Vector3D vectP11O1 = new Vector3D(p11, O1);
			Vector3D vectP12O1 = new Vector3D(p12, O1);

			// normalisation
			vectP11O1.Normalise();
			// The radial direction is normalised, so the shift becomes a length toward the center,
			// with its sign negated for right arcs.
			Vector3D VectOrthP11O1 = vectP11O1 * (shiftOfElement1 * System.Math.Sign(radius1));
			vectP12O1.Normalise();
			Vector3D VectOrthP12O1 = vectP12O1 * (shiftOfElement1 * System.Math.Sign(radius1));

			// create orthogonalen vector for define shift point
			Vector3D vectorShiftP1 = vectP11 + VectOrthP11O1;
			Vector3D vectorShiftP2 = vectP12 + VectOrthP12O1;

			// defines the shift point
			Point3D shiftPoint1 = new Point3D(vectorShiftP1);
			Point3D shiftPoint2 = new Point3D(vectorShiftP2);

			// defines the shift Arc
			// the Arc1 define always the left point from the segment
			Arc ShiftArc1 = new Arc(shiftPoint1, shiftPoint2, radius1-shiftOfElement1, true);
			Arc ShiftArc2 = new Arc(shiftPoint1, shiftPoint2, radius1-shiftOfElement1, false);

			// *****

			Arc Arc2 = new Arc(p21, p22, radius2, true);
			Point3D O2 = Arc2.Center;
			Vector3D vectP21 = new Vector3D(p21);
			Vector3D vectP22 = new Vector3D(p22);
			Vector3D vectP21O2 = new Vector3D(p21, O2);
			Vector3D vectP22O2 = new Vector3D(p22, O2);

			// provides negative shift value in for right arcs
			Vector3D VectOrthP21O2 = vectP21O2 * shiftOfElement2 / radius2;
			// provides negative shift value in for right arcs
			Vector3D VectOrthP22O2 = vectP22O2 * shiftOfElement2 / radius2;

			// create orthogonalen vector for define shift point
			Vector3D vectorShiftP3 = vectP21 + VectOrthP21O2;
			Vector3D vectorShiftP4 = vectP22 + VectOrthP22O2;

			// defines the shift point
			Point3D shiftPoint3 = new Point3D(vectorShiftP3);
			Point3D shiftPoint4 = new Point3D(vectorShiftP4);

			// defines the Arc
			// the Arc2 define always the left point from the segment
			Arc ShiftArc3 = new Arc(shiftPoint3, shiftPoint4, radius2-shiftOfElement2, true);
			Arc ShiftArc4 = new Arc(shiftPoint3, shiftPoint4, radius2-shiftOfElement2, false);

			// Calculate and evaluates the intercept point
			return ShiftArc1.IntersectionWithArc(ShiftArc3 , out intersection1, out intersection2);
		}
		
		/// <summary>
		/// Calculates intersection of a segment and a straightLine
		/// </summary>
		/// <param name="p11">First point from the segment.</param>
		/// <param name="p12">Second point from the segment.</param>
		/// <param name="radius">Radius.. 0 if unknown.</param>
		/// <param name="shiftOfElement1">Shift of the segment.</param>
		/// <param name="p21">First point from the straightLine2D.</param>
		/// <param name="p22">Second point from the straightLine2D.</param>
		/// <param name="shiftOfElement2">Shift of the straightLine2D.</param>
		/// <param name="intersection1">First Intersection.</param>
		/// <param name="intersection2">Second Intersection.</param>
		/// <param name="tangent1">Tangente at the segment at the first Intersection in the system defined by mean of <paramref name="unit"/>.</param>
		/// <param name="tangent2">Tangente at the straightLine2D at the first Intersection in the system defined by mean of <paramref name="unit"/>.</param>
		/// <param name="unit">Unit.. Unit.Radians if unknown.</param>
		/// <returns>n intersection points between the two segments if (0 &lt; n &lt;= 2) :<br></br>
		/// intersection1 and intersection2 dimension are n (if n=2) or n+1<br></br>
		/// else intersection1 et intersection2 are (0,0,NaN).
		/// </returns>
		public static double ArcWithSegmentIntersection(Point3D p11, Point3D p12, double radius, double shiftOfElement1,
			Point3D p21, Point3D p22, double shiftOfElement2, 
			out Point3D intersection1, out Point3D intersection2,
			out double tangent1, out double tangent2, UnitOfAngle unit)
		{
			intersection1 = new Point3D(0,0,0);
			intersection2 = new Point3D(0,0,0);

			Arc arc = new Arc(p11, p12, radius, true);
			Point3D O = arc.Center;
			Vector3D vectP11 = new Vector3D(p11);
			Vector3D vectP12 = new Vector3D(p12);
			Vector3D vectP11O = new Vector3D(p11, O);
			Vector3D vectP12O = new Vector3D(p12, O);

			// provides negative shift value in for right arcs
			Vector3D vectOrthP11O = vectP11O * shiftOfElement1 / radius;
			// provides negative shift value in for right arcs
			Vector3D vectOrthP12O = vectP12O * shiftOfElement1 / radius;

			// create orthogonalen vector for define shift point
			Vector3D vShiftP1 = vectP11 + vectOrthP11O;
			Vector3D vShiftP2 = vectP12 + vectOrthP12O;

			// defines the shift point
			Point3D shiftPoint1 = new Point3D(vShiftP1);
			Point3D shiftPoint2 = new Point3D(vShiftP2);

			// defines the shift arc
			// the arc define always the left point from the arc
			Arc shiftArc1 = new Arc(shiftPoint1, shiftPoint2, radius-shiftOfElement1, true);
			Arc shiftArc2 = new Arc(shiftPoint1, shiftPoint2, radius-shiftOfElement1, false);
			
			// *****

			Vector3D vectP21 = new Vector3D(p21);
			Vector3D vectP22 = new Vector3D(p22);
			Vector3D vectP21P22 = new Vector3D(p21, p22);

			// orthogonalen Vector of the straightLine2D
			Vector3D vectOrthStraightLine2D = shiftOfElement2 * vectP21P22.NormalisedOrthogonalVector();

			// create shifted point of the straightLine2D
			Vector3D vectorShiftStraightLine2D = vectP21 + vectOrthStraightLine2D;

			// defines the shift point
			Point3D shiftPStraightLine2D = new Point3D(vectorShiftStraightLine2D);

			// defines the straightLine2D
			StraightLine2D shiftstraightLine2D = new StraightLine2D(shiftPStraightLine2D, vectP21P22);

			// ***** Tangentangle in the two systems *****
			Vector3D northVector = new Vector3D(1, 0, 0.0);
			Vector3D tangentVect1 = shiftArc1.TangentVector(p11);
			tangent1 = northVector.Angle(tangentVect1, unit);
			Vector3D tangentVect2 = shiftstraightLine2D.DirectingVector();
			tangent2 = northVector.Angle(tangentVect2, unit);

			// Calculate and evaluates the intercept point
			return shiftArc1.IntersectionWithStraightLine2D(shiftstraightLine2D , out intersection1, out intersection2);
		}
		
		/// <param name="p11">First Point of the first segment.</param>
		/// <param name="p12">Second Point of the first segment.</param>
		/// <param name="radius1">Radius of the first segment. 0 if unknown.</param>
		/// <param name="shiftOfElement1">Shift of the first segment.</param>
		/// <param name="p21">First Point of the second segment.</param>
		/// <param name="p22">Second Point of the second segment.</param>
		/// <param name="radius2">Radius of the first segment. 0 if unknown.</param>
		/// <param name="shiftOfElement2">Shift of second segment.</param>
		/// <param name="intersection1">First Intersection.</param>
		/// <param name="intersection2">Second Intersection.</param>
		/// <param name="tangent1">Tangente at the segment at the first Intersection in the system defined by mean of <paramref name="unit"/>.</param>
		/// <param name="tangent2">Tangente at the straightLine2D at the first Intersection in the system defined by mean of <paramref name="unit"/>.</param>
		/// <param name="unit">Unit.. Unit.Radians if unknown.</param>
		/// <returns>-1 if no element (segment or arc) is given, else n intersection points between both segments if (0 &lt; n &lt;= 2) .</returns>
		public static double Intersection(Point3D p11, Point3D p12, double radius1, double shiftOfElement1, Point3D p21,
			Point3D p22,  double radius2, double shiftOfElement2,
			out Point3D intersection1, out Point3D intersection2,
			out double tangent1, out double tangent2, UnitOfAngle unit)
		{
			intersection1 = new Point3D(0, 0, 0);
			intersection2 = new Point3D(0, 0, 0);
			tangent1 = 0;
			tangent2 = 0;

			// segment - segment intersection
			if (radius1 == 0 && radius2 == 0)
			{
				// For two segments, only intersection1 is filled. The tangent outputs receive the
				// shifted second points.
				return Calculations.SegmentIntersection(p11, p12, shiftOfElement1, p21, p22, shiftOfElement2,
					out intersection1, out tangent1, out tangent2);
			}


			// arc - segment intersection
			if (radius1 == 0 && radius2 != 0)
			{
				// When only the second element is an arc, the arguments are swapped so that the
				// arc comes first. The tangents then refer to the swapped order.
				return Calculations.ArcWithSegmentIntersection(p21, p22, radius2, shiftOfElement2,
					p11, p12, shiftOfElement1,
					out intersection1, out intersection2, out tangent1, out tangent2, unit);
			}


			// segment - arc intersection
			if (radius2 == 0 && radius1 != 0)
			{
				return Calculations.ArcWithSegmentIntersection(p11, p12, radius1, shiftOfElement1, 
					p21, p22, shiftOfElement2,
					out intersection1, out intersection2, out tangent1, out tangent2, unit);
			}

			// arc - arc intersection
			if (radius1 != 0 && radius2 != 0)
			{
				return Calculations.ArcIntersection(p11, p12, radius1, shiftOfElement1,
					p21, p22, radius2, shiftOfElement2,
					out intersection1, out intersection2);
			}

			// Only reached if a radius is NaN, since every NaN comparison is false.
			return -1;
		}

		// ***********************************************************************
		// *                          Free Standpoint                            *
		// ***********************************************************************

		/// <summary>
		/// Defines the first point related to the comlexity of the available equations.
		/// </summary>
		/// <param name="listOfFreeStandpoints">An list of free standpoints.</param>
		/// <param name="omega">An given omega.</param>
		/// <returns>The defined point.</returns>
		private static Point3D DefineFirstPointOfIteration(ListOfFreeStandpoints listOfFreeStandpoints, double omega)
		{
			Point3D resultPoint;
			ArrayList listOfArcs = new ArrayList();
			ArrayList listOfLines = new ArrayList();
			foreach(FreeStandpoint fs in listOfFreeStandpoints)
			{
				// An orientation observation gives a ray from the known point. A distance-only
				// observation gives a circle around it.
				if(fs.OrientationIsDefined()) 
				{  // Ori. and Dist. / only ori.
					// only orientation
					StraightLine2D straightLine = new StraightLine2D(fs.Point, 0, fs.Orientation, omega, fs.Unit);
					listOfLines.Add(straightLine);
				}
				else if(fs.DistanceIsDefined())
				{ // only distance
					// only distance
					Arc arc = new Arc(fs.Point, fs.Distance);
					listOfArcs.Add(arc);
				}
			}
			ArrayList allIntersections = new ArrayList();
			ArrayList listOfLinesCopy = (ArrayList)listOfLines.Clone();
			// straightLine2D - straightLine2D
			foreach(StraightLine2D line1 in listOfLines)
			{
				// Each element is removed from the copy before its inner loop, so every pair is
				// met once and nothing is paired with itself.
				listOfLinesCopy.Remove(line1);
				foreach(StraightLine2D line2 in listOfLinesCopy)
				{
					if(line1 != line2)
					{
						Point3D point; 
						// Parallel lines add nothing to the start point.
						if((int)line1.Intersection(line2, out point) == 1)
						{
							allIntersections.Add(point);
						}
					}
				}
				// straightLine2D - arc
				foreach(Arc arc in listOfArcs)
				{
					Point3D point1, point2;
					int c = (int)arc.IntersectionWithStraightLine2D(line1, out point1, out point2);
					if(c == 0)
					{
						Point3D p0 = new Point3D();
						Projection(line1, arc.Center, out p0);
						Point3D p2 = new Point3D();
						Projection(arc, p0, out p2);
						allIntersections.Add(p0);
						allIntersections.Add(p2);
					}
					else if(c == 1)
					{
						allIntersections.Add(point1);
					}
					else if(c == 2)
					{
						allIntersections.Add(point1);
						allIntersections.Add(point2);
					}
				}
			}

			ArrayList listOfArcsCopy = (ArrayList)listOfArcs.Clone();
			// arc - arc
			foreach(Arc arc1 in listOfArcs)
			{
				listOfArcsCopy.Remove(arc1);
				foreach(Arc arc2 in listOfArcsCopy)
				{
					if(arc1 != arc2)
					{
						Point3D point1, point2;
						int c = (int)arc1.IntersectionWithArc(arc2, out point1, out point2);
						// Circles that do not meet add both centers, which keeps the average near
						// the area of interest.
						if(c == 0)
						{
							allIntersections.Add(arc1.Center);
							allIntersections.Add(arc2.Center);
						}
						else if(c == 1)
						{
							allIntersections.Add(point1);
						}
						else if(c == 2)
						{
							allIntersections.Add(point1);
							allIntersections.Add(point2);
						}
					}
				}
			}

			// look for the points center
			// not defined Point3Ds are skipped
			Center(allIntersections, out resultPoint);

			return resultPoint;
		}
	
		/// <summary>
		/// Calculator for free standpoint without orientation unknown.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="approximatedPoint">The nth calculated point.</param>
		/// <param name="omega">Omega.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpoint(ListOfFreeStandpoints listOfFreeStandpoints, Point3D approximatedPoint, double omega,
			double precision, bool clockwise)
		{
			// first exempts the first step from the divergence test, because shiftDistance starts
			// as precision and not as a real step.
			bool first = true;
			double shiftDistance = precision;
			// Priving faults 
			if(approximatedPoint == null)
			{
				throw new IMException(IMExceptionType.MathNullParameter);
			}
		
			// Gauss-Newton loop. It stops once a correction step is shorter than a tenth of
			// precision. Example: precision 0.01 stops below 0.001.
			while(shiftDistance >= precision / 10)
			{
				// definition of the faults
				Matrix amatrix = new Matrix(1, 2); // A
				Vector iVector = new Vector(1); // 1
				// add to the faults
				foreach(FreeStandpoint fs in listOfFreeStandpoints) 
				{
					if(fs.OrientationIsDefined()) 
					{  // Ori. and Dist. / only ori.
						if(fs.DistanceIsDefined()) 
						{ // we have distance and orientation
							// An observation with both orientation and distance adds two rows.
							AddDistanceLineToFreeStationSystem(amatrix, iVector, fs, approximatedPoint);
						}
						AddOrientationLineToFreeStationSystem(amatrix, iVector, fs, approximatedPoint, omega, clockwise);
					}
					else if (fs.DistanceIsDefined()) 
					{ // only distance
						// only distance
						AddDistanceLineToFreeStationSystem(amatrix, iVector, fs, approximatedPoint);
					}
				}
				// eliminates line with zeros
				amatrix.DeleteRow(0);
				// The dummy first row and its right-hand entry are removed, so rows and
				// observations line up again.
				iVector.Remove(0);

				// calculate
				Vector result = LeastSquare(amatrix, iVector);
				Point3D neuePunkt = new Point3D(approximatedPoint);
				neuePunkt.X += result[0];
				neuePunkt.Y += result[1];
				Vector3D shift = new Vector3D(approximatedPoint, neuePunkt);
				approximatedPoint = neuePunkt;
				// stop iteration
				if(shift.Length > shiftDistance && first == false)
				{
					return null;
				}
				shiftDistance = shift.Length;
				first = false;
			}
			// rounds the point by the significant value of the original entered tolerance
			int precisionRound = Precision(precision);
			Round(approximatedPoint, precisionRound);

			return approximatedPoint;
		}
		
		/// <summary>
		/// Calulcator of free standpoints with then orientation 0.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="omega">Omega.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpoint(ListOfFreeStandpoints listOfFreeStandpoints, double omega,
			double precision, bool clockwise)
		{
			Point3D approximatedPoint = DefineFirstPointOfIteration(listOfFreeStandpoints, omega);
			return FreeStandpoint(listOfFreeStandpoints, approximatedPoint, omega, precision, clockwise);
		}

		/// <summary>
		/// Calculator for free standpoint with orientation unknown.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="approximatedPoint">The nth calculated point.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <param name="startValueOfOmega">Star value of omega.</param>
		/// <param name="omega">Returns the value of omega.</param>
		/// <param name="numberOfIterations">Returns the number of iterations.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpointRelative(ListOfFreeStandpoints listOfFreeStandpoints, Point3D approximatedPoint,
			double precision, bool clockwise, double startValueOfOmega, out double omega, out int numberOfIterations)
		{
			bool first = true;
			int numberOfIterationWithoutChange = 0;
			// Budget of growing steps. A shrinking step raises it by one and a growing step lowers
			// it; at 0 the run gives up.
			int iterationTolerance = 100;
			double shiftDistance = precision;
			double approximatedOmega = startValueOfOmega;
			omega = double.NaN;
			numberOfIterations = 0;
			// Priving faults
			if(approximatedPoint == null)
			{
				throw new IMException(IMExceptionType.MathNullParameter);
			}
		
			while(shiftDistance >= precision / 10)
			{
				// definition of the faults
				// amatrix: Beobachtungsmatrix / at least two oreientations and one distance or three distances
				Matrix amatrix = new Matrix(1, 3); // A
				Vector iVector = new Vector(1); // 1
				// define the matrix and the vector
				foreach(FreeStandpoint fs in listOfFreeStandpoints) 
				{
					if(fs.OrientationIsDefined()) 
					{  // Ori. and Dist. / only ori.
						if(fs.DistanceIsDefined()) 
						{ // we have distance and orientation
							AddDistanceLineToFreeStationSystemWithOrientationUnknown(amatrix, iVector, fs, approximatedPoint);
						}
						AddOrientationLineToFreeStationSystemWithOrientationUnknown(amatrix, iVector, fs, approximatedPoint, approximatedOmega, clockwise);
					}
					else if(fs.DistanceIsDefined()) 
					{ // only distance
						// only distance
						AddDistanceLineToFreeStationSystemWithOrientationUnknown(amatrix, iVector, fs, 
							approximatedPoint);
					}
				}
				// eliminates line with zeros
				amatrix.DeleteRow(0);
				iVector.Remove(0);

				// calculate
				Vector result = LeastSquare(amatrix, iVector);
				Point3D newPoint = new Point3D(approximatedPoint);
				newPoint.X += result[0];
				newPoint.Y += result[1];
				// define new omega 
				approximatedOmega += result[2];
				Vector3D shift = new Vector3D(approximatedPoint, newPoint);

				approximatedPoint = newPoint;
				// stop iteration
				//     a) no conversence
				if(first == false && shift.Length < shiftDistance)
				{
					numberOfIterationWithoutChange++;
					iterationTolerance++;
					// Bound on shrinking steps, so that slow creeping convergence still ends.
					if(numberOfIterationWithoutChange >= 10000)
						return null;
				}
				else if(first == true)
				{
					first = false;
				}
				else
				{
					iterationTolerance--;
					if(iterationTolerance == 0)
						return null;
				}
				shiftDistance = shift.Length;
				numberOfIterations++;
			}
			// rounds the point by the significant value of the original entered tolerance
			int precisionRound = Precision(precision);
			Round(approximatedPoint, precisionRound);
			// search for an oriented standpoint to derive the original orientation of point 1
			foreach(FreeStandpoint fs in listOfFreeStandpoints) 
			{
				if(fs.OrientationIsDefined()) 
				{  // Ori. and Dist. / only ori.
					Vector3D northAngle = new Vector3D(1,0, 0.0);
					Vector3D toStandpoint = new Vector3D(approximatedPoint, fs.Point);
					// Angle from +X to the known point, computed anticlockwise, and compared with
					// the measured direction turned by the found omega.
					double angle = northAngle.Angle(toStandpoint, UnitOfAngle.Radians, false);
					double gamma = 0;
					if(clockwise) 
					{
						gamma = ConvertToRadians(-fs.Orientation, fs.Unit) + approximatedOmega;
					} 
					else 
					{  // !clockwise
						gamma = ConvertToRadians(fs.Orientation, fs.Unit) + approximatedOmega;
					}
					// The gap is folded into [0, PI]. Example: a raw gap of 6.0 rad becomes 2*PI -
					// 6.0 ≈ 0.283.
					double diff = Modulo(System.Math.Abs(angle - gamma), (2 * System.Math.PI));
					if(diff > System.Math.PI)
						diff = ( 2 * System.Math.PI ) - diff;

					// calculates omega
					if(ToleranceEquals(diff, 0, 0.5))
						omega = approximatedOmega;
					else
						omega = approximatedOmega + ( System.Math.PI );
					// In clockwise systems omega is mirrored into [0, 2*PI) as 2*PI - omega.
					if(clockwise)
						omega = Modulo(( 2 * System.Math.PI ) - omega, ( 2 * System.Math.PI));
					return approximatedPoint;	// we have found one oriented starting point which we need to calculate the defined omega
				}
			}
			// since there were no oriented starting points, the omega is simply the calculated result
			omega = approximatedOmega;
			return approximatedPoint;
		}
		
		/// <summary>
		/// Calculator for free standpoints with orientation unknown the use of a set of iterations with pre-files start values.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="approximatedPoint">The nth calculated point.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <param name="omega">Returns the value of omega.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpointRelative(ListOfFreeStandpoints listOfFreeStandpoints, Point3D approximatedPoint, 
			double precision, bool clockwise, out double omega)
		{
			Point3D result = null;
			omega = Double.NaN;
			// sets an different starting omege for each iteration to have a higher reliability 
			// to calculate the right omega derived from orientated points later on
			int numberOfTests = 17;
			int smallestNumberOfIteration = Int32.MaxValue;
			double[] iterationStartOmega = new double [numberOfTests];
			for(int i = 0; i < numberOfTests; i++)
			{
				iterationStartOmega[i] = ( (2.0 * System.Math.PI) / numberOfTests) * i;
			}
			// iterations
			for(int i = 0; i < numberOfTests; i++)
			{
				Point3D newResult = null;
				double currentOmega = Double.NaN;
				int currentIterations = 0;
				try
				{
					newResult = FreeStandpointRelative(listOfFreeStandpoints, approximatedPoint, 
						precision, clockwise, iterationStartOmega[i], out currentOmega, out currentIterations);
				}
				catch {}
				// The successful run with the fewest iterations is kept.
				if(newResult != null && currentIterations < smallestNumberOfIteration)
				{
					smallestNumberOfIteration = currentIterations;
					if(!Double.IsNaN(currentOmega)) 
					{
						omega = currentOmega;
					}
					if(newResult != null)
					{
						result = newResult;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Calculator for free standpoints with orientation unknown the use of a set of iterations with pre-files start values.
		/// The calculated omega is the orientation determined by the result of the iteration.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="approximatedPoint">The nth calculated point.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpointRelative(ListOfFreeStandpoints listOfFreeStandpoints, Point3D approximatedPoint, 
			double precision, bool clockwise)
		{
			double dummy;
			return FreeStandpointRelative(listOfFreeStandpoints, approximatedPoint, 
				precision, clockwise, out dummy);
		}

		/// <summary>
		/// Relative Free Stationsberechnung set the first Point.
		/// </summary>
		/// <param name="listOfFreeStandpoints">List of free standpoints.</param>
		/// <param name="precision">Precision.</param>
		/// <param name="clockwise">If <c>true</c> the system clockwise.</param>
		/// <returns>Returns the point.</returns>
		public static Point3D FreeStandpointRelative(ListOfFreeStandpoints listOfFreeStandpoints, 
			double precision, bool clockwise, out double omega)
		{
			// The start point is searched with omega 0, since the true omega is still unknown.
			Point3D approximatedPoint = DefineFirstPointOfIteration(listOfFreeStandpoints, 0);
			// it is important to define the orientation here and not within the calculator, 
			// otherwise there would'nt be no differen of orientated points in original orientations
			// especially not when the original orientations are distands from each other
			return FreeStandpointRelative(listOfFreeStandpoints, approximatedPoint, 
				precision, clockwise, out omega);
		}

		// add a distance line to the fault
		private static void AddDistanceLineToFreeStationSystem(Matrix a, Vector b, FreeStandpoint fs, 
			Point3D approximatedPoint)
		{
			Vector3D vectorBetweenAproxAndMeasured = new Vector3D(fs.Point, approximatedPoint);
			double distance = vectorBetweenAproxAndMeasured.Length;
			// Partial derivatives of the distance with respect to X and Y: the unit vector from
			// the known point to the approximation.
			double[] abstandsZeile = new double[] {(approximatedPoint.X - fs.Point.X) / distance, 
												  (approximatedPoint.Y - fs.Point.Y) / distance };
			a.AddRow(abstandsZeile);
			// The right-hand side is measured minus computed distance.
			b.AddComponent(fs.Distance - distance);
		}
		
		// add a distance line to the fault with orientation unknown
		private static void AddDistanceLineToFreeStationSystemWithOrientationUnknown(Matrix a, Vector b, FreeStandpoint fs,
			Point3D approximatedPoint)
		{
			Vector3D vectorBetweenAproxAndMeasured = new Vector3D(fs.Point, approximatedPoint);
			double distance = vectorBetweenAproxAndMeasured.Length;
			double[] abstandsZeile = new double[] {(approximatedPoint.X - fs.Point.X) / distance, 
												  (approximatedPoint.Y - fs.Point.Y) / distance, 
												  0 };
			a.AddRow(abstandsZeile);
			b.AddComponent(fs.Distance - distance);
		}

		// add a orientation line to the fault
		private static void AddOrientationLineToFreeStationSystem(Matrix a, Vector b, FreeStandpoint fs, Point3D approximatedPoint,
			double omega, bool clockwise)
		{
			double orientationOfStandpoint = ConvertToRadians(fs.Orientation, fs.Unit);
			if(clockwise) 
			{
				// Clockwise measurement turns the other way, so the orientation is negated before
				// omega is added.
				orientationOfStandpoint = (-orientationOfStandpoint) + omega;
			} 
			else 
			{
				orientationOfStandpoint = orientationOfStandpoint + omega;
			}
			double cosinus = System.Math.Cos(orientationOfStandpoint);
			double sinus = System.Math.Sin(orientationOfStandpoint);
			// The row is the derivative of the perpendicular offset from the observed ray. The
			// right-hand side is that offset at the current approximation.
			double[] richtungsZeile = new double[] { sinus, -1 * cosinus };
			a.AddRow(richtungsZeile);
			b.AddComponent(sinus * (fs.Point.X - approximatedPoint.X) - cosinus * (fs.Point.Y - approximatedPoint.Y));
		}
		
		// add a orientation line to the fault with orientation unknown
		private static void AddOrientationLineToFreeStationSystemWithOrientationUnknown(Matrix a, Vector b, FreeStandpoint fs,
			Point3D approximatedPoint, double approximatedOmega, bool clockwise)
		{
			double orientationOfStandpoint;
			if(clockwise)
			{
				orientationOfStandpoint = ConvertToRadians(-fs.Orientation, fs.Unit);
			}
			else
			{
				orientationOfStandpoint = ConvertToRadians(fs.Orientation, fs.Unit);
			}
			orientationOfStandpoint = orientationOfStandpoint + approximatedOmega;

			double cosinus = System.Math.Cos(orientationOfStandpoint);
			double sinus = System.Math.Sin(orientationOfStandpoint);
			// The third entry is the derivative of the same offset with respect to omega.
			double[] rchtungsZeile = new double[] { sinus, -1 * cosinus, -1 * ( cosinus * (fs.Point.X - approximatedPoint.X) + sinus * (fs.Point.Y - approximatedPoint.Y) ) };
			a.AddRow(rchtungsZeile);
			
			b.AddComponent(sinus * (fs.Point.X - approximatedPoint.X) - cosinus * (fs.Point.Y - approximatedPoint.Y));
		}

		// ***********************************************************************
		// *                              Gauss Newton                           *
		// ***********************************************************************

		/// <summary>
		/// Solves a linear system with given matrix A.
		/// </summary>
		/// <param name="lower">A matrix.</param>
		/// <param name="b">A given vector.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector ForwardSubstitution(Matrix lower, Vector b)
		{
			// A x = b    A = L L*
			// L L* x = b
			// solving system:
			// L x' = b
			// keeping the right dimension
			if(lower.Rows != b.Dimension)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			Vector upper = new Vector(b.Dimension);
			// Indexes [0] directly, so an empty system fails here.
			upper[0] = b[0] / lower[0, 0];
			for(int i = 1; i < lower.Rows; i++)
			{
				Vector vBefore = new Vector(lower.GetRow(i));
				// Uses the whole row. The entries of upper from i onward are still 0, so only the
				// columns before i count.
				double sigma = (vBefore * upper);
				upper[i] = (b[i] - sigma) / lower[i, i];
			}
			return upper;
		}
		
		/// <summary>
		/// Solves a linear system with given matrix A.
		/// </summary>
		/// <param name="lower">A matrix.</param>
		/// <param name="b">A given vector.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector ForwardSubstitution(LowerTriangularMatrix lower, Vector b)
		{
			int n = b.Dimension;
			// A x = b    A = L L*
			// L L* x = b
			// solving system:
			// L x' = b
			// keeping the right dimension
			if(lower.Rows != n)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			Vector upper = new Vector(b.Dimension);
			upper[0] = b[0] / lower[0, 0];
			for(int i = 1; i < n; i++)
			{
				double sigma = 0;
				for(int j = 0; j < i; j++)
				{
					sigma += upper[j] * lower[i, j];
				}
				// Divides by the diagonal entry; a zero there gives infinity or NaN, not an
				// exception.
				upper[i] = (b[i] - sigma) / lower[i, i];
			}
			return upper;
		}

		/// <summary>
		/// Solves a linear system with given matrix A.
		/// </summary>
		/// <param name="upper">A matrix.</param>
		/// <param name="b">A given vector.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector BackwardSubstitution(Matrix upper, Vector b)
		{
			// A x = b    A = L L*
			// solving system:
			// L*x = x'
			// L x' = b
			// keeping the right dimension
			if(upper.Rows != b.Dimension)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			Vector resVector = new Vector(b.Dimension);
			int end = b.Dimension - 1;
			resVector[end] = b[end] / upper[end, end];
			for(int i = end - 1; i >= 0; i--)
			{
				Vector vector = new Vector(upper.GetRow(i));
				// Uses the whole row. The entries of resVector at i and before are still 0, so
				// only the columns after i count.
				double sigma = (vector * resVector);
				resVector[i] = ( b[i] - sigma ) / upper[i, i];
			}
			return resVector;
		}
		
		/// <summary>
		/// Solves a linear system with given matrix A.
		/// </summary>
		/// <param name="upper">A matrix.</param>
		/// <param name="b">A given vector.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector BackwardSubstitution(UpperTriangularMatrix upper, Vector b)
		{
			int n = b.Dimension;
			// A x = b    A = L L*
			// solving system:
			// L*x = x'
			// L x' = b
			// keeping the right dimension
			if(upper.Rows != n)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			int end = n - 1;
			Vector resVector = new Vector(b.Dimension);
			resVector[end] = b[end] / upper[end, end];
			for(int i = end - 1; i >= 0; i--)
			{
				double sigma = 0;
				for(int j = end; j > i; j--)
				{
					sigma += resVector[j] * upper[i, j];
				}
				resVector[i] = ( b[i] - sigma ) / upper[i, i];
			}
			return resVector;
		}

		/// <summary>
		///  Solves a linear least square system with the Cholesky Factoration.
		/// The system matrix A is assumed to have full rows rank (pseudoinversion not yet implemented)
		/// </summary>
		/// <param name="A">A matrix.</param>
		/// <param name="b">A given vector.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector LeastSquare(Matrix A, Vector b)
		{
			// keeping the rights dimensions
			if(A.Rows != b.Dimension)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			// More unknowns than observations would make AᵀA singular, so the call is refused.
			if(A.Rows < A.Columns)
			{
				throw new IMException(IMExceptionType.MathIncompatibleDimensions);
			}
			// System A x = b
			// Solving with least square and cholesky
			// A* A = L L*   (square matrix)
			// A* A x = A* b
			// solving system:
			// L L* x = A* b
			// Defines A* A = L L*   
			// Solves the following equation:
			// L* x = x'
			//  L x' = A*b
			// save A A* in system matrix
			SquareMatrix systemMatrix = new SquareMatrix(A.TransposedMatrix() * A);
			// compute cholesky faktotrisation of the product
			SquareMatrix L = systemMatrix.Cholesky();
			// solve L x' = A*b
			Vector x_ = ForwardSubstitution(L, A.TransposedMatrix() * b);
			// solve L* x = x'
			Vector x = BackwardSubstitution(L.TransposedMatrix(), x_);

			// x is the approximated result
			return x;
		}

		/// <summary>
		/// Solves A x = b for a symmetric positive definite A by one forward and one back
		/// substitution on its Cholesky factor.
		/// </summary>
		public static Vector LinearSolveWithCholesky(SymmetricMatrix A, Vector b)
		{
			// system A x = b that we want to solve.
			// We are aware that Cholesky factorization allows for efficient 
			// caluclations if the matrix A is symmetric and positive definite (SPD). 

			LowerTriangularMatrix L = A.Cholesky();

			Vector forwardSolve = ForwardSubstitution(L, b); // forwardSubstitution
			return BackwardSubstitution(L.TransposedMatrix(), forwardSolve); // backward substitution
		}
		public static Vector LinearSolveWithCholesky(SymmetricMatrix A, Vector b, out SymmetricMatrix inv) {
			// system A x = b that we want to solve.
			// We are aware that Cholesky factorization allows for efficient 
			// caluclations if the matrix A is symmetric and positive definite (SPD). 

			LowerTriangularMatrix L = A.Cholesky();
			LowerTriangularMatrix invL = L.Inverse();
			UpperTriangularMatrix invLt = invL.TransposedMatrix();
			// The inverse is L⁻ᵀ L⁻¹, which is symmetric, so it is stored as a SymmetricMatrix.
			inv = new SymmetricMatrix(invLt.Multiplication(invL), true);

			Vector forwardSolve = ForwardSubstitution(L, b); // forwardSubstitution
			return  BackwardSubstitution(L.TransposedMatrix(), forwardSolve); // backward substitution		
		}

		/// <summary>
		/// Same as the dense overload, but with the sparse factorisation, inversion and product.
		/// </summary>
		public static Vector SparseLinearSolveWithCholesky(SymmetricMatrix A, Vector b, out SymmetricMatrix inv) {
			// system A x = b that we want to solve.
			// We are aware that Cholesky factorization allows for efficient 
			// caluclations if the matrix A is symmetric and positive definite (SPD). 

			LowerTriangularMatrix L = A.SparseCholesky();
			LowerTriangularMatrix invL = L.SparseInverse();
			UpperTriangularMatrix invLt = invL.TransposedMatrix();
			inv = new SymmetricMatrix(invLt.SparseMultiplication(invL), true);

			Vector forwardSolve = ForwardSubstitution(L, b); // forwardSubstitution
			return BackwardSubstitution(L.TransposedMatrix(), forwardSolve); // backward substitution		
		}

		/// <summary>
		/// Solves a linear system with conjugate gradient algorithm
		/// </summary>
		/// <param name="A">A given symmetric matrix.</param>
		/// <param name="b">Right side of the system.</param>
		/// <param name="x0">Start vector.</param>
		/// <param name="tolerance">Some kind of accuracy.</param>
		/// <param name="maxAmountOfLoops">Number of maximum steps/loops.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector LinearSolveWithCG(SymmetricMatrix A, Vector b, Vector x0, double tolerance, int maxAmountOfLoops)
		{
			int loopCount = 0;
			Vector r1 = null;
			Vector x = x0;
			Vector d = b - A * x0;
			Vector r0 = d;
			// check the steps to see whether the tolerance has been reached or a maximum number of steps has been driven
			while(r0.Length > tolerance && loopCount < maxAmountOfLoops)
			{
				// Conjugate gradient step length: the residual norm squared over the curvature
				// along d. This assumes A is symmetric and positive definite.
				double alpha = (r0 * r0) / (d * (A * d));
				x = x + alpha * d;
				r1 = r0 - alpha * (A * d);
				// beta keeps the new direction A-conjugate to the previous ones.
				double beta = (r1 * r1) / (r0 * r0);
				r0 = r1;
				d = r1 + beta * d;
				loopCount++;
			}
			return x;
		}
		
		/// <summary>
		/// Solves a linear system with preconditioned conjugate gradient algorithm.
		/// </summary>
		/// <param name="A">A given symmetric matrix.</param>
		/// <param name="b">Right side of the system.</param>
		/// <param name="x0">Start vector.</param>
		/// <param name="tolerance">Some kind of accuracy.</param>
		/// <param name="maxAmountOfLoops">Number of maximum steps/loops.</param>
		/// <returns>Returns the result vector.</returns>
		public static Vector LinearSolveWithPCG(SymmetricMatrix A, Vector b, Vector x0, double tolerance, int maxAmountOfLoops)
		{
			int loopCount = 0;
			Vector r1 = null;
			Vector r1Prec = null;
			Vector aTimesd = null;
			Vector dBeforePrec = null;
			Vector x1 = x0;
			// preconditioner = inverted diagonal matrix
			DiagonalMatrix precon = new DiagonalMatrix(A);
			// Jacobi preconditioner: multiplying by the inverted diagonal of A.
			precon = precon.Inverse();
			Vector r0 = b - A * x0;
			Vector d = precon * r0;
			// check the steps to see whether the tolerance has been reached or a maximum number of steps has been driven
			while(r0.Length > tolerance && loopCount < maxAmountOfLoops)
			{
				dBeforePrec = precon * r0;
				aTimesd = A * d;
				double alpha = (r0 * dBeforePrec) / (d * aTimesd);
				x1 = x1 + alpha * d;
				r1 = r0 - alpha * aTimesd;
				r1Prec = precon * r1;
				// beta uses preconditioned residual products, the counterpart of the plain CG
				// ratio.
				double beta = ( r1 * r1Prec) / (r0 * dBeforePrec);
				r0 = r1;
				d = r1Prec + beta * d;
				loopCount++;
			}
			return x1;
		}

		/// <summary>
		/// Property of tolerance of the SafeModus
		/// </summary>
		public static double Tolerance
		{
			get
			{
				// A NaN tolerance is read as 0.001 so that comparisons never run against NaN.
				if(Double.IsNaN(tolerance))
				{
					return 0.001;
				}
				else
					return tolerance;
			}
			set
			{
				tolerance = value;
			}
		}

		/// <summary>
		/// Direction the rotation is measured in. 
		/// </summary>
		public static bool SenseOfRotation
		{
			get
			{
				return senseOfRotation;
			}
			set
			{
				senseOfRotation = value;
			}
		}

		/// <summary>
		/// Property of the SafeModus
		/// </summary>
		public static bool SafeModus
		{
			get
			{
				return _safeModus;
			}
			set
			{
				_safeModus = value;
			}
		}
	}
}
