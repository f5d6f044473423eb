#region Using Directives
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Exception;

using IM = Autodesk.Map.IM;
using Autodesk.Map.IM.SpaceGeometry.Properties;
using Autodesk.Map.IM.Collections;
using Math=System.Math;

#endregion //Using Directives

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Sphere is a round solid figure, or its shell,
    /// With every point on its surface equidistant
    /// From the center.
    /// </summary>
    [Serializable]
    public sealed class Sphere : IBoundingBoxable, IEquatable<Sphere>
    {
        private Point3D center;
        private double radius;

        #region Private Classes
        /// <summary>
        /// Represent the boundary box of the sphere.
        /// Mainly use in the spatial index.
        /// </summary>
        [Serializable]
        private sealed class BoundingBox3D : SpaceGeometry.BoundingBox3D<Sphere>
        {
            private Sphere mySphere;

            public BoundingBox3D(Sphere sphere)
            {
                // The box reads the sphere's fields on every access rather than copying them.
                mySphere = sphere;
            }

            #region IBox2D Members

            public override double MinX
            {
                get { return mySphere.center.X - mySphere.radius; }
            }

            public override double MinY
            {
                get { return mySphere.center.Y - mySphere.radius; }
            }

            public override double MinZ
            {
                get { return mySphere.center.Z - mySphere.radius; }
            }

            public override double MaxX
            {
                get { return mySphere.center.X + mySphere.radius; }
            }

            public override double MaxY
            {
                get { return mySphere.center.Y + mySphere.radius; }
            }

            public override double MaxZ
            {
                get { return mySphere.center.Z + mySphere.radius; }
            }

            public override Point3D Center
            {
                get
                {
                    return mySphere.center;
                }
            }

            public override Point3D MinPoint
            {
                get { return new Point3D(MinX, MinY, MinZ); }
            }

            public override Point3D MaxPoint
            {
                get { return new Point3D(MaxX, MaxY, MaxZ); }
            }

            public override double Width
            {
                // All three extents equal the diameter.
                get { return mySphere.radius + mySphere.radius; }
            }

            public override double Height
            {
                get { return Width; }
            }

            public override double Depth
            {
                /// <summary>
                /// This property doesn't make sense for this object.
                /// But put it anyway to avoid confusion.
                /// </summary>
                get { return Height; }
            }


            public override Sphere BoundedObject
            {
                get { return mySphere; }
            }

            #endregion
        }
        #endregion // Private Classes

        /// <summary>
        /// Constructs a sphere using the specified center and radius.
        /// </summary>
        /// <param name="center">Center of the sphere.</param>
        /// <param name="radius">Radius of the sphere.</param>
        /// <exception cref="System.ArgumentException">If any of center or radius is infinite or undefined.</exception>
        public Sphere(Point3D center, double radius)
        {
            if (!center.IsRegular)
            {
                throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, "center");
            }

            if (double.IsNaN(radius) || double.IsInfinity(radius))
            {
                throw new ArgumentException(Resources.ArgumentInfiniteOrUndefined, "radius");
            }

            this.center = center;
            // A negative radius is stored as its magnitude, so -3 and 3 give the same sphere.
            this.radius = Math.Abs(radius);
        }

        /// <summary>
        /// Gets the sphere's center.
        /// </summary>
        public Point3D Center
        {
            get { return center; }
        }

        /// <summary>
        /// Gets the sphere's radius.
        /// </summary>
        public double Radius
        {
            get { return radius; }
        }

        public List<Point3D> FindIntersections(Line3D lineString, Tolerance tol)
        {
            List<Point3D> ret = new List<Point3D>();
            // Only straight segments are handled; any other segment kind throws. A point at a
            // vertex shared by two segments can be reported by both, so the list may hold
            // duplicates.
            foreach (LineSegment3D seg in lineString)
			{
                StraightSegment3D sseg = seg as StraightSegment3D;
                if(sseg == null)
                    throw new NotImplementedException();
                List<Point3D> pnts = FindIntersections(sseg, tol);
                if (pnts != null) ret.AddRange(pnts);
            }
            // Callers test for null to mean no intersection.
            if(ret.Count == 0)
                return null;
	        return ret;	
        }

        public List<Point3D> FindIntersections(StraightSegment3D segment, Tolerance tol)
        {
            List<Point3D> points = FindIntersections(segment.Straight, tol);

            if (points != null)   // Found intersection(s)
            {
                if (points.Count == 1)   // A tangential intersection
                {
                    // Start distance plus end distance exceeds the segment length by zero only for
                    // a point on the segment. Example: length 10 and a point 2 past the end gives
                    // 12 + 2 - 10 = 4.
                    double closeness = points[0].DistanceTo(segment.Start)
                        + points[0].DistanceTo(segment.End);
                    closeness -= segment.CalculateLength();

                    // The tangent point is dropped only when it lies farther than the tolerance
                    // off the segment.
                    if (Math.Abs(closeness) - tol.Value > 0.0 && closeness > 0.0)
                        points.RemoveAt(0);
                }
                else   // Normal case -> two intersections
                {
                    List<Point3D> closePoints = new List<Point3D>();
                    double[] closeness = new double[points.Count];

                    closeness[0] = points[0].DistanceTo(segment.Start)
                        + points[0].DistanceTo(segment.End);
                    closeness[0] -= segment.CalculateLength();

                    closeness[1] = points[1].DistanceTo(segment.Start)
                        + points[1].DistanceTo(segment.End);
                    closeness[1] -= segment.CalculateLength();

                    // Each point of the straight is kept only if it lies on the segment within the
                    // tolerance, so zero, one or two may remain.
                    if (Math.Abs(closeness[0]) - tol.Value <= 0.0)
                        closePoints.Add(points[0]);

                    if (Math.Abs(closeness[1]) - tol.Value <= 0.0)
                        closePoints.Add(points[1]);

                    points.Clear();
                    points.AddRange(closePoints);
                }
            }
            // An empty result is returned as null, never as an empty list, matching the straight
            // overload.
            if (points == null) return null;
            if (points.Count == 0)
                return null;
            return points;
        }

        /// <summary>
        /// Finds the intersections if there are any between
        /// the sphere and a 3D straight.
        /// </summary>
        /// <param name="line">The line to be intersected with.</param>
        /// <returns>If intersection exists (or points are tangent) 
        /// returns a list of them else null</returns>
        public List<Point3D> FindIntersections(Straight3D line, Tolerance tol)
        {
            // A zero direction vector defines no straight, so there is nothing to intersect.
            if (line.Vector.X == 0.0 && line.Vector.Y == 0.0 && line.Vector.Z == 0.0)
                return null;

            double t;
            Point3D projection = line.Projection(center, out t);

            double distanceFromCenter = projection.DistanceTo(center);
            double distanceFromSurface = radius - distanceFromCenter;
            // Within the tolerance the gap counts as zero, so a straight that passes just inside
            // or outside the surface is reported as one tangent point rather than two close points
            // or none.
            distanceFromSurface = Math.Abs(distanceFromSurface) - tol.Value > 0.0 ? distanceFromSurface : 0.0;
            // Is the projection within the sphere?
            if (distanceFromSurface < 0)
                return null;    // No
            if (distanceFromSurface == 0.0)
                // The projection is tangential
            {
                List<Point3D> ret = new List<Point3D>();
                ret.Add(projection);
                return ret;
            }

            List<Point3D> points = new List<Point3D>();

            // Half-chord by Pythagoras on the right triangle of center, projection and surface
            // point: radius 5 at distance 3 gives dt 4, and the two points lie either side of the
            // projection at t - dt and t + dt.
            double dt = Math.Sqrt((radius * radius) - (distanceFromCenter * distanceFromCenter));

            points.Add(line.CalculatePointAt(t - dt));
            points.Add(line.CalculatePointAt(t + dt));

            return points;
        }

        /// <summary>
        /// Returns whether the sphere is almost equal another sphere.
        /// </summary>
        /// <param name="sphere">Another sphere.</param>
        /// <param name="tol">Tolerance.</param>
        /// <returns></returns>
        public bool IsInTolerance(Sphere sphere, Tolerance tol)
        {
            // Center offset and radius difference are summed, so both together must stay under the
            // tolerance; the bound is strict.
            double d = this.center.DistanceTo(sphere.center);
            d += Math.Abs(this.radius - sphere.radius);
            return d < tol.Value;
        }

        /// <summary>
        /// Determines whether a point is inside the sphere
        /// (border included) or not.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsInteractedWith(Point3D point)
        {
            double distance = center.DistanceTo(point);
            // Exact comparison with no tolerance; a point on the surface counts as inside.
            return radius >= distance;
        }

        public bool IsInteractedWith(Line3D line, Tolerance tol)
        {
            IList<Point3D> intersectionPoints = FindIntersections(line, tol);
            if (intersectionPoints == null) return false;
            return intersectionPoints.Count > 0;
        }

        /// <summary>
        /// Determines whether the sphere a Polygon3D are interacted
        /// </summary>
        /// <param name="polygon">A Polygon3D</param>
        /// <param name="tol">The tolerance</param>
        /// <returns>True - if it is interacted False otherwise</returns>
        public bool IsInteractedWith(Polygon3D polygon, Tolerance tol)
        {
            // The plane is built from the first segment's two ends and the last segment's start.
            Plane plane = new Plane(polygon.OuterRing.StartSegment.Start, polygon.OuterRing.StartSegment.End, polygon.OuterRing.EndSegment.Start);
            Point3D point = plane.Projection(center);
            // If even the foot of the perpendicular from the center lies outside the sphere, the
            // plane is farther than the radius and no part of the polygon can touch it.
            if (!IsInteractedWith(point))
                return false;

            if (polygon.IsInPolygon(point, tol))
                return true;

            // The projection falls outside the polygon, so contact depends on the polygon point
            // nearest to the center.
            Point3D closestPoint = polygon.CalculateClosestPoint(center);
            if (!IsInteractedWith(closestPoint))
                return false;

            return true;        
        }

        public override bool Equals(object obj)
        {
            Sphere val = obj as Sphere;
            return val != null && Equals(val);
        }        
        #region IEquatable<Sphere> Members

        public bool Equals(Sphere s)
        {
            // Exact comparison; use IsInTolerance for approximate equality.
            return s != null  && radius == s.radius && center.Equals(s.center);
        }

        #endregion
        /// <summary>
        /// Returns a hash code for this object.
        /// </summary>
        /// <returns>A hash code for the current <see cref='Sphere'/>.</returns>
        public override int GetHashCode()
        {
            // Equality is exact, so equal spheres always hash alike.
            return center.GetHashCode() ^ radius.GetHashCode();
        }

        /// <summary>
        /// Calculates the boundary box of the sphere.
        /// </summary>
        /// <returns>Boundary box of the sphere.</returns>
        public BoundingBox3D<Sphere> CalculateBoundingBox()
        {
            return new BoundingBox3D(this);
        }

        #region IBoundingBoxable Members

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return CalculateBoundingBox();
        }

        #endregion
    }
}
