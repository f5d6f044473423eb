using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using Vector2D = Autodesk.Map.IM.PlaneGeometry.Vector2D;
using StraightSegment2D = Autodesk.Map.IM.PlaneGeometry.StraightSegment2D;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    /// <summary>
    /// The OrthogonalLayouter lays out new edges as orthogonal lines.
    /// The direction can be specified by the DirectionPriority (Horizontal, Vertical, Left or Right).
    /// </summary>
    [DefaultSetting(OrthogonalLayouter.DIRECTION_PRIORITY_KEY, OrthogonalLayouter.DIRECTION_PRIORITY_CAPTION_KEY, OrthogonalLayouter.DIRECTION_PRIORITY_DEFAULT_VALUE, typeof(DirectionPriority), SchemaType = SchemaTypes.Orthogonal, UnitType = MeasuringUnitType.Unknown, DescriptionKey = OrthogonalLayouter.DIRECTION_PRIORITY_DESCRIPTION_KEY)]
    public class OrthogonalLayouter : BaseGraphLayouter
    {
        /// <summary>
        /// The key by witch the direction priority of this layout step identified.
        /// </summary>
        public const string DIRECTION_PRIORITY_KEY = "DirectionPriority";
        
        /// <summary>
        /// The caption key by witch the direction priority of this layout step identified.
        /// </summary>
        public const string DIRECTION_PRIORITY_CAPTION_KEY = "DirectionPrioritySetting";
        
        /// <summary>
        /// The description key by witch the direction priority of this layout step identified.
        /// </summary>
        public const string DIRECTION_PRIORITY_DESCRIPTION_KEY = "DirectionPriorityDescription";
        
        /// <summary>
        /// The default value of the direction priority of this layout step.
        /// </summary>
        public const string DIRECTION_PRIORITY_DEFAULT_VALUE = "0";

        /// <summary>
        /// Layouts the specified graph by the given command.
        /// </summary>
        /// <param name="command">The command.</param>
        public override void Layout(LayoutCommand command)
        {
            //get direction priority
            var settings = new SchemaSettingList<SchemaSetting>(command.Plan);
            // Reads the direction priority from the plan settings; the default is used when the
            // stored value cannot be parsed.
            var setting = settings[DIRECTION_PRIORITY_KEY];
            DirectionPriority direction;

            try
            {
                // Enum.Parse accepts numeric strings that match no defined member, so a bad value
                // can pass here and is caught by the range check below.
                direction = (DirectionPriority)Enum.Parse(typeof(DirectionPriority), setting.Value);
            }
            catch (ArgumentException)
            {
                //value is invalid
                direction = (DirectionPriority)Enum.Parse(typeof(DirectionPriority), DIRECTION_PRIORITY_DEFAULT_VALUE);
            }

            //check if the direction enumerator is valid
            if (direction != DirectionPriority.Horizontal
                && direction != DirectionPriority.Left
                && direction != DirectionPriority.Right
                && direction != DirectionPriority.Vertical)
            {
                //direction is invalid so use hardcoded default value
                direction = (DirectionPriority)Enum.Parse(typeof(DirectionPriority), DIRECTION_PRIORITY_DEFAULT_VALUE);
            }

            #region Copy real world geometry to new features

            // Vertices get geometry before edges are laid out, because the edge endpoints are
            // taken from the vertex bounds.
            foreach (var vertex in command.Graph.Vertexes)
            {
                if(vertex.Payload.New)
                {
                    // Only features without geometry are filled, so a layout already set on a new
                    // feature is kept.
                    CopyRealWorldGeometry(vertex.Payload);
                    command.IncrementProgress();
                }
            }
            foreach (var edge in command.Graph.Edges)
            {
                if (edge.Payload.New)
                {
                    CopyRealWorldGeometry(edge.Payload);
                    command.IncrementProgress();
                }
            }
            #endregion

            #region Copy geometry from graph to features

            // Only new edges are laid out; existing edges keep their stored geometry.
            foreach (var edge in command.Graph.Edges)
            {
                if (edge.Payload.New)
                {
                    var lineFeature = edge.Payload;

                    var points = new List<LinePoint>();

                    // An edge needs both end vertices to be laid out; edges with any other count
                    // keep the geometry copied above and add no progress step.
                    if (edge.Count == 2)
                    {
                        // The line runs between the centres of the vertex bounds. For example,
                        // centres (0,0) and (4,3) with Horizontal priority give (0,0), (4,0),
                        // (4,3).
                        var start = edge.StartVertex.Payload.Geometry.Bounds.CenterPoint;
                        var end = edge.EndVertex.Payload.Geometry.Bounds.CenterPoint;

                        points.Add(new LinePoint(start.X, start.Y));

                        LinePoint bend = CreateBend(direction, start.ToPoint2D(), end.ToPoint2D());

                        // No bend is returned when the ends already share an X or a Y, so the line
                        // stays a single straight segment.
                        if (bend != null)
                            points.Add(bend);

                        points.Add(new LinePoint(end.X, end.Y));
                        lineFeature.Geometry = new LineString(points);
                        command.IncrementProgress();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Creates a bend for the given template LineString, where the orientation is specified by the direction.
        /// </summary>
        public LineString CreateOrthogonalLine(LineString templateLineString, DirectionPriority direction)
        {
            // Start and end points are kept as they are; at most one corner is put between them.
            var result = new List<LinePoint>(){templateLineString.StartPoint};

            LinePoint bend = CreateBend(direction, templateLineString.StartPoint.ToPoint2D(), templateLineString.EndPoint.ToPoint2D());

            if (bend != null)
                result.Add(bend);

            result.Add(templateLineString.EndPoint);

            return new LineString(result);
        }

        private bool HasOrthogonalDirection(Point2D a, Point2D b)
        {
            // Exact floating point comparison, so ends that differ only by rounding still get a
            // bend.
            return (a.X == b.X || a.Y == b.Y);
        }

        /// <summary>
        /// Returns the point which should be added to the line (a,b) given by the points a and b
        /// </summary>
        private LinePoint CreateBend(DirectionPriority direction, Point2D a, Point2D b)
        {
            //directions are equals, return null
            if (HasOrthogonalDirection(a, b))
                return null;

            // Vertical goes along X = a.X first, then turns horizontally at b.Y.
            if (direction == DirectionPriority.Vertical)
            {
                return new LinePoint(a.X, b.Y);
            }

            // Horizontal goes along Y = a.Y first, then turns vertically at b.X.
            if (direction == DirectionPriority.Horizontal)
            {
                return new LinePoint(b.X, a.Y);
            }

            // The corner candidate (a.X, b.Y) is tested for the side of line a-b it lies on.
            var x = new Point2D(a.X, b.Y);

            //left or right direction
            var segment = new StraightSegment2D(a, b);
            var px = segment.Projection(x);

            // The sign of the cross product gives the side of the segment on which the candidate
            // corner lies; Left and Right pick opposite corners for the same sign.
            double cp = segment.VectorAt(0).CrossProduct(new Vector2D(x, px));

            if (direction == DirectionPriority.Left)
            {
                if (cp < 0)
                {
                    return new LinePoint(a.X, b.Y);
                }
                else
                {
                    return new LinePoint(b.X, a.Y);
                }
            }

            if (direction == DirectionPriority.Right)
            {
                if (cp < 0)
                {
                    return new LinePoint(b.X, a.Y);
                }
                else
                {
                    return new LinePoint(a.X, b.Y);
                }
            }

            // Reached only for an undefined direction; the caller then draws a straight line.
            return null;
        }


        /// <summary>
        /// Only features with a source geometry and no geometry of their own are filled.
        /// </summary>
        private void CopyRealWorldGeometry(SchemaFeature feature)
        {

            if (feature.GeomFeature != null && feature.Geometry == null)
            {
                feature.Geometry = feature.GeomFeature.Geometry;

                //Attribution positioning: just for the generation of pseudo locations regarding the orientation of the original symbol.
                if (feature.GeomFeature.FeatureClass.Type == FeatureClassType.Point && feature.LocationFeature != null)
                {
                    // For point symbols the orientation is copied so that attribute labels can be
                    // placed to match the source symbol.
                    feature.LocationFeature.Attributes[SchemaFeature.ORIENTATION].Value = feature.GeomFeature.Attributes[SchemaFeature.ORIENTATION].Value;
                }
            }
        }

        /// <summary>
        /// Calculates the needed substeps to be processed.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="step">The step.</param>
        public override int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step)
        {
            if (step == SchematicWorkflowStepTypes.Layouting)
            {
                // One substep for each graph element, which matches the progress steps counted
                // during the copy and layout passes.
                return command.Graph.Count;
            }
            return 0;
        }
    }
}
