/*
 * Builds dimensions as one parent row in the dimension feature class plus child rows in separate
 * line and point feature classes, linked through FID_PARENT. A subclass first takes raw
 * coordinates in Preparation, which fills startPoint, endPoint and the offset. CreateDimension
 * then derives geometry and writes rows through InsertFeature, InsertLineFeature and
 * InsertPointFeature. The protected fields carry state between those steps:
 * CalculateTranslationConstants turns the start-to-end segment into unit direction components, and
 * CalculateOffset turns a picked point into a signed perpendicular distance. The type code
 * constants are the values written into the DIMENSION_TYPE, LINE_TYPE and POINT_TYPE attributes.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Construct
{
    public abstract class AbstractDimension
    {

        #region Properties

        /// <summary>
        /// Read by GetAbscissaFeature to select child lines by FID_PARENT, so it must be set before
        /// that call.
        /// </summary>
        public Feature DimensionFeature { get; set; }

        public FeatureClass DimensionFeatureClass { get; set; }

        /// <summary>
        /// The constructor does not set the point and line classes; they must be assigned before
        /// any insert helper runs, since those helpers dereference them directly.
        /// </summary>
        public FeatureClass PointFeatureClass { get; set; }

        public FeatureClass LineFeatureClass { get; set; }

        public FeatureClass LabelFeatureClass { get; set; }

        #endregion

        /// <summary>
        /// Codes written to DIMENSION_TYPE on the parent row; AlignedDimension and its subclasses
        /// write TYPE_ALIGNED.
        /// </summary>
        internal const string TYPE_ALIGNED = "A";
        internal const string TYPE_ORTHOGONAL = "O";
        internal const string TYPE_ALIGNED_COMPLETE = "AC";
        internal const string TYPE_ALIGNED_ABSCISSA_ONLY = "AA";
        internal const string TYPE_ALIGNED_TEXT_ONLY = "AT";
        internal const string TYPE_ORTHOGONAL_COMPLETE = "OC";
        internal const string TYPE_ORTHOGONAL_EXTENSION = "OE";

        /// <summary>
        /// Codes written to LINE_TYPE on child lines; a subclass may append
        /// INVISIBLE_FEATURE_SUFFIX, giving for example "AL_", which GetAbscissaFeature still
        /// matches because it tests with StartsWith.
        /// </summary>
        internal const string LINE_TYPE_ALIGNED_ABSCISSA = "AL";
        internal const string LINE_TYPE_ALIGNED_HELP = "HL";

        internal const string POINT_TYPE_START_ALIGNED_LINE = "S";
        internal const string POINT_TYPE_END_ALIGNED_LINE = "E";

        internal const string LINE_TYPE_ORTHOGONAL_ORDINATE = "OO";
        internal const string LINE_TYPE_ORTHOGONAL_ABSCISSA = "OA";
        internal const string LINE_TYPE_ORTHOGONAL_ABSCISSA_EXTENSION = "OAE";

        internal const string POINT_TYPE_END_ORTHOGONAL_ABSCISSA = "AE";
        internal const string POINT_TYPE_START_ORTHOGONAL_ABSCISSA = "AS";
        internal const string POINT_TYPE_START_ORTHOGONAL_ORDINATE = "OS";
        /// <summary>
        /// This shares its text with TYPE_ORTHOGONAL_EXTENSION, but the two go into different
        /// attributes (POINT_TYPE versus DIMENSION_TYPE), so they do not collide.
        /// </summary>
        internal const string POINT_TYPE_END_ORTHOGONAL_ORDINATE = "OE";

        internal const string LINE_TYPE_ORTHOGONAL_ABSCISSA_BASELINE = "OAB";

        #region Attrributes

        /// <summary>
        /// Attribute names looked up with Attributes.Get; each target feature class needs the ones
        /// written to it.
        /// </summary>
        internal const string ATTR_DIMENSION_TYPE = "DIMENSION_TYPE";
        internal const string ATTR_FID_PARENT = "FID_PARENT";
        internal const string ATTR_GEOMETRY = "GEOM";
        internal const string ATTR_POINT_TYPE = "POINT_TYPE";
        internal const string ATTR_ORIENTATION = "ORIENTATION";
        internal const string ATTR_FID_LINE = "FID_LINE";
        internal const string ATTR_LINE_TYPE = "LINE_TYPE";
        internal const string ATTR_OFFSET = "OFFSET";
        internal const string ATTR_CALCULATED_A = "CALCULATED_A";
        internal const string ATTR_CALCULATED_O = "CALCULATED_O";

        #endregion Attrributes

        /// <summary>
        /// Appended to a base line type to build the suffixed codes used by AlignedAbscissaOnly and
        /// AlignedTextOnly.
        /// </summary>
        internal const string INVISIBLE_FEATURE_SUFFIX = "_";

        /// <summary>
        /// These are the unit direction components of start-to-end. ordinateConstant holds the X
        /// share, abscissaConstant the Y share and elevationConstant the Z share (3D classes only),
        /// each divided by lengthSE.
        /// </summary>
        protected double ordinateConstant;
        protected double elevationConstant;
        protected double abscissaConstant;
        protected double lengthSE;
        protected double lengthSO;

        protected Point startPoint;
        protected Point endPoint;

        /// <summary>
        /// This is the signed perpendicular distance of the dimension line from the measured
        /// segment, and zero puts the line on the segment itself. isBehindAbszissa is only ever set
        /// to true, in CalculateOffset.
        /// </summary>
        protected double offset;
        protected bool isBehindAbszissa;

        protected AbstractDimension(FeatureClass dimFC)
        {
            // Only the dimension class is required up front, because the type code and coordinate
            // dimension come from it.
            if (dimFC == null)
                throw new ArgumentNullException(nameof(dimFC));

            DimensionFeatureClass = dimFC;
        }

        public abstract long CreateDimension();

        public abstract long ModifyDimension(
            [NotNull] Feature dimFeature,
            double[] offsetArray);

        /// <summary>
        /// Must run before CreateDimension, since it fills startPoint, endPoint and the offset data
        /// that the creation step reads.
        /// </summary>
        public abstract void Preparation(
            double[] startPointArray,
            double[] endPointArray,
            double[] offsetArray);

        /// <summary>
        /// Example: start (0,0) and end (3,4) give lengthSE 5, ordinateConstant 0.6 and
        /// abscissaConstant 0.8. In 3D the divisor is the spatial length, so the X and Y shares
        /// shrink when the points differ in Z.
        /// </summary>
        protected void CalculateTranslationConstants()
        {
            if(DimensionFeatureClass.Dimensions == 2)
            {
                lengthSE = startPoint.Distance2D(endPoint);

                // 2016_03_18: not always true!
                if(lengthSE < DimensionFeatureClass.Tolerance)
                    return;

                // Division is reached only when lengthSE is at least the class tolerance; for
                // coincident points the method returns early and the constants keep their earlier
                // values (zero on a fresh instance).
                ordinateConstant = (endPoint.X - startPoint.X) / lengthSE;
                abscissaConstant = (endPoint.Y - startPoint.Y) / lengthSE;
            }
            else
            {
                lengthSE = startPoint.Distance3D(endPoint);

                // 2016_03_18: not always true!
                if(lengthSE < DimensionFeatureClass.Tolerance)
                    return;

                ordinateConstant = (endPoint.X - startPoint.X) / lengthSE;
                abscissaConstant = (endPoint.Y - startPoint.Y) / lengthSE;
                elevationConstant = (endPoint.Z - startPoint.Z) / lengthSE;
            }
        }

        /// <summary>
        /// Turns a picked point into offset: its distance from start times the sine of its angle to
        /// the start-to-end direction. It then refreshes the direction constants. A point equal to
        /// start or end leaves offset unchanged.
        /// </summary>
        protected virtual void CalculateOffset(Point offsetPoint)
        {
            // 2016_03_18: offset can be zero if points are not moved first
            if(offsetPoint.Equals(startPoint) || offsetPoint.Equals(endPoint))
                return;

            // Both vectors use 2D projections, so Z never affects the offset.
            var vectorSE = new Autodesk.Map.IM.PlaneGeometry.Vector2D(
              startPoint.ToPoint2D(), endPoint.ToPoint2D());
            var vectorSO = new Autodesk.Map.IM.PlaneGeometry.Vector2D(
              startPoint.ToPoint2D(), offsetPoint.ToPoint2D());

            double angle = vectorSO.AngleTo(vectorSE);

            // An angle magnitude strictly between 90° and 270° means the picked point projects
            // before the start point along the start-to-end direction.
            if(System.Math.Abs(angle) > System.Math.PI / 2 &&
              System.Math.Abs(angle) < (3 * System.Math.PI) / 2)
            {
                isBehindAbszissa = true;
            }

            lengthSO = offsetPoint.Distance2D(startPoint);
            // Example: start (0,0), end (10,0) and picked (4,3) give lengthSO 5 and |sin| 0.6, so
            // the offset magnitude is 3; its sign follows the direction AngleTo measures in.
            offset = System.Math.Sin(angle) * lengthSO;

            // Recomputed here so the direction constants match the current start and end points
            // whenever an offset point is used.
            CalculateTranslationConstants();
        }

        /// <summary>
        /// The base returns empty type codes; subclasses override these to supply the LINE_TYPE
        /// values.
        /// </summary>
        protected virtual string GetHelpLineType()
        {
            return string.Empty;
        }

        protected virtual string GetAbscissaLineType()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates and inserts one child line and returns its FID, which callers pass on to point
        /// rows as FID_LINE.
        /// </summary>
        protected long InsertLineFeature(
            Geometry geom,
            string lineType,
            double offset,
            long fidParent,
            double calculated_a,
            double calculated_o
            )
        {
            Feature newLine = LineFeatureClass.CreateFeature();
            newLine.Attributes.Get(ATTR_GEOMETRY).Value = geom;
            newLine.Attributes.Get(ATTR_LINE_TYPE).Value = lineType;
            newLine.Attributes.Get(ATTR_OFFSET).Value = offset;
            newLine.Attributes.Get(ATTR_FID_PARENT).Value = fidParent;

            var calculatedA = newLine.Attributes.Get(ATTR_CALCULATED_A);
            // Zero is stored as DBNull, so a computed length or offset of exactly zero is saved as
            // no value.
            if(calculated_a == 0)
            {
                calculatedA.Value = System.DBNull.Value;
            }
            else
            {
                calculatedA.Value = calculated_a;
            }

            var calculatedO = newLine.Attributes.Get(ATTR_CALCULATED_O);
            if(calculated_o == 0)
            {
                calculatedO.Value = System.DBNull.Value;
            }
            else
            {
                calculatedO.Value = calculated_o;
            }

            // The FID is read from the feature after the ref insert, so the caller gets whatever
            // InsertFeature leaves in it.
            LineFeatureClass.InsertFeature(ref newLine);

            return newLine.FID;
        }

        protected long InsertPointFeature(
          Point coordPoint,
          string pointType,
          long fidParent,
          double orientation,
          long fidLine)
        {
            Feature newPoint = this.PointFeatureClass.CreateFeature();
            newPoint.Attributes.Get(ATTR_GEOMETRY).Value = coordPoint;
            newPoint.Attributes.Get(ATTR_POINT_TYPE).Value = pointType;
            newPoint.Attributes.Get(ATTR_FID_PARENT).Value = fidParent;
            newPoint.Attributes.Get(ATTR_ORIENTATION).Value = orientation;

            // some type of points have no lines as reference
            var qa = newPoint.Attributes.Get(ATTR_FID_LINE);
            // Zero stands for "no line" and is stored as DBNull.
            if(fidLine == 0)
                qa.Value = System.DBNull.Value;
            else
                qa.Value = fidLine;

            //Insert feature:
            this.PointFeatureClass.InsertFeature(ref newPoint);

            return newPoint.FID;
        }

        /// <summary>
        /// Only the type code is written. The parent row is created before its children so that its
        /// FID can go into their FID_PARENT.
        /// </summary>
        protected long InsertFeature(string dimType)
        {
            Feature newDim = DimensionFeatureClass.CreateFeature();
            newDim.Attributes.Get(ATTR_DIMENSION_TYPE).Value = dimType;
            DimensionFeatureClass.InsertFeature(ref newDim);
            return newDim.FID;
        }

        protected Feature GetAbscissaFeature()
        {
            Feature abscissaLine = null;

            // Queries every line whose FID_PARENT equals the current DimensionFeature's FID.
            QTable qt = new QTable(LineFeatureClass.Name);
            QField qf = new QField(qt, ATTR_FID_PARENT);
            var lineFeatures = LineFeatureClass.GetFeatures(qf == DimensionFeature.FID);
            foreach(Feature line in lineFeatures)
            {
                var lineType = line.Attributes
                  .Get(ATTR_LINE_TYPE).ValueString;
                // Accepts any aligned abscissa type by prefix, including suffixed ones, or an
                // exact orthogonal abscissa or baseline type, ignoring case. The first match in
                // query order wins.
                if(lineType.StartsWith(LINE_TYPE_ALIGNED_ABSCISSA,
                  StringComparison.InvariantCultureIgnoreCase) ||
                    lineType.Equals(LINE_TYPE_ORTHOGONAL_ABSCISSA,
                    StringComparison.InvariantCultureIgnoreCase) ||
                    lineType.Equals(LINE_TYPE_ORTHOGONAL_ABSCISSA_BASELINE,
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    abscissaLine = line;
                    break;
                }
            }

            // Returns null when no child line has an abscissa type.
            return abscissaLine;
        }

    }
}
