/*
 * Models planar construction elements behind one abstract base: an undefined element, a single
 * point, a straight line through two points and a circular arc. Callers can shift, reverse,
 * measure along, draw and intersect any of them the same way. Intersection queries use double
 * dispatch. Each subclass handles the partner types it knows; for any other type it hands the call
 * to the partner with mayPassOn cleared, and an unhandled pair ends in NotSupportedException
 * instead of recursing. The static CreateElement overloads turn raw points, tangent and radius
 * values, polygon or line string vertices, or plane segments into the matching subclass. Missing
 * or degenerate input falls back to Point or Undefined. Static helpers convert coordinates between
 * the Math, SpaceGeometry and PlaneGeometry types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// Base of the element family; instances are never changed by Shifted or Reversed, which build
	/// new elements, so results can be shared freely.
	/// </summary>
	public abstract class Element
	{
		#region Element properties
		/// <summary>
		/// Start point of the element; subclasses without one return an all-NaN point, which
		/// IsDefined checks elsewhere use to skip the element.
		/// </summary>
		public abstract Point3D P1 { get; }

		public abstract Point3D P2 { get; }


		/// <summary>
		/// Signed radius: 0 for a straight line, NaN for a point or undefined element, and for a
		/// Circle positive when it runs clockwise and negative when it runs counter-clockwise.
		/// </summary>
		public abstract double Radius { get; }

		/// <summary>
		/// Direction of travel at P1 as an angle in radians, or NaN when the element has no
		/// direction.
		/// </summary>
		public abstract double Tangent { get; }


		public abstract double Length { get; }
		#endregion


		#region Element functions

		/// <summary>
		/// Builds a shifted copy. A StraightLine moves its ends sideways and offsets itself in
		/// parallel; a Circle rebuilds itself from adjusted radii around P1 and P2; a Point ignores
		/// all three values. Shifts that cannot be built come back as Undefined.
		/// </summary>
		public abstract Element Shifted(
			double shiftPoint1,
			double shiftPoint2,
			double shiftElement
			);

		/// <summary>
		/// Same geometry traversed from P2 to P1; Circle negates its radius so the arc keeps its
		/// shape while the direction flips.
		/// </summary>
		public abstract Element Reversed();


		/// <summary>
		/// Public entry point; it always allows the call to be passed on to the partner element.
		/// </summary>
		public Point3D[] GetIntersectionPoints(Element other)
		{
			return GetIntersectionPoints(other, true);
		}

		/// <summary>
		/// Returns connecting lines when radius is 0, otherwise one LineString per arc of the given
		/// radius that joins the two elements. Null arcs keep a null slot in the result, so indices
		/// match the arc array.
		/// </summary>
		public LineString[] GetIntersectionTangentials(Element other, double radius)
		{
			// intersection between two straight lines
			if (radius == 0) {
				return GetIntersectionLines(other, true);
			}

			// intersection between straight line and/or circle and/or point
			Math.Arc[] arcs = GetIntersectionArcs(other, radius, true);
			LineString[] lines = new LineString[arcs.Length];

			for (int i = 0; i < arcs.Length; i++) {
				if (arcs[i] == null) {
					continue;    // must be continued
				}

				PlaneGeometry.Point2D a, b, c;

				a = new PlaneGeometry.Point2D(arcs[i].StartPoint.X, arcs[i].StartPoint.Y);
				b = new PlaneGeometry.Point2D(arcs[i].MidPoint.X, arcs[i].MidPoint.Y);
				c = new PlaneGeometry.Point2D(arcs[i].EndPoint.X, arcs[i].EndPoint.Y);

				LinePoint[] points;

				// Larger arcs are split into two consecutive arc pieces: points at 0, 1/4, 1/2,
				// 3/4 and the full length. The half-way point is marked ArcBegin, so it closes the
				// first piece and opens the second. For length 8 the pieces meet at 4, and their
				// midpoints lie at 2 and 6.
				if (System.Math.Abs(arcs[i].Bulge) > 1) {    // arc too bulky for one segment
					points = new LinePoint[5];
					PlaneGeometry.ArcSegment2D arc = new PlaneGeometry.ArcSegment2D(a, b, c);

					double length = arc.CalculateLength();

					points[0] = new LinePoint(a.X, a.Y, Graphic.Interpretations.ArcBegin);
					PlaneGeometry.Point2D p = arc.PointAt(length * 0.25);
					points[1] = new LinePoint(p.X, p.Y, Graphic.Interpretations.ArcMidpoint);
					p = arc.CalculateMidPoint();
					points[2] = new LinePoint(p.X, p.Y, Graphic.Interpretations.ArcBegin);
					p = arc.PointAt(length * 0.75);
					points[3] = new LinePoint(p.X, p.Y, Graphic.Interpretations.ArcMidpoint);
					points[4] = new LinePoint(c.X, c.Y, Graphic.Interpretations.ArcEnd);
				} else {    // arc may be drawn as one segment
					points = new LinePoint[3];
					points[0] = new LinePoint(a.X, a.Y, Graphic.Interpretations.ArcBegin);
					points[1] = new LinePoint(b.X, b.Y, Graphic.Interpretations.ArcMidpoint);
					points[2] = new LinePoint(c.X, c.Y, Graphic.Interpretations.ArcEnd);
				}

				lines[i] = new LineString(points);
			}

			return lines;
		}
		#endregion


		#region Abstract functions

		/// <summary>
		/// Contract for all three intersection methods: handle the partner types this class knows.
		/// Otherwise, if mayPassOn is true, ask the partner with mayPassOn false; if it is false,
		/// throw NotSupportedException, so each pair is tried in at most two directions.
		/// </summary>
		protected abstract Point3D[] GetIntersectionPoints(Element other, bool mayPassOn);

		protected abstract Graphic.LineString[] GetIntersectionLines(Element other, bool mayPassOn);

		/// <summary>
		/// Arcs of |radius| that run from this element to the other. The sign of radius sets the
		/// drawing direction: a positive value makes CreateArc build clockwise arcs.
		/// </summary>
		protected abstract Math.Arc[] GetIntersectionArcs(Element other, double radius, bool mayPassOn);


		/// <summary>
		/// Abscissa is the distance along the element from P1 to the projection of p; Ordinate is
		/// the signed sideways distance. GetPoint inverts both, and GetPointOnElement takes an
		/// ordinate of zero.
		/// </summary>
		public abstract double Abscissa(Point3D p);

		public abstract double Ordinate(Point3D p);


		public abstract Point GetPointOnElement(double abscissa);

		public abstract Point GetPoint(double abscissa, double ordinate);


		public abstract double TangentAtAbscissa(double abscissa);


		/// <summary>
		/// Emits the element through mop into features; desc and key go to mop unchanged, and
		/// marker asks for a direction marker where the subclass supports it.
		/// </summary>
		internal abstract void Draw(string desc, bool marker, object key, IList features, MapOperations mop);
		#endregion


		#region Internal helper functions

		/// <summary>
		/// Drops Z so that circle geometry is always computed in the XY plane.
		/// </summary>
		internal static Point3D ProjXY(Point3D p)
		{
			return new Point3D(p.X, p.Y, 0);
		}

		internal static Vector3D VectorSpaceToMath(SpaceGeometry.Vector3D vec)
		{
			return new Vector3D(vec.X, vec.Y, vec.Z);
		}

		internal static SpaceGeometry.Vector3D VectorMathToSpace(Vector3D vec)
		{
			return new SpaceGeometry.Vector3D(vec.XComponent, vec.YComponent, vec.ZComponent);
		}

		internal static SpaceGeometry.Point3D Point3DMathToSpace(Point3D p)
		{
			return new SpaceGeometry.Point3D(p.X, p.Y, p.Z);
		}

		internal static Point3D Point3DSpaceToMath(SpaceGeometry.Point3D p)
		{
			return new Point3D(p.X, p.Y, p.Z);
		}

		internal static StraightLine2D StraightSpaceToMath(SpaceGeometry.Straight3D s)
		{
			Point3D p = Point3DSpaceToMath(s.Point);
			return new StraightLine2D(p, VectorSpaceToMath(s.Vector));
		}


		/// <summary>
		/// Quarter turn in XY that keeps Z: (1,0) becomes (0,-1) when clockwise and (0,1)
		/// otherwise.
		/// </summary>
		internal static Vector3D RotatedQuarterXY(Vector3D v, bool clockwise)
		{
			if (clockwise) {
				return new Vector3D(v.YComponent, -v.XComponent, v.ZComponent);
			} else {
				return new Vector3D(-v.YComponent, v.XComponent, v.ZComponent);
			}
		}

		/// <summary>
		/// a is true when the line points into the positive-X half-plane (or straight up); b is
		/// true when the point lies above its foot on the line, or level with it and to the left.
		/// XOR-ing a with not-b gives the side relative to travel. Example: direction (1,0), point
		/// (0,1) gives a=true, b=true, result true (left); with direction (-1,0) the result is
		/// false. Returns false when the projection fails.
		/// </summary>
		internal static bool IsOnLeftSide(StraightLine2D line, Point3D point)
		{
			Vector3D vec = line.DirectingVector();
			bool a = (vec.XComponent > 0 || (vec.XComponent == 0 && vec.YComponent > 0));
			Point3D proj;
			if (!line.Projection(point, out proj)) {
				return false;
			}
			bool b = (point.Y > proj.Y || (point.Y == proj.Y && point.X < proj.X));
			return a ^ !b;
		}

		/// <summary>
		/// Swaps the start and end of each arc. Arcs computed from the partner's side then start at
		/// this element again, which is why callers also negate the radius before delegating.
		/// </summary>
		internal static Math.Arc[] ReverseArcs(Math.Arc[] arcs)
		{
			Math.Arc[] rev = new Math.Arc[arcs.Length];
			for (int i = 0; i < arcs.Length; i++) {
				Math.Arc arc = arcs[i];
				rev[i] = new Math.Arc(arc.EndPoint, arc.MidPoint, arc.StartPoint, 1e-10);
			}
			return rev;
		}

		/// <summary>
		/// Relative comparison: the difference must be below 1e-12 of the mean. When the mean is
		/// zero (a = -b), the larger magnitude is used instead. Example: 1 and 1+1e-13 compare
		/// equal; 1e-20 and -1e-20 give a ratio of 2 and compare unequal.
		/// </summary>
		internal static bool AlmostEqual(double a, double b)
		{
			double delta = System.Math.Abs(a - b);
			double aver = (a + b) / 2;

			if (aver == 0) {
				if (a == 0 && b == 0) {
					return true;
				}
				aver = System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
			}

			return (System.Math.Abs(delta / aver) < 1e-12);
		}

		/// <summary>
		/// The radius is the mean of the start and end distances to the centre, which absorbs small
		/// rounding differences between them. The arc midpoint is taken on that circle in the
		/// requested direction, with Z set to 0.
		/// </summary>
		internal static Math.Arc CreateArc(Point3D start, Point3D end, Point3D center, bool clockwise)
		{
			PlaneGeometry.Point2D ms, me, mc;
			ms = new PlaneGeometry.Point2D(start.X, start.Y);
			me = new PlaneGeometry.Point2D(end.X, end.Y);
			mc = new PlaneGeometry.Point2D(center.X, center.Y);

			double radius = (ms.DistanceTo(mc) + me.DistanceTo(mc)) * 0.5;
			PlaneGeometry.Circle2D circ = new PlaneGeometry.Circle2D(mc, radius);
			PlaneGeometry.ArcSegment2D arc = new PlaneGeometry.ArcSegment2D(ms, me, circ, clockwise);

			return new Math.Arc(start, new Point3D(arc.ArcMid.X, arc.ArcMid.Y, 0.0), end);
		}

		/// <summary>
		/// Two passes: the first counts elements whose ends are both defined so the array can be
		/// sized exactly; the second fills it. Elements with an undefined end, such as Undefined
		/// results of Shifted, are dropped. Every item must be an Element, or the foreach cast
		/// fails.
		/// </summary>
		internal static LineString[] CreateStraightLineArray(ICollection elements)
		{
			int i = elements.Count;

			foreach (Element element in elements) {
				if (!element.P2.IsDefined() || !element.P1.IsDefined()) {
					i--;
				}
			}

			LineString[] lines = new LineString[i];

			i = 0;
			foreach (Element element in elements) {
				if (!element.P2.IsDefined() || !element.P1.IsDefined()) {
					continue;
				}
				LinePoint[] points = new LinePoint[2];
				points[0] = new LinePoint(element.P1.X, element.P1.Y, 0d);
				points[1] = new LinePoint(element.P2.X, element.P2.Y, 0d);
				lines[i++] = new LineString(points);
			}

			return lines;
		}
        #endregion


        #region Element extensions

        /// <summary>
        /// Null-object element: every measurement is NaN, every intersection is empty and drawing
        /// does nothing, so callers can carry failed constructions without null checks.
        /// </summary>
        public class Undefined : Element
		{
			#region Element properties

			public override Point3D P1 { get { return new Point3D(Double.NaN, Double.NaN, Double.NaN); } }

			public override Point3D P2 { get { return new Point3D(Double.NaN, Double.NaN, Double.NaN); } }


			public override double Radius { get { return Double.NaN; } }

			public override double Tangent { get { return Double.NaN; } }


			public override double Length { get { return Double.NaN; } }
			#endregion


			#region Element functions

			public override Element Shifted(
				double shiftPoint1,
				double shiftPoint2,
				double shiftElement
				)
			{
				return new Undefined();
			}

			public override Element Reversed()
			{
				return new Undefined();
			}
			#endregion


			#region Abstract functions

			protected override Point3D[] GetIntersectionPoints(Element other, bool mayPassOn)
			{
				return new Point3D[0];
			}

			protected override Graphic.LineString[] GetIntersectionLines(Element other, bool mayPassOn)
			{
				return new Graphic.LineString[0];
			}

			protected override Math.Arc[] GetIntersectionArcs(Element other, double radius, bool mayPassOn)
			{
				return new Math.Arc[0];
			}


			public override double Abscissa(Point3D p)
			{
				return Double.NaN;
			}

			public override double Ordinate(Point3D p)
			{
				return Double.NaN;
			}


			public override Point GetPointOnElement(double abscissa)
			{
				return new Point(new Point3D(Double.NaN, Double.NaN, Double.NaN));
			}

			public override Point GetPoint(double abscissa, double ordinate)
			{
				return new Point(new Point3D(Double.NaN, Double.NaN, Double.NaN));
			}


			public override double TangentAtAbscissa(double abscissa)
			{
				return Tangent;
			}


			internal override void Draw(string desc, bool marker, object key, IList features, MapOperations mop)
			{
			}
			#endregion

			/// <summary>
			/// All Undefined instances compare equal, which is why GetHashCode returns a constant.
			/// </summary>
			public override bool Equals(object obj)
			{
				return (obj is Construct.Element.Undefined);
			}

			public override int GetHashCode()
			{
				int result = 0x7F9D9D41;

				return result;
			}
		}


		/// <summary>
		/// A single location; P2 is NaN, so CreateStraightLineArray and similar checks treat it as
		/// having no second end.
		/// </summary>
		public class Point : Element
		{
			private Point3D _p;


			public Point(Point3D point)
			{
				_p = point;
			}


			#region Element properties

			public override Point3D P1 { get { return _p; } }

			public override Point3D P2 { get { return new Point3D(Double.NaN, Double.NaN, Double.NaN); } }


			public override double Radius { get { return Double.NaN; } }

			public override double Tangent { get { return Double.NaN; } }


			public Point3D Point3D { get { return _p; } }


			public override double Length { get { return Double.NaN; } }
			#endregion


			#region Element functions

			public override Element Shifted(
				double shiftPoint1,
				double shiftPoint2,
				double shiftElement
				)
			{
				return new Construct.Element.Point(_p);
			}

			public override Element Reversed()
			{
				return new Construct.Element.Point(_p);
			}
			#endregion


			#region Abstract functions

			/// <summary>
			/// Two points intersect only when all three coordinates match exactly; the result is a
			/// copy of this point.
			/// </summary>
			protected override Point3D[] GetIntersectionPoints(Element other, bool mayPassOn)
			{
				if (other == null) {
					return new Point3D[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					if (!this.Equals(point)) {
						return new Point3D[0];
					} else {
						return new Point3D[] { new Point3D(_p) };
					}
				}

				if (mayPassOn) {
					return other.GetIntersectionPoints(this, false);
				}
				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Two distinct points are joined by one straight segment; identical points give
			/// nothing to connect.
			/// </summary>
			protected override Graphic.LineString[] GetIntersectionLines(Element other, bool mayPassOn)
			{
				if (other == null) {
					return new Graphic.LineString[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					if (this.Equals(point)) {
						return new Graphic.LineString[0];
					} else {
						return Construct.Element.CreateStraightLineArray(new Construct.Element[] { new Construct.Element.StraightLine(this.Point3D, point.Point3D) });
					}
				}

				if (mayPassOn) {
					return other.GetIntersectionLines(this, false);
				}

				throw new System.NotSupportedException();
			}

			protected override Math.Arc[] GetIntersectionArcs(Element other, double radius, bool mayPassOn)
			{
				if (other == null) {
					return new Math.Arc[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					return GetIntersectionArcs(point, radius);
				}

				if (mayPassOn) {
					// The partner computes from its own side with the radius negated, which flips
					// the direction; ReverseArcs then swaps the ends back so each arc again starts
					// at this element.
					return Construct.Element.ReverseArcs(other.GetIntersectionArcs(this, -radius, false));
				}

				throw new System.NotSupportedException();
			}

			/// <summary>
			/// The arc centres are where circles of |radius| around both points meet. Points more
			/// than 2·|radius| apart have none. Example: points (0,0) and (2,0) with radius 1 meet
			/// only at (1,0), which gives one half circle.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(Point other, double radius)
			{
				double arc_radius = System.Math.Abs(radius);

				if (_p.Distance2D(other.Point3D) > (arc_radius * 2)) {
					return new Math.Arc[0];
				}

				Math.Arc arc = new Math.Arc(_p, arc_radius);
				Math.Arc other_arc = new Math.Arc(other._p, arc_radius);

				Point3D p1, p2;
				double rtn = arc.IntersectionWithArc(other_arc, out p1, out p2);

				if (rtn == 1) {
					// rtn is the number of circle intersections found; each centre gives one arc
					// from this point to the other point.
					return new Math.Arc[] { Construct.Element.CreateArc(_p, other._p, p1, radius > 0) };
				}

				if (rtn == 2) {
					return new Math.Arc[] {
                        Construct.Element.CreateArc(_p, other._p, p1, radius > 0),
                        Construct.Element.CreateArc(_p, other._p, p2, radius > 0)
                    };
				}

				return new Math.Arc[0];
			}


			public override double Abscissa(Point3D p)
			{
				return Double.NaN;
			}

			public override double Ordinate(Point3D p)
			{
				return Double.NaN;
			}


			public override Point GetPointOnElement(double abscissa)
			{
				return new Point(new Point3D(Double.NaN, Double.NaN, Double.NaN));
			}

			public override Point GetPoint(double abscissa, double ordinate)
			{
				return new Point(new Point3D(Double.NaN, Double.NaN, Double.NaN));
			}


			public override double TangentAtAbscissa(double abscissa)
			{
				return Tangent;
			}


			internal override void Draw(string desc, bool marker, object key, IList features, MapOperations mop)
			{
				mop.DrawPoint(_p, desc, key, features);
			}
			#endregion

			/// <summary>
			/// Exact comparison of X, Y and Z; GetHashCode XORs the same three values, so equal
			/// points hash alike.
			/// </summary>
			public override bool Equals(object obj)
			{
				Construct.Element.Point point = obj as Construct.Element.Point;

				if (point == null) {
					return false;
				}

				return _p.X == point._p.X && _p.Y == point._p.Y && _p.Z == point._p.Z;
			}

			public override int GetHashCode()
			{
				int result = unchecked((int)0xD0220D83);

				result ^= _p.X.GetHashCode();
				result ^= (_p.Y.GetHashCode());
				result ^= (_p.Z.GetHashCode());
				return result;
			}
		}


		/// <summary>
		/// Keeps both endpoints in Math and SpaceGeometry form plus the Straight3D built from them.
		/// The constructors and the Distance setter rebuild all of them together, and every method
		/// relies on them describing the same segment.
		/// </summary>
		public class StraightLine : Element
		{
			private SpaceGeometry.Point3D _sp1, _sp2;	// for intersections
			private Point3D _mp1, _mp2;             // for others
			private SpaceGeometry.Straight3D _line;


			/// <summary>
			/// P2 lies distanceBetweenPoints from start, along the +X axis rotated by tangent
			/// radians.
			/// </summary>
			public StraightLine(double distanceBetweenPoints, Point3D start, double tangent)
			{
				_mp1 = start;
				_sp1 = Point3DMathToSpace(_mp1);

				Vector3D v = new Vector3D(distanceBetweenPoints, 0d, 0d);
				v.Rotate(tangent, Calculations.UnitOfAngle.Radians);
				_mp2 = new Point3D(_mp1, v);
				_sp2 = Point3DMathToSpace(_mp2);

				_line = new SpaceGeometry.Straight3D(_sp1, _sp2);
			}

			/// <summary>
			/// The end is start moved by direction, so the vector's length becomes the segment
			/// length.
			/// </summary>
			public StraightLine(Point3D start, Vector3D direction)
				: this(start, new Point3D(start, direction))
			{
			}

			public StraightLine(Point3D start, Point3D end)
			{
				_mp1 = start;
				_mp2 = end;
				_sp1 = Point3DMathToSpace(_mp1);
				_sp2 = Point3DMathToSpace(_mp2);

				_line = new SpaceGeometry.Straight3D(_sp1, _sp2);
			}


			#region Element properties

			public override Point3D P1 { get { return _mp1; } }

			public override Point3D P2 { get { return _mp2; } }


			/// <summary>
			/// Zero marks the straight case, matching CreateElement, which builds a StraightLine
			/// when |radius| is within tolerance.
			/// </summary>
			public override double Radius { get { return 0; } }

			/// <summary>
			/// Angle in radians from the +X axis to the direction from P1 to P2.
			/// </summary>
			public override double Tangent
			{
				get
				{
					Autodesk.Map.IM.Math.Vector3D v1 = VectorSpaceToMath(_line.Vector);
					Autodesk.Map.IM.Math.Vector3D v2 = new Vector3D(1, 0d, 0d);

					return v2.Angle(v1, Calculations.UnitOfAngle.Radians, false);
				}
			}


			public override double Length { get { return Distance; } }


			public StraightLine2D StraightLine2d { get { return StraightSpaceToMath(_line); } }


			/// <summary>
			/// The setter keeps P1 and the direction and moves P2 so the segment has the given
			/// length; zero, NaN and infinite values are rejected because they would collapse or
			/// break the segment.
			/// </summary>
			public double Distance
			{
				get { return _sp1.DistanceTo(_sp2); }
				set
				{
					if (value == 0 || double.IsNaN(value) || double.IsInfinity(value)) {
						throw new ArgumentException("Invalid distance value.");
					}
					SpaceGeometry.Vector3D v = new SpaceGeometry.Vector3D(_sp1, _sp2);
					v.Length = value;
					_sp2 = new SpaceGeometry.Point3D(_sp1, v);
					_mp2 = Point3DSpaceToMath(_sp2);
					_line = new SpaceGeometry.Straight3D(_sp1, _sp2);
				}
			}
			#endregion


			#region Element functions

			/// <summary>
			/// Picks a helper by which end shifts are non-zero, then offsets both ends sideways by
			/// shiftElement along the clockwise quarter turn of the direction. Shifts that make the
			/// ends undefined, or that collapse them together within tolerance, return Undefined.
			/// </summary>
			public override Element Shifted(
				double shiftPoint1,
				double shiftPoint2,
				double shiftElement
				)
			{
				Point3D shiftedP1, shiftedP2;

				// No end shift: the ends are copied unchanged before any parallel offset.
				if (shiftPoint1 == 0 && shiftPoint2 == 0) {
					shiftedP1 = Point3DSpaceToMath(_sp1);
					shiftedP2 = Point3DSpaceToMath(_sp2);
				} else if (shiftPoint2 == 0) {
					ShiftP1Only(out shiftedP1, out shiftedP2, shiftPoint1, shiftPoint2);
				} else if (shiftPoint1 == 0) {
					ShiftP2Only(out shiftedP1, out shiftedP2, shiftPoint1, shiftPoint2);
				} else {
					ShiftP1AndP2(out shiftedP1, out shiftedP2, shiftPoint1, shiftPoint2);
				}

				if (!shiftedP1.IsDefined() || !shiftedP2.IsDefined()) {
					return new Construct.Element.Undefined();
				}

				if (shiftElement != 0) {
					Vector3D direct = new Vector3D(shiftedP1, shiftedP2);
					direct.Length = shiftElement;
					direct = RotatedQuarterXY(direct, true);
					shiftedP1 = new Point3D(shiftedP1, direct);
					shiftedP2 = new Point3D(shiftedP2, direct);
				}

				if (Calculations.Tolerance3DEquals(shiftedP1, shiftedP2)) {
					return new Construct.Element.Undefined();
				}

				return new Construct.Element.StraightLine(shiftedP1, shiftedP2);
			}

			public override Element Reversed()
			{
				return new Construct.Element.StraightLine(Point3DSpaceToMath(_sp2), Point3DSpaceToMath(_sp1));
			}


			/// <summary>
			/// Rotating the direction by π/2 − asin(s/L) and scaling it to s places the new P1 at
			/// the point where a line from P2 touches the circle of radius s around P1. The new
			/// line therefore passes s away from the old P1 and still goes through P2. Example:
			/// L=2, s=1 gives asin(0.5)=π/6 and a rotation of π/3. If s &gt; L, Asin yields NaN and
			/// Shifted returns Undefined.
			/// </summary>
			private void ShiftP1Only(out Point3D shiftedP1, out Point3D shiftedP2, double shiftP1, double shiftP2)
			{
				double shift_ratio = System.Math.Abs(shiftP1 / (_sp1.DistanceTo(_sp2)));
				double rot = (System.Math.PI / 2) - System.Math.Asin(shift_ratio);
				if (shiftP1 < 0) {
					rot = -rot;
				}

				Vector3D v = new Vector3D(_mp1, _mp2);
				v.Rotate(rot, Calculations.UnitOfAngle.Radians);
				v.Length = System.Math.Abs(shiftP1);
				shiftedP1 = new Point3D(_mp1, v);
				shiftedP2 = new Point3D(_mp2);
			}

			/// <summary>
			/// Mirror case of ShiftP1Only: a rotation of π/2 + asin(s/L) about P2 makes the new
			/// line touch the circle of radius s around P2 while still passing through P1.
			/// </summary>
			private void ShiftP2Only(out Point3D shiftedP1, out Point3D shiftedP2, double shiftP1, double shiftP2)
			{
				shiftedP1 = new Point3D(_mp1);

				double shift_ratio = System.Math.Abs(shiftP2 / (_sp1.DistanceTo(_sp2)));
				double rot = (System.Math.PI / 2) + System.Math.Asin(shift_ratio);
				if (shiftP2 < 0) {
					rot = -rot;
				}

				Vector3D v = new Vector3D(_mp1, _mp2);
				v.Rotate(rot, Calculations.UnitOfAngle.Radians);
				v.Length = System.Math.Abs(shiftP2);
				shiftedP2 = new Point3D(_mp2, v);
			}

			/// <summary>
			/// Moves both ends so that the new line touches circles of |shiftP1| around P1 and
			/// |shiftP2| around P2. Opposite signs put the ends on opposite sides, and the line
			/// crosses between them; equal signs keep both on one side.
			/// </summary>
			private void ShiftP1AndP2(out Point3D shiftedP1, out Point3D shiftedP2, double shiftP1, double shiftP2)
			{
				Vector3D v;
				double shift_ratio;
				Point3D middleStraight;
				double pi2;

				// The crossing line passes through the point that divides P1–P2 in the ratio
				// |s1|:|s2|. Example: L=4, s1=1, s2=-1 puts it 2 from P1, so asin(1/2)=π/6 gives
				// π/3; P2's offset is turned π further to the other side.
				if (System.Math.Sign(shiftP1) != System.Math.Sign(shiftP2)) { // shifted lines cross each other
					v = new Vector3D(_mp1, _mp2);
					shift_ratio = System.Math.Abs(shiftP1) / (System.Math.Abs(shiftP1) + System.Math.Abs(shiftP2));
					v.Length *= shift_ratio;
					middleStraight = new Point3D(_mp1, v);
					shift_ratio = System.Math.Abs(shiftP1 / v.Length);
					pi2 = (System.Math.PI / 2) - System.Math.Asin(shift_ratio);
					if (shiftP1 < 0) {
						pi2 = -pi2;
					}

					v = new Vector3D(_mp1, _mp2);
					v.Rotate(pi2, Calculations.UnitOfAngle.Radians);
					v.Length = System.Math.Abs(shiftP1);
					shiftedP1 = new Point3D(_mp1, v);

					pi2 -= System.Math.PI;
					v = new Vector3D(_mp1, _mp2);
					v.Rotate(pi2, Calculations.UnitOfAngle.Radians);
					v.Length = System.Math.Abs(shiftP2);
					shiftedP2 = new Point3D(_mp2, v);
					return;
				}

				// Same side: 1/((s1/s2) − 1) rescales L to the distance from the near end to the
				// point where the new and old lines meet. Equal shifts make that ratio infinite,
				// so Asin(0) gives a plain perpendicular offset of π/2. Example: s1=2, s2=1, L=2
				// gives a ratio of 1, a distance of 4, asin(2/4)=π/6 and a rotation of π/3. Both
				// ends use the same rotation.
				pi2 = System.Math.PI / 2;
				v = new Vector3D(_mp1, _mp2);
				double big_shiftP = (shiftP1 / shiftP2) - 1;
				double small_shoft_ratio = 1 / big_shiftP;

				if (small_shoft_ratio > 0) {
					pi2 = System.Math.Asin(System.Math.Abs(shiftP1) / (v.Length * (1 + small_shoft_ratio)));
					pi2 = (System.Math.PI / 2) - pi2;
				} else {
					pi2 = System.Math.Asin(System.Math.Abs(shiftP2) / (v.Length * -small_shoft_ratio));
					pi2 = (System.Math.PI / 2) + pi2;
				}

				if (shiftP1 < 0) {
					pi2 = -pi2;
				}

				v = new Vector3D(_mp1, _mp2);
				v.Rotate(pi2, Calculations.UnitOfAngle.Radians);
				v.Length = System.Math.Abs(shiftP1);
				shiftedP1 = new Point3D(_mp1, v);

				v = new Vector3D(_mp1, _mp2);
				v.Rotate(pi2, Calculations.UnitOfAngle.Radians);
				v.Length = System.Math.Abs(shiftP2);
				shiftedP2 = new Point3D(_mp2, v);
			}
			#endregion


			#region Abstract functions

			/// <summary>
			/// A point intersects when its projection onto the line equals it. Two lines intersect
			/// when the shortest vector between them is within 1e-10, and the result is the closest
			/// point on this line.
			/// </summary>
			protected override Point3D[] GetIntersectionPoints(Element other, bool mayPassOn)
			{
				if (other == null) {
					return new Point3D[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					SpaceGeometry.Point3D p1 = Point3DMathToSpace(point.Point3D);
					SpaceGeometry.Point3D p2 = _line.Projection(p1);
					if (p2.Equals(p1)) {
						return new Point3D[] { Point3DSpaceToMath(p2) };
					}
					return new Point3D[0];
				}

				Construct.Element.StraightLine sline = other as Construct.Element.StraightLine;
				if (sline != null) {
					PlaneGeometry.Tolerance tol = PlaneGeometry.Tolerance.Create(1e-10);
					SpaceGeometry.Vector3D shortest = new Autodesk.Map.IM.SpaceGeometry.Vector3D(0, 0, 0);
					SpaceGeometry.Point3D p = _line.CalculateClosestPoint(sline._line, out shortest);
					if (shortest.LengthSquared == 0 || shortest.LengthSquared < tol.ValueSquared) {
						return new Point3D[] { Point3DSpaceToMath(p) };
					}
					return new Point3D[0];
				}

				if (mayPassOn) {
					return other.GetIntersectionPoints(this, false);
				}

				throw new System.NotSupportedException();
			}

			/// <summary>
			/// No connecting lines for any partner, so every pair that involves a straight line
			/// yields an empty array on this path.
			/// </summary>
			protected override Graphic.LineString[] GetIntersectionLines(Element other, bool mayPassOn)
			{
				return new Graphic.LineString[0];
			}

			protected override Math.Arc[] GetIntersectionArcs(Element other, double radius, bool mayPassOn)
			{
				if (other == null) {
					return new Math.Arc[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					return GetIntersectionArcs(point, radius);
				}

				Construct.Element.StraightLine arcWithZero = other as Construct.Element.StraightLine;
				if (arcWithZero != null) {
					return this.GetIntersectionArcs(arcWithZero, radius);
				}

				if (mayPassOn) {
					return Construct.Element.ReverseArcs(other.GetIntersectionArcs(this, -radius, false));
				}

				throw new System.NotSupportedException();
			}

			/// <summary>
			/// The arc centre lies on a parallel to this line offset by |radius| toward the point's
			/// side, at |radius| from the point. Each centre gives an arc from its foot on this
			/// line to the point.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(Point other, double radius)
			{
				StraightLine2D line = StraightSpaceToMath(_line);
				double arc_radius = System.Math.Abs(radius);

				Vector3D v = new Vector3D(_mp1, _mp2);
				v.Length = arc_radius;
				v = RotatedQuarterXY(v, !IsOnLeftSide(line, other.Point3D));
				StraightLine2D line2 = new StraightLine2D(new Point3D(_mp1, v), line.DirectingVector());

				Math.Arc arc = new Math.Arc(other.Point3D, arc_radius);
				Point3D p1, p2;
				double rtn = arc.IntersectionWithStraightLine2D(line2, out p1, out p2);

				if (rtn == 1) {
					Point3D proj;
					line.Projection(p1, out proj);
					return new Math.Arc[] { Construct.Element.CreateArc(proj, other.Point3D, p1, radius > 0) };
				}

				if (rtn == 2) {
					Point3D proj1, proj2;
					line.Projection(p1, out proj1);
					line.Projection(p2, out proj2);
					return new Math.Arc[] {
						Construct.Element.CreateArc(proj1, other.Point3D, p1, radius > 0),
						Construct.Element.CreateArc(proj2, other.Point3D, p2, radius > 0)
					};
				}

				return new Math.Arc[0];
			}

			/// <summary>
			/// Lines that do not meet in exactly one point give no arcs. Otherwise each line is
			/// offset by |radius| to both sides: the left side uses the counter-clockwise quarter
			/// turn, and the other side uses the negated length. The four pairings (line1/line3,
			/// line2/line3, line2/line4, line1/line4) give one centre in each angle between the
			/// lines, and each centre gives an arc between its feet on both lines. The result
			/// always has four arcs.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(StraightLine other, double radius)
			{
				StraightLine2D line = StraightSpaceToMath(_line);
				StraightLine2D other_line = StraightSpaceToMath(other._line);

				Point3D p;
				if (line.Intersection(other_line, out p) != 1) {
					return new Math.Arc[0];
				}

				double arc_radius = System.Math.Abs(radius);

				Vector3D v = new Vector3D(_mp1, _mp2);
				v = RotatedQuarterXY(v, false);
				v.Length = arc_radius;
				StraightLine2D line1 = new StraightLine2D(new Point3D(_mp1, v), line.DirectingVector());
				v.Length = -arc_radius;
				StraightLine2D line2 = new StraightLine2D(new Point3D(_mp1, v), line.DirectingVector());

				v = new Vector3D(other._mp1, other._mp2);
				v = RotatedQuarterXY(v, false);
				v.Length = arc_radius;
				StraightLine2D line3 = new StraightLine2D(new Point3D(other._mp1, v), other_line.DirectingVector());
				v.Length = -arc_radius;
				StraightLine2D line4 = new StraightLine2D(new Point3D(other._mp1, v), other_line.DirectingVector());

				Math.Arc[] rtn = new Math.Arc[4];

				for (int i = 0; i < 4; i++) {
					StraightLine2D l1 = (i == 0 || i == 3) ? line1 : line2;
					StraightLine2D l2 = ((i & 2) == 0) ? line3 : line4;

					l1.Intersection(l2, out p);
					Point3D proj_sline;
					line.Projection(p, out proj_sline);
					Point3D proj_oline;
					other_line.Projection(p, out proj_oline);
					rtn[i] = Construct.Element.CreateArc(proj_sline, proj_oline, p, radius > 0);
				}
				return rtn;
			}
			/// <summary>
			/// Distance from P1 to the projection, negative when the projection lies behind P1:
			/// farther than Length from P2 and farther from P2 than from P1. Example: P1 (0,0), P2
			/// (10,0) and p (-3,5) project to (-3,0); dp1=3 and dp2=13 give -3.
			/// </summary>
			public override double Abscissa(Point3D p)
			{
				if (!p.IsDefined()) {
					return Double.NaN;
				}

				SpaceGeometry.Point3D sp = Point3DMathToSpace(p);
				SpaceGeometry.Point3D proj = _line.Projection(sp);
				double dp1 = _sp1.DistanceTo(proj);

				double dp2 = _sp2.DistanceTo(proj);
				if (dp2 > Length && dp2 > dp1) {
					return -dp1;
				}

				return dp1;
			}

			/// <summary>
			/// Perpendicular distance to the line, negative on the left of the direction of travel
			/// and positive on the right.
			/// </summary>
			public override double Ordinate(Point3D p)
			{
				if (!p.IsDefined()) {
					return Double.NaN;
				}

				SpaceGeometry.Point3D sp = Point3DMathToSpace(p);
				SpaceGeometry.Point3D proj = _line.Projection(sp);

				double dist = proj.DistanceTo(sp);

				if (IsOnLeftSide(StraightLine2d, p)) {
					dist = -dist;
				}

				return dist;
			}


			public override Point GetPointOnElement(double abscissa)
			{
				Vector3D helper = new Vector3D(_mp1, _mp2);
				helper.Length = abscissa;
				return new Point(new Point3D(_mp1, helper));
			}

			/// <summary>
			/// Moves abscissa along the direction and ordinate along the clockwise quarter turn, so
			/// a positive ordinate lies on the right, as Ordinate reports it. The result always has
			/// Z = 0.
			/// </summary>
			public override Point GetPoint(double abscissa, double ordinate)
			{
				Vector3D helper = new Vector3D(_mp1, _mp2);
				helper.Length = abscissa;
				Vector3D right = new Vector3D(_mp1, _mp2);
				right = RotatedQuarterXY(right, true);
				right.Length = ordinate;
				return new Point(new Point3D(_sp1.X + helper.XComponent + right.XComponent, _sp1.Y + helper.YComponent + right.YComponent, 0));
			}


			public override double TangentAtAbscissa(double abscissa)
			{
				return Tangent;
			}


			/// <summary>
			/// The optional marker sits at the midpoint of the segment and points along it.
			/// </summary>
			internal override void Draw(string desc, bool marker, object key, IList features, MapOperations mop)
			{
				mop.DrawLine(_line, desc, key, features);
				if (marker) {
					Vector3D v = new Vector3D(_mp1, _mp2);
					v.Length *= 0.5;
					Point3D p = new Point3D(_mp1, v);
					mop.DrawMarker(p, new Vector3D(1, 0d, 0d).Angle(v, Calculations.UnitOfAngle.Radians, false), key, features);
				}
			}
			#endregion

			/// <summary>
			/// Compares only the X and Y of both ends, so lines that differ in Z are equal;
			/// GetHashCode uses the same four values.
			/// </summary>
			public override bool Equals(object obj)
			{
				Construct.Element.StraightLine sline = obj as Construct.Element.StraightLine;

				if (sline == null) {
					return false;
				}

				return _sp1.X == sline._sp1.X && _sp1.Y == sline._sp1.Y && _sp2.X == sline._sp2.X && _sp2.Y == sline._sp2.Y;
			}

			public override int GetHashCode()
			{
				int result = 0x3AA25474;

				result ^= _sp1.X.GetHashCode();
				result ^= _sp1.Y.GetHashCode();
				result ^= _sp2.X.GetHashCode();
				result ^= _sp2.Y.GetHashCode();
				return result;
			}
		}


		/// <summary>
		/// Arc from P1 to P2, both flattened to Z = 0. _arc holds the centre, the absolute radius
		/// and the direction; _radius is signed (positive clockwise). _moreThanHalf chooses between
		/// the two arcs of that radius that join the same ends.
		/// </summary>
		public class Circle : Element
		{
			private Point3D _p1, _p2;
			private double _radius;
			private bool _moreThanHalf;
			private Math.Arc _arc;


			/// <summary>
			/// Fits the circle through three points; the sign comes from the fitted direction, and
			/// the arc counts as more than half when its swept angle exceeds π.
			/// </summary>
			public Circle(Point3D start, Point3D middle, Point3D end)
			{
				_p1 = ProjXY(start);
				_p2 = ProjXY(end);

				PlaneGeometry.Point2D ps = new PlaneGeometry.Point2D(start.X, start.Y);
				PlaneGeometry.Point2D pm = new PlaneGeometry.Point2D(middle.X, middle.Y);
				PlaneGeometry.Point2D pe = new PlaneGeometry.Point2D(end.X, end.Y);

				PlaneGeometry.ArcSegment2D arc = new PlaneGeometry.ArcSegment2D(ps, pm, pe);
				_arc = new Math.Arc(
					new Point3D(arc.Circle.Center.X, arc.Circle.Center.Y, 0),
					arc.Circle.Radius
					);

				_radius = arc.Circle.Radius;
				if (!arc.Clockwise) {
					_radius = -_radius;
				}

				_moreThanHalf = System.Math.Abs(arc.CalculateAngle()) > System.Math.PI;
			}

			/// <summary>
			/// The centre is the tangent direction turned a quarter toward the arc's side and
			/// scaled to |radius|. Turning back gives P2, a quarter turn further along. Example: P1
			/// (0,0), tangent 0, radius 1 gives centre (0,-1) and P2 (1,-1).
			/// </summary>
			public Circle(Point3D start, double tangent, double radius)
			{
				bool clockwise = radius > 0;

				_radius = System.Math.Abs(radius);
				_p1 = ProjXY(start);

				Vector3D v = new Autodesk.Map.IM.Math.Vector3D(_radius, 0d, 0d);
				v.Rotate(tangent, Calculations.UnitOfAngle.Radians);
				v = RotatedQuarterXY(v, clockwise);
				Point3D p = new Point3D(_p1, v);
				v = RotatedQuarterXY(v, !clockwise);
				_p2 = new Point3D(p, v);

				_arc = new Math.Arc(p, _radius);
				_arc.Clockwise = clockwise;

				if (!clockwise) {
					_radius = -_radius;
				}

				_moreThanHalf = IsOnLeftSide(new StraightLine2D(_p1, _p2), _arc.Center) ^ !clockwise;
			}

			/// <summary>
			/// A radius shorter than half the chord is raised to half the chord, so the ends can
			/// always be joined; e.g. ends (0,0) and (2,0) with radius 0.5 get radius 1 and centre
			/// (1,0). When no candidate centre is found, the chord midpoint is used. The candidate
			/// is chosen from its side of the chord, the direction and moreThanHalf.
			/// </summary>
			public Circle(Point3D start, Point3D end, double radius, bool moreThanHalf)
			{
				bool clockwise = radius > 0;

				_p1 = ProjXY(start);
				_p2 = ProjXY(end);

				PlaneGeometry.Point2D ms1 = new PlaneGeometry.Point2D(_p1.X, _p1.Y);
				PlaneGeometry.Point2D ms2 = new PlaneGeometry.Point2D(_p2.X, _p2.Y);
				double minr = ms1.DistanceTo(ms2) * 0.5;

				_radius = System.Math.Abs(radius);
				if (_radius < minr) {
					_radius = minr;
				}

				_moreThanHalf = moreThanHalf;

				PlaneGeometry.Circle2D scirc = new PlaneGeometry.Circle2D(ms1, _radius);
				PlaneGeometry.Circle2D scirc2 = new PlaneGeometry.Circle2D(ms2, _radius);
				PlaneGeometry.Point2D[] ps = scirc.CalculateIntersectionPoints(scirc2);
				if (ps.Length == 0) {
					ps = new PlaneGeometry.Point2D[2];
					ps[0] = ms1.CentralPoint(ms2);
					ps[1] = ps[0];
				}

				bool a = IsOnLeftSide(new StraightLine2D(_p1, _p2), new Point3D(ps[0].X, ps[0].Y, 0));
				bool b = a ^ clockwise ^ moreThanHalf;
				PlaneGeometry.Point2D p = b ? ps[0] : ps[1];

				_arc = new Math.Arc(new Point3D(p.X, p.Y, 0), _radius);
				_arc.Clockwise = clockwise;

				if (!clockwise) {
					_radius = -_radius;
				}
			}

			/// <summary>
			/// The radius is the distance from center to start; P2 is a quarter turn further in the
			/// given direction.
			/// </summary>
			public Circle(Point3D center, Point3D start, bool clockwise)
			{
				_p1 = ProjXY(start);
				Point3D proj = ProjXY(center);
				Vector3D v = new Vector3D(proj, _p1);
				_p2 = new Point3D(proj, RotatedQuarterXY(v, clockwise));

				_arc = new Math.Arc(proj, v.Length);
				_arc.Clockwise = clockwise;
				_radius = System.Math.Abs(_arc.Radius);

				if (!clockwise) {
					_radius = -_radius;
				}

				_moreThanHalf = false;
			}

			/// <summary>
			/// P1 is placed at |radius| along +X from the centre and P2 a quarter turn further, so
			/// the element starts at a fixed point on the full circle.
			/// </summary>
			public Circle(Point3D center, double radius)
			{
				bool clockwise = radius > 0;
				_radius = System.Math.Abs(radius);

				Point3D proj = ProjXY(center);
				Vector3D v = new Vector3D(_radius, 0d, 0d);
				_p1 = new Point3D(proj, v);
				_p2 = new Point3D(proj, RotatedQuarterXY(v, clockwise));

				_arc = new Math.Arc(proj, _radius);
				_arc.Clockwise = clockwise;

				if (!clockwise) {
					_radius = -_radius;
				}

				_moreThanHalf = false;
			}


			#region Element properties

			public override Point3D P1 { get { return _p1; } }

			public override Point3D P2 { get { return _p2; } }


			public override double Radius { get { return _radius; } }

			public bool MoreThanHalf { get { return _moreThanHalf; } }

			/// <summary>
			/// The radius vector to P1 turned a quarter, toward the side given by the sign, points
			/// along the direction of travel.
			/// </summary>
			public override double Tangent
			{
				get
				{
					PlaneGeometry.Vector2D vec = new PlaneGeometry.Vector2D(new PlaneGeometry.Point2D(_arc.Center.X, _arc.Center.Y),
													 new PlaneGeometry.Point2D(_p1.X, _p1.Y));
					vec.TurnByQuarter(_radius > 0);
					return vec.Direction;
				}
			}


			/// <summary>
			/// Angle swept from P1 to P2 in the arc's direction, times |radius|.
			/// </summary>
			public override double Length
			{
				get
				{
					Vector3D v1 = new Vector3D(_arc.Center, _p1);
					Vector3D v2 = new Vector3D(_arc.Center, _p2);
					double angle = v1.Angle(v2, Calculations.UnitOfAngle.Radians, _arc.Clockwise);
					return (angle * System.Math.Abs(_radius));
				}
			}


			public Math.Arc Arc { get { return _arc; } }
			#endregion


			#region Element functions

			/// <summary>
			/// newra and newrb are the distances the new centre must have from the old P1 and P2.
			/// Example: radius 5, shiftP1 1, shiftElement 0 gives newra 4. The centre is chosen by
			/// the same side rule as the constructor. The new ends lie on the rays from it toward
			/// the old ends, at the old |radius|, and the ends are rebuilt with the same radius and
			/// flag. Circles that do not meet give Undefined.
			/// </summary>
			public override Element Shifted(
				double shiftP1,
				double shiftP2,
				double shiftElement
				)
			{
				double newra = _radius - shiftP1 + shiftElement;
				double newrb = _radius - shiftP2 + shiftElement;

				if (newra == _radius && newrb == _radius) {
					return new Construct.Element.Circle(_p1, _p2, _radius, _moreThanHalf);
				}

				PlaneGeometry.Circle2D ca = new PlaneGeometry.Circle2D(new PlaneGeometry.Point2D(_p1.X, _p1.Y), newra);
				PlaneGeometry.Circle2D cb = new PlaneGeometry.Circle2D(new PlaneGeometry.Point2D(_p2.X, _p2.Y), newrb);
				PlaneGeometry.Point2D[] is2d = ca.CalculateIntersectionPoints(cb);

				if (is2d.Length == 0) {
					return new Construct.Element.Undefined();
				}

				Point3D i1 = new Point3D(is2d[0].X, is2d[0].Y, 0);
				Point3D i2 = new Point3D(is2d[1].X, is2d[1].Y, 0);

				bool a = IsOnLeftSide(new StraightLine2D(_p1, _p2), i1);
				bool b = a ^ _radius > 0 ^ _moreThanHalf;

				Point3D i = b ? i1 : i2;


				Vector3D shift = new Vector3D(i, _p1);
				shift.Length = System.Math.Abs(_radius);
				Point3D n1 = new Point3D(i, shift);
				shift = new Vector3D(i, _p2);
				shift.Length = System.Math.Abs(_radius);
				Point3D n2 = new Point3D(i, shift);

				if (!n1.IsDefined() || !n2.IsDefined()) {
					return new Construct.Element.Undefined();
				}

				return new Construct.Element.Circle(n1, n2, _radius, _moreThanHalf);
			}

			public override Element Reversed()
			{
				return new Construct.Element.Circle(_p2, _p1, -_radius, _moreThanHalf);
			}
			#endregion


			#region Abstract functions

			/// <summary>
			/// A point counts only when its projection onto the circle matches its X and Y exactly.
			/// Two circle intersections closer than 1e-10 are reported as one touching point.
			/// </summary>
			protected override Point3D[] GetIntersectionPoints(Element other, bool mayPassOn)
			{
				if (other == null) {
					return new Point3D[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					Point3D p;
					if (_arc.Projection(point.Point3D, out p) && p.X == point.Point3D.X && p.Y == point.Point3D.Y) {
						return new Point3D[] { p };
					} else {
						return new Point3D[0];
					}
				}

				Construct.Element.StraightLine line = other as Construct.Element.StraightLine;
				if (line != null) {
					Point3D p1, p2;
					double rtn = _arc.IntersectionWithStraightLine2D(line.StraightLine2d, out p1, out p2);
					if (rtn == 1) {
						return new Point3D[] { p1 };
					}

					if (rtn == 2) {
						return new Point3D[] { p1, p2 };
					}

					return new Point3D[0];
				}

				Construct.Element.Circle arc = other as Construct.Element.Circle;
				if (arc != null) {
					Point3D p1, p2;
					double rtn = _arc.IntersectionWithArc(arc._arc, out p1, out p2);
					if (rtn == 1) {
						return new Point3D[] { p1 };
					}

					if (rtn == 2 && p1.Distance2D(p2) < 1e-10) {
						return new Point3D[] { p1 };
					}

					if (rtn == 2) {
						return new Point3D[] { p1, p2 };
					}

					return new Point3D[0];
				}

				if (mayPassOn) {
					return other.GetIntersectionPoints(this, false);
				}

				throw new System.NotSupportedException();
			}

			/// <summary>
			/// Point: the segment from the centre to the point, with its centre end shifted by
			/// ±radius, gives the two lines through the point that touch the circle; for a point
			/// inside the circle the shift fails and the result is dropped. Circle: the four sign
			/// combinations of the two radii give the common touching lines, and any that cannot be
			/// built are dropped.
			/// </summary>
			protected override Graphic.LineString[] GetIntersectionLines(Element other, bool mayPassOn)
			{
				if (other == null) {
					return new Graphic.LineString[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					Construct.Element.StraightLine sline = new Construct.Element.StraightLine(Arc.Center, point.Point3D);
					Construct.Element[] elements = new Construct.Element[2] {
						sline.Shifted(_radius, 0, 0),
						sline.Shifted(-_radius, 0, 0)
					};

					return CreateStraightLineArray(elements);
				}

				Construct.Element.StraightLine line = other as Construct.Element.StraightLine;
				if (line != null) {
					return new Graphic.LineString[0];
				}

				Construct.Element.Circle arc = other as Construct.Element.Circle;
				if (arc != null) {
					Construct.Element.StraightLine line1;
					try {
						line1 = new Construct.Element.StraightLine(Arc.Center, arc.Arc.Center);
					} catch (Autodesk.Map.IM.Exception.IMException ex) {
						if (ex.Type == Autodesk.Map.IM.Exception.IMExceptionType.MathIdenticalPointsStraightLine) {
							return new Graphic.LineString[0];
						} else {
							throw;
						}
					}
					Construct.Element[] elements = new Construct.Element[4] {				line1.Shifted(_radius, arc._radius, 0),
						line1.Shifted(-_radius, -arc._radius, 0),
						line1.Shifted(_radius, -arc._radius, 0),
						line1.Shifted(-_radius, arc._radius, 0)
					};

					return CreateStraightLineArray(elements);
				}

				if (mayPassOn) {
					return other.GetIntersectionLines(this, false);
				}

				throw new System.NotSupportedException();
			}

			protected override Math.Arc[] GetIntersectionArcs(Element other, double radius, bool mayPassOn)
			{
				if (other == null) {
					return new Math.Arc[0];
				}

				Construct.Element.Point point = other as Construct.Element.Point;
				if (point != null) {
					return GetIntersectionArcs(point, radius);
				}

				Construct.Element.StraightLine line = other as Construct.Element.StraightLine;
				if (line != null) {
					return GetIntersectionArcs(line, radius);
				}

				Construct.Element.Circle arc2 = other as Construct.Element.Circle;
				if (arc2 != null) {
					return GetIntersectionArcs(arc2, radius);
				}

				if (mayPassOn) {
					return Construct.Element.ReverseArcs(other.GetIntersectionArcs(this, -radius, false));
				}

				throw new System.NotSupportedException();
			}

			/// <summary>
			/// The arc centre lies at |radius| from the point and on a concentric circle. That
			/// circle is |_radius| + |radius| when the point is outside this circle and |_radius| −
			/// |radius| when it is inside, and a shrunk radius at or below zero gives no arcs.
			/// Example: radius 5, point 8 away, arc radius 2 uses the circle of 7. Each arc runs
			/// from the centre's projection on this circle to the point.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(Point other, double radius)
			{
				double intarc_radius = System.Math.Abs(radius);
				double this_radius = System.Math.Abs(_radius);

				if (this_radius < _arc.Center.Distance2D(other.Point3D)) {
					this_radius += intarc_radius;
				} else {
					this_radius -= intarc_radius;
					if (this_radius <= 0) {
						return new Math.Arc[0];
					}
				}

				Construct.Element.Circle circle1 = new Construct.Element.Circle(_arc.Center, this_radius);
				Construct.Element.Circle circle2 = new Construct.Element.Circle(other.Point3D, intarc_radius);
				Point3D[] points = circle1.GetIntersectionPoints(circle2);

				Math.Arc[] rtn = new Math.Arc[points.Length];
				for (int i = 0; i < points.Length; i++) {
					Point3D proj;
					_arc.Projection(points[i], out proj);
					rtn[i] = Construct.Element.CreateArc(proj, other.Point3D, points[i], radius > 0);
				}

				return rtn;
			}

			/// <summary>
			/// Centres lie on concentric circles of |R| − r and |R| + r, swapped for clockwise
			/// arcs, and on lines offset by r to either side of the other line. Example: R=5, r=1
			/// gives circles of 4 and 6. Radii of zero or less are skipped, and a touching single
			/// intersection is duplicated, so each pairing adds either 0 or 2 arcs.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(StraightLine other, double radius)
			{
                ArrayList arcs = new System.Collections.ArrayList();

				double arc_radius = System.Math.Abs(radius);
				double arc_rp = System.Math.Abs(_radius) - arc_radius;
				double arc_rn = System.Math.Abs(_radius) + arc_radius;

				if (_arc.Clockwise) {
					double rt = arc_rp;
					arc_rp = arc_rn;
					arc_rn = rt;
				}

				Math.Arc arc_np = null;
				if (arc_rp > 0) {
					arc_np = new Math.Arc(_arc.Center, arc_rp);
				}
				Math.Arc arc_nn = null;
				if (arc_rn > 0) {
					arc_nn = new Math.Arc(_arc.Center, arc_rn);
				}

				Vector3D v = new Vector3D(other.P1, other.P2);
				v = RotatedQuarterXY(v, false);
				v.Length = arc_radius;
				StraightLine2D arc_lp = new StraightLine2D(new Point3D(other.P1, v), other.StraightLine2d.DirectingVector());
				v.Length = -arc_radius;
				StraightLine2D arc_ln = new StraightLine2D(new Point3D(other.P1, v), other.StraightLine2d.DirectingVector());

				for (int i = 0; i < 4; i++) {
					Math.Arc arc = (i == 0 || i == 3) ? arc_np : arc_nn;
					if (arc == null) {
						continue;
					}

					StraightLine2D line = ((i & 2) == 0) ? arc_lp : arc_ln;

					Point3D[] p = new Point3D[2];
					double rtn = arc.IntersectionWithStraightLine2D(line, out p[0], out p[1]);

					if (rtn != 2 && rtn != 1) {
						continue;
					}

					if (rtn == 1) {
						p[1] = p[0];
					}

					for (int j = 0; j < 2; j++) {
						Point3D proj;
						_arc.Projection(p[j], out proj);

						Point3D proj2;
						other.StraightLine2d.Projection(p[j], out proj2);

						arcs.Add(Construct.Element.CreateArc(proj, proj2, p[j], radius > 0));
					}
				}

                Math.Arc[] rtnArcs = new Math.Arc[arcs.Count];
				arcs.CopyTo(rtnArcs, 0);

				return rtnArcs;
			}

			/// <summary>
			/// Same four pairings as the line case, but with concentric circles offset by |radius|
			/// around both circle centres. The radius swap for clockwise arcs is applied to each
			/// circle separately.
			/// </summary>
			private Math.Arc[] GetIntersectionArcs(Circle other, double radius)
			{
                ArrayList arcs = new System.Collections.ArrayList();

				// circle radius
				double rad_radius = System.Math.Abs(radius);
				double rad_rp = System.Math.Abs(_radius) - rad_radius;
				double rad_rn = System.Math.Abs(_radius) + rad_radius;

				if (_arc.Clockwise) {
					double rt = rad_rp;
					rad_rp = rad_rn;
					rad_rn = rt;
				}

				PlaneGeometry.Circle2D this_circle = new PlaneGeometry.Circle2D(
					new PlaneGeometry.Point2D(_arc.Center.X, _arc.Center.Y), _arc.Radius
					);
				PlaneGeometry.Circle2D c = new PlaneGeometry.Circle2D(this_circle.Center, rad_rp);
				PlaneGeometry.Circle2D cn = new PlaneGeometry.Circle2D(this_circle.Center, rad_rn);


				// circle other
				double cir_garb, cirn_garb;
				PlaneGeometry.Circle2D o_circle, ox;
				PlaneGeometry.Circle2D on;

				cir_garb = System.Math.Abs(other._radius) - rad_radius;
				cirn_garb = System.Math.Abs(other._radius) + rad_radius;

				if (other._arc.Clockwise) {
					double rt = cir_garb;
					cir_garb = cirn_garb;
					cirn_garb = rt;
				}

				o_circle = new PlaneGeometry.Circle2D(new PlaneGeometry.Point2D(other._arc.Center.X, other._arc.Center.Y), other.Radius);
				ox = new PlaneGeometry.Circle2D(o_circle.Center, cir_garb);
				on = new PlaneGeometry.Circle2D(o_circle.Center, cirn_garb);

				// intersections
				for (int i = 0; i < 4; i++) {
					PlaneGeometry.Circle2D c1 = (i == 0 || i == 3) ? c : cn;
					PlaneGeometry.Circle2D c2 = ((i & 2) == 0) ? ox : on;

					PlaneGeometry.Point2D[] points = c1.CalculateIntersectionPoints(c2);

					if (points.Length == 0) {
						continue;
					}

					for (int j = 0; j < 2; j++) {
						PlaneGeometry.Point2D p = points[j];
						PlaneGeometry.Point2D pp = this_circle.Projection(p);

						// A negative offset radius means the touching point is on the opposite
						// side of the centre, so the projection is mirrored through the centre: pp
						// + 2·(centre − pp).
						if ((((i == 0 || i == 3) ? rad_rp : rad_rn) < 0)) {
							PlaneGeometry.Vector2D d = new PlaneGeometry.Vector2D(pp, this_circle.Center);
							d.Multiply(2);
							pp = new PlaneGeometry.Point2D(pp, d);
						}

						PlaneGeometry.Point2D pp2 = o_circle.Projection(p);

						if (((((i & 2) == 0) ? cir_garb : cirn_garb) < 0)) {
							PlaneGeometry.Vector2D dd = new PlaneGeometry.Vector2D(pp2, o_circle.Center);
							dd.Multiply(2);
							pp2 = new PlaneGeometry.Point2D(pp2, dd);
						}

						// Arcs whose ends coincide are skipped. A second arc equal to the one
						// added just before it becomes null, so the output keeps one slot per kept
						// arc; GetIntersectionTangentials then skips the null.
						if (pp.Equals(pp2)) {
							continue;
						}

						Math.Arc arc = Construct.Element.CreateArc(new Point3D(pp.X, pp.Y, 0), new Point3D(pp2.X, pp2.Y, 0), new Point3D(p.X, p.Y, 0), radius > 0);

						if (j == 0 || !arcs[arcs.Count - 1].Equals(arc)) {
							arcs.Add(arc);
						} else {
							arcs.Add(null);
						}
					}
				}

                Math.Arc[] rtnArcs = new Math.Arc[arcs.Count];
				arcs.CopyTo(rtnArcs, 0);

				return rtnArcs;
			}


			/// <summary>
			/// The point is projected onto the circle; at P1 the result is 0, otherwise it is the
			/// angle swept in the arc's direction times |R|. If that angle exceeds π and the angle
			/// minus π still lies within the sweep to P2, π is subtracted; e.g. a sweep of 2 with
			/// an angle of 4 gives about 0.86.
			/// </summary>
			public override double Abscissa(Point3D p)
			{
				Point3D proj;
				if (!p.IsDefined() || !this._arc.Projection(ProjXY(p), out proj)) {
					return Double.NaN;
				}

				if (AlmostEqual(_p1.X, proj.X) && AlmostEqual(_p1.Y, proj.Y)) {
					return 0;
				}

				Point3D center = _arc.Center;

				Vector3D v1 = new Vector3D(center, _p1);
				Vector3D v2 = new Vector3D(center, proj);
				double angle = v1.Angle(v2, Calculations.UnitOfAngle.Radians, _arc.Clockwise);

				if (angle > System.Math.PI) {
					Vector3D v3 = new Vector3D(center, _p2);
					double angle2 = v1.Angle(v3, Calculations.UnitOfAngle.Radians, _arc.Clockwise);
					if (angle > angle2 && angle - System.Math.PI <= angle2) {
						angle -= System.Math.PI;
					}
				}

				return angle * System.Math.Abs(_radius);
			}

			/// <summary>
			/// The sign follows StraightLine: negative on the left of travel, which is outside a
			/// clockwise arc and inside a counter-clockwise one. The π adjustment sets wKrAngle,
			/// and in that case the distance keeps its positive sign.
			/// </summary>
			public override double Ordinate(Point3D p)
			{
				Point3D proj;
				if (!p.IsDefined() || !this._arc.Projection(ProjXY(p), out proj)) {
					return Double.NaN;
				}

				double dx = 0;
				bool wKrAngle = false;

				if (!AlmostEqual(_p1.X, proj.X) || !AlmostEqual(_p1.Y, proj.Y)) {
					Point3D center = _arc.Center;

					Vector3D v1 = new Vector3D(center, _p1);
					Vector3D v2 = new Vector3D(center, proj);
					double angle = v1.Angle(v2, Calculations.UnitOfAngle.Radians, _arc.Clockwise);

					if (angle > System.Math.PI) {
						Vector3D v3 = new Vector3D(center, _p2);
						double angle2 = v1.Angle(v3, Calculations.UnitOfAngle.Radians, _arc.Clockwise);
						if (angle > angle2 && angle - System.Math.PI <= angle2) {
							angle -= System.Math.PI;
							wKrAngle = true;
						}
					}

					dx = angle * System.Math.Abs(_radius);
				}

				// The distance is measured to the arc point at p's abscissa rather than to the raw
				// projection.
				proj = GetPointOnElement(Abscissa(p)).Point3D;
				double dy = Calculations.Distance2D(proj, p);

				// Relational operators bind before ^, which binds before &&; the test is therefore
				// (inside XOR clockwise) AND NOT wKrAngle.
				if (Calculations.Distance2D(p, _arc.Center) < (System.Math.Abs(_radius)) ^ _radius > 0 && !wKrAngle) {
					dy = -dy;
				}

				return dy;
			}


			/// <summary>
			/// phi has the opposite sign to the signed radius. Example: radius 5 (clockwise) and
			/// abscissa 5π/2 give phi = −π/2. The radius vector to P1 is then rotated by phi.
			/// </summary>
			public override Point GetPointOnElement(double abscissa)
			{
				double phi = abscissa / -_radius;
				Point3D center = _arc.Center;

				Vector3D v1 = new Vector3D(center, _p1);
				v1.Rotate(phi, Calculations.UnitOfAngle.Radians);

				return new Point(new Point3D(center, v1));
			}

			public override Point GetPoint(double abscissa, double ordinate)
			{
				double phi = abscissa / -_radius;
				Point3D center = _arc.Center;

				Vector3D v1 = new Vector3D(center, _p1);
				v1.Rotate(phi, Calculations.UnitOfAngle.Radians);
				// A positive ordinate shrinks the radius of a clockwise arc and grows that of a
				// counter-clockwise one, so it always lies right of travel, as Ordinate reports
				// it.
				v1.Length += _radius > 0 ? -ordinate : ordinate;

				return new Point(new Point3D(center, v1));
			}


			/// <summary>
			/// Rotates the radius vector to the abscissa as GetPointOnElement does, turns it a
			/// quarter toward the direction of travel, and measures its angle from +X.
			/// </summary>
			public override double TangentAtAbscissa(double abscissa)
			{
				double phi = abscissa / -_radius;
				Point3D center = _arc.Center;

				Vector3D v1 = new Vector3D(center, _p1);
				v1.Rotate(phi, Calculations.UnitOfAngle.Radians);
				v1 = RotatedQuarterXY(v1, _radius > 0);

				Vector3D v2 = new Vector3D(1, 0d, 0d);

				return v2.Angle(v1, Calculations.UnitOfAngle.Radians, false);
			}


			/// <summary>
			/// The arc itself is drawn only when the connection's default dimension is 2; the
			/// centre point is always drawn. The marker sits at the arc midpoint and points along
			/// the chord. When P1 and P2 coincide, the chord is zero and the radius at the
			/// midpoint, turned a quarter in the arc's direction, is used instead.
			/// </summary>
			internal override void Draw(string desc, bool marker, object key, IList features, MapOperations mop)
			{
				if (mop.TBConnection.DefaultDimension == 2) {
					mop.DrawArc(_arc, desc, key, features);
				}

				mop.DrawPoint(_arc.Center, desc, key, features);

				if (marker) {
					PlaneGeometry.Point2D ps = new PlaneGeometry.Point2D(_p1.X, _p1.Y);
					PlaneGeometry.Point2D pe = new PlaneGeometry.Point2D(_p2.X, _p2.Y);
					PlaneGeometry.Point2D pc = new PlaneGeometry.Point2D(_arc.Center.X, _arc.Center.Y);
					PlaneGeometry.Circle2D circ = new PlaneGeometry.Circle2D(pc, (ps.DistanceTo(pc) + pe.DistanceTo(pc)) * 0.5);
					PlaneGeometry.ArcSegment2D arc = new PlaneGeometry.ArcSegment2D(ps, pe, circ, _arc.Clockwise);

					Point3D m = new Point3D(arc.ArcMid.X, arc.ArcMid.Y, _arc.Center.Z);
					Vector3D v = new Vector3D(_p1, _p2);

					if (v.Length == 0) {
						v = new Vector3D(_arc.Center, m);
						v.Rotate(_arc.Clockwise ? -System.Math.PI / 2 : System.Math.PI / 2, Calculations.UnitOfAngle.Radians);
					}

					mop.DrawMarker(m, new Autodesk.Map.IM.Math.Vector3D(1, 0d, 0d).Angle(v, Calculations.UnitOfAngle.Radians, false), key, features);
				}
			}
			#endregion

			/// <summary>
			/// Exact comparison of the flattened ends, the signed radius and the half flag;
			/// GetHashCode mixes the same values.
			/// </summary>
			public override bool Equals(object obj)
			{
				Construct.Element.Circle circle = obj as Construct.Element.Circle;

				if (circle == null) {
					return false;
				}

				return _p1.X == circle._p1.X && _p1.Y == circle._p1.Y
					&& _p2.X == circle._p2.X && _p2.Y == circle._p2.Y
					&& _radius == circle._radius
					&& _moreThanHalf == circle._moreThanHalf;
			}

			public override int GetHashCode()
			{
				int result = unchecked((int)0x8C8DB01A);

				result ^= _p1.X.GetHashCode();
				result ^= _p1.Y.GetHashCode();
				result ^= _p2.X.GetHashCode();
				result ^= _p2.Y.GetHashCode();
				result ^= _radius.GetHashCode();
				if (_moreThanHalf) {
					result ^= 1;
				}

				return result;
			}
		}
		#endregion


		#region Static element creation functions

		/// <summary>
		/// A missing end gives a Point at the other end, or Undefined when both are missing. Ends
		/// within tolerance merge into one Point at their midpoint. A NaN, infinite or near-zero
		/// radius gives a StraightLine; anything else gives a Circle. Example: with tolerance 0.01,
		/// a radius of 0.005 builds a line.
		/// </summary>
		public static Element CreateElement(Point3D p1, Point3D p2, double radius, bool moreThanHalf, double tolerance)
		{
			if (null == p1 || !p1.IsDefined()) {
				if (null == p2 || !p2.IsDefined()) {
					return new Construct.Element.Undefined();
				} else {
					return new Construct.Element.Point(p2);
				}
			}

			if (null == p2 || !p2.IsDefined()) {
				return new Construct.Element.Point(p1);
			}

			if (Calculations.Tolerance3DEquals(p1, p2, tolerance)) {
				return new Construct.Element.Point(new Point3D(
							(p1.X + p2.X) / 2,
							(p1.Y + p2.Y) / 2,
							(p1.Z + p2.Z) / 2
							));
			}

			if (Double.IsNaN(radius) || Double.IsInfinity(radius) || System.Math.Abs(radius) <= tolerance) {
				return new Construct.Element.StraightLine(p1, p2);
			}

			return new Construct.Element.Circle(p1, p2, radius, moreThanHalf);
		}

		/// <summary>
		/// Without a usable tangent, only the start point can be built; a straight result is given
		/// unit length along the tangent.
		/// </summary>
		public static Element CreateElement(Point3D p1, double tangent, double radius, double tolerance)
		{
			if (null == p1 || !p1.IsDefined()) {
				return new Construct.Element.Undefined();
			}

			if (Double.IsNaN(tangent) || Double.IsInfinity(tangent)) {
				return new Construct.Element.Point(p1);
			}

			if (Double.IsNaN(radius) || Double.IsInfinity(radius) || System.Math.Abs(radius) <= tolerance) {
				return new Construct.Element.StraightLine(1, p1, tangent);
			}

			return new Construct.Element.Circle(p1, tangent, radius);
		}

		public static Element CreateElement(Point3D center, double radius, double tolerance)
		{
			if (!center.IsDefined()) {
				return new Construct.Element.Undefined();
			}

			if (Double.IsNaN(radius) || Double.IsInfinity(radius) || System.Math.Abs(radius) <= tolerance) {
				return new Construct.Element.Point(center);
			}

			return new Construct.Element.Circle(center, radius);
		}

		/// <summary>
		/// startIndex runs through the outer ring first, then through each hole in order. Example:
		/// an outer ring of 5 vertices and a first hole of 4 map index 6 to index 1 of the first
		/// hole; an index past all rings gives Undefined.
		/// </summary>
		public static Element CreateElement(Graphic.Polygon poly, int startIndex, double tolerance)
		{
			if (startIndex < 0) {
				return new Construct.Element.Undefined();
			}

			int i = -1;
			Graphic.LineString ls = poly;
			while (startIndex >= ls.Count) {
				i++;

				if (i >= poly.HolesCount) {
					return new Construct.Element.Undefined();
				}

				startIndex -= ls.Count;
				ls = poly.GetHoleAt(i);
			}

			return CreateElement(ls, startIndex, tolerance);
		}

		/// <summary>
		/// A following vertex is needed, so the last index and negative indexes give Undefined. An
		/// index on an arc midpoint steps back to the arc's begin. If the next vertex is an arc
		/// midpoint, the element spans three vertices and becomes a Circle; otherwise it is built
		/// as straight with radius 0.
		/// </summary>
		public static Element CreateElement(Graphic.LineString ls, int startIndex, double tolerance)
		{
			if (startIndex >= (ls.Count - 1) || startIndex < 0) {
				return new Construct.Element.Undefined();
			}

			if (ls[startIndex].Interpretation == Interpretations.ArcMidpoint) {
				startIndex--;
			}

			int middle = startIndex + 1;
			if (ls[middle].Interpretation == Interpretations.ArcMidpoint) {
				middle++;
			}

			Point3D p1, p2;
			p1 = new Point3D(ls[startIndex].X, ls[startIndex].Y, ls[startIndex].Z);
			p2 = new Point3D(ls[middle].X, ls[middle].Y, ls[middle].Z);


			if (middle - startIndex == 2) {    // this element is a circle's arc
				Point3D p = new Point3D(ls[startIndex + 1].X, ls[startIndex + 1].Y, 1e-10);
				return new Construct.Element.Circle(p1, p, p2);
			}

			return CreateElement(p1, p2, 0, false, tolerance);
		}

		/// <summary>
		/// Straight segments become StraightLine and arc segments become Circle through start, arc
		/// midpoint and end, all at Z = 0; other segment types throw.
		/// </summary>
		public static Element CreateElement(PlaneGeometry.LineSegment2D s)
		{
			switch (s.SegmentType) {
				case PlaneGeometry.SegmentType.StraightSegment:
					return new Construct.Element.StraightLine(new Point3D(s.Start.X, s.Start.Y, 0), new Point3D(s.End.X, s.End.Y, 0));
				case PlaneGeometry.SegmentType.ArcSegment:
					PlaneGeometry.ArcSegment2D a = (PlaneGeometry.ArcSegment2D)s;
					return new Construct.Element.Circle(new Point3D(a.Start.X, a.Start.Y, 0),
														new Point3D(a.ArcMid.X, a.ArcMid.Y, 0),
														new Point3D(a.End.X, a.End.Y, 0));
				default:
					throw new System.NotSupportedException();
			}
		}
		#endregion
	}
}
