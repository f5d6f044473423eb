/*
 * Holds a plane affine map as a 2×2 matrix plus a translation and applies it to points, straight
 * lines, circles, polylines with arcs and polygons. The in-place methods CombineWith, TranslateBy,
 * RotateBy, ScaleBy and MirrorAt each add a new step after the map already held, so the order of
 * the calls is the order in which the steps act. Reverse replaces the map with its inverse. The
 * static Create methods build single-step maps. Every Transform overload maps points with x' =
 * a11·x + a12·y + vx, y' = a21·x + a22·y + vy.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry
{
	[Serializable]
	public sealed class AffineTransformation : ICoordinateTransformation, ICloneable, IEquatable<AffineTransformation>
	{
		/// <summary>
		/// The matrix is stored row by row: a11 and a12 give the image x, and a21 and a22 give the
		/// image y.
		/// </summary>
		private double a11;

		private double a12;

		private double a21;

		private double a22;

		/// <summary>
		/// vx and vy are the image of the origin.
		/// </summary>
		private double vx;

		private double vy;

		public AffineTransformation()
			: this(1.0, 0.0, 0.0, 1.0, 0.0, 0.0)
		{
		}

		private AffineTransformation(double a11, double a12, double a21, double a22, double vx, double vy)
		{
			this.a11 = a11;
			this.a12 = a12;
			this.a21 = a21;
			this.a22 = a22;
			this.vx = vx;
			this.vy = vy;
		}

		/// <summary>
		/// The result applies this map first and then other. Example: this = translation by (1, 0)
		/// and other = scaling by 2 give x' = 2x + 2.
		/// </summary>
		public void CombineWith(AffineTransformation other)
		{
			// Each new entry goes into a local before it overwrites a field, because the partner
			// row's formula still needs the old value. The other in-place methods repeat this
			// pattern.
			double a = other.a11 * a11 + other.a12 * a21;
			a21 = other.a21 * a11 + other.a22 * a21;
			a11 = a;
			double a2 = other.a11 * a12 + other.a12 * a22;
			a22 = other.a21 * a12 + other.a22 * a22;
			a12 = a2;
			double a3 = other.a11 * vx + other.a12 * vy + other.vx;
			vy = other.a21 * vx + other.a22 * vy + other.vy;
			vx = a3;
		}

		/// <summary>
		/// Adding to the translation shifts every image point, so the shift acts after the existing
		/// map.
		/// </summary>
		public void TranslateBy(Vector2D v)
		{
			if (!v.IsRegular)
			{
				throw new ArgumentOutOfRangeException("v");
			}
			vx += v.X;
			vy += v.Y;
		}

		public void RotateBy(double alpha)
		{
			if (double.IsNaN(alpha) || double.IsInfinity(alpha))
			{
				throw new ArgumentOutOfRangeException("alpha");
			}
			double cos = Math.Cos(alpha);
			double sin = Math.Sin(alpha);
			// Premultiplies by a rotation about the origin, so the translation turns as well as
			// the matrix.
			double a = cos * a11 - sin * a21;
			a21 = sin * a11 + cos * a21;
			a11 = a;
			double a2 = cos * a12 - sin * a22;
			a22 = sin * a12 + cos * a22;
			a12 = a2;
			double a3 = cos * vx - sin * vy;
			vy = sin * vx + cos * vy;
			vx = a3;
		}

		public void RotateBy(Point2D p, double alpha)
		{
			if (!p.IsRegular)
			{
				throw new ArgumentOutOfRangeException("p");
			}
			if (double.IsNaN(alpha) || double.IsInfinity(alpha))
			{
				throw new ArgumentOutOfRangeException("alpha");
			}
			double cos = Math.Cos(alpha);
			double sin = Math.Sin(alpha);
			double a = cos * a11 - sin * a21;
			a21 = sin * a11 + cos * a21;
			a11 = a;
			double a2 = cos * a12 - sin * a22;
			a22 = sin * a12 + cos * a22;
			a12 = a2;
			// The old translation turns about p instead of the origin: v' = R(v − p) + p.
			double dx = vx - p.X;
			double dy = vy - p.Y;
			vx = cos * dx - sin * dy + p.X;
			vy = sin * dx + cos * dy + p.Y;
		}

		/// <summary>
		/// Uses the adjugate divided by the determinant. A zero determinant throws
		/// InvalidOperationException before any field changes.
		/// </summary>
		public void Reverse()
		{
			double d = a11 * a22 - a12 * a21;
			if (d == 0.0)
			{
				throw new InvalidOperationException();
			}
			double inverseDeterminant = 1.0 / d;
			// The translation becomes −A⁻¹v here, before the matrix entries it reads are replaced.
			double a = (a12 * vy - vx * a22) * inverseDeterminant;
			vy = (vx * a21 - a11 * vy) * inverseDeterminant;
			vx = a;
			double a2 = a22 * inverseDeterminant;
			a12 = (0.0 - a12) * inverseDeterminant;
			a21 = (0.0 - a21) * inverseDeterminant;
			a22 = a11 * inverseDeterminant;
			a11 = a2;
		}

		public void ScaleBy(double factor)
		{
			// Zero is rejected because it would make the determinant zero, and Reverse would then
			// throw. A negative factor passes and acts as a scaling plus a half turn.
			if (factor == 0.0 || double.IsNaN(factor) || double.IsInfinity(factor))
			{
				throw new ArgumentOutOfRangeException("factor");
			}
			a11 *= factor;
			a21 *= factor;
			a12 *= factor;
			a22 *= factor;
			vx *= factor;
			vy *= factor;
		}

		public void MirrorAt(Straight2D straight)
		{
			if (straight == null)
			{
				throw new ArgumentNullException("straight");
			}
			// Horizontal and vertical lines only negate one row: for example y' = 2·py − y.
			if (straight.Slope == 0.0)
			{
				a21 = 0.0 - a21;
				a22 = 0.0 - a22;
				vy = 0.0 - vy + 2.0 * straight.Point.Y;
				return;
			}
			if (double.IsInfinity(straight.Slope))
			{
				a11 = 0.0 - a11;
				a12 = 0.0 - a12;
				vx = 0.0 - vx + 2.0 * straight.Point.X;
				return;
			}
			// diagonal works out to (m^2 - 1)/(m^2 + 1) and offDiagonal to 2m/(m^2 + 1). Example: m = 1 gives
			// 0 and 1, which swaps x and y about the line.
			double normalSlope = -1.0 / straight.Slope;
			double inverseSlopeGap = 1.0 / (straight.Slope - normalSlope);
			double diagonal = (straight.Slope + normalSlope) * inverseSlopeGap;
			double offDiagonal = 2.0 * inverseSlopeGap;
			// The translation is (I − M)·P for the line point P. Example: m = 1 through (0, 2)
			// gives −2 and 2, so (x, y) becomes (y − 2, x + 2) and (0, 2) stays fixed.
			double translationX = offDiagonal * (straight.Slope * straight.Point.X - straight.Point.Y);
			double translationY = (0.0 - offDiagonal) * (straight.Point.X + normalSlope * straight.Point.Y);
			double a = 0.0 - diagonal * a11 + offDiagonal * a21;
			a21 = offDiagonal * a11 + diagonal * a21;
			a11 = a;
			double a2 = 0.0 - diagonal * a12 + offDiagonal * a22;
			a22 = offDiagonal * a12 + diagonal * a22;
			a12 = a2;
			double a3 = 0.0 - diagonal * vx + offDiagonal * vy + translationX;
			vy = offDiagonal * vx + diagonal * vy + translationY;
			vx = a3;
		}

		/// <summary>
		/// Returns the length of the first matrix column, which is the image of the unit x vector.
		/// For a rotation followed by ScaleBy(3) this is 3.
		/// </summary>
		public double CalculateScale()
		{
			double imageX = a11;
			double imageY = a21;
			return Math.Sqrt(imageX * imageX + imageY * imageY);
		}

		/// <summary>
		/// Compares only the signs of the diagonal. A mirror about a horizontal line (1, −1)
		/// counts; a half turn (−1, −1) does not.
		/// </summary>
		public bool IsMirror => Math.Sign(a11) == -Math.Sign(a22);

		/// <summary>
		/// Uses exact equality, so rounding left by earlier steps keeps this false.
		/// </summary>
		public bool IsIdentity
		{
			get
			{
				if (a11 == 1.0 && a12 == 0.0 && a21 == 0.0 && a22 == 1.0 && vx == 0.0)
				{
					return vy == 0.0;
				}
				return false;
			}
		}

		public Point2D Transform(Point2D point)
		{
			double x = point.X * a11 + point.Y * a12 + vx;
			double y = point.X * a21 + point.Y * a22 + vy;
			return new Point2D(x, y);
		}

		/// <summary>
		/// The direction (1, m) maps to (a11 + m·a12, a21 + m·a22), and the new slope is their
		/// ratio. A vertical direction (0, 1) gives a22 / a12, where a zero divisor yields an
		/// infinite slope.
		/// </summary>
		public Straight2D Transform(Straight2D straight)
		{
			Point2D p = Transform(straight.Point);
			double slope;
			if (double.IsInfinity(straight.Slope))
			{
				slope = a22 / a12;
			}
			else
			{
				slope = (a21 + straight.Slope * a22) / (a11 + straight.Slope * a12);
			}
			return new Straight2D(p, slope);
		}

		public Circle2D Transform(Circle2D circle)
		{
			Point2D p = Transform(circle.Center);
			// The radius comes from the image of (r, 0), which is the same first-column length as
			// CalculateScale. Scaling by 2 turns radius 5 into 10.
			Vector2D c = new Vector2D(circle.Radius * a11, circle.Radius * a21);
			return new Circle2D(p, c.Length);
		}

		public Line2D Transform(Line2D line)
		{
			// An empty line is returned as the same instance.
			if (line.Count == 0)
			{
				return line;
			}
			List<LineSegment2D> list = new List<LineSegment2D>(line.Count);
			// point is the mapped start of the next segment. It advances only when a segment is
			// emitted, so dropped segments leave no gap.
			Point2D point = Transform(line.Start);
			for (int i = 0; i <= line.Count - 1; i++)
			{
				LineSegment2D lineSegment2D = line[i];
				Point2D pointB;
				// The last segment of a loop reuses the first emitted start as its end, so
				// rounding cannot open the ring.
				if (line.IsLoop && i == line.Count - 1 && list.Count > 0)
				{
					pointB = list[0].Start;
				}
				else
				{
					pointB = Transform(lineSegment2D.End);
				}
				switch (lineSegment2D.SegmentType)
				{
				case SegmentType.StraightSegment:
					// A straight segment whose ends map to one point is dropped.
					if (!pointB.Equals(point))
					{
						list.Add(new StraightSegment2D(point, pointB));
						point = pointB;
					}
					break;
				case SegmentType.ArcSegment:
				{
					ArcSegment2D arcSegment2D = (ArcSegment2D)lineSegment2D;
					Point2D pointC = Transform(arcSegment2D.ArcMid);
					// Equal ends mean a closed arc. It is rebuilt as two arcs through the points
					// at one quarter and three quarters of its length, and skipped if any of these
					// points coincide.
					if (pointB.Equals(point))
					{
						if (!pointC.Equals(point))
						{
							double length = arcSegment2D.CalculateLength();
							Point2D point2 = Transform(arcSegment2D.PointAt(length * 0.25));
							Point2D point3 = Transform(arcSegment2D.PointAt(length * 0.75));
							if (!point.Equals(point2) && !pointC.Equals(point2) && !pointC.Equals(point3) && !pointC.Equals(pointB))
							{
								list.Add(new ArcSegment2D(point, point2, pointC));
								list.Add(new ArcSegment2D(pointC, point3, pointB));
								point = pointB;
							}
						}
						break;
					}
					// If TryCreate fails for the three mapped points, a straight segment between
					// the ends replaces the arc.
					if (ArcSegment2D.TryCreate(point, pointC, pointB, out var result))
					{
						list.Add(result);
					}
					else
					{
						list.Add(new StraightSegment2D(point, pointB));
					}
					point = pointB;
					break;
				}
				default:
					throw new NotImplementedException();
				}
			}
			return new Line2D(list);
		}

		/// <summary>
		/// Returns null when the outer ring maps to no segments. Inner rings that map to nothing
		/// are left out.
		/// </summary>
		public Polygon2D Transform(Polygon2D poly)
		{
			bool isMirror = IsMirror;
			Line2D line2D = Transform(poly.OuterRing);
			if (line2D.Count == 0)
			{
				return null;
			}
			// A reflection reverses the winding of every ring, so reversing each mapped ring
			// restores the original orientation.
			if (isMirror)
			{
				line2D = line2D.GetReversed();
			}
			Polygon2D polygon2D = new Polygon2D(line2D);
			for (int i = 0; i < poly.InnerRingCount; i++)
			{
				Line2D line2D2 = Transform(poly.GetInnerRing(i));
				if (line2D2.Count > 0)
				{
					if (isMirror)
					{
						line2D2 = line2D2.GetReversed();
					}
					polygon2D.AddInnerRing(line2D2);
				}
			}
			return polygon2D;
		}

		/// <summary>
		/// The interface Clone methods forward here.
		/// </summary>
		public AffineTransformation Clone()
		{
			return new AffineTransformation(a11, a12, a21, a22, vx, vy);
		}

		ICoordinateTransformation ICoordinateTransformation.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// double.Equals treats two NaN entries as equal.
		/// </summary>
		public bool Equals(AffineTransformation other)
		{
			if (a11.Equals(other.a11) && a12.Equals(other.a12) && a21.Equals(other.a21) && a22.Equals(other.a22) && vx.Equals(other.vx))
			{
				return vy.Equals(other.vy);
			}
			return false;
		}

		public static AffineTransformation CreateTranslation(Vector2D v)
		{
			if (!v.IsRegular)
			{
				throw new ArgumentOutOfRangeException("v");
			}
			return new AffineTransformation(1.0, 0.0, 0.0, 1.0, v.X, v.Y);
		}

		public static AffineTransformation CreateRotation(double alpha)
		{
			if (double.IsNaN(alpha) || double.IsInfinity(alpha))
			{
				throw new ArgumentOutOfRangeException("alpha");
			}
			double cos = Math.Cos(alpha);
			double sin = Math.Sin(alpha);
			return new AffineTransformation(cos, 0.0 - sin, sin, cos, 0.0, 0.0);
		}

		public static AffineTransformation CreateRotation(Point2D p, double alpha)
		{
			if (!p.IsRegular)
			{
				throw new ArgumentOutOfRangeException("p");
			}
			if (double.IsNaN(alpha) || double.IsInfinity(alpha))
			{
				throw new ArgumentOutOfRangeException("alpha");
			}
			double cos = Math.Cos(alpha);
			double sin = Math.Sin(alpha);
			// The translation is p − R·p, so p stays fixed. Example: a quarter turn about (1, 0)
			// gives (x, y) → (1 − y, x − 1), which sends (2, 0) to (1, 1).
			double x = (0.0 - cos) * p.X + sin * p.Y + p.X;
			double y = (0.0 - sin) * p.X - cos * p.Y + p.Y;
			return new AffineTransformation(cos, 0.0 - sin, sin, cos, x, y);
		}

		public static AffineTransformation CreateScaling(double factor)
		{
			if (factor == 0.0 || double.IsNaN(factor) || double.IsInfinity(factor))
			{
				throw new ArgumentOutOfRangeException("factor");
			}
			return new AffineTransformation(factor, 0.0, 0.0, factor, 0.0, 0.0);
		}

		/// <summary>
		/// Builds the same reflection that MirrorAt composes onto the identity map.
		/// </summary>
		public static AffineTransformation CreateMirror(Straight2D straight)
		{
			if (straight == null)
			{
				throw new ArgumentNullException("straight");
			}
			if (straight.Slope == 0.0)
			{
				return new AffineTransformation(1.0, 0.0, 0.0, -1.0, 0.0, 2.0 * straight.Point.Y);
			}
			if (double.IsInfinity(straight.Slope))
			{
				return new AffineTransformation(-1.0, 0.0, 0.0, 1.0, 2.0 * straight.Point.X, 0.0);
			}
			double d = -1.0 / straight.Slope;
			double inverseSlopeGap = 1.0 / (straight.Slope - d);
			double diagonal = (straight.Slope + d) * inverseSlopeGap;
			double offDiagonal = 2.0 * inverseSlopeGap;
			double translationX = offDiagonal * (straight.Slope * straight.Point.X - straight.Point.Y);
			double translationY = (0.0 - offDiagonal) * (straight.Point.X + d * straight.Point.Y);
			return new AffineTransformation(0.0 - diagonal, offDiagonal, offDiagonal, diagonal, translationX, translationY);
		}
	}
}
