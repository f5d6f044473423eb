/*
 * Wraps a TopologyFeature as a 3D bounding box, so it can be used wherever a BoundingBox3D is
 * expected. It also decides whether two wrapped features touch and in which direction flow passes
 * between them. Create inspects the geometry and returns a PointFeature for a point, a LineFeature
 * for a line string, or null for missing, invalid or unsupported geometry. The public
 * InteractsWith picks the protected overload by the runtime type of the other feature;
 * point-to-line checks are answered by the line and then reversed. Endpoints are compared within a
 * Tolerance, and the resulting Flow is built by combining the features' GeometryFlow values.
 */
using System;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.Writer;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;
using If = Autodesk.Map.IM.PlaneGeometry.IBoundingBox;
using If3D = Autodesk.Map.IM.SpaceGeometry.IBoundingBox;
using Line2D = Autodesk.Map.IM.PlaneGeometry.Line2D;
using Line3D = Autodesk.Map.IM.SpaceGeometry.Line3D;

#pragma warning disable 1591

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
	public abstract class SpatialFeature : BoundingBox3D<TopologyFeature>
    {
        /// <summary>
        /// Corners of the box. For a point both corners equal the point, and for 2D geometry Z is
        /// 0.
        /// </summary>
        private Point3D lowLeft;
        private Point3D upRight;
        private TopologyFeature feature;

        /// <summary>
        /// The constructor is private, so only types nested in SpatialFeature can derive from it,
        /// and every instance wraps a non-null feature.
        /// </summary>
        private SpatialFeature(TopologyFeature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            this.feature = feature;
        }

        protected void SetBoundingBox(Point3D lowLeft, Point3D upRight)
        {
            this.lowLeft = lowLeft;
            this.upRight = upRight;
        }

        /// <summary>
        /// X bounds are read through the plane IBoundingBox interface, while Y and Z bounds are
        /// read through the space one.
        /// </summary>
        protected void SetBoundingBox(If3D box)
        {
            lowLeft = new Point3D(((If)box).MinX, box.MinY, box.MinZ);
            upRight = new Point3D(((If)box).MaxX, box.MaxY, box.MaxZ);
        }

        protected void SetBoundingBox(If box)
        {
            // 2D boxes are flattened to Z = 0, matching the Z used for 2D line endpoints, so Depth
            // is 0 for them.
            lowLeft = new Point3D(box.MinX, box.MinY, 0);
            upRight = new Point3D(box.MaxX, box.MaxY, 0);
        }

        public override Point3D MinPoint
        {
            get
            {
                return lowLeft;
            }
        }

        public override TopologyFeature BoundedObject
        {
            get
            {
                return feature;
            }
        }

		public override Point3D Center
		{
			get
			{
				return lowLeft.CentralPoint(upRight);
			}
		}

		public override double MinX
        {
            get
            {
                return lowLeft.X;
            }
        }

        public override double MinY
        {
            get
            {
                return lowLeft.Y;
            }
        }

        public override double MinZ
        {
            get
            {
                return lowLeft.Z;
            }
        }

        public override double MaxX
        {
            get
            {
                return upRight.X;
            }
        }

        public override double MaxY
        {
            get
            {
                return upRight.Y;
            }
        }

        public override double MaxZ
        {
            get
            {
                return upRight.Z;
            }
        }

        public override Point3D MaxPoint
        {
            get
            {
                return upRight;
            }
        }

        public override double Width
        {
            get
            {
                return this.upRight.X - this.lowLeft.X;
            }
        }

        public override double Height
        {
            get
            {
                return this.upRight.Y - this.lowLeft.Y;
            }
        }

        public override double Depth
        {
            get
            {
                return this.upRight.Z - this.lowLeft.Z;
            }
        }

        /// <summary>
        /// Each subclass answers for the concrete type of the other feature. allowReversion false
        /// marks a call that was already redirected from the other side. The flow is relative to
        /// this feature, which is why a redirected result is reversed.
        /// </summary>
        protected abstract bool InteractsWith(PointFeature pointFeature, Tolerance tol, bool allowReversion, out Flow flow);

        protected abstract bool InteractsWith(LineFeature lineFeature, Tolerance tol, bool allowReversion, out Flow flow);

        public bool InteractsWith(SpatialFeature sf, Tolerance interactingTolerance)
        {
            Flow flow;
            return this.InteractsWith(sf, interactingTolerance, out flow);
        }

        public bool InteractsWith(SpatialFeature sf, Tolerance interactingTolerance, out Flow flow)
        {
            // A null partner never interacts and yields Flow.None. A partner of any type other
            // than the two nested ones throws NotImplementedException.
            if (sf == null)
            {
                flow = Flow.None;
                return false;
            }

            PointFeature pointFeature = sf as PointFeature;
            if (pointFeature != null)
            {
                return this.InteractsWith(pointFeature, interactingTolerance, true, out flow);
            }

            LineFeature lineFeature = sf as LineFeature;
            if (lineFeature != null)
            {
                return this.InteractsWith(lineFeature, interactingTolerance, true, out flow);
            }

            throw new NotImplementedException();
        }

        public static SpatialFeature Create(TopologyFeature feature)
        {
            if (feature == null)
            {
                return null;
            }

            // A null feature or null geometry returns null instead of throwing, so callers must
            // handle a null result.
            Geometry geometry = feature.Geometry;
            if (geometry == null)
            {
                return null;
            }

            if (geometry is SimpleGeometry)
            {
                if (geometry is Point)
                {
                    try
                    {
                        PointFeature pointFeature = new PointFeature(feature);
                        // A point that fails IsValid, or whose construction throws the
                        // plane-geometry InvalidGeometryException, gives null.
                        if (pointFeature.IsValid)
                        {
                            return pointFeature;
                        }
                    }
                    catch (Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException)
                    {
                    }
                    return null;
                }
                else if (geometry is Polygon)
                {
                    // Polygons and all multi-part and collection geometries return null. Only
                    // geometry types not named here throw.
                    return null;
                }
                else if (geometry is LineString)
                {
                    try
                    {
                        // Both kinds of InvalidGeometryException raised while building the line
                        // are caught and give null, as does a box that fails IsValid.
                        LineFeature lineFeature = new LineFeature(feature);
                        if (lineFeature.IsValid)
                        {
                            return lineFeature;
                        }
                    }
                    catch (Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException)
                    {
                    }
                    catch (Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException)
                    {
                    }
                    return null;
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            else
            {
                if (geometry is MultiPoint)
                {
                    return null;
                }
                else if (geometry is MultiLineString)
                {
                    return null;
                }
                else if (geometry is MultiPolygon)
                {
                    return null;
                }
                else if (geometry is Collection)
                {
                    return null;
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        public class PointFeature : SpatialFeature
        {
            internal PointFeature(TopologyFeature feature)
                : base(feature)
            {
                Point point = feature.Geometry as Point;
                if (point == null)
                {
                    throw new ArgumentException();
                }

                // A point's box has zero size because both corners are the same point, so Width,
                // Height and Depth are 0.
                Point3D point3D = new Point3D(point.X, point.Y, point.Z);
                SetBoundingBox(point3D, point3D);
            }

            public Point3D Point
            {
                get
                {
                    return MinPoint;
                }
            }

            protected override bool InteractsWith(PointFeature pointFeature, Tolerance tol, bool allowReversion, out Flow flow)
            {
                bool found = false;
                flow = Flow.None;
                // Two points interact when they belong to different features (by Fid) and lie
                // within tolerance. They count as connected even when neither has a flow set.
                if (feature.Fid != pointFeature.feature.Fid &&
                    Point.Equals(pointFeature.Point, tol))
                {
                    found = true;
                    // Flow is copied from this point's GeometryFlow only when both points carry a
                    // flow. Otherwise flow stays None, but found is still true.
                    if (BoundedObject.GeometryFlow != Flow.None && pointFeature.BoundedObject.GeometryFlow != Flow.None)
                    {
                        flow = BoundedObject.GeometryFlow;
                    }
                }
                return found;
            }

            protected override bool InteractsWith(LineFeature lineFeature, Tolerance tol, bool allowReversion, out Flow flow)
            {
                if (!allowReversion)
                {
                    //invalid arg (should never happen as InteracstWith always allows reversion -> never false)
                    throw new NotImplementedException();
                }

                // The line computes the flow from its own side with allowReversion false, and the
                // result is then reversed to be seen from the point. For example, Forward from the
                // line becomes Backward here.
                if (lineFeature.InteractsWith(this, tol, false, out flow))
                {
                    flow = Link.Reversed(flow);
                    return true;
                }

                return false;
            }
        }

        public class LineFeature : SpatialFeature
        {
            /// <summary>
            /// Both are Undefined until the constructor sets them from the line's Start and End.
            /// </summary>
            private Point3D startPoint = Point3D.Undefined;
            private Point3D endPoint = Point3D.Undefined;

            internal LineFeature(TopologyFeature feature)
                : base(feature)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                LineString lineString = feature.Geometry as LineString;
                if (lineString == null)
                {
                    throw new ArgumentException();
                }

                // When the feature class dimension is 2, Z is dropped and the endpoints and box
                // get Z = 0. Any other dimension keeps the 3D coordinates.
                if (feature.Definition.Dimension == 2)
                {
                    Autodesk.Map.IM.PlaneGeometry.Line2D line2d = lineString.ToLine2D();
                    startPoint = new Point3D(line2d.Start.X, line2d.Start.Y, 0);
                    endPoint = new Point3D(line2d.End.X, line2d.End.Y, 0);
                    this.SetBoundingBox(line2d.CalculateBoundingBox());
                }
                else
                {
                    Autodesk.Map.IM.SpaceGeometry.Line3D line3d = lineString.ToLine3D();
                    startPoint = line3d.Start;
                    endPoint = line3d.End;
                    this.SetBoundingBox(line3d.CalculateBoundingBox());
                }
            }

            public Point3D Start
            {
                get
                {
                    return startPoint;
                }
            }

            public Point3D End
            {
                get
                {
                    return endPoint;
                }
            }

            protected override bool InteractsWith(PointFeature pointFeature, Tolerance tol, bool allowReversion, out Flow flow)
            {
                bool found = false;
                flow = Flow.None;

                Point3D pointFeaturePoint = pointFeature.Point;

                // A point at the start sees the line's flow reversed; a point at the end sees it
                // unchanged. For example, a Forward line touched at its start yields Backward. A
                // closed line touched at both ends ORs the two results. A point without flow still
                // connects but adds no flow.
                if (pointFeaturePoint.Equals(Start, tol))
                {
                    found = true;

                    if (pointFeature.BoundedObject.GeometryFlow != Flow.None)
                    {
                        flow |= Link.Reversed(this.BoundedObject.GeometryFlow);
                    }
                }

                if (pointFeaturePoint.Equals(End, tol))
                {
                    found = true;

                    if (pointFeature.BoundedObject.GeometryFlow != Flow.None)
                    {
                        flow |= this.BoundedObject.GeometryFlow;
                    }
                }
                return found;
            }

            protected override bool InteractsWith(LineFeature lineFeature, Tolerance tol, bool allowReversion, out Flow flow)
            {
                bool found = false;
                flow = Flow.None;

                // End-to-start is checked even against the same feature, so a line whose end meets
                // its own start links to itself. The other three pairings apply only to different
                // Fids.
                if (End.Equals(lineFeature.Start, tol))
                {
                    found = true;
                    // Each pairing first orients both flows along the path from this line, through
                    // the shared point, into the other line. This line's flow is reversed when the
                    // shared point is its Start, and the other line's flow is reversed when the
                    // shared point is its End. The GetFlowForLines result is then ORed in.
                    flow |= GetFlowForLines(feature.GeometryFlow, lineFeature.feature.GeometryFlow);
                }

                if (feature.Fid != lineFeature.feature.Fid)
                {
                    if (End.Equals(lineFeature.End, tol))
                    {
                        found = true;
                        flow |= GetFlowForLines(feature.GeometryFlow, Link.Reversed(lineFeature.feature.GeometryFlow));
                    }

                    if (Start.Equals(lineFeature.Start, tol))
                    {
                        found = true;
                        flow |= GetFlowForLines(Link.Reversed(feature.GeometryFlow), lineFeature.feature.GeometryFlow);
                    }

                    if (Start.Equals(lineFeature.End, tol))
                    {
                        found = true;
                        flow |= GetFlowForLines(Link.Reversed(feature.GeometryFlow), Link.Reversed(lineFeature.feature.GeometryFlow));
                    }
                }

                return found;
            }

            /// <summary>
            /// Combines two oriented flows. If first is Both, second is returned unchanged. Forward
            /// or Backward survives only if second contains that direction's bits. None, or any
            /// other first value, gives None. For example, Forward with Forward gives Forward, and
            /// Both with Backward gives Backward.
            /// </summary>
            private static Flow GetFlowForLines(Flow first, Flow second)
            {
                switch (first)
                {
                    case Flow.Forward:
                        if (((int)second & (int)Flow.Forward) == (int)Flow.Forward)
                        {
                            return Flow.Forward;
                        }
                        break;
                    case Flow.Backward:
                        if (((int)second & (int)Flow.Backward) == (int)Flow.Backward)
                        {
                            return Flow.Backward;
                        }
                        break;
                    case Flow.Both:
                        return second;
                }
                return Flow.None;
            }
        }
    }
}
