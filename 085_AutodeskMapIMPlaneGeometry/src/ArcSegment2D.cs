using Autodesk.Map.IM.PlaneGeometry.Properties;
using Autodesk.Map.IM.PlaneGeometry.Tools;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// Represents an oriented art of a <see cref="Circle2D">circle</see> defined by its
	/// two extreme oriented points and also geometric points derived from these definitions.
	/// The arc can be directed clockwise and counterclockwise.
	/// Immutable.
	/// </summary>
	[Serializable, System.Diagnostics.DebuggerDisplay("Start: {Start.X}/{Start.Y}, ArcMid: {ArcMid.X}/{ArcMid.Y}, End: {End.X}/{End.Y}, Clockwise: {Clockwise}, IsLoop: {IsLoop}")]
	public sealed class ArcSegment2D: LineSegment2D, IEquatable<ArcSegment2D>
	{
		#region Private Fields
		/// <summary>
		/// contains the two points of the arc
		/// </summary>
		private readonly Point2D _start;
		private readonly Point2D _end;
		/// <summary>
		/// Arc geometry is defined by circle and arc orientation
		/// </summary>
		private readonly Circle2D _circle;
		private readonly bool _clockwise;
		/// <summary>
		/// The center arc point. This is the true middle point on the arc path.
		/// May be undefined if the arc has been created by start, end and bulge.
		/// </summary>
		private Point2D _arcMid;
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Sets the internal attributes of the arc to the values of the
		/// parameters.
		/// </summary>
		public ArcSegment2D(Point2D arcStart, Point2D arcMid, Point2D arcEnd)
		{
			_start = arcStart;
			_end = arcEnd;
			_circle = new Circle2D(arcStart, arcMid, arcEnd);

			Vector2D v1 = new Vector2D(arcStart, arcMid);
			Vector2D v2 = new Vector2D(arcMid, arcEnd);
			// The turn from start→mid to mid→end is clockwise exactly when the cross product is
			// negative; collinear input gives zero and counts as counterclockwise.
			_clockwise = v1.CrossProduct(v2) < 0.0;

			_arcMid = arcMid;
		}

		public ArcSegment2D(Point2D arcStart, Point2D arcEnd, double bulge)
		{
			_start = arcStart;
			_end = arcEnd;
			_circle = new Circle2D(arcStart, arcEnd, bulge);
			// A negative bulge means a clockwise arc; zero or positive counts as counterclockwise.
			_clockwise = (bulge < 0.0);
			// The middle point is computed lazily by ArcMid on first use.
			_arcMid = Point2D.Undefined;
		}

		public ArcSegment2D(Point2D arcStart, Point2D arcEnd, Circle2D circle, bool clockwise)
		{
			if (!arcStart.IsRegular)
				throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, nameof(arcStart));
			if (!arcEnd.IsRegular)
				throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, nameof(arcEnd));

			if (arcStart.Equals(arcEnd))
				throw new PointsEqualException(arcStart);

			_start = arcStart;
			_end = arcEnd;

			_circle = circle;
			_clockwise = clockwise;
			// The middle point is derived from the supplied circle and orientation, then used to
			// verify that the circle really passes through start and end.
			_arcMid = CalculateMidPoint();

			Circle2D circle2 = new Circle2D(arcStart, _arcMid, arcEnd);
			// If the supplied circle does not match the three points within Circle2D equality, the
			// circle and orientation are rebuilt from start, derived middle and end, and the
			// middle point is reset so it is recomputed on the new circle.
			if (!circle.Equals(circle2))
			{
				_circle = circle2;

				Vector2D v1 = new Vector2D(arcStart, _arcMid);
				Vector2D v2 = new Vector2D(_arcMid, arcEnd);
				_clockwise = v1.CrossProduct(v2) < 0.0;

				_arcMid = Point2D.Undefined;
			}
		}

		/// <summary>
		/// Takes all values as given without any check; callers must pass a circle and orientation
		/// that fit start and end, and may pass an undefined middle point to have it computed
		/// lazily.
		/// </summary>
		internal ArcSegment2D(Point2D start, Point2D arcMid, Point2D end, Circle2D circle, bool clockwise)
		{
			_start = start;
			_arcMid = arcMid;
			_end = end;

			_circle = circle;
			_clockwise = clockwise;
		}
		#endregion Constructors

		#region Public Properties
		public Circle2D Circle => _circle;

		/// <summary>
		/// Returns if the arc is directed clockwise.
		/// </summary>
		public bool Clockwise => _clockwise;

		/// <summary>
		/// Gets the center point of the arc.
		/// </summary>
		public Point2D ArcMid
		{
			// The lazily computed value is cached in the field, so the first read mutates the
			// instance even though the type is otherwise immutable.
			get
			{
				if (_arcMid.IsUndefined)
					_arcMid = CalculateMidPoint();
				return _arcMid;
			}
		}
		#endregion Public Properties

		#region Arc Specific Calculations
		/// <summary>
		/// Returns the signed ratio 2·d/chord, where d is the distance from the chord's projected
		/// center to the point radius-away on the perpendicular; negative for clockwise arcs. Zero
		/// means the arc is flat.
		/// </summary>
		public double CalculateBulge()
		{
			Vector2D chord = new Vector2D(_start, _end);
			Straight2D chordLine = new Straight2D(_start, chord);

			Vector2D v = chord;
			// The chord direction is scaled to the radius and turned a quarter towards the bulging
			// side, so adding the center offset yields the apex height relative to the chord.
			v.Length = _circle.Radius;
			v.TurnByQuarter(!_clockwise);

			Point2D p = chordLine.Projection(_circle.Center);
			v = new Vector2D(v, new Vector2D(p, _circle.Center));
			return (_clockwise ? -2.0 : 2.0) * v.Length / chord.Length;
		}

		/// <summary>
		/// Gets the center point on the arc.
		/// </summary>
		public Point2D CalculateMidPoint()
		{
			Vector2D v1, v2;

			// For both orientations v1 is the vector at the start of the angular sweep in
			// counterclockwise order, so the bisector logic below is shared.
			if (_clockwise)
			{
				v1 = new Vector2D(_circle.Center, _start);
				v2 = new Vector2D(_circle.Center, _end);
			}
			else
			{
				v2 = new Vector2D(_circle.Center, _start);
				v1 = new Vector2D(_circle.Center, _end);
			}

			Vector2D v = new Vector2D(v1, v2);
			// Start and end are diametrically opposite: the middle is a quarter turn from v1.
			if (v.IsNullVector)
			{
				v = v1;
				v.TurnByQuarter(true);
				return new Point2D(_circle.Center, v);
			}
			// Below one millionth of the radius the bisector vector is too short to give a stable
			// direction, so the half angle is computed from directions instead.
			double singularityThreshold = _circle.Radius * 1e-06;

			if (v.LengthSquared < (singularityThreshold * singularityThreshold))
			{
				double startAngle = v1.Direction;
				double angle = v2.Direction - startAngle;
				// Forces the sweep to be negative so the bisector lies on the arc side.
				if (angle > 0.0)
					angle -= Math.PI * 2.0;
				startAngle += angle * 0.5;
				return (new Point2D(_circle.Center,
					new Vector2D(_circle.Radius * Math.Cos(startAngle),
					_circle.Radius * Math.Sin(startAngle))));
			}
			else
			{
				v.Length = _circle.Radius;
				Point2D mid = new Point2D(_circle.Center, v);
				// The bisector direction may point to the opposite side of the circle for arcs
				// larger than a half turn; the reversed vector then gives the true middle.
				if (IsOnSector(mid))
					return mid;

				v.Reverse();
				mid = new Point2D(_circle.Center, v);
				return mid;
			}
		}

		/// <summary>
		/// Returns the signed area between the arc and its chord: ½(θ·r² − r²·sin θ), with θ the
		/// signed sweep angle from CalculateAngle. Example: a counterclockwise half circle of
		/// radius 1 gives ½(π − 0) ≈ 1.571.
		/// </summary>
		public double CalculateAreaOverChord()
		{
			double r = _circle.Radius;
			Vector2D v1 = new Vector2D(_circle.Center, _start);
			Vector2D v2 = new Vector2D(_circle.Center, _end);
			double chordCross = v1.CrossProduct(v2);
			double chordDot = v1.DotProduct(v2);
			double r2 = r * r;

			double angle;
			// Asin is used when the angle is nearer 0 or π and Acos when nearer ±π/2, keeping each
			// inverse function in its well-conditioned range.
			if (Math.Abs(chordCross) < Math.Abs(chordDot))
			{
				angle = Math.Asin(chordCross / r2);
				if (_clockwise)
				{
					if (chordDot <= 0)
						angle = -Math.PI - angle;
					else if (angle > 0.0)
						angle -= Math.PI * 2.0;
				}
				else
				{
					if (chordDot <= 0)
						angle = Math.PI - angle;
					else if (angle < 0.0)
						angle += Math.PI * 2.0;
				}
			}
			else
			{
				angle = Math.Acos(chordDot / (r * r));
				if (_clockwise)
				{
					if (chordCross >= 0)
						angle -= Math.PI * 2.0;
					else
						angle = -angle;
				}
				else if (chordCross < 0)
				{
					angle = Math.PI * 2.0 - angle;
				}
			}

			// chordCross equals r²·sin θ, the doubled triangle area between center and chord.
			double mySize = (angle * r2 - chordCross);
			mySize *= 0.5;

			return mySize;
		}

		/// <summary>
		/// Same signed area as CalculateAreaOverChord, and also returns the centroid of the
		/// circular segment.
		/// </summary>
		public double CalculateAreaAndCenterOfGraivtyOfChord(out Point2D centerOfGravity)
		{
			double r = _circle.Radius;
			Vector2D v1 = new Vector2D(_circle.Center, _start);
			Vector2D v2 = new Vector2D(_circle.Center, _end);
			double chordCross = v1.CrossProduct(v2);
			double chordDot = v1.DotProduct(v2);
			double r2 = r * r;

			double angle;
			if (Math.Abs(chordCross) < Math.Abs(chordDot))
			{
				angle = Math.Asin(chordCross / r2);
				if (_clockwise)
				{
					if (chordDot <= 0)
						angle = -Math.PI - angle;
					else if (angle > 0.0)
						angle -= Math.PI * 2.0;
				}
				else
				{
					if (chordDot <= 0)
						angle = Math.PI - angle;
					else if (angle < 0.0)
						angle += Math.PI * 2.0;
				}
			}
			else
			{
				angle = Math.Acos(chordDot / (r * r));
				if (_clockwise)
				{
					if (chordCross >= 0)
						angle -= Math.PI * 2.0;
					else
						angle = -angle;
				}
				else if (chordCross < 0)
				{
					angle = Math.PI * 2.0 - angle;
				}
			}

			// a is the absolute arc angle
			double a = _clockwise ? Math.Abs(angle) : angle;
			double sinA = Math.Sin(a);
			// When sin a equals a in floating point the denominator a − sin a is zero; the chord
			// midpoint is used instead.
			if (sinA == a)
				// degenerate angle, the model is not applicable
				centerOfGravity = _start.CentralPoint(_end);
			else
			{
				double sinHalf = Math.Sin(a * 0.5);
				// The circular segment centroid lies at r·(4/3)·sin³(a/2)/(a − sin a) from the
				// center, along the arc bisector.
				double centroidFactor = ((4.0 / 3.0) * sinHalf * sinHalf * sinHalf) /
				  (a - sinA);

				Vector2D cgVec = Vector2D.CreateVectorFromDirectionLength(v1.Direction + (angle * 0.5), r * centroidFactor);
				centerOfGravity = new Point2D(_circle.Center, cgVec);
			}

			double mySize = (angle * r2 - chordCross);
			mySize *= 0.5;

			return mySize;
		}

		/// <summary>
		/// Returns the signed sweep angle from start to end: in (0, 2π) for counterclockwise arcs
		/// and in (−2π, 0) for clockwise ones.
		/// </summary>
		public double CalculateAngle()
		{
			double r = _circle.Radius;
			Vector2D v1 = new Vector2D(_circle.Center, _start);
			Vector2D v2 = new Vector2D(_circle.Center, _end);
			double chordCross = v1.CrossProduct(v2);
			double chordDot = v1.DotProduct(v2);

			double angle;
			if (Math.Abs(chordCross) < Math.Abs(chordDot))
			{
				angle = Math.Asin(chordCross / (r * r));
				if (_clockwise)
				{
					if (chordDot <= 0)
						angle = -Math.PI - angle;
					else if (angle > 0.0)
						angle -= Math.PI * 2.0;
				}
				else
				{
					if (chordDot <= 0)
						angle = Math.PI - angle;
					else if (angle < 0.0)
						angle += Math.PI * 2.0;
				}
			}
			else
			{
				angle = Math.Acos(chordDot / (r * r));
				if (_clockwise)
				{
					if (chordCross >= 0)
						angle -= Math.PI * 2.0;
					else
						angle = -angle;
				}
				else if (chordCross < 0)
				{
					angle = Math.PI * 2.0 - angle;
				}
			}

			return angle;
		}

		/// <summary>
		/// The arc counts as linear when its middle point lies within tolerance of the chord line.
		/// </summary>
		public bool IsLinear(Tolerance tol)
		{
			Vector2D chordVector = new Vector2D(_start, _end);
			Straight2D chordStraight = new Straight2D(_start, chordVector);
			Point2D middle = ArcMid;
			return middle.Equals(chordStraight.Projection(middle), tol);
		}
		#endregion Arc Specific Calculations

		#region Which Distance between Arc and other
		/// <summary>
		/// Calculates the closest point on both geometries to each other
		/// There may be two different representatives of the closest points
		/// on both geometries, when arcs and straights are tangential or of equal colinearity
		/// This method picks one of these points
		/// </summary>
		public Point2D CalculateClosestPoint(StraightSegment2D other, out Point2D otherPoint, out double squaredDistance)
		{
			// Shared end points have a distance of zero
			if (_start.Equals(other.Start) || _start.Equals(other.End))
			{
				otherPoint = _start;
				squaredDistance = 0.0;
				return _start;
			}
			if (_end.Equals(other.Start) || _end.Equals(other.End))
			{
				otherPoint = _end;
				squaredDistance = 0.0;
				return _end;
			}

			// Find the two intersection points
			Point2D[] iPoints = _circle.CalculateIntersectionPoints(other.Straight);

			// If arc and straight interact, then return the interaction point
			for (int n = 0; n < iPoints.Length; n++)
				if (iPoints[n].IsRegular && IsOnSector(iPoints[n]) && other.IsOnSection(iPoints[n]))
				{
					otherPoint = iPoints[n];
					squaredDistance = 0.0;
					return iPoints[n];
				}

			// Find the closest point on the arc that is orthogonal to
			// the straight
			Vector2D vector = other.Straight.DirectingVector;
			vector.TurnByQuarterClockwise();
			vector.Length = _circle.Radius;

			otherPoint = Point2D.Undefined;
			Point2D myPoint = Point2D.Undefined;
			squaredDistance = Double.PositiveInfinity;

			// Clockwise case
			Point2D orthogonalPoint = new Point2D(_circle.Center, vector);
			if (IsOnSector(orthogonalPoint))
			{
				otherPoint = other.CalculateClosestPoint(orthogonalPoint);
				squaredDistance = orthogonalPoint.SquaredDistanceTo(otherPoint);
				myPoint = orthogonalPoint;
			}

			// Counterclockwise case
			vector.Reverse();
			orthogonalPoint = new Point2D(_circle.Center, vector);
			if (IsOnSector(orthogonalPoint))
			{
				Point2D op2 = other.CalculateClosestPoint(orthogonalPoint);
				double sqd2 = orthogonalPoint.SquaredDistanceTo(op2);
				if (sqd2 < squaredDistance)
				{
					otherPoint = op2;
					squaredDistance = sqd2;
					myPoint = orthogonalPoint;
				}
			}

			// Endpoint-to-other and other-endpoint-to-arc distances cover minima that occur at a
			// segment boundary.
			Point2D myClosestPoint = other.CalculateClosestPoint(_start);
			double myCSqd = _start.SquaredDistanceTo(myClosestPoint);
			if (myCSqd < squaredDistance)
			{
				otherPoint = myClosestPoint;
				squaredDistance = myCSqd;
				myPoint = _start;
			}

			myClosestPoint = other.CalculateClosestPoint(_end);
			double oCSqd = _end.SquaredDistanceTo(myClosestPoint);
			if (oCSqd < squaredDistance)
			{
				otherPoint = myClosestPoint;
				squaredDistance = oCSqd;
				myPoint = _end;
			}

			myClosestPoint = CalculateClosestPoint(other.Start);
			double sqd = myClosestPoint.SquaredDistanceTo(other.Start);
			if (sqd < squaredDistance)
			{
				otherPoint = other.Start;
				squaredDistance = sqd;
				myPoint = myClosestPoint;
			}

			myClosestPoint = CalculateClosestPoint(other.End);
			sqd = myClosestPoint.SquaredDistanceTo(other.End);
			if (sqd < squaredDistance)
			{
				otherPoint = other.End;
				squaredDistance = sqd;
				// The last candidate returns directly because myPoint would otherwise need
				// updating too.
				return myClosestPoint;
			}
			return myPoint;
		}

		/// <summary>
		/// Find the closests points between otther.Circle and this.Circle
		/// If we detect intersections, return them as otherPoints
		/// </summary>
		public Point2D CalculateClosestPoint(ArcSegment2D other, out Point2D otherPoint, out double squaredDistance)
		{
			/* 1.) Find topological distances between start and end points */
			if (_start.Equals(other._start) || _start.Equals(other._end))
			{
				otherPoint = _start;
				squaredDistance = 0.0;
				return _start;
			}
			if (_end.Equals(other._start) || _end.Equals(other._end))
			{
				otherPoint = _end;
				squaredDistance = 0.0;
				return _end;
			}

			/* 2.) Find intersections on the circles of the arcs*/
			Point2D[] iPoints = _circle.CalculateIntersectionPoints(other._circle);

			// Any circle intersection lying on both sectors is a contact of zero distance.
			for (int n = 0; n < iPoints.Length; n++)
				if (iPoints[n].IsRegular && IsOnSector(iPoints[n]) &&
					other.IsOnSector(iPoints[n]))
				{ /* We got an intersection of the arcs*/
					otherPoint = iPoints[n];
					squaredDistance = 0.0;
					return iPoints[n];
				}

			otherPoint = Point2D.Undefined;
			Point2D myPoint = Point2D.Undefined;
			squaredDistance = double.PositiveInfinity;

			Vector2D v = new Vector2D(_circle.Center, other._circle.Center);

			/* 2.1) Check in the direction of connection of the two centers*/
			if (v.IsNullVector)
			{
				if (_circle.Radius == other._circle.Radius)
				{
					if (other.IsOnSector(_start))
					{
						otherPoint = _start;
						squaredDistance = 0.0;
						return _start;
					}
					if (other.IsOnSector(_end))
					{
						otherPoint = _end;
						squaredDistance = 0.0;
						return _end;
					}
				}
			}
			else
			{
				// On the line through both centers lie the near and far points of each circle;
				// they are the interior distance extrema and are used only when on the respective
				// sector.
				v.Length = _circle.Radius;

				Point2D p = new Point2D(_circle.Center, v);
				if (IsOnSector(p))
				{
					otherPoint = other.CalculateClosestPoint(p);
					squaredDistance = p.SquaredDistanceTo(otherPoint);
					myPoint = p;
				}

				v.Reverse();
				p = new Point2D(_circle.Center, v);
				if (IsOnSector(p))
				{
					Point2D otherP = other.CalculateClosestPoint(p);
					double sqd = p.SquaredDistanceTo(otherP);
					if (sqd < squaredDistance)
					{
						otherPoint = otherP;
						squaredDistance = sqd;
						myPoint = p;
					}
				}

				v = new Vector2D(other._circle.Center, _circle.Center);
				v.Length = other._circle.Radius;

				p = new Point2D(other._circle.Center, v);
				if (other.IsOnSector(p))
				{
					Point2D otherP = CalculateClosestPoint(p);
					double sqd = otherP.SquaredDistanceTo(p);
					if (sqd < squaredDistance)
					{
						otherPoint = p;
						squaredDistance = sqd;
						myPoint = otherP;
					}
				}

				v.Reverse();
				p = new Point2D(other._circle.Center, v);
				if (other.IsOnSector(p))
				{
					Point2D otherP = CalculateClosestPoint(p);
					double sqd = otherP.SquaredDistanceTo(p);
					if (sqd < squaredDistance)
					{
						otherPoint = p;
						squaredDistance = sqd;
						myPoint = otherP;
					}
				}
			}

			/* 3.) Find orthogonal projections */
			Point2D oPoint = other.CalculateClosestPoint(_start);
			double oSqd = _start.SquaredDistanceTo(oPoint);
			if (oSqd < squaredDistance)
			{
				otherPoint = oPoint;
				squaredDistance = oSqd;
				myPoint = _start;
			}

			oPoint = other.CalculateClosestPoint(_end);
			oSqd = _end.SquaredDistanceTo(oPoint);
			if (oSqd < squaredDistance)
			{
				otherPoint = oPoint;
				squaredDistance = oSqd;
				myPoint = _end;
			}

			Point2D mPoint = CalculateClosestPoint(other._start);
			double mSqd = mPoint.SquaredDistanceTo(other._start);
			if (mSqd < squaredDistance)
			{
				otherPoint = other._start;
				squaredDistance = mSqd;
				myPoint = mPoint;
			}

			mPoint = CalculateClosestPoint(other._end);
			mSqd = mPoint.SquaredDistanceTo(other._end);
			if (mSqd < squaredDistance)
			{
				otherPoint = other._end;
				squaredDistance = mSqd;
				return mPoint;
			}

			return myPoint;
		}
		#endregion

		#region Arc Interactions
		/// <summary>
		/// Returns intersections and touches with the straight segment; NO_INTERACTIONS when none
		/// are found. Shared end points are always reported as Intersect.
		/// </summary>
		public LineSegmentInteraction[] FindInteractions(StraightSegment2D straight, Tolerance tol)
		{
			List<LineSegmentInteraction> result = new List<LineSegmentInteraction>(8);

			Point2D st = straight.Start;
			Point2D sn = straight.End;

			/* Do not interact with topologically interacting points */
			Point2D possiblyInteractingEndPoint = Point2D.Undefined;
			Point2D otherInteractionPoint = Point2D.Undefined;
			if (_start.Equals(st) || _start.Equals(sn))
			{
				result.Add(new LineSegmentInteraction(Interaction.Intersect, _start, this, straight));
				if (_end.Equals(st) || _end.Equals(sn))
				{
					result.Add(new LineSegmentInteraction(Interaction.Intersect, _end, this, straight));
					Point2D mid = CalculateMidPoint();
					// Both ends shared: a touch is added only if the arc middle lies on the chord
					// within tolerance, i.e. the arc is practically the straight.
					if (mid.Equals(_start.CentralPoint(_end), tol))
						result.Add(new LineSegmentInteraction(Interaction.Touch, mid, this, straight));
					return result.ToArray();
				}
				possiblyInteractingEndPoint = _start;
			}
			else if (_end.Equals(st) || _end.Equals(sn))
			{
				result.Add(new LineSegmentInteraction(Interaction.Intersect, _end, this, straight));
				possiblyInteractingEndPoint = _end;
			}
			Point2D center = _circle.Center;

			// Is there a possibly interacting end point on the stragiht?
			// Examine its behavior on the arc
			if (!possiblyInteractingEndPoint.IsUndefined)
			{
				/* Case 1: Check if straights cross the geometrical arc boundaries (possible touches and intersects)*/
				Point2D[] pp = _circle.CalculateIntersectionPoints(straight.Straight);
				// No or one circle crossing: only the shared end point itself can be a touch, when
				// the straight is tangent there.
				if (pp.Length == 0 || pp[0].Equals(pp[1]))
				{ /* Straight does not cross the arc circle boundary twice */
					Vector2D v = new Vector2D(possiblyInteractingEndPoint, center);
					Point2D p = new Point2D(center, v);
					if (p.Equals(possiblyInteractingEndPoint, tol) && IsInsideSector(new IsInsideSectorHelper(this), p))
						result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, straight));
				}
				else
				{ /* Straight usually intersects circle boundary on two points */
					double r = _circle.Radius;
					// Of the two crossings the one farther from the shared end point is the other
					// candidate; the nearer one is taken as that end point itself.
					Point2D iPoint = possiblyInteractingEndPoint.SquaredDistanceTo(pp[0]) >= possiblyInteractingEndPoint.SquaredDistanceTo(pp[1]) ? pp[0] : pp[1];
					// If the intersecion point with infinite circle is inside the infinite straight section
					// and inside the arc sector, then it is an interaction
					if (straight.IsOnSection(iPoint) && IsOnSector(iPoint))
					{
						Vector2D centerToPossible = new Vector2D(center, possiblyInteractingEndPoint);
						Vector2D centerToI = new Vector2D(center, iPoint);
						Point2D middle = possiblyInteractingEndPoint.CentralPoint(iPoint);
						bool isStart = possiblyInteractingEndPoint.Equals(_start);
						// Decides whether walking from the shared end towards the second crossing
						// follows the arc's own orientation.
						bool isClockwiseOnPossible = isStart ? centerToPossible.CrossProduct(centerToI) < 0.0 : centerToPossible.CrossProduct(centerToI) > 0.0;
						if (isClockwiseOnPossible == _clockwise)
						{
							// With a nonzero ArcWrongSideValue the crossing is reported only if
							// the sagitta over the chord between the two points reaches that
							// value; tiny bulges are treated as not crossing.
							if (tol.ArcWrongSideValue == 0.0 || r - middle.DistanceTo(center) >= tol.ArcWrongSideValue)
							{
								result.Add(new LineSegmentInteraction(Interaction.Intersect, iPoint, this, straight));
								otherInteractionPoint = iPoint;
							}
							// Clockwise: SectorNormal = q2p and touch occurs possibly at -r
							centerToPossible = new Vector2D(centerToPossible, centerToI);
							centerToPossible.Length = -r;
							iPoint = new Point2D(center, centerToPossible);
							// iPoint may be outside the section, but is always inside the sector!
							// Test only against circleline
							if (iPoint.Equals(middle, tol) && IsOnSector(iPoint))
								result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, straight));
						}
						else
						{
							if (tol.ArcWrongSideValue == 0.0 || middle.DistanceTo(center) + r >= tol.ArcWrongSideValue)
							{
								result.Add(new LineSegmentInteraction(Interaction.Intersect, iPoint, this, straight));
								otherInteractionPoint = iPoint;
							}
							// CounterClockwise: SectorNormal = p2q and touch occurs possibly at r
							centerToPossible = new Vector2D(centerToPossible, centerToI);
							centerToPossible.Length = r;
							iPoint = new Point2D(center, centerToPossible);
							if (iPoint.Equals(middle, tol) && IsOnSector(iPoint))
								result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, straight));
						}
					}
					else // Straight does not interact with arc sector
					{ // Touch behavior with circle possible
						if (straight.IsOnSection(center))
						{
							// Find normal point onto straight, which necesarily is inside straight
							iPoint = straight.Projection(center);

							// Where does straight cross the circle normal axis once from top and twice possibly
							Straight2D straightOrthogonal = new Straight2D(center, straight.Straight.OrthogonalVector);
							pp = _circle.CalculateIntersectionPoints(straightOrthogonal);

							// If intersection is on arc and close enough to the determined
							// closest point on straight it is a touch
							for (int n = 0; n < pp.Length; n++)
								if (pp[n].Equals(iPoint, tol) && !possiblyInteractingEndPoint.Equals(pp[n], tol) && IsOnSector(pp[n]))
									result.Add(new LineSegmentInteraction(Interaction.Touch, pp[n], this, straight));
						}
					}
				}
			}
			else // Checks for interactions touching and intersecting without a topologically interacting end point
			{
				double r = _circle.Radius;
				Point2D[] pp = _circle.CalculateIntersectionPoints(straight.Straight, tol);
				// A single result means the straight is tangent within tolerance.
				if (pp.Length == 1)
				{ /* Straight is tangential to arc circle boundary */
					if (IsOnSector(pp[0]) && straight.IsOnSection(center))
					{
						Point2D nPoint = straight.Projection(center);
						// If the exact foot of the center lies outside the circle, the line only
						// grazes it: touch; otherwise it is counted as a crossing.
						if (nPoint.SquaredDistanceTo(center) > r * r)
							result.Add(new LineSegmentInteraction(Interaction.Touch, pp[0], this, straight));
						else
						{
							result.Add(new LineSegmentInteraction(Interaction.Intersect, pp[0], this, straight));
							possiblyInteractingEndPoint = pp[0];
						}
						Vector2D v = new Vector2D(pp[0], center);
						Point2D p = new Point2D(center, v);
						if (p.Equals(nPoint, tol) && IsInsideSector(new IsInsideSectorHelper(this), p))
							result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, straight));
					}
				}
				else
				{ /* Straight usually crosses circle boundary on two points */
					for (int n = 0; n < pp.Length; n++)
						if (straight.IsOnSection(pp[n]) && IsOnSector(pp[n]))
						{
							result.Add(new LineSegmentInteraction(Interaction.Intersect, pp[n], this, straight));
							if (possiblyInteractingEndPoint.IsUndefined)
								possiblyInteractingEndPoint = pp[n];
							else
								otherInteractionPoint = pp[n];
						}

					if (straight.IsOnSection(center))
					{
						// Find normal point onto straight, which necesarily is inside straight
						Point2D iPoint = straight.Projection(center);

						// Where does straight cross the circle normal axis once from top and twice possibly
						Straight2D straightOrthogonal = new Straight2D(center, straight.Straight.OrthogonalVector);
						pp = _circle.CalculateIntersectionPoints(straightOrthogonal);

						// If intersection is on circle and close enough to the
						// determined closest point on straight its a touch
						for (int n = 0; n < pp.Length; n++)
							if (pp[n].Equals(iPoint, tol) && IsOnSector(pp[n]))
								result.Add(new LineSegmentInteraction(Interaction.Touch, pp[n], this, straight));
					}
				}
			}

			/* Regardless of the state of the straight, check about possible boundary touches */
			if (!possiblyInteractingEndPoint.Equals(_start) && !otherInteractionPoint.Equals(_start))
			{
				Point2D iPoint = straight.CalculateClosestPoint(_start);
				if (_start.Equals(iPoint, tol))
					result.Add(new LineSegmentInteraction(Interaction.Touch, _start, this, straight));
			}

			if (!possiblyInteractingEndPoint.Equals(_end) && !otherInteractionPoint.Equals(_end))
			{
				Point2D iPoint = straight.CalculateClosestPoint(_end);
				if (_end.Equals(iPoint, tol))
					result.Add(new LineSegmentInteraction(Interaction.Touch, _end, this, straight));
			}

			if (!possiblyInteractingEndPoint.Equals(st) && !otherInteractionPoint.Equals(st))
			{
				Point2D iPoint = CalculateClosestPoint(st);
				if (st.Equals(iPoint, tol))
					result.Add(new LineSegmentInteraction(Interaction.Touch, st, this, straight));
			}

			if (!possiblyInteractingEndPoint.Equals(sn) && !otherInteractionPoint.Equals(sn))
			{
				Point2D iPoint = CalculateClosestPoint(sn);
				if (sn.Equals(iPoint, tol))
					result.Add(new LineSegmentInteraction(Interaction.Touch, sn, this, straight));
			}

			if (result.Count == 0) return LineSegmentInteraction.NO_INTERACTIONS;
			return result.ToArray();
		}

		/// <summary>
		/// Returns intersections and touches with another arc, using the same end point rules as
		/// the straight overload.
		/// </summary>
		public LineSegmentInteraction[] FindInteractions(ArcSegment2D other, Tolerance tol)
		{
			List<LineSegmentInteraction> result = new List<LineSegmentInteraction>();

			Point2D otherStart = other._start;
			Point2D otherEnd = other._end;

			/* Do not interact with topologically interacting points */
			Point2D possiblyInteractingEndPoint = Point2D.Undefined;
			Point2D otherInteractionPoint = Point2D.Undefined;
			if (_start.Equals(otherStart) || _start.Equals(otherEnd))
			{
				result.Add(new LineSegmentInteraction(Interaction.Intersect, _start, this, other));
				if (_end.Equals(otherStart) || _end.Equals(otherEnd))
				{
					result.Add(new LineSegmentInteraction(Interaction.Intersect, _end, this, other));
					Point2D mid = CalculateMidPoint();
					if (mid.Equals(other.CalculateClosestPoint(mid), tol))
						result.Add(new LineSegmentInteraction(Interaction.Touch, mid, this, other));
					mid = other.CalculateMidPoint();
					if (mid.Equals(CalculateClosestPoint(mid), tol))
						result.Add(new LineSegmentInteraction(Interaction.Touch, mid, this, other));
					return result.ToArray();
				}
				possiblyInteractingEndPoint = _start;
			}
			else if (_end.Equals(otherStart) || _end.Equals(otherEnd))
			{
				result.Add(new LineSegmentInteraction(Interaction.Intersect, _end, this, other));
				possiblyInteractingEndPoint = _end;
			}
			Point2D center = _circle.Center;
			Point2D othercenter = other._circle.Center;

			if (!possiblyInteractingEndPoint.IsUndefined)
			{
				/* Case 1: circle boundaries*/
				Point2D[] pp = _circle.CalculateIntersectionPoints(other._circle);
				// No or tangent circle intersection: touches can only be at the shared end point.
				if (pp.Length == 0 || pp[0].Equals(pp[1]))
				{ /* arc circles do not intersect */
					Vector2D v = new Vector2D(possiblyInteractingEndPoint, center);
					Point2D p = new Point2D(center, v);
					if (p.Equals(possiblyInteractingEndPoint, tol) && IsInsideSector(new IsInsideSectorHelper(this), p))
						result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));

					v = new Vector2D(possiblyInteractingEndPoint, othercenter);
					p = new Point2D(othercenter, v);
					if (p.Equals(possiblyInteractingEndPoint, tol) && other.IsInsideSector(new IsInsideSectorHelper(other), p))
						result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));
				}
				else
				{ /* Arc circles always intersect on two points usually, ignore tangential intersections*/
					// The crossing farther from the shared end point is the candidate second
					// intersection.
					Point2D iPoint = possiblyInteractingEndPoint.SquaredDistanceTo(pp[0]) >= possiblyInteractingEndPoint.SquaredDistanceTo(pp[1]) ? pp[0] : pp[1];

					Vector2D centerToPossible = new Vector2D(center, possiblyInteractingEndPoint);
					Vector2D centerToI = new Vector2D(center, iPoint);
					Vector2D othercenterToPossible = new Vector2D(othercenter, possiblyInteractingEndPoint);
					Vector2D othercenterToI = new Vector2D(othercenter, iPoint);

					if (IsOnSector(iPoint) && other.IsOnSector(iPoint))
					{
						bool isStart = possiblyInteractingEndPoint.Equals(_start);
						bool isClockwiseOnPossible = isStart ? centerToPossible.CrossProduct(centerToI) < 0.0 : centerToPossible.CrossProduct(centerToI) > 0.0;
						bool isotherStart = possiblyInteractingEndPoint.Equals(other._start);
						bool otherIsClockwiseOnPossible = isotherStart ? othercenterToPossible.CrossProduct(othercenterToI) < 0.0 : othercenterToPossible.CrossProduct(othercenterToI) > 0.0;

						if (isClockwiseOnPossible == _clockwise && otherIsClockwiseOnPossible == other._clockwise)
						{ /* The arc interaction is valid */
							Point2D middle = possiblyInteractingEndPoint.CentralPoint(iPoint);
							double distanceToOther = Projection(middle).DistanceTo(other.Projection(middle));
							// With ArcWrongSideValue zero any separation counts; otherwise the gap
							// between the two arcs at the chord middle must reach that value.
							if (tol.ArcWrongSideValue == 0.0 ? distanceToOther > 0 : distanceToOther >= tol.ArcWrongSideValue)
							{
								result.Add(new LineSegmentInteraction(Interaction.Intersect, iPoint, this, other));
								otherInteractionPoint = iPoint;
							}
							else
							{ /* Catch tangential intersecion cases */
								centerToPossible = new Vector2D(centerToPossible, centerToI);
								centerToPossible.Length = -_circle.Radius;
								iPoint = new Point2D(center, centerToPossible);
								if (IsOnSector(iPoint) && iPoint.Equals(other.CalculateClosestPoint(iPoint), tol))
									result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));

								othercenterToPossible = new Vector2D(othercenterToPossible, othercenterToI);
								othercenterToPossible.Length = -other._circle.Radius;
								iPoint = new Point2D(othercenter, othercenterToPossible);
								if (other.IsOnSector(iPoint) && iPoint.Equals(CalculateClosestPoint(iPoint), tol))
									result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));
							}
						}
						else
						{
							result.Add(new LineSegmentInteraction(Interaction.Intersect, iPoint, this, other));
							// Clockwise: SectorNormal = q2p and touch occurs possibly at -r
							// Counterclockwise: SectorNormal = p2q and touch occurs possibly at r
							centerToPossible = new Vector2D(centerToPossible, centerToI);
							centerToPossible.Length = -_circle.Radius;
							iPoint = new Point2D(center, centerToPossible);
							if (IsOnSector(iPoint) && iPoint.Equals(other.CalculateClosestPoint(iPoint), tol))
								result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));

							othercenterToPossible = new Vector2D(othercenterToPossible, othercenterToI);
							othercenterToPossible.Length = -other._circle.Radius;
							iPoint = new Point2D(othercenter, othercenterToPossible);
							if (other.IsOnSector(iPoint) && iPoint.Equals(CalculateClosestPoint(iPoint), tol))
								result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));
						}
					}
					else
					{ // Touch tangential intersecion cases
						centerToPossible = new Vector2D(centerToPossible, centerToI);
						centerToPossible.Length = -_circle.Radius;
						iPoint = new Point2D(center, centerToPossible);
						if (IsOnSector(iPoint) && iPoint.Equals(other.CalculateClosestPoint(iPoint), tol))
							result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));

						othercenterToPossible = new Vector2D(othercenterToPossible, othercenterToI);
						othercenterToPossible.Length = -other._circle.Radius;
						iPoint = new Point2D(othercenter, othercenterToPossible);
						if (other.IsOnSector(iPoint) && iPoint.Equals(CalculateClosestPoint(iPoint), tol))
							result.Add(new LineSegmentInteraction(Interaction.Touch, iPoint, this, other));
					}
				}
			}
			else
			{ /* no topologically interacting point, do the geometrical checks */
				Point2D[] pp = _circle.CalculateIntersectionPoints(other.Circle, tol);
				if (pp.Length == 1)
				{ /* Circles are tangential */
					double r = _circle.Radius;
					double r2 = r * r;
					Vector2D v = new Vector2D(othercenter, center);
					// Picks the other circle's point on the center line nearer this circle: outer
					// tangency uses +radius, inner tangency −radius.
					v.Length = center.SquaredDistanceTo(othercenter) >= r2 ? other._circle.Radius : -other._circle.Radius;

					Point2D p = new Point2D(othercenter, v);
					if (IsOnSector(pp[0]) && other.IsOnSector(p))
					{
						if (p.SquaredDistanceTo(center) > r2)
						{
							result.Add(new LineSegmentInteraction(Interaction.Touch, pp[0], this, other));
							result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));
						}
						else
						{
							result.Add(new LineSegmentInteraction(Interaction.Intersect, pp[0], this, other));
							possiblyInteractingEndPoint = pp[0];
						}
					}

					v = new Vector2D(pp[0], center);
					p = new Point2D(center, v);
					if (p.Equals(other.CalculateClosestPoint(p), tol) && IsInsideSector(new IsInsideSectorHelper(this), p))
						result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));

					v = new Vector2D(p, othercenter);
					p = new Point2D(othercenter, v);
					if (p.Equals(other.CalculateClosestPoint(pp[0]), tol) && other.IsInsideSector(new IsInsideSectorHelper(other), p))
						result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));
				}
				else
				{
					IsInsideSectorHelper helper1 = new IsInsideSectorHelper(this);
					IsInsideSectorHelper helper2 = new IsInsideSectorHelper(other);
					for (int n = 0; n < pp.Length; n++)
					{
						if (IsInsideSector(helper1, pp[n]) && other.IsInsideSector(helper2, pp[n]))
						{
							result.Add(new LineSegmentInteraction(Interaction.Intersect, pp[n], this, other));
							if (possiblyInteractingEndPoint.IsUndefined)
								possiblyInteractingEndPoint = pp[n];
							else
								otherInteractionPoint = pp[n];
						}
					}

					if (!center.Equals(othercenter))
					{ /* Touchings are possible */
						Straight2D straightCenterToCenter = new Straight2D(center, othercenter);

						pp = _circle.CalculateIntersectionPoints(straightCenterToCenter);
						for (int n = 0; n < pp.Length; n++)
						{
							Point2D p = pp[n];
							if (p.Equals(other.CalculateClosestPoint(p), tol) && IsInsideSector(helper1, p))
								result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));
						}
						pp = other._circle.CalculateIntersectionPoints(straightCenterToCenter);
						for (int n = 0; n < pp.Length; n++)
						{
							Point2D p = pp[n];
							if (p.Equals(CalculateClosestPoint(p), tol) && other.IsInsideSector(helper2, p))
								result.Add(new LineSegmentInteraction(Interaction.Touch, p, this, other));
						}
					}
				}
			}

			// For arcs on the same circle, tolerance distance is replaced by an exact on-sector
			// test so overlapping arcs report their end points.
			bool areVerySimilarInstances = _circle.Equals(other._circle);
			if (!possiblyInteractingEndPoint.Equals(_start) && !otherInteractionPoint.Equals(_start))
			{
				bool isTouch = areVerySimilarInstances ? other.IsOnSector(_start) : _start.Equals(other.CalculateClosestPoint(_start), tol);
				if (isTouch)
					result.Add(new LineSegmentInteraction(Interaction.Touch, _start, this, other));
			}

			if (!possiblyInteractingEndPoint.Equals(_end) && !otherInteractionPoint.Equals(_end))
			{
				bool isTouch = areVerySimilarInstances ? other.IsOnSector(_end) : _end.Equals(other.CalculateClosestPoint(_end), tol);
				if (isTouch)
					result.Add(new LineSegmentInteraction(Interaction.Touch, _end, this, other));
			}

			if (!possiblyInteractingEndPoint.Equals(otherStart) && !otherInteractionPoint.Equals(otherStart))
			{
				bool isTouch = areVerySimilarInstances ? IsOnSector(otherStart) : otherStart.Equals(CalculateClosestPoint(otherStart), tol);
				if (isTouch)
					result.Add(new LineSegmentInteraction(Interaction.Touch, otherStart, this, other));
			}

			if (!possiblyInteractingEndPoint.Equals(otherEnd) && !otherInteractionPoint.Equals(otherEnd))
			{
				bool isTouch = areVerySimilarInstances ? IsOnSector(otherEnd) : otherEnd.Equals(CalculateClosestPoint(otherEnd), tol);
				if (isTouch)
					result.Add(new LineSegmentInteraction(Interaction.Touch, otherEnd, this, other));
			}

			if (result.Count == 0) return LineSegmentInteraction.NO_INTERACTIONS;
			return result.ToArray();
		}
		#endregion Arc Interactions

		#region Arc Containment Tests
		/// <summary>
		/// Tests whether a point's direction from the center lies within the arc's angular range,
		/// boundaries included; the distance from the center is ignored.
		/// </summary>
		internal bool IsOnSector(Point2D p)
		{
			Vector2D chord = new Vector2D(_start, _end);
			// For a chord shorter than the radius the sector is split by the bisector of the
			// center lines; otherwise by the chord's perpendicular.
			if (chord.LengthSquared < _circle.Radius * _circle.Radius)
			{
				/* If the arc is smaller than a half cycle, we know that the two center lines from the circle center to start and end point mark the boundaries of the sector */
				Vector2D startVector = new Vector2D(_circle.Center, _start);
				Vector2D endVector = new Vector2D(_circle.Center, _end);
				chord = new Vector2D(startVector, endVector);
				int roundType = Math.Sign(startVector.CrossProduct(endVector));
				// Start and end directions are collinear: only points on the same ray as the chord
				// difference qualify.
				if (roundType == 0)
				{ /* infinitesimal case, p must be (sub)collinear to the circle to be inside the sector */
					Vector2D v = new Vector2D(_circle.Center, p);
					return chord.CrossProduct(v) == 0.0 && chord.DotProduct(v) > 0.0;
				}
				else if (roundType == 1)
					chord.Reverse();
			}
			else /* We must turn the chord by 90 degrees in positive direction (counterclockwise) to have the normal (of the same length as the chord)*/
				chord.TurnByQuarterCounterClockwise();

			// We need to know wether p lies on the left or the right side of the normal through the midpoint of the chord.
			Straight2D normal = new Straight2D(_start.CentralPoint(_end), chord);
			bool isOnRightSide;
			// Steep lines are tested by x, flat ones by y, to avoid dividing by a near-zero slope.
			if (Math.Abs(normal.Slope) > 1.0)
				isOnRightSide = (p.X < normal.CalculateX(p.Y)) ^ (chord.Y < 0);
			else
				isOnRightSide = (p.Y > normal.CalculateY(p.X)) ^ (chord.X < 0);

			Vector2D centerToP;
			Vector2D centerToStartOrEnd;

			// The side of the splitting line decides whether p is compared against the start or
			// the end boundary.
			if (isOnRightSide)
			{
				centerToP = new Vector2D(_circle.Center, _start);
				centerToStartOrEnd = new Vector2D(_circle.Center, p);
			}
			else
			{
				centerToP = new Vector2D(_circle.Center, p);
				centerToStartOrEnd = new Vector2D(_circle.Center, _end);
			}

			// Inspect now if centerToP crosses start and end in the sense of the arc
			if (!_clockwise)
				return centerToP.CrossProduct(centerToStartOrEnd) >= 0;
			else
				return centerToP.CrossProduct(centerToStartOrEnd) <= 0;
		}

		/// <summary>
		/// Precomputes the splitting line used by IsInsideSector so repeated tests on one arc share
		/// it.
		/// </summary>
		internal struct IsInsideSectorHelper
		{
			readonly Vector2D v;
			readonly Straight2D centralLine;

			public IsInsideSectorHelper(ArcSegment2D arc)
			{
				v = new Vector2D(arc._start, arc._end);

				if (v.LengthSquared < (arc._circle.Radius * arc._circle.Radius))
				{
					/* If the arc is smaller than a half cycle, we know that the two center lines from the circle center to start and end point mark the boundaries of the sector */
					Vector2D startVector = new Vector2D(arc._circle.Center, arc._start);
					Vector2D endVector = new Vector2D(arc._circle.Center, arc._end);
					v = new Vector2D(startVector, endVector);
					int roundType = Math.Sign(startVector.CrossProduct(endVector));
					// A degenerate sector has no central line; IsOnLeftSide then returns null and
					// IsInsideSector reports false.
					if (roundType == 0)
					{
						v = Vector2D.Undefined;
						centralLine = null;
						return;
					}
					else if (roundType == 1)
						v.Reverse();
				}
				else /* We must turn the chord by 90 degrees in positive direction (counterclockwise) to have the normal (of the same length as the chord)*/
					v.TurnByQuarterCounterClockwise();
				centralLine = new Straight2D(arc._circle.Center, v);
			}

			internal bool? IsOnLeftSide(Point2D p)
			{
				if (centralLine == null)
					return null;

				if (Math.Abs(centralLine.Slope) > 1.0)
					return (p.X < centralLine.CalculateX(p.Y)) ^ (v.Y < 0);
				else
					return (p.Y > centralLine.CalculateY(p.X)) ^ (v.X < 0);
			}
		}

		/// <summary>
		/// Like IsOnSector but strict: points exactly on the start or end direction are outside,
		/// and degenerate sectors contain nothing.
		/// </summary>
		internal bool IsInsideSector(IsInsideSectorHelper helper, Point2D p)
		{
			bool? isLeft = helper.IsOnLeftSide(p);
			if (isLeft == null)
				return false;

			Vector2D centerToP, centerToStartOrEnd;
			if (isLeft.Value)
			{
				centerToP = new Vector2D(_circle.Center, _start);
				centerToStartOrEnd = new Vector2D(_circle.Center, p);
			}
			else
			{
				centerToP = new Vector2D(_circle.Center, p);
				centerToStartOrEnd = new Vector2D(_circle.Center, _end);
			}

			if (!_clockwise)
				return centerToP.CrossProduct(centerToStartOrEnd) > 0;
			else
				return centerToP.CrossProduct(centerToStartOrEnd) < 0;
		}
		#endregion Arc Containment Tests

		#region Equality
		/// <summary>
		/// Returns whether the segments are equal within given tolerance.
		/// Start, end and middle points are equal within the tolerance.
		/// </summary>
		public bool Equals(StraightSegment2D otherSegment, Tolerance tol)
		{
			// Tolerant equality requires matching orientation; the arc middle must lie within
			// tolerance of the straight's line.
			if (_start.Equals(otherSegment.Start, tol))
				if (_end.Equals(otherSegment.End, tol))
				{
					Point2D ourMid = CalculateMidPoint();
					Point2D otherMid = otherSegment.Straight.Projection(ourMid);
					return ourMid.Equals(otherMid, tol);
				}
			return false;
		}

		/// <summary>
		/// Returns whether the segments are equal within given tolerance.
		/// Start, end and middle points are equal within the tolerance.
		/// </summary>
		public bool Equals(ArcSegment2D otherSegment, Tolerance tol)
		{
			if (_start.Equals(otherSegment._start, tol))
				if (_end.Equals(otherSegment._end, tol))
				{
					Point2D ourMid = CalculateMidPoint();
					Point2D otherMid = otherSegment.CalculateMidPoint();
					return ourMid.Equals(otherMid, tol);
				}
			return false;
		}

		/// <summary>
		/// Returns whether the argument is a segment exactly, even in reversed orientation.
		/// </summary>
		public bool ReverseEquals(ArcSegment2D otherSegment)
		{
			// Exact equality with the arcs' directions opposed; middle points must match exactly.
			if (_start.Equals(otherSegment._end))
				if (ArcMid.Equals(otherSegment.ArcMid))
					return _end.Equals(otherSegment._start);
			return false;
		}
		#endregion Equality

		#region Polyline Specific
		/// <summary>
		/// The joined arc keeps this circle and orientation and runs from this start to the other's
		/// end; callers must ensure the pieces are contiguous.
		/// </summary>
		internal ArcSegment2D GetJoined(ArcSegment2D other)
		{
			return new ArcSegment2D(_start, Point2D.Undefined, other._end, _circle, _clockwise);
		}

		/// <summary>
		/// Returns wether this segment is always within itsown tolerance distance of the argument
		/// </summary>
		internal bool IsAlwaysWithinToleranceOf(StraightSegment2D straight, Tolerance tol)
		{
			/* Watch for parallel straight, and distance between arc start or end, if underestimated, verify arc middle distance to straight*/
			if (straight.CalculateClosestPoint(_start).Equals(_start, tol))
				if (straight.CalculateClosestPoint(_end).Equals(_end, tol))
				{
					Vector2D v = straight.Straight.DirectingVector;
					v.Length = _circle.Radius;
					v.TurnByQuarterClockwise();

					/* Clockwise sector center point */
					Point2D p = new Point2D(_circle.Center, v);
					IsInsideSectorHelper helper = new IsInsideSectorHelper(this);
					if (IsInsideSector(helper, p))
						if (!straight.CalculateClosestPoint(p).Equals(p, tol))
							return false;

					/* CounterClosewise sector center point */
					v.Reverse();
					p = new Point2D(_circle.Center, v);
					if (IsInsideSector(helper, p))
						return straight.CalculateClosestPoint(p).Equals(p, tol);
					else
						return true;
				}
			return false;
		}

		/// <summary>
		/// Returns wether this segment is always within itsown tolerance distance of the argument
		/// </summary>
		internal bool IsAlwaysWithinToleranceOf(ArcSegment2D arc, Tolerance tol)
		{
			// Checks the ends, this middle, and this circle's points aligned with the other arc's
			// middle on both sides.
			if (arc.CalculateClosestPoint(_start).Equals(_start, tol))
				if (arc.CalculateClosestPoint(_end).Equals(_end, tol))
				{
					Point2D midPoint = CalculateMidPoint();
					if (!arc.CalculateClosestPoint(midPoint).Equals(midPoint, tol))
						return false;

					Vector2D v = new Vector2D(arc.Circle.Center, arc.CalculateMidPoint());
					v.Length = _circle.Radius;
					midPoint = new Point2D(_circle.Center, v);
					IsInsideSectorHelper helper = new IsInsideSectorHelper(this);
					if (IsInsideSector(helper, midPoint))
					{
						if (!arc.CalculateClosestPoint(midPoint).Equals(midPoint, tol))
							return false;
					}

					v.Reverse();
					midPoint = new Point2D(_circle.Center, v);
					if (IsInsideSector(helper, midPoint))
						return arc.CalculateClosestPoint(midPoint).Equals(midPoint, tol);
					else
						return true;
				}
			return false;
		}
		#endregion Polyline Specific

		#region Arc Validity Tests
		/// <summary>
		/// Checks if the two end points and the middle point is not Collinear given a tolerance.
		/// </summary>
		/// <returns>true if points are okay, false otherwise</returns>
		public override bool CheckValidity(Tolerance tol)
		{
			// An arc with coinciding defining points or lying within tolerance of its chord is
			// invalid.
			if (Start.Equals(End, tol) || Start.Equals(ArcMid, tol) || End.Equals(ArcMid, tol))
				return false;

			if (IsLinear(tol))
				return false;

			return true;
		}
		#endregion Arc Validity Tests

		#region Approximations
		/// <summary>
		/// Gets the linear approximation of this arc. The maximal error will be less than tolerance.
		/// This means, that the maximum distance that may arise from the straights to the arc is as less
		/// as tolerance.
		/// </summary>
		/// <param name="tol">The tolerance for aproximating the arc.</param>
		/// <returns>an approximation as a polyline within a given tolerance</returns>
		public Line2D GetLinearApproximation(Tolerance tol)
		{
			// One ulp below the tolerance so rounding cannot push the maximum deviation to exactly
			// the tolerance.
			double fraction = DoubleManipulator.NextLowest(tol.Value); // Problems with double accuracy with fraction = tol.Value EPCAV-8371
			// alpha is the half angle for which the chord deviates from the arc by the tolerance;
			// NaN when the tolerance exceeds the diameter, and then the chord alone is good
			// enough.
			double alpha = Math.Acos(1.0 - fraction / _circle.Radius);
			if (double.IsNaN(alpha))
				return new Line2D(new LineSegment2D[] { new StraightSegment2D(_start, _end) });

			// beta uses a polygon pushed outward by the tolerance; the polygon alternates between
			// outside and inside the arc, doubling the span per segment.
			double beta = Math.Acos(1.0 - 2.0 * fraction / (_circle.Radius + fraction)) - alpha;

			if (double.IsNaN(beta) || beta <= 0.0)
			{
				Point2D middle = CalculateMidPoint();
				return new Line2D(new LineSegment2D[] { new StraightSegment2D(_start, middle), new StraightSegment2D(middle, _end) });
			}

			double greatestPolygonUnit = 2.0 * beta + 4.0 * alpha;
			double smallestPolygonUnit = 2.0 * beta + 2.0 * alpha;

			double arcAngle = Math.Abs(CalculateAngle());
			int portions;
			if (arcAngle > greatestPolygonUnit)
				portions = (int)Math.Ceiling((arcAngle - greatestPolygonUnit) / smallestPolygonUnit); /* Number of points on arc, exluding the 2 relevant end points */
			else
				portions = 0;

			/* Adjusted angular values on arc */
			double oneFractionOfArc = arcAngle / (greatestPolygonUnit + (smallestPolygonUnit * portions));
			beta = beta * oneFractionOfArc;
			alpha = alpha * oneFractionOfArc;

			Point2D[] polyPoints = new Point2D[portions + 1]; /* points on the arc*/
			double cos = Math.Cos((beta + alpha));
			// Equals 1/cos(alpha+beta) written as (2/(1+cos)); vertices are placed at this scale
			// outside the circle so each edge is tangent between them.
			double scale = 1 + (1 - cos) / (1 + cos);
			Vector2D startDirection = new Vector2D(_circle.Center, _start);
			startDirection.Multiply(scale); /* we need the new starting point of all arc polygon lines*/

			/* flip arc steps for clockwise arc StartPoints*/
			if (_clockwise)
			{
				beta = -beta;
				alpha = -alpha;
			}

			/* First half of the points, stepping from the start*/
			for (int n = 0; n < (polyPoints.Length >> 1); n++)
			{
				Vector2D v = startDirection;
				v.Rotate((1 + 2 * n) * beta + (2 + 2 * n) * alpha);
				polyPoints[n] = new Point2D(_circle.Center, v);
			}

			/* Second half of the points, stepping from the end*/
			startDirection = new Vector2D(_circle.Center, _end);
			startDirection.Multiply(scale); /* we need the new starting point of all arc polygon lines*/

			beta = -beta;
			alpha = -alpha;
			for (int n = polyPoints.Length >> 1; n < polyPoints.Length; n++)
			{
				Vector2D v = startDirection;
				int revIndex = (polyPoints.Length - n) - 1;
				v.Rotate((1 + 2 * revIndex) * beta + (2 + 2 * revIndex) * alpha);
				polyPoints[n] = new Point2D(_circle.Center, v);
			}

			/* Write the polyline */
			LineSegment2D[] polyline = new LineSegment2D[portions + 2];
			polyline[0] = new StraightSegment2D(_start, polyPoints[0]);
			for (int n = 0; n < portions; n++)
				polyline[n + 1] = new StraightSegment2D(polyPoints[n], polyPoints[n + 1]);
			polyline[portions + 1] = new StraightSegment2D(polyPoints[portions], _end);

			return new Line2D(polyline);
		}

		public override double CalculateLength()
		{
			Vector2D startVector = new Vector2D(_circle.Center, _start);
			Vector2D endVector = new Vector2D(_circle.Center, _end);
			// Direction differences give the sweep; zero difference is treated as a degenerate arc
			// and returns the chord length.
			double angle = _clockwise ? startVector.Direction - endVector.Direction : endVector.Direction - startVector.Direction;
			// By definition the angle belongs to (0, 2π]
			if (angle <= 0.0)
			{
				if (angle == 0.0)
					return _start.DistanceTo(_end);

				angle += 2.0 * Math.PI;
			}
			return angle * _circle.Radius;
		}
		#endregion Approximations

		#region Geometry
		/// <summary>
		/// Rotates the start radius by abscissa/r in the arc's direction; no clamping, so values
		/// beyond the length continue around the circle.
		/// </summary>
		public override Point2D PointAt(double abscissa)
		{
			if (abscissa == 0.0)
				return _start;

			Vector2D startVector = new Vector2D(_circle.Center, _start);
			startVector.Rotate((_clockwise ? -abscissa : abscissa) / _circle.Radius);
			return new Point2D(_circle.Center, startVector);
		}

		/// <summary>
		/// Returns the tangent direction at the abscissa, with the radius length, turned a quarter
		/// in the arc's sense.
		/// </summary>
		public override Vector2D VectorAt(double abscissa)
		{
			Vector2D v = new Vector2D(_circle.Center, _start);
			if (abscissa != 0.0)
				v.Rotate((_clockwise ? -abscissa : abscissa) / _circle.Radius);
			v.TurnByQuarter(_clockwise);
			return v;
		}

		/// <summary>
		/// Calculates the closest point on this segment given a selection point aside of the curve.
		/// A projection of the selection point onto the curve an or to the spatial ending points is made,
		/// so the distance, the selection point possesses to the result point is the smallest.
		/// </summary>
		public override Point2D Projection(Point2D p)
		{
			Vector2D v = new Vector2D(_circle.Center, p);
			if (v.IsNullVector) return _start; // Any point is good for a null vector

			v.Length = _circle.Radius;
			bool startClosest = p.SquaredDistanceTo(_start) <= p.SquaredDistanceTo(_end);
			Vector2D v1, v2;
			if (startClosest)
			{
				if (p.Equals(_start)) return _start;

				v1 = new Vector2D(_circle.Center, _start);
				v2 = v;
			}
			else
			{
				if (p.Equals(_end)) return _end;

				v1 = v;
				v2 = new Vector2D(_circle.Center, _end);
			}

			double cross = v1.CrossProduct(v2);
			// p exactly on the nearer end's radius: that end is returned.
			if (cross == 0d)
				return startClosest ? _start : _end; // Per def. in case of ties, endpoints are chosen

			if (_clockwise ? (cross < 0d) : (cross > 0d))
				return new Point2D(_circle.Center, v);

			else
			{
				Vector2D reversed = v;
				reversed.Reverse();
				if (startClosest)
				{
					v1 = reversed;
					v2 = new Vector2D(_circle.Center, _end);
				}
				else
				{
					v1 = new Vector2D(_circle.Center, _start);
					v2 = reversed;
				}

				if (_clockwise ? (v1.CrossProduct(v2) <= 0d) : (v1.CrossProduct(v2) >= 0d))
					return new Point2D(_circle.Center, reversed);
				else
					return new Point2D(_circle.Center, v);
			}
		}

		/// <summary>
		/// Calculates the closest point on this segment given a selection point aside of the curve.
		/// A projection of the selection point onto the curve an or to the spatial ending points is made,
		/// so the distance, the selection point possesses to the result point is the smallest.
		/// </summary>
		public override Point2D CalculateClosestPoint(Point2D p)
		{
			Vector2D v = new Vector2D(_circle.Center, p);
			if (v.IsNullVector) return _start; // Any point is good for a null vector

			// The closest point should be the start or end point if closer to either than to any projection
			// We pick the closest of start or end in case there's a tie in their relative distance
			bool startClosest = p.SquaredDistanceTo(_start) <= p.SquaredDistanceTo(_end);

			Vector2D v1, v2;
			if (startClosest)
			{
				v1 = new Vector2D(_circle.Center, _start);
				v2 = v;
			}
			else
			{
				v1 = v;
				v2 = new Vector2D(_circle.Center, _end);
			}
			if (_clockwise ? v1.CrossProduct(v2) < 0d : v1.CrossProduct(v2) > 0d)
			{
				v.Length = _circle.Radius;
				return new Point2D(_circle.Center, v);
			}
			return startClosest ? _start : _end;
		}

		/// <summary>
		/// Finds the closest point on the arc to the closest point on the other segment.
		/// </summary>
		public override Point2D CalculateClosestPoint(LineSegment2D other, out Point2D otherPoint, out double squaredDistance)
		{
			if (other is StraightSegment2D otherStraight) return CalculateClosestPoint(otherStraight, out otherPoint, out squaredDistance);
			if (other is ArcSegment2D otherArc) return CalculateClosestPoint(otherArc, out otherPoint, out squaredDistance);

			throw new NotImplementedException();
		}

		/// <summary>
		/// Calculates the orientedvalue of how far p lies of along my LineSegment.
		/// </summary>
		public override double AbscissaOf(Point2D p)
		{
			if (p.Equals(_start)) return 0.0;

			if (p.Equals(_end))
				return CalculateLength();

			Point2D onCircle = Projection(p);
			Vector2D centerToOnCircle = new Vector2D(_circle.Center, onCircle);
			Vector2D centerToStartCircle = new Vector2D(_circle.Center, _start);
			double angle = centerToStartCircle.AngleTo(centerToOnCircle);

			if (_clockwise)
			{
				if (angle <= 0.0)
					angle = -angle;
				else
					angle = Math.PI * 2.0 - angle;
			}
			else
			{
				if (angle < 0.0)
					angle += Math.PI * 2.0;
			}

			return angle * _circle.Radius;
		}

		/// <summary>
		/// Gets a clone of the segment with start and end index exchanged and a flipped arc.
		/// </summary>
		public override LineSegment2D GetReversed()
		{
			// The cached middle point is kept as is; an undefined one stays undefined and is
			// recomputed lazily.
			return new ArcSegment2D(_end, _arcMid, _start, _circle, !_clockwise);
		}

		/// <summary>
		/// Gets a clone of the segment with the start index movev and its value set to p.
		/// </summary>
		/// <param name="p">The new start value.</param>
		/// <returns>This with an adjusted p.</returns>
		public override LineSegment2D GetStartMovedTo(Point2D p)
		{
			if (p.Equals(_start))
				return this;
			// The moved arc keeps the bulge, not the circle, so its radius changes with the chord.
			double bulge = CalculateBulge();
			if (bulge == 0.0)
				return new StraightSegment2D(p, _end);
			return new ArcSegment2D(p, _end, bulge);
		}

		/// <summary>
		/// Gets a clone of the segment with the end index movev and its value set to p.
		/// </summary>
		/// <param name="p">The new end value.</param>
		/// <returns>A LineSegment with an adjusted p.</returns>
		public override LineSegment2D GetEndMovedTo(Point2D p)
		{
			if (p.Equals(_end))
				return this;
			double bulge = CalculateBulge();
			if (bulge == 0.0)
				return new StraightSegment2D(_start, p);
			return new ArcSegment2D(_start, p, bulge);
		}

		/// <summary>
		/// Arc split at p
		/// With p middle point not defined segments returned.
		/// </summary>
		/// <param name="p">The split point.</param>
		/// <param name="first">The first part of the splitted segment.</param>
		/// <param name="second">The second part of the splitted segment.</param>
		internal override void GetSplit(Point2D p, out LineSegment2D first, out LineSegment2D second)
		{
			// No checks; p must lie on the arc or the parts will not share this circle.
			first = new ArcSegment2D(_start, Point2D.Undefined, p, _circle, _clockwise);
			second = new ArcSegment2D(p, Point2D.Undefined, _end, _circle, _clockwise);
		}

		/// <summary>
		/// Arc Offset by distance
		/// Clockwise arcs shrink on positive distance, this is does not corespond with counterclockwise offsetting!
		/// </summary>
		/// <param name="offset">The distance for the offset.</param>
		/// <returns>A new offseted segment to the current one, or null if the offset collapses the arc.</returns>
		public override LineSegment2D GetOffsetSegment(double offset)
		{
			// Positive offsets enlarge counterclockwise arcs and shrink clockwise ones.
			if (_clockwise)
				offset = -offset;

			// A non-positive radius collapses the arc, returning null.
			double oRadius = _circle.Radius + offset;
			if (oRadius <= 0.0)
				return null;

			Point2D center = _circle.Center;

			Vector2D v = new Vector2D(center, _start);
			v.Length = offset;
			Point2D start = new Point2D(_start, v);
			v = new Vector2D(center, _end);
			v.Length = offset;
			Point2D end = new Point2D(_end, v);

			// Fix problems with fraction issues from outside
			// in case offset >> radius, in most cases start- and end point would
			// "collapse" into one leading to a PointsCollinearException.
			// Therefore we make a ore round comparison of both points
			// and return null if both are equal.
			if (start.Equals(end))
				return null;

			/* good offset, go*/
			Circle2D oCircle = new Circle2D(center, oRadius);
			try
			{
				ArcSegment2D arc = new ArcSegment2D(start, end, oCircle, _clockwise);
				return arc;
			}
			catch (PointsCollinearException)
			{
				/* Offset has made this arc a short collinear arc */
				return null;
			}
		}

		public override Polygon2D CalculateHull(double distance)
		{
			// Negated comparison so NaN is rejected too.
			if (!(distance > 0.0))
				throw new ArgumentOutOfRangeException(nameof(distance));

			Point2D center = _circle.Center;

			Point2D startClockwise, endClockwise;

			// The hull is built on the counterclockwise version of the arc.
			if (_clockwise)
			{
				startClockwise = _end;
				endClockwise = _start;
			}
			else
			{
				startClockwise = _start;
				endClockwise = _end;
			}

			/* We compute the points far away from this by the distance "distance"*/
			Vector2D v = new Vector2D(center, startClockwise);
			v.Length = distance;

			Vector2D v1 = new Vector2D(center, endClockwise);
			v1.Length = distance;

			Vector2D v2 = new Vector2D(center, ArcMid);
			v2.Length = distance;

			/* These are the points that neighbor this in the external circle*/
			ArcSegment2D extCircleMid = new ArcSegment2D(new Point2D(startClockwise, v), new Point2D(_arcMid, v2), new Point2D(endClockwise, v1));

			v.Reverse();
			Point2D p1b = new Point2D(startClockwise, v);

			v1.Reverse();
			Point2D p2b = new Point2D(endClockwise, v1);

			v2.Reverse();

			ArcSegment2D p1e, p2e;

			/* Distance = circle radius, or arc is pointended, we must close the shape */
			List<Point2D> IPoints = new List<Point2D>();
			// When the inner offset reaches or passes the center, the inner side degenerates to
			// the center and the hull closes there.
			if ((distance == _circle.Radius) || center.Equals(p1b) || center.Equals(p2b) || p1b.Equals(p2b))
			{
				p1e = new ArcSegment2D(center, Point2D.Undefined, extCircleMid.Start, new Circle2D(startClockwise, distance), false);
				p2e = new ArcSegment2D(extCircleMid.End, Point2D.Undefined, center, new Circle2D(endClockwise, distance), false);
				IPoints.Add(center);

				// Only a clockwise turn from start to end centers needs the far intersection of
				// the two end caps added.
				if ((new Vector2D(center, startClockwise).CrossProduct(new Vector2D(center, endClockwise))) < 0.0)
				{
					Point2D[] hPoints = p1e.Circle.CalculateIntersectionPoints(p2e.Circle);
					if (hPoints.Length == 2 && !hPoints[0].Equals(hPoints[1]))
						if (hPoints[0].SquaredDistanceTo(center) >= hPoints[1].SquaredDistanceTo(center))
							IPoints.Add(hPoints[0]);
						else
							IPoints.Add(hPoints[1]);
				}
			}
			else
			{
				p1e = new ArcSegment2D(p1b, Point2D.Undefined, extCircleMid.Start, new Circle2D(startClockwise, distance), false);
				p2e = new ArcSegment2D(extCircleMid.End, Point2D.Undefined, p2b, new Circle2D(endClockwise, distance), false);

				Point2D[] hPoints = p1e.Circle.CalculateIntersectionPoints(p2e.Circle);
				for (int i = 0; i < hPoints.Length; i++)
				{
					Point2D p = hPoints[i];
					if (p1e.IsOnSector(p) && p2e.IsOnSector(p)) IPoints.Add(p);
				}
			}

			// No cap intersection: the outline is outer arc, end cap, inner arc and start cap.
			if (IPoints.Count == 0)
			{
				/* Two disjoint arcs far away of the actual arc, parallel to it*/
				ArcSegment2D arc = new ArcSegment2D(p2b, new Point2D(_arcMid, v2), p1b);
				return new Polygon2D(new Line2D(new LineSegment2D[]
				  { extCircleMid, p2e, arc, p1e }));
			}
			else if (IPoints.Count == 2 && center.SquaredDistanceTo(IPoints[0]) < center.SquaredDistanceTo(IPoints[1]))
			{ /* We want the farthest point from center first */
				Point2D hp = IPoints[0];
				IPoints.RemoveAt(0);
				IPoints.Add(hp);
			}

			Polygon2D boundary = new Polygon2D(new Line2D(new LineSegment2D[]
			  { extCircleMid, new ArcSegment2D(extCircleMid.End, Point2D.Undefined, IPoints[0], p2e.Circle, false),
				new ArcSegment2D(IPoints[0], Point2D.Undefined, extCircleMid.Start, p1e.Circle, false) }));

			// With two intersections and a distance below the radius, the region between the caps
			// near the center is a hole.
			if (IPoints.Count == 2 && distance < _circle.Radius)
			{ /* That's the small hull case*/
				ArcSegment2D segment1 = new ArcSegment2D(p2e.End, new Point2D(_arcMid, v2), p1e.Start);
				boundary.AddInnerRing(new Line2D(new LineSegment2D[] { segment1,
					new ArcSegment2D(segment1.End, Point2D.Undefined, IPoints[1], p1e.Circle, false),
					new ArcSegment2D(IPoints[1], Point2D.Undefined, segment1.Start, p2e.Circle, false)  }));
			}

			return boundary;
		}

		/// <summary>
		/// Returns a hull outline without the end caps; startSegment and endSegment receive the
		/// radial straights across each end.
		/// </summary>
		protected internal override Line2D CalculateHullWithoutStartEnd(double distance, out StraightSegment2D startSegment, out StraightSegment2D endSegment)
		{
			if (!(distance > 0.0))
				throw new ArgumentOutOfRangeException(nameof(distance));

			Point2D center = _circle.Center;

			Vector2D vv = new Vector2D(center, _start);
			vv.Length = distance;

			Vector2D v1 = new Vector2D(center, _end);
			v1.Length = distance;

			Vector2D v2 = new Vector2D(center, ArcMid);
			v2.Length = distance;

			if (_clockwise)
			{
				Point2D p = new Point2D(_start, vv);
				vv.Reverse();
				startSegment = new StraightSegment2D(p, new Point2D(_start, vv));

				p = new Point2D(_end, v1);
				v1.Reverse();
				endSegment = new StraightSegment2D(p, new Point2D(_end, v1));

				// When the inner offset reaches the center, the inner side is replaced by
				// straights through the center.
				if (distance >= _circle.Radius ||
					startSegment.End.Equals(center) || endSegment.End.Equals(center) ||
					startSegment.End.Equals(endSegment.End))
				{
					if (startSegment.Straight.Equals(endSegment.Straight))
						return new Line2D(new LineSegment2D[] {
							new ArcSegment2D(endSegment.Start, new Point2D(_arcMid, v2), startSegment.Start),
							startSegment.GetEndMovedTo(_start),
							startSegment.GetClippedSegment(_start, _end),
							endSegment.GetReversed().GetStartMovedTo(_end)});

					LineSegment2D realendSegment = endSegment.GetReversed();
					return new Line2D(new LineSegment2D[]
					  {  new ArcSegment2D(endSegment.Start, new Point2D(_arcMid, v2), startSegment.Start),
						 startSegment.GetEndMovedTo(_start),
						 startSegment.GetClippedSegment(_start, center),
						 realendSegment.GetClippedSegment(center, _end),
						 realendSegment.GetStartMovedTo(_end) });
				}

				LineSegment2D reversedEndSegment = endSegment.GetReversed();
				return new Line2D(new LineSegment2D[]
				  {  new ArcSegment2D(startSegment.End, new Point2D(_arcMid.X - v2.X, _arcMid.Y - v2.Y), endSegment.End),
					 reversedEndSegment.GetEndMovedTo(_end),
					 reversedEndSegment.GetStartMovedTo(_end),
					 new ArcSegment2D(endSegment.Start, new Point2D(_arcMid, v2), startSegment.Start),
					 startSegment.GetEndMovedTo(_start),
					 startSegment.GetStartMovedTo(_start) });
			}
			else
			{
				Point2D pnt = new Point2D(_start, vv);
				vv.Reverse();
				startSegment = new StraightSegment2D(new Point2D(_start, vv), pnt);

				pnt = new Point2D(_end, v1);
				v1.Reverse();
				endSegment = new StraightSegment2D(new Point2D(_end, v1), pnt);

				if (distance >= _circle.Radius ||
					startSegment.End.Equals(center) || endSegment.End.Equals(center) ||
					startSegment.End.Equals(endSegment.End))
				{
					if (startSegment.Straight.Equals(endSegment.Straight))
						return new Line2D(new LineSegment2D[]{ new ArcSegment2D(startSegment.End, new Point2D(_arcMid, v2), endSegment.End),
							 endSegment.GetReversed().GetEndMovedTo(_end),
							 startSegment.GetClippedSegment(_end, _start),
							 startSegment.GetStartMovedTo(_start)});

					LineSegment2D realStartSegment = endSegment.GetReversed();
					return new Line2D(new LineSegment2D[]{new ArcSegment2D(startSegment.End, new Point2D(_arcMid, v2), endSegment.End),
								  realStartSegment.GetEndMovedTo(_end),
								  realStartSegment.GetClippedSegment(_end, center),
								  startSegment.GetClippedSegment(center, _start),
								  startSegment.GetStartMovedTo(_start)});
				}

				LineSegment2D reversedEndSegment = endSegment.GetReversed();
				return new Line2D(new LineSegment2D[]{new ArcSegment2D(startSegment.End, new Point2D(_arcMid, v2), endSegment.End),
							  reversedEndSegment.GetEndMovedTo(_end),
							  reversedEndSegment.GetStartMovedTo(_end),
							  new ArcSegment2D(endSegment.Start, new Point2D(_arcMid.X - v2.X, _arcMid.Y - v2.Y), startSegment.Start),
							  startSegment.GetEndMovedTo(_start),
							  startSegment.GetStartMovedTo(_start)});
			}
		}

		/// <summary>
		/// Returns the part of the curve between start and end, given the start and end point are located on the curve.
		/// </summary>
		/// <param name="start">The first selection point on this.</param>
		/// <param name="end">The second selection point on this.</param>
		/// <returns>The piece of the curve between the selected points.</returns>
		public override LineSegment2D GetClippedSegment(Point2D start, Point2D end)
		{
			// Returns this instance unchanged for the full range; otherwise the clip is not
			// checked to lie on the arc.
			if (start.Equals(_start) && end.Equals(_end))
				return this;

			/* Middle point undefined, middle point is not this middle point*/
			return new ArcSegment2D(start, Point2D.Undefined, end, _circle, _clockwise);
		}

		/// <summary>
		/// Finds the interactions of this with the other.
		/// </summary>
		/// <returns>All interactions found.</returns>
		public override LineSegmentInteraction[] FindInteractions(LineSegment2D otherSegment, Tolerance tol)
		{
			if (otherSegment is StraightSegment2D straightSegment) return FindInteractions(straightSegment, tol);
			if (otherSegment is ArcSegment2D arcSegment) return FindInteractions(arcSegment, tol);

			throw new NotImplementedException();
		}
		#endregion Geometry

		#region Containment Tests
		/// <summary>
		/// States if a giver point lies left of the arc.
		/// </summary>
		/// <param name="p">A given point.</param>
		internal override bool IsOnLeftSide(Point2D p)
		{
			Point2D cCenter = _circle.Center;
			double cRadius = _circle.Radius;

			double minX;
			double maxX;
			if (_start.X <= _end.X)
			{
				minX = Math.Min(_start.X, cCenter.X - cRadius);
				maxX = Math.Max(_end.X, cCenter.X + cRadius);
			}
			else
			{
				minX = Math.Min(_end.X, cCenter.X - cRadius);
				maxX = Math.Max(_start.X, cCenter.X + cRadius);
			}

			/* Are we way over right of the arc? */
			if (maxX < p.X)
				return false;

			/* Are we way left of the arc? Then only the y range of start and end matters */
			if ((p.X <= minX) && (p.Y != _start.Y) && (p.Y != _end.Y))
			{
				if (_start.Y <= _end.Y)
					return (_start.Y < p.Y) && (p.Y < _end.Y);
				return (_end.Y < p.Y) && (p.Y < _start.Y);
			}

			IsInsideSectorHelper helper = new IsInsideSectorHelper(this);

			double minArcY, maxArcY;
			if (_start.Y <= _end.Y)
			{
				Point2D downPoint = new Point2D(_circle.Center.X, _circle.Center.Y - _circle.Radius);
				if (IsInsideSector(helper, downPoint))
					minArcY = Math.Min(_start.Y, downPoint.Y);
				else
					minArcY = _start.Y;

				downPoint.Y = _circle.Center.Y + _circle.Radius;
				if (IsInsideSector(helper, downPoint))
					maxArcY = Math.Max(_end.Y, downPoint.Y);
				else
					maxArcY = _end.Y;
			}
			else
			{
				Point2D downPoint = new Point2D(_circle.Center.X, _circle.Center.Y - _circle.Radius);
				if (IsInsideSector(helper, downPoint))
					minArcY = Math.Min(_end.Y, downPoint.Y);
				else
					minArcY = _end.Y;

				downPoint.Y = _circle.Center.Y + _circle.Radius;
				if (IsInsideSector(helper, downPoint))
					maxArcY = Math.Max(_start.Y, downPoint.Y);
				else
					maxArcY = _start.Y;
			}

			if ((p.Y < minArcY) || (maxArcY <= p.Y))
				return false; // Not inside the boundaries

			/* Build an ordered polyline of the arc's extreme points in y direction */
			List<Point2D> orientedPolyOrder = new List<Point2D>(4);

			double rightCenterArcX = _circle.Center.X;

			orientedPolyOrder.Add(_start);

			// The order of the bottom and top points along the arc depends on orientation and on
			// which side of the center the start lies.
			if (_clockwise ^ _start.X <= rightCenterArcX)
			{
				Point2D downPoint = new Point2D(rightCenterArcX, _circle.Center.Y - _circle.Radius);
				if (IsInsideSector(helper, downPoint))
					orientedPolyOrder.Add(downPoint);

				Point2D upPoint = new Point2D(rightCenterArcX, _circle.Center.Y + _circle.Radius);
				if (IsInsideSector(helper, upPoint))
					orientedPolyOrder.Add(upPoint);
			}
			else
			{
				Point2D upPoint = new Point2D(rightCenterArcX, _circle.Center.Y + _circle.Radius);
				if (IsInsideSector(helper, upPoint))
					orientedPolyOrder.Add(upPoint);

				Point2D downPoint = new Point2D(rightCenterArcX, _circle.Center.Y - _circle.Radius);
				if (IsInsideSector(helper, downPoint))
					orientedPolyOrder.Add(downPoint);
			}

			orientedPolyOrder.Add(_end);

			// The point list is always walked in clockwise order.
			if (!_clockwise)
				orientedPolyOrder.Reverse();

			/* Count the crossings of a ray from p to the left */
			int crossing = 0;
			Point2D left = orientedPolyOrder[0];
			int i = 1;
			double rr = _circle.Radius * _circle.Radius;
			do
			{
				Point2D right = orientedPolyOrder[i];
				if (left.Y < right.Y) /* upwards */
				{
					if (left.Y <= p.Y && p.Y < right.Y)
					{
						if (p.Equals(left) || ((p.X <= new Straight2D(left, right).Projection(p).X) && (_circle.Center.SquaredDistanceTo(p) > rr)))
							crossing++; /* Touch or intersect*/
					}
				}
				else if (right.Y <= p.Y && p.Y < left.Y) /* downwards */
				{
					// Touchings are intersections for distances of 0
					if (p.Equals(right) || ((p.X <= new Straight2D(left, right).Projection(p).X) || (_circle.Center.SquaredDistanceTo(p) <= rr)))
						crossing++;
				}

				if (++i == orientedPolyOrder.Count)
					return (crossing & 1) != 0; // Crossing is odd -> (crossing % 2) == 1
				left = right;
			}
			while (true);
		}
		#endregion Containment Tests

		#region Bounding Box Generation
		/// <summary>
		/// The box uses the end points, widened by each axis-extreme circle point strictly inside
		/// the sector.
		/// </summary>
		internal override Autodesk.Map.IM.PlaneGeometry.BoundingBox<U> CalculateBoundingBox<U>(U boundedObject)
		{
			return new BoundingBox<U>(this, boundedObject);
		}

		[Serializable]
		private sealed class BoundingBox<T> : Autodesk.Map.IM.PlaneGeometry.BoundingBox<T>
		{
			readonly T _boundedObject;
			readonly double _minX;
			readonly double _minY;
			readonly double _maxX;
			readonly double _maxY;

			public BoundingBox(ArcSegment2D arcSegment, T boundedObject)
			{
				_boundedObject = boundedObject;

				if (arcSegment._start.X <= arcSegment._end.X)
				{
					_minX = arcSegment._start.X;
					_maxX = arcSegment._end.X;
				}
				else
				{
					_minX = arcSegment._end.X;
					_maxX = arcSegment._start.X;
				}

				if (arcSegment._start.Y <= arcSegment._end.Y)
				{
					_minY = arcSegment._start.Y;
					_maxY = arcSegment._end.Y;
				}
				else
				{
					_minY = arcSegment._end.Y;
					_maxY = arcSegment._start.Y;
				}

				/* extreme circle points inside the sector extend the box */
				Point2D c = arcSegment._circle.Center;
				double r = arcSegment._circle.Radius;

				IsInsideSectorHelper helper = new IsInsideSectorHelper(arcSegment);

				Point2D p = new Point2D(c.X - r, c.Y);
				if (arcSegment.IsInsideSector(helper, p))
					_minX = p.X;

				p = new Point2D(c.X, c.Y - r);
				if (arcSegment.IsInsideSector(helper, p))
					_minY = p.Y;

				p = new Point2D(c.X + r, c.Y);
				if (arcSegment.IsInsideSector(helper, p))
					_maxX = p.X;

				p = new Point2D(c.X, c.Y + r);
				if (arcSegment.IsInsideSector(helper, p))
					_maxY = p.Y;
			}

			#region Public Properties
			public override double MinX { get { return _minX; } }
			public override double MinY { get { return _minY; } }
			public override double MaxX { get { return _maxX; } }
			public override double MaxY { get { return _maxY; } }

			public override Point2D BottomLeft { get { return new Point2D(_minX, _minY); } }

			public override Point2D Center { get { return new Point2D((_minX + _maxX) * 0.5, (_minY + _maxY) * 0.5); } }

			public override Point2D TopRight { get { return new Point2D(_maxX, _maxY); } }

			public override double Width { get { return _maxX - _minX; } }

			public override double Height { get { return _maxY - _minY; } }

			public override T BoundedObject { get { return _boundedObject; } }
			#endregion Public Properties
		}
		#endregion Bounding Box Generation

		#region LineSegment Overrides
		public override SegmentType SegmentType
		{
			get { return SegmentType.ArcSegment; }
		}

		#region Equality
		public override bool Equals(LineSegment2D otherSegment, Tolerance tol)
		{
			if (otherSegment is StraightSegment2D otherStraight) return Equals(otherStraight, tol);
			if (otherSegment is ArcSegment2D otherArc) return Equals(otherArc, tol);

			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns whether the argument is a LineSegment implementing
		/// the same geometry, even in reversed orientation.
		/// </summary>
		public override bool ReverseEquals(LineSegment2D otherSegment)
		{
			if (otherSegment is ArcSegment2D otherArc) return ReverseEquals(otherArc);
			return false;
		}
		#endregion Equality

		#region Polyline Specific
		internal override bool ContainsOtherLineSegment(LineSegment2D otherSegment)
		{
			ArcSegment2D otherArc = otherSegment as ArcSegment2D;
			if (otherArc == null) return false;

			// Same circle and the other's start, end and middle all on this sector means full
			// containment.
			if (Equals(otherArc) || ReverseEquals(otherArc)) return true;
			if (otherArc.Circle.Equals(Circle) && IsOnSector(otherArc.Start) && IsOnSector(otherArc.End) && IsOnSector(otherArc.ArcMid))
				return true;

			return false;
		}

		internal override LineSegment2D GetJoined(LineSegment2D otherSegment)
		{
			ArcSegment2D otherArc = otherSegment as ArcSegment2D;
			if (otherArc == null) return null;
			return GetJoined(otherArc);
		}

		/// <summary>
		/// Returns wether this segment is always within its own tolerance distance of the argument
		/// </summary>
		internal override bool IsAlwaysWithinToleranceOf(LineSegment2D otherSegment, Tolerance tol)
		{
			switch (otherSegment.SegmentType)
			{
			case SegmentType.StraightSegment:
				return IsAlwaysWithinToleranceOf((StraightSegment2D)otherSegment, tol);

			case SegmentType.ArcSegment:
				return IsAlwaysWithinToleranceOf((ArcSegment2D)otherSegment, tol);

			default:
				throw new NotImplementedException();
			}
		}

		internal override bool TryMergeSegment(LineSegment2D otherSegment, out LineSegment2D merged)
		{
			ArcSegment2D other = otherSegment as ArcSegment2D;
			if (other == null)
			{
				merged = null;
				return false;
			}

			if (other.Circle.Equals(Circle))
			{
				// Only arcs on the same circle sharing an end point are merged.
				if (Start.Equals(other.Start) || Start.Equals(other.End) || End.Equals(other.Start) || End.Equals(other.End))
				{
					if (ContainsOtherLineSegment(other))
						merged = this;
					else if (other.ContainsOtherLineSegment(this))
						merged = other;
					else
					{
						ArcSegment2D arc = this;
						ArcSegment2D otherArc = other;

						/* Following correct chronological order */
						if (Start.Equals(other.End))
						{
							arc = other;
							otherArc = this;
						}
						else if (Start.Equals(other.Start))
						{
							arc = (ArcSegment2D)other.GetReversed();
							otherArc = this;
						}
						else if (End.Equals(other.End))
						{
							arc = this;
							otherArc = (ArcSegment2D)other.GetReversed();
						}

						// A combined sweep of a full turn or more cannot be a single arc, so the
						// merge is refused.
						if (Math.Abs(arc.CalculateAngle() + otherArc.CalculateAngle()) >= Math.PI * 2.0)
						{
							merged = null;
							return false;
						}

						merged = arc.GetJoined(otherArc);
					}
					return true;
				}
			}

			merged = null;
			return false;
		}
		#endregion Polyline Specific

		/// <summary>
		/// Linear approximation in a form of an array of points.
		/// </summary>
		public override Point2D[] Linearize(Tolerance tol)
		{
			// frac below −1 means the tolerance exceeds the diameter; the chord suffices.
			double frac = 1.0 - tol.Value / _circle.Radius;
			if (frac < -1.0)
				return new Point2D[] { _start, _end };

			double alpha = Math.Acos(frac);

			// Adjusted angular values on arc
			alpha += alpha; // This makes the arc at least tol close.

			double angle = CalculateAngle();
			if (Math.Abs(angle) <= alpha)
				return new Point2D[] { _start, _end };

			// Example: a quarter arc with step π/8 gives ceil(4) − 1 = 3 interior points.
			int steps = (int)Math.Ceiling(Math.Abs(angle) / alpha) - 1;
			Point2D[] result = new Point2D[steps + 2];
			result[0] = _start;

			double startAngle = new Vector2D(_circle.Center, _start).Direction;
			double oneStep = 1.0 / (steps + 1.0);

			for (int n = 1; n <= steps; ++n)
			{
				double newAngle = startAngle + angle * n * oneStep;
				Vector2D p = Vector2D.CreateVectorFromDirectionLength(newAngle, _circle.Radius);

				result[n] = new Point2D(_circle.Center, p);
			}

			result[result.Length - 1] = _end;
			return result;
		}

		public override Point2D Start
		{
			get { return _start; }
		}

		public override Point2D End
		{
			get { return _end; }
		}

		public override bool IsLoop
		{
			get { return false; }
		}

		#region Equality
		public override bool Equals(object obj)
		{
			return Equals(obj as ArcSegment2D);
		}

		public override bool Equals(LineSegment2D segment)
		{
			// Equality is exact ordering equality, including circle and middle point.
			return CompareTo(segment) == 0;
		}

		public bool Equals(ArcSegment2D arc)
		{
			return CompareTo(arc) == 0;
		}

		/// <summary>
		/// Calculates the hash code for the segment.
		/// </summary>
		public override int GetHashCode()
		{
			// ArcMid may be computed and cached here.
			uint arcmidHash = (uint)ArcMid.GetHashCode();
			uint endHash = (uint)_end.GetHashCode();

			return _start.GetHashCode() ^ (int)(arcmidHash >> 24) ^ (int)(arcmidHash << 8) ^ (int)(endHash >> 8) ^ (int)(endHash << 24);
		}
		#endregion Equality

		#region CompareTo
		/// <summary>
		/// Compares a line segment to the other one
		/// by means of lexicographical order.
		/// Arc segments are ordered by start, end, circle and arc middle point.
		/// </summary>
		/// <param name="other">The object to compare to.</param>
		public override int CompareTo(LineSegment2D other)
		{
			if (other == null)
				return 1;

			// Different segment types are ordered by type; equal type guarantees the cast below.
			int sortResult = CompareSegmentTypes(other);

			if (sortResult == 0)
			{
				ArcSegment2D otherArc = (ArcSegment2D)other;
				sortResult = _start.CompareTo(otherArc._start);

				if (sortResult == 0)
				{
					sortResult = _end.CompareTo(otherArc._end);
					if (sortResult == 0)
					{
						sortResult = _circle.CompareTo(otherArc._circle);
						if (sortResult == 0)
							sortResult = ArcMid.CompareTo(otherArc.ArcMid);
					}
				}
			}
			return sortResult;
		}
		#endregion CompareTo

		#endregion LineSegment Overrides

		#region TryCreate
		/// <summary>
		/// Returns false instead of throwing when the three points define no circle.
		/// </summary>
		public static bool TryCreate(Point2D arcStart, Point2D arcMid, Point2D arcEnd, out ArcSegment2D arc)
		{
			Circle2D circle;
			if (!Circle2D.TryCreate(arcStart, arcMid, arcEnd, out circle))
			{
				arc = null;
				return false;
			}

			Vector2D v1 = new Vector2D(arcStart, arcMid);
			Vector2D v2 = new Vector2D(arcMid, arcEnd);
			bool clockwise = v1.CrossProduct(v2) < 0.0;

			arc = new ArcSegment2D(arcStart, arcMid, arcEnd, circle, clockwise);
			return true;
		}
		#endregion TryCreate
	}
}
