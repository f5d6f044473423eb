/*
 * Builds an orthogonal dimension: a baseline (abscissa) between a start and an end point, and for
 * each offset point an ordinate line from a start point derived along that baseline, all stored as
 * line and point features under one dimension feature. Preparation must run before CreateDimension
 * so that startPoint, endPoint and offsetPoints are filled; CreateDimension then inserts the
 * dimension, the abscissa line and its two end points, and passes control to ProcessOffsetPoints.
 * ModifyDimension instead reads the abscissa back from an existing dimension and reparses the
 * offset points before the same ProcessOffsetPoints step. Inside that step, CalculateOffset and
 * CalculateAbscissaPoint pass results through the offset, distanceAbszissa, isBehindAbszissa and
 * startOrdinate fields, so they must run in that order for each point. OrthogonalExtension changes
 * only the abscissa line type and the end point type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// OrthogonalDimension provides create and modify methods for an orthogonal dimension.
    /// </summary>
    public partial class OrthogonalDimension : AbstractDimension
    {
        /// <summary>
        /// Points that define the offset of the dimension line.
        /// </summary>
        private Point[] offsetPoints;

        /// <summary>
        /// Line for the defining the abscissa and for the measuring of the orthogonal dimension.
        /// </summary>
        private LineString abscissa;

        /// <summary>
        /// Distance between abscsssa and endpoints of the ordinates.
        /// </summary>
        private double distanceAbszissa;

        /// <summary>
        /// Startingpoint for construction of abszissa and ordinate.
        /// </summary>
        private Point startOrdinate;

        /// <summary>
        /// Orthogonal dimension construction constructor.
        /// </summary>
        /// <param name="dimFC">dimension feature class.</param>
        public OrthogonalDimension(FeatureClass dimFC)
            : base(dimFC)
        {
        }

        /// <summary>
        /// Creates the orthogonal dimension.
        /// </summary>
        /// <returns>FID of the created dimension.</returns>
        public override long CreateDimension()
        {
            // create orthogonal dimension feature and get the FID
            long fid = InsertFeature("O");

            // get the record with the created FID from dimension feature class
            DimensionFeature = DimensionFeatureClass.GetFeature(fid);

            // Create abscissa
            CreateAbscissaGeometry();
            // The abscissa length is passed as the measured value of the abscissa line feature;
            // the final argument is 0 here, whereas ordinate lines pass their offset in that
            // position.
            double abscissaDistanceValue = abscissa.Length;

            // insert abscissa line
            long abscissaLineFid = InsertLineFeature(abscissa, GetAbscissaLineType(), this.offset, fid, abscissaDistanceValue, 0d);

            // insert start and end point of abscissa line
            MeasuringUnit angleUnit = DimensionFeatureClass.Connection.GetUnit(MeasuringUnitType.Angle);
            // Azimuth from start to end in radians; 3D points are built even in 2D, so the Z
            // values of both points are read here.
            double azimuth = Calculations.Azimuth(
                new Math.Point3D(this.startPoint.X, this.startPoint.Y, this.startPoint.Z),
                new Math.Point3D(this.endPoint.X, this.endPoint.Y, this.endPoint.Z),
                Calculations.UnitOfAngle.Radians);

            // Adding π/2 turns the baseline direction by a quarter turn, and the connection then
            // converts that into the document's own orientation value and unit.
            var mathOrientation = new MathOrientation(azimuth + (System.Math.PI / 2d), false);
            DocumentOrientation docOrientation =
                DocumentOrientation.FromMathOrientation(this.DimensionFeatureClass.Connection, mathOrientation);
            // This converted value is reused twice: it orients the abscissa end point, and it is
            // passed on as the reference angle for every ordinate in ProcessOffsetPoints.
            double azimuthOrdinate = docOrientation.Value;

            // The end point type comes from a virtual method, so OrthogonalExtension gets its own
            // type here without changing this flow; the point is linked to the abscissa line
            // through abscissaLineFid.
            InsertPointFeature(this.endPoint, GetAbscissaEndPointType(), fid, azimuthOrdinate, abscissaLineFid);

            // The code treats SecondaryValue(0) of the angle unit as a full turn and takes half of
            // it; for example, with 360 the half turn is 180.
            double fullAngleSize = UnitDefinitions.UnitDef(angleUnit).SecondaryValue(0);
            double arrowAngelSize = fullAngleSize / 2;
            // Adds the half turn and wraps it once so the result stays below a full turn. Example
            // with a full turn of 360: an azimuthOrdinate of 250 gives 430, which is at least 360,
            // so the start point gets 70; an azimuthOrdinate of 100 gives 280 unchanged.
            double angleStart = azimuthOrdinate + arrowAngelSize >= fullAngleSize
                ? azimuthOrdinate + arrowAngelSize - fullAngleSize
                : azimuthOrdinate + arrowAngelSize;
            // The start point is oriented half a turn from the end point, so the two point
            // features face opposite ways along the same axis.
            InsertPointFeature(this.startPoint, POINT_TYPE_START_ORTHOGONAL_ABSCISSA, fid, angleStart, abscissaLineFid);

            // prepare for ordinates creation
            this.ProcessOffsetPoints(angleUnit, azimuthOrdinate);

            // The ordinate and extension features created above carry this FID as their parent
            // through DimensionFeature.FID.
            return fid;
        }

        /// <summary>
        /// Modifies existing orthogonal dimension.
        /// </summary>
        /// <param name="dimFeature">orthogonal dimension.</param>
        /// <param name="offsetArray">array of offsetpoints.</param>
        /// <returns>FID of the created dimension.</returns>
        public override long ModifyDimension([NotNull] Feature dimFeature, double[] offsetArray)
        {
            // Must be set before any insert below, because ProcessOffsetPoints uses
            // DimensionFeature.FID as the parent of each new ordinate, point and extension
            // feature.
            this.DimensionFeature = dimFeature;

            var abscissaFeature = this.GetAbscissaFeature();

            // Without a LineString abscissa there is no baseline to measure against, so the method
            // returns -1 and changes nothing else.
            if (abscissaFeature == null ||
                abscissaFeature.Geometry == null ||
                !(abscissaFeature.Geometry is LineString))
            {
                return -1;
            }

            // Only the ordinate and extension features are inserted by this method; the abscissa
            // line and its end points are not inserted again, and the baseline geometry is taken
            // from the stored feature.
            this.abscissa = abscissaFeature.Geometry as LineString;
            Point startPoint = this.abscissa.StartPoint;
            Point endPoint = this.abscissa.EndPoint;
            // The fields, not the locals, feed the azimuth calculation below and the extension
            // lines that ProcessOffsetPoints draws from startPoint and endPoint.
            this.startPoint = startPoint;
            this.endPoint = endPoint;

            // prepare for ordinates creation

            this.offsetPoints = this.LineFeatureClass.Dimensions == 2 ?
                new Point[offsetArray.Length / 2] : new Point[offsetArray.Length / 3];

            int count = 0;
            // Each pass consumes two or three values through the ++i calls inside the expression,
            // so the loop steps point by point, not value by value. Example in 2D: [1, 2, 3, 4]
            // becomes (1, 2) and (3, 4).
            for (int i = 0; i < offsetArray.Length; i++)
            {
                this.offsetPoints[count] = this.DimensionFeatureClass.Dimensions != 2
                    ? new Point(
                        offsetArray[i], offsetArray[++i], offsetArray[++i])
                    : new Point(offsetArray[i], offsetArray[++i]);
                count++;
            }

            // calculate point where abscissa ends / ordinates begins
            MeasuringUnit angleUnit = this.DimensionFeatureClass.Connection.GetUnit(MeasuringUnitType.Angle);
            // The same perpendicular orientation is computed as in CreateDimension, so modified
            // ordinates use the same reference angle as the original ones.
            double azimuth = Calculations.Azimuth(
                new Math.Point3D(this.startPoint.X, this.startPoint.Y, this.startPoint.Z),
                new Math.Point3D(this.endPoint.X, this.endPoint.Y, this.endPoint.Z),
                Calculations.UnitOfAngle.Radians);
            var mathOrientation = new MathOrientation(azimuth + (System.Math.PI / 2d), false);
            DocumentOrientation docOrientation =
                DocumentOrientation.FromMathOrientation(this.DimensionFeatureClass.Connection, mathOrientation);
            double azimuthOrdinate = docOrientation.Value;

            this.ProcessOffsetPoints(angleUnit, azimuthOrdinate);
            // The existing FID is returned unchanged, because this method never creates a new
            // dimension feature.
            return this.DimensionFeature.FID;
        }

        /// <summary>
        /// Prepare for orthogonal dimension creation.
        /// </summary>
        /// <param name="startPointArray">coordinates of first tachymeter point.</param>
        /// <param name="endPointArray">coordinates of second tachymeter point.</param>
        /// <param name="offsetArray">coordinates of offset points.</param>
        public override void Preparation(double[] startPointArray, double[] endPointArray, double[] offsetArray)
        {
            // Rejects input that holds fewer coordinates than one point needs for the class
            // dimension, which is three in 3D and two in 2D. An empty array always fails this
            // check.
            if ((this.DimensionFeatureClass.Dimensions == 3 && offsetArray.Length < 3) ||
                (this.DimensionFeatureClass.Dimensions == 2 && offsetArray.Length < 2))
            {
                throw new ArgumentException("offsetArray");
            }

            // Only a three-dimensional class reads Z from the start and end arrays; any other
            // dimension count takes the 2D branch, which reads X and Y only.
            if (this.DimensionFeatureClass.Dimensions == 3)
            {
                this.startPoint = new Point(startPointArray[0], startPointArray[1], startPointArray[2]);
                this.endPoint = new Point(endPointArray[0], endPointArray[1], endPointArray[2]);
                this.offsetPoints = new Point[offsetArray.Length / 3];
            }
            else
            {
                this.startPoint = new Point(startPointArray[0], startPointArray[1]);
                this.endPoint = new Point(endPointArray[0], endPointArray[1]);
                this.offsetPoints = new Point[offsetArray.Length / 2];
            }

            // Uses the same in-expression ++i stepping as in ModifyDimension: each iteration reads
            // one whole point. Example in 3D: [0, 0, 0, 5, 5, 1] gives (0, 0, 0) and (5, 5, 1).
            int count = 0;
            for (int i = 0; i < offsetArray.Length; i++)
            {
                this.offsetPoints[count] = this.DimensionFeatureClass.Dimensions != 2
                    ? new Point(offsetArray[i], offsetArray[++i], offsetArray[++i])
                    : new Point(offsetArray[i], offsetArray[++i]);
                count++;
            }
        }

        /// <summary>
        /// Gets Abscissa line type.
        /// </summary>
        /// <returns>Abscissa line type.</returns>
        protected override string GetAbscissaLineType()
        {
            return LINE_TYPE_ORTHOGONAL_ABSCISSA;
        }

        /// <summary>
        /// Gets Abscissa end point type.
        /// </summary>
        /// <returns>Abscissa end point type.</returns>
        protected virtual string GetAbscissaEndPointType()
        {
            return POINT_TYPE_END_ORTHOGONAL_ABSCISSA;
        }

        /// <summary>
        /// Calculation of abscissa point.
        /// </summary>
        private void CalculateAbscissaPoint()
        {
            // The orthogonal distance of the abscissa to the station point.
            this.distanceAbszissa = System.Math.Sqrt(System.Math.Pow(this.lengthSO, 2) - System.Math.Pow(this.offset, 2));
            // The square root can only be zero or positive, so the flag supplies the sign: a point
            // flagged behind gets a negative distance. Example: lengthSO 5 and offset 3 give 4, or
            // -4 when flagged.
            if (this.isBehindAbszissa)
            {
                this.distanceAbszissa *= -1;
            }

            // Moves from the start point along the baseline by distanceAbszissa, scaled by the
            // ordinateConstant and abscissaConstant fields.
            double startOrdinateX = this.startPoint.X + (this.ordinateConstant * (this.distanceAbszissa - 0));
            double startOrdinateY = this.startPoint.Y + (this.abscissaConstant * (this.distanceAbszissa - 0));

            // The ordinate start is always built with Z set to 0, including in 3D classes.
            this.startOrdinate = new Point(startOrdinateX, startOrdinateY, 0d);
        }

        /// <summary>
        /// Calculate and insert the orthogonal dimensions ordinates.
        /// </summary>
        /// <param name="angleUnit">unit for angles.</param>
        /// <param name="abscissaAngleValue">value of the abscissa.</param>
        private void ProcessOffsetPoints(MeasuringUnit angleUnit, double abscissaAngleValue)
        {
            // Stay null unless some ordinate start falls before the baseline start or past its
            // end; only then is an extension line inserted after the loop.
            Point smallestDistancePoint = null;
            Point greatestDistancePoint = null;
            // Seeding with 0 and the abscissa length means only distances outside that range are
            // recorded. Example with a baseline length of 10: distances of -2 and 13 are recorded,
            // but 4 is not.
            double abszissaMinimum = 0d;
            double abszissaMaximum = this.abscissa.Length;

            // get label feature classes to rotate it
            List<FeatureClass> labelFeatureClasses = new List<FeatureClass>();
            // Label child classes are collected once from the line class so that each ordinate
            // with a positive offset can have its labels rotated without searching again.
            foreach (FeatureClass childFeatureClass in this.LineFeatureClass.ChildFeatureClasses)
            {
                if (childFeatureClass.Type == FeatureClassType.Label)
                {
                    labelFeatureClasses.Add(childFeatureClass);
                }
            }

            // process offsetpoints and create ordinates
            for (int i = 0; i < this.offsetPoints.Length; i++)
            {
                // Cleared for each point so that a value left by the previous point does not carry
                // over into CalculateAbscissaPoint, which flips the distance sign when this flag
                // is set.
                this.isBehindAbszissa = false;

                // calculate offsetvalues
                this.CalculateOffset(this.offsetPoints[i]);

                // set offset=0 when it is below abscissa tolerance
                if (System.Math.Abs(this.offset) < this.PointFeatureClass.Tolerance)
                {
                    // Snapping tiny offsets to exactly 0 matters below: a zero offset creates no
                    // ordinate line, no end point and no label rotation.
                    this.offset = 0;
                }

                // calculate abscissa
                this.CalculateAbscissaPoint();

                // Because these two branches are exclusive, a point updates either the minimum or
                // the maximum, never both; the last extreme found in each direction wins.
                if (this.distanceAbszissa < abszissaMinimum)
                {
                    abszissaMinimum = this.distanceAbszissa;
                    smallestDistancePoint = this.startOrdinate;
                }
                else if (this.distanceAbszissa > abszissaMaximum)
                {
                    abszissaMaximum = this.distanceAbszissa;
                    greatestDistancePoint = this.startOrdinate;
                }

                // create ordinate line only when point is away from abscissa
                LineString ordinateLine = null;
                // With a zero offset, ordinateLine stays null, and that null is still passed to
                // InsertLineFeature together with the distance and the offset.
                if (this.offset != 0)
                {
                    ordinateLine = this.CalculateOrdinate(this.startOrdinate, this.offsetPoints[i]);
                }

                double azimuthOrdinate;

                // Half of the unit's SecondaryValue(0); the branches below add or subtract half of
                // that again, which is a quarter of it. Example: with 360, the ordinate start is
                // turned 90 away from the reference angle.
                var arrowAngelSize = UnitDefinitions.UnitDef(angleUnit).SecondaryValue(0) / 2;

                // The sign of the offset and the turning sense of the unit together choose the
                // direction. A positive offset in a clockwise unit subtracts the quarter turn; a
                // counter-clockwise unit adds it, and a negative or zero offset does the reverse.
                if (this.offset > 0)
                {
                    if (IsAngleUnitClockwise(angleUnit))
                    {
                        azimuthOrdinate = abscissaAngleValue - (arrowAngelSize / 2);
                    }
                    else
                    {
                        azimuthOrdinate = abscissaAngleValue + (arrowAngelSize / 2);
                    }
                }
                else
                {
                    if (IsAngleUnitClockwise(angleUnit))
                    {
                        azimuthOrdinate = abscissaAngleValue + (arrowAngelSize / 2);
                    }
                    else
                    {
                        azimuthOrdinate = abscissaAngleValue - (arrowAngelSize / 2);
                    }
                }

                // The result is brought back into the unit's azimuth range, because adding or
                // subtracting the quarter turn can leave that range.
                azimuthOrdinate = Conversion.NormalizeAzimuth(azimuthOrdinate, angleUnit);

                // insert orthogonal ordinate line and points
                long ordinateLineFid = this.InsertLineFeature(
                    ordinateLine,
                    LINE_TYPE_ORTHOGONAL_ORDINATE,
                    this.offset,
                    this.DimensionFeature.FID,
                    this.distanceAbszissa,
                    this.offset);

                // The start point is inserted even when the offset is zero and there is no
                // ordinate line; it is still linked to the FID returned for that ordinate insert.
                this.InsertPointFeature(
                    this.startOrdinate,
                    POINT_TYPE_START_ORTHOGONAL_ORDINATE,
                    this.DimensionFeature.FID,
                    azimuthOrdinate,
                    ordinateLineFid);

                if (ordinateLine != null)
                {
                    // The end point is oriented half a turn from the start point, so the two
                    // ordinate points face each other along the line.
                    azimuthOrdinate += arrowAngelSize;
                    azimuthOrdinate = Conversion.NormalizeAzimuth(azimuthOrdinate, angleUnit);

                    // The point feature sits at the original offset point itself, not at a
                    // computed position.
                    this.InsertPointFeature(
                        this.offsetPoints[i],
                        "OE",
                        this.DimensionFeature.FID,
                        azimuthOrdinate,
                        ordinateLineFid);

                    // rotate label in documentorientation direction
                    if (this.offset > 0)
                    {
                        // Label rotation runs only for positive offsets and only for ordinates
                        // that actually have a line.
                        foreach (var childFeatureClass in labelFeatureClasses)
                        {
                            this.UpdateOrdinateStartLabelOrientation(ordinateLineFid, childFeatureClass, angleUnit);
                        }
                    }
                }
            }

            // insert abscissa extensions with orthogonal line style
            if (smallestDistancePoint != null)
            {
                LineString extentionLine = null;
                // The extension is built in 2D or 3D to match the line class dimension, then
                // converted to a LineString for insertion.
                if (this.LineFeatureClass.Dimensions == 2)
                {
                    // Runs from the baseline start back to the ordinate start with the most
                    // negative distance.
                    var line2D = new Line2D(new LineSegment2D[] { new StraightSegment2D(
                        this.startPoint.ToPoint2D(),
                        smallestDistancePoint.ToPoint2D()) });
                    extentionLine = line2D.ToLineString();
                }
                else
                {
                    var line3D = new Line3D(new LineSegment3D[] { new StraightSegment3D(
                        this.startPoint.ToPoint3D(),
                        smallestDistancePoint.ToPoint3D()) });
                    extentionLine = line3D.ToLineString();
                }

                // Extensions carry default (zero) offset and measurement values, because they only
                // draw the line and do not measure anything.
                this.InsertLineFeature(
                    extentionLine,
                    LINE_TYPE_ORTHOGONAL_ABSCISSA_EXTENSION,
                    default(double),
                    this.DimensionFeature.FID,
                    default(double),
                    default(double));
            }

            if (greatestDistancePoint != null)
            {
                // The extension toward points past the end starts at the baseline end and
                // reaches the furthest foot beyond it.
                LineString extentionLine = null;
                // Uses the same 2D or 3D choice as the start-side extension, but begins at
                // endPoint instead of startPoint.
                if (this.LineFeatureClass.Dimensions == 2)
                {
                    var line2D = new Line2D(new LineSegment2D[] { new StraightSegment2D(
                        this.endPoint.ToPoint2D(),
                        greatestDistancePoint.ToPoint2D()) });
                    extentionLine = line2D.ToLineString();
                }
                else
                {
                    var line3D = new Line3D(new LineSegment3D[] { new StraightSegment3D(
                        this.endPoint.ToPoint3D(),
                        greatestDistancePoint.ToPoint3D()) });
                    extentionLine = line3D.ToLineString();
                }

                // Inserted with the same zero values and parent FID as the start-side extension.
                this.InsertLineFeature(
                    extentionLine,
                    LINE_TYPE_ORTHOGONAL_ABSCISSA_EXTENSION,
                    default(double),
                    this.DimensionFeature.FID,
                    default(double),
                    default(double));
            }
        }

        /// <summary>
        /// Check if angle unit is Clockwise
        /// </summary>
        /// <param name="angleUnit">
        /// The angle unit.
        /// </param>
        /// <returns>
        /// Angle unit is clockwise.
        /// </returns>
        private static bool IsAngleUnitClockwise(MeasuringUnit angleUnit)
        {
            // Only the three clockwise angle units count as clockwise. Every other unit is
            // treated as counter-clockwise.
            switch (angleUnit)
            {
                // Any unit outside these three cases, including any unit added later, falls
                // through to counter-clockwise handling.
                case MeasuringUnit.DegreeClockwise:
                case MeasuringUnit.GonClockwise:
                case MeasuringUnit.RadianClockwise:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Rotate the ordinate start label in the orientation direction.
        /// </summary>
        /// <param name="ordinateFID">FID of the correspondent ordinate.</param>
        /// <param name="labelFeatureClass">label feature class.</param>
        /// <param name="angleUnit">angle unit.</param>
        private void UpdateOrdinateStartLabelOrientation(long ordinateFID, FeatureClass labelFeatureClass, MeasuringUnit angleUnit)
        {
            // Names the label table's columns for the query below; the Select order fixes the
            // record indexes used later: 0 is FID, 1 is orientation, 2 and 3 are the alignments,
            // and 4 is the label definition id.
            QTable table = new QTable(labelFeatureClass.Name);
            var fidField = new QField(table, "FID");
            var orientationField = new QField(table, ATTR_ORIENTATION);
            var horizontalAlignmentField = new QField(table, "HORIZONTAL_ALIGNMENT");
            var verticalAlignmentField = new QField(table, "VERTICAL_ALIGNMENT");
            var fidParentField = new QField(table, ATTR_FID_PARENT);
            var definitionIdField = new QField(table, "LABEL_DEF_ID");

            TBConnection connection = labelFeatureClass.Connection;
            var allPositionAlongObjectId = new List<long>();
            // Only label definitions whose PositionAlongObject equals 1 are candidates for
            // rotation.
            foreach (LabelDef labelDef in connection.LabelDefs)
            {
                if (labelDef.PositionAlongObject == 1)
                {
                    allPositionAlongObjectId.Add(labelDef.ID);
                }
            }

            // With no such definitions, no query is built and no label is touched.
            if (allPositionAlongObjectId.Count == 0)
            {
                return;
            }

            // Split with the connection can return several partial IN conditions, so one query
            // runs for each piece, each restricted to labels whose parent is this ordinate.
            var splitByLabelDefinitionId = definitionIdField.In(allPositionAlongObjectId.ToArray()).Split(connection);
            foreach (var splitConditionByLabelDefinitionId in splitByLabelDefinitionId)
            {
                // get all records with specific ordinate
                IEnumerable<Record> records = new Query()
                                                   .Select(fidField, orientationField, horizontalAlignmentField, verticalAlignmentField, definitionIdField)
                                                   .From(table)
                                                   .Where(fidParentField == ordinateFID & splitConditionByLabelDefinitionId)
                                                   .Execute(connection);

                // rotate labels aligned paralelly on ordinate start side to not readable label orientation
                foreach (Record record in records)
                {
                    long labelDefId = record.GetInt64(4).Value;
                    LabelDef labelDef = connection.LabelDefs[labelDefId];
                    // Only labels whose definition is not TextReadable are rotated here; other
                    // labels keep their stored orientation and alignment.
                    if (labelDef != null && !labelDef.TextReadable)
                    {
                        long fid = record.GetInt64(0).Value;
                        double angle = record.GetDouble(1).Value;
                        string horizontalAlignment = record.GetString(2);
                        string verticalAlignment = record.GetString(3);

                        // The feature is fetched again by FID so that the whole feature can be
                        // written back through UpdateFeature, not just the queried columns.
                        Feature feature = labelFeatureClass.GetFeature(fid);
                        if (feature != null)
                        {
                            // Turns the label by the same half turn used for the ordinate end
                            // point, then wraps the angle into the unit's range. Example with 360:
                            // 300 becomes 480 before normalising.
                            angle = angle + (UnitDefinitions.UnitDef(angleUnit).SecondaryValue(0) / 2);
                            angle = Conversion.NormalizeAzimuth(angle, angleUnit);

                            feature.Attributes.Get(ATTR_ORIENTATION).Value = angle;
                            // The alignment is mirrored together with the half-turn rotation, and
                            // the updated feature is written back by reference.
                            this.MirrorAlignment(ref horizontalAlignment, ref verticalAlignment);
                            feature.Attributes.Get("HORIZONTAL_ALIGNMENT").Value = horizontalAlignment;
                            feature.Attributes.Get("VERTICAL_ALIGNMENT").Value = verticalAlignment;
                            labelFeatureClass.UpdateFeature(ref feature);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps Top with Bottom and Baseline with Capline; Left and Right swap too, except under
        /// Center. Halfline keeps its vertical value, and unknown combinations, including Center
        /// with Halfline, come back unchanged.
        /// </summary>
        private void MirrorAlignment(ref string horizontalAlignment, ref string verticalAlignment)
        {
            // Under Center only the vertical value changes; Halfline matches none of these
            // branches and stays as it is.
            if (horizontalAlignment == "Center")
            {
                if (verticalAlignment == "Bottom")
                {
                    verticalAlignment = "Top";
                }
                else if (verticalAlignment == "Baseline")
                {
                    verticalAlignment = "Capline";
                }
                else if (verticalAlignment == "Top")
                {
                    verticalAlignment = "Bottom";
                }
                else if (verticalAlignment == "Capline")
                {
                    verticalAlignment = "Baseline";
                }
            }
            else if (horizontalAlignment == "Left")
            {
                // For Left, every vertical value listed here also switches the horizontal side to
                // Right; any other vertical value leaves both unchanged.
                if (verticalAlignment == "Halfline")
                {
                    horizontalAlignment = "Right";
                }
                else if (verticalAlignment == "Baseline")
                {
                    horizontalAlignment = "Right";
                    verticalAlignment = "Capline";
                }
                else if (verticalAlignment == "Bottom")
                {
                    horizontalAlignment = "Right";
                    verticalAlignment = "Top";
                }
                else if (verticalAlignment == "Capline")
                {
                    horizontalAlignment = "Right";
                    verticalAlignment = "Baseline";
                }
                else if (verticalAlignment == "Top")
                {
                    horizontalAlignment = "Right";
                    verticalAlignment = "Bottom";
                }
            }
            else if (horizontalAlignment == "Right")
            {
                // Mirrors the Left branch, switching to Left with the same vertical swaps.
                if (verticalAlignment == "Halfline")
                {
                    horizontalAlignment = "Left";
                }
                else if (verticalAlignment == "Capline")
                {
                    horizontalAlignment = "Left";
                    verticalAlignment = "Baseline";
                }
                else if (verticalAlignment == "Top")
                {
                    horizontalAlignment = "Left";
                    verticalAlignment = "Bottom";
                }
                else if (verticalAlignment == "Baseline")
                {
                    horizontalAlignment = "Left";
                    verticalAlignment = "Capline";
                }
                else if (verticalAlignment == "Bottom")
                {
                    horizontalAlignment = "Left";
                    verticalAlignment = "Top";
                }
            }
        }
    }
}
