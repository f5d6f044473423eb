namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.PlaneGeometry;
    using BackingPoint2D = Autodesk.Map.IM.PlaneGeometry.Point2D;

    /// <summary>
    /// geometric functions definition for standard SchematicTypes (Geoschematic and Orthogonal)
    /// </summary>
    public class GeometryHelper
    {
        /// <summary>
        /// <see cref="GeometryHelper.MultiplyGeometry(LineString, int, ref LeftRightOffset,
        /// double, MultilineDistribution, bool, double)"/>
        /// </summary>
        /// <param name="templateLineString"></param>
        /// <param name="factor"></param>
        /// <param name="startOffsets"></param>
        /// <param name="offset"></param>
        /// <param name="distribution"></param>
        /// <returns></returns>
        public List<Geometry> MultiplyGeometry(LineString templateLineString, int factor, ref LeftRightOffset startOffsets, double offset, MultilineDistribution distribution)
        {
            // NaN goes in as the radius, which is harmless only because point radial is switched
            // off.
            return this.MultiplyGeometry(templateLineString, factor, ref startOffsets, offset, distribution, false, double.NaN);
        }

        /// <summary>
        /// Build multiple parallel Geometries with the specified offset. (Clockwise)
        /// </summary>
        /// <param name="templateLineString">the edge wich defines the geometry</param>
        /// <param name="factor">the number of parallel lines to build</param>
        /// <param name="startOffsets">
        /// the given last offset (used in left, right and dynamic distribution)
        /// or the MaxOffsets (used in symmetric distribution)
        /// </param>
        /// <param name="offset">the offset to have between the different lines</param>
        /// <param name="distribution">the info, if a symmetric, left or right distribution should be build</param>
        /// <param name="pointRadial">if true the first and last line segments gets shortend</param>
        /// <param name="radius">used in point radial: what is the radius of the circles</param>
        /// <returns>List with paralle lines</returns>
        /// <remarks>
        /// Although empty geometry lists are non-intuitive as compared to null,
        /// this function will never return null!
        /// </remarks>
        public List<Geometry> MultiplyGeometry(LineString templateLineString, int factor, ref LeftRightOffset startOffsets,
            double offset, MultilineDistribution distribution, bool pointRadial, double radius)
        {
            // A null template throws ArgumentException rather than returning an empty list.
            if (templateLineString == null)
            {
                throw new ArgumentException();
            }

            // The list is presized for factor lines; an unhandled distribution value returns it
            // empty.
            List<Geometry> geoms = new List<Geometry>(factor);

            Line2D templateLine = templateLineString.ToLine2D();
            switch (distribution)
            {
                case MultilineDistribution.Symmetric:
                    // The symmetric result replaces the caller's offsets completely, so any
                    // earlier left or right maximum is discarded.
                    startOffsets = this.MultiplySymmetric(ref geoms, templateLine, factor, offset, pointRadial, radius);
                    break;

                case MultilineDistribution.Left:
                    // Left-hand offsets are negative, so the stored left maximum is negated on the
                    // way in and made positive again on the way out.
                    double offsetLeft = startOffsets.MaxOffsetLeft * -1;
                    startOffsets.MaxOffsetLeft = Math.Abs(
                        this.MultiplyAsymetric(ref geoms, templateLine, factor, offsetLeft, offset * -1, pointRadial, radius));
                    break;

                case MultilineDistribution.Right:
                    // The right maximum is stored as returned, which is the offset following the
                    // last line built.
                    startOffsets.MaxOffsetRight = this.MultiplyAsymetric(
                        ref geoms, templateLine, factor, startOffsets.MaxOffsetRight, offset, pointRadial, radius);
                    break;
            }

            // empty geometry lists are non-intuitive as compared to null!
            return geoms;
        }

        /// <summary>
        /// splits a given template geometry into two lines (wollows)
        /// </summary>
        /// <param name="line">template line geometry (line mustn't be dircted)</param>
        /// <param name="startPoint">start of the two wholows</param>
        /// <param name="endPoint">end point of the two wholows</param>
        /// <param name="radius">the radios of the wholows</param>
        /// <returns>line formed by combination of the derived wholows from the original lineString</returns>
        public Line2D PointRadial(Line2D line, BackingPoint2D startPoint, BackingPoint2D endPoint, double radius)
        {
            // Circles around both end points mark how far each parallel line is cut back before it
            // is joined to the shared ends.
            Line2D startCircle = new Circle2D(startPoint, radius).ToLine2D();
            Line2D endCircle = new Circle2D(endPoint, radius).ToLine2D();

            Tolerance interactionTest = Tolerance.Create(radius);

            // Tolerance 0 asks for exact intersections with the circles, while the looser radius
            // tolerance below is only used to map those points to distances along the line.
            List<LineSegmentInteraction> interactions1 = line.FindInteractions(startCircle, Tolerance.Create(0));
            List<LineSegmentInteraction> interactions2 = line.FindInteractions(endCircle, Tolerance.Create(0));

            double startOffsetAbscissa = double.NaN;
            double endOffsetAbscissa = double.NaN;

            // Check if the lines don't intersected with the startpoint.
            double lineCenter = line.CalculateLength() / 2;

            // Keeps the intersection nearest the line start, so the cut removes as little as
            // possible at that end.
            foreach (LineSegmentInteraction interaction in interactions1)
            {
                double pointOffset = line.AbscissaOf(interaction.Location, interactionTest);
                if (pointOffset < startOffsetAbscissa || double.IsNaN(startOffsetAbscissa))
                {
                    startOffsetAbscissa = pointOffset;
                }
            }

            // If circle doesn't intersect line, use line startpoint as cut off point,
            // but limit max cut off to line center point.
            if (double.IsNaN(startOffsetAbscissa))
            {
                // No intersection means nothing is cut at the start.
                startOffsetAbscissa = 0;
            }
            else if (startOffsetAbscissa > lineCenter)
            {
                // Capping both cuts at the middle stops the start cut from passing the end cut on
                // short lines.
                startOffsetAbscissa = lineCenter;
            }

            // Check if the lines don't intersected with the endpoint.
            foreach (LineSegmentInteraction interaction in interactions2)
            {
                // Keeps the intersection nearest the line end.
                double pointOffset = line.AbscissaOf(interaction.Location, interactionTest);
                if (pointOffset > endOffsetAbscissa || double.IsNaN(endOffsetAbscissa))
                {
                    endOffsetAbscissa = pointOffset;
                }
            }

            // If circle doesn't intersect line, use line endpoint as cut off point,
            // but limit min cut off to line center point.
            if (double.IsNaN(endOffsetAbscissa))
            {
                endOffsetAbscissa = line.AbscissaOf(line.End, interactionTest);
            }
            else if (endOffsetAbscissa < lineCenter)
            {
                endOffsetAbscissa = lineCenter;
            }

            // clip line with defined cut off points
            Line2D tempLine = line.GetClippedLine(startOffsetAbscissa, endOffsetAbscissa);

            // complete the new line with path from stop to the start and from the end to the stop
            List<LineSegment2D> lineSegs = new List<LineSegment2D>(tempLine.Count + 2); // avoid reinitialization
            // When the clipped middle part is empty, the two ends meet at a single vertex halfway
            // between the cut points.
            if (tempLine.Count == 0)
            {
                // If there's no hub, we use a point vertext inbetween.
                BackingPoint2D tempVertex = line.PointAt(0.5 * (startOffsetAbscissa + endOffsetAbscissa));

                // Segments are skipped when their two ends coincide, which would otherwise produce
                // zero-length pieces.
                if (!startPoint.Equals(tempVertex))
                {
                    lineSegs.Add(new StraightSegment2D(startPoint, tempVertex));
                }

                if (!endPoint.Equals(tempVertex))
                {
                    lineSegs.Add(new StraightSegment2D(tempVertex, endPoint));
                }
            }
            else
            {
                // The remaining middle part is joined straight to the original start and end
                // points, which gives the fanned ends of the parallel lines.
                if (!startPoint.Equals(tempLine.Start))
                {
                    lineSegs.Add(new StraightSegment2D(startPoint, tempLine.Start));
                }

                lineSegs.AddRange(tempLine);

                if (!endPoint.Equals(tempLine.End))
                {
                    lineSegs.Add(new StraightSegment2D(tempLine.End, endPoint));
                }
            }

            return new Line2D(lineSegs);
        }

        /// <summary>
        /// derives multiple lines from a given line
        /// </summary>
        /// <param name="geoms">this list is filled with the resulted lines </param>
        /// <param name="line">template geometry (line mustn't be dircted)</param>
        /// <param name="factor">wanted line count</param>
        /// <param name="startOffsets">initial distance to first line</param>
        /// <param name="offset">distance between each line</param>
        /// <param name="pointRadial">tells if a point radial is wanted</param>
        /// <param name="radius">used in point radial: what is the radius of the circles</param>
        private void MultiplySymmetricO(ref List<Geometry> geoms, Line2D line, int factor, LeftRightOffset startOffsets, double offset, bool pointRadial, double radius)
        {
            // Even counts start half a step from the centre, so the lines sit evenly around the
            // template; for example offset 2 gives lines at ±1 and ±3.
            double startOffset = offset / 2;

            // Abstract method is slightly differing from its original implementations.
            // This replacement, if applied consequently throughout this method, allows
            // for not kobbling up maximum offsets and will simplify adding a new
            // method on one static line (maybe used for Orthogonal5Lines).
            if (factor % 2 != 0)
            {
                // An odd count puts one line on the template itself and moves the remaining pairs
                // out by whole steps, for example 0, ±2, ±4 for offset 2.
                geoms.Add(GeomFactory.Default.BuildGeometry(line));

                factor--;
                startOffset = offset;
            }

            Line2D poLine = null;
            bool isRighthandOffset = false;

            for (int i = 0; i < factor; i++)
            {
                // Even indexes go left, odd indexes go right, and the distance only grows after a
                // right line, so each distance is used once per side.
                isRighthandOffset = i % 2 != 0;

                if (isRighthandOffset)
                {
                    poLine = line.GetOffsetLine(startOffset);
                    startOffsets.MaxOffsetRight = startOffset;
                }
                else
                {
                    poLine = line.GetOffsetLine(startOffset * -1);
                    startOffsets.MaxOffsetLeft = startOffset;
                }

                if (pointRadial)
                {
                    geoms.Add(GeomFactory.Default.BuildGeometry(this.PointRadial(poLine, line.Start, line.End, radius)));
                }
                else
                {
                    geoms.Add(GeomFactory.Default.BuildGeometry(poLine));
                }

                if (isRighthandOffset)
                {
                    startOffset += offset;
                }
            }

            // Abstract method used slightly differing from its original implementation.
            startOffsets.MaxOffsetRight += offset;
            // Both maxima end one step past the last line drawn, ready for lines added later.
            startOffsets.MaxOffsetLeft += offset;
        }

        /// <summary>
        /// derives multiple lines from a given line
        /// </summary>
        /// <param name="geoms">this list is filled with the resulted lines</param>
        /// <param name="line">template geometry (line mustn't be dircted)</param>
        /// <param name="factor">wanted line count</param>
        /// <param name="offset">distance between each line</param>
        /// <param name="pointRadial">tells if a point radial is wanted</param>
        /// <param name="radius">used in point radial: what is the radius of the circles</param>
        /// <returns>return the new lastOffset value</returns>
        private LeftRightOffset MultiplySymmetric(ref List<Geometry> geoms, Line2D line, int factor, double offset,
            bool pointRadial, double radius)
        {
            // This object is always new, so both maxima start at zero and the branch for
            // previously known offsets is never taken.
            LeftRightOffset maxStartOffsets = new LeftRightOffset();

            bool lastOffsetsAvailable = (maxStartOffsets.MaxOffsetRight != 0.0) || (maxStartOffsets.MaxOffsetLeft != 0.0);
            // Even counts start half a step out, for example offset 2 gives lines at ±1 and ±3.
            double startOffset = lastOffsetsAvailable ? offset : offset / 2.0;

            // if last offsets are not available and odd featureCount
            // we add a line geometry on "offset" position
            // bevore calculationg the other geometries
            if (lastOffsetsAvailable == false && factor % 2 != 0)
            {
                // For an odd count the template itself becomes the centre line, and the remaining
                // pairs start a full step out.
                geoms.Add(GeomFactory.Default.BuildGeometry(line));
                factor--;
                startOffset = offset;
            }

            maxStartOffsets.MaxOffsetRight += startOffset;
            maxStartOffsets.MaxOffsetLeft += startOffset;

            Line2D lineOffsets = null;
            bool isRighthandOffset = false;

            for (int i = 0; i < factor; i++)
            {
                // Lines alternate left then right, and each side grows by one offset after every
                // line it receives.
                isRighthandOffset = i % 2 != 0;

                try
                {
                    if (isRighthandOffset)
                    {
                        lineOffsets = line.GetOffsetLine(maxStartOffsets.MaxOffsetRight);
                        maxStartOffsets.MaxOffsetRight += offset;
                    }
                    else
                    {
                        lineOffsets = line.GetOffsetLine(maxStartOffsets.MaxOffsetLeft * -1);
                        maxStartOffsets.MaxOffsetLeft += offset;
                    }
                }
                catch (Autodesk.Map.IM.PlaneGeometry.PointsEqualException ex)
                {
                    // An offset that collapses points is reported as a schematics geometry error
                    // instead of a low-level geometry error.
                    throw new SchematicsInvalidGeometryException(Autodesk.Map.IM.Schematics.Core.Properties.Resources.ExceptionColdNotOffsetTheDefinedGeometry, ex);
                }

                if (lineOffsets == null)
                {
                    throw new SchematicsInvalidGeometryException(Autodesk.Map.IM.Schematics.Core.Properties.Resources.ExceptionColdNotOffsetTheDefinedGeometry);
                }

                if (pointRadial)
                {
                    geoms.Add(GeomFactory.Default.BuildGeometry(this.PointRadial(lineOffsets, line.Start, line.End, radius)));
                }
                else
                {
                    geoms.Add(GeomFactory.Default.BuildGeometry(lineOffsets));
                }
            }

            // Each returned maximum is the next free distance on that side, one step past the
            // outermost line.
            return maxStartOffsets;
        }

        /// <summary>
        /// derives multiple lines from a given line
        /// </summary>
        /// <param name="geoms">this list is filled with the resulted lines </param>
        /// <param name="line">template geometry (line mustn't be dircted)</param>
        /// <param name="factor">wanted line count</param>
        /// <param name="startOffset">distance of the first line to the template line</param>
        /// <param name="offset">distance between each line</param>
        /// <param name="pointRadial">tells if a point radial is wanted</param>
        /// <param name="radius">used in point radial: what is the radius of the circles</param>
        /// <returns>return the new lastOffset value</returns>
        private double MultiplyAsymetric(ref List<Geometry> geoms, Line2D line, int factor, double startOffset, double offset,
            bool pointRadial, double radius)
        {
            // Zero or negative counts add nothing and hand back the start offset unchanged.
            if (factor <= 0)
            {
                return startOffset;
            }

            double tempOffset = startOffset;
            // If the first offset line cannot be built, no lines are added at all and the start
            // offset is returned.
            Line2D lineOffset = line.GetOffsetLine(tempOffset);
            if (lineOffset == null)
            {
                return tempOffset;
            }

            // A first line lying on the template itself is left whole; cutting it toward its own
            // end points would change nothing useful.
            if (pointRadial && startOffset != 0)
            {
                // When offset equals zero, no point radial should be applied.
                geoms.Add(GeomFactory.Default.BuildGeometry(this.PointRadial(lineOffset, line.Start, line.End, radius)));
            }
            else
            {
                geoms.Add(GeomFactory.Default.BuildGeometry(lineOffset));
            }

            // One line has been drawn, so the loop builds the remaining factor − 1; for example
            // start 0, step 2, factor 3 draws 0, 2, 4 and returns 6.
            factor--;
            tempOffset += offset;

            for (int i = 0; i < factor; i++)
            {
                try
                {
                    lineOffset = line.GetOffsetLine(tempOffset);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    throw new SchematicsInvalidGeometryException(Autodesk.Map.IM.Schematics.Core.Properties.Resources.ExceptionColdNotOffsetTheDefinedGeometry, ex);
                }

                if (lineOffset != null)
                {
                    if (pointRadial)
                    {
                        geoms.Add(GeomFactory.Default.BuildGeometry(this.PointRadial(lineOffset, line.Start, line.End, radius)));
                    }
                    else
                    {
                        geoms.Add(GeomFactory.Default.BuildGeometry(lineOffset));
                    }
                }
                else
                {
                    // An offset that gives no line falls back to a copy of the template, so the
                    // count of lines still matches factor.
                    geoms.Add(GeomFactory.Default.BuildGeometry(line));
                }

                tempOffset += offset;
            }

            return tempOffset;
        }
    }

    /// <summary>
    /// holder class for double values
    /// </summary>
    public class LeftRightOffset
    {
        /// <summary>
        /// left offset distance
        /// </summary>
        public double MaxOffsetLeft;
        /// <summary>
        /// right offset distance
        /// </summary>
        public double MaxOffsetRight;
    }
}
