/*
 * Builds an aligned dimension, that is, a measured line parallel to the start-to-end segment and
 * shifted sideways by an offset. Preparation parses raw coordinate arrays into startPoint,
 * endPoint and either a scalar offset or a list of offset points. CreateDimension then resolves
 * the offset, builds the abscissa and help line geometry, and writes the parent row, the abscissa
 * line, any help lines and the start and end points. Each of these rows is linked by the parent
 * FID. Modification returns -1.
 */
using System.Linq;
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Construct
{
    public partial class AlignedDimension : AbstractDimension
    {
        /// <summary>
        /// Either help line may be null, and CreateDimension then skips inserting it.
        /// </summary>
        protected LineString helpLineStart;
        protected LineString helpLineEnd;

        private Point startAbscissa;
        private Point endAbscissa;
        /// <summary>
        /// Filled only when Preparation receives more than one offset value, and only the first
        /// point is used.
        /// </summary>
        private Point[] offsetPoints;
        private LineString abscissa;

        public AlignedDimension(FeatureClass dimFC)
          : base(dimFC)
        {

        }

        public override long CreateDimension()
        {
            // A scalar offset from Preparation is kept as it is, while a picked point replaces it
            // with the distance from CalculateOffset.
            if(offsetPoints != null && offsetPoints.Length > 0)
                CalculateOffset(offsetPoints[0]);

            CreateAbscissaGeometry();
            CalculateHelpLines();

            //create dimension
            long dimfid = InsertFeature(TYPE_ALIGNED);

            //create lines and corresponding
            long linefid = InsertLineFeature(
              abscissa, GetAbscissaLineType(), offset, dimfid,
              abscissa.Length, offset);

            if(helpLineStart != null)
                InsertLineFeature(helpLineStart, GetHelpLineType(), 0, dimfid, 0, 0);
            if(helpLineEnd != null)
                InsertLineFeature(helpLineEnd, GetHelpLineType(), 0, dimfid, 0, 0);

            //create points
            var unit = DimensionFeatureClass.Connection
              .GetUnit(MeasuringUnitType.Angle);
            // Azimuth in radians from startAbscissa to endAbscissa, used to orient both end
            // markers.
            double argZ = Calculations.Azimuth(
              new Point3D(
                startAbscissa.X, startAbscissa.Y, startAbscissa.Z),
              new Point3D(
                endAbscissa.X, endAbscissa.Y, endAbscissa.Z),
              Calculations.UnitOfAngle.Radians, false);

            //calculate azimuth, to retract the end of the dim line from actual end point, because of the arrow
            MathOrientation zMath = new MathOrientation(argZ + System.Math.PI / 2, false);
            // Adds a quarter turn to the azimuth and converts it to the connection's document
            // orientation, so zDoc.Value is in that connection's angle unit.
            DocumentOrientation zDoc = DocumentOrientation
              .FromMathOrientation(DimensionFeatureClass.Connection, zMath);
            double zEnd = zDoc.Value;

            // Both points reference the abscissa line through linefid.
            InsertPointFeature(endAbscissa, POINT_TYPE_END_ALIGNED_LINE, dimfid, zEnd, linefid);

            // The start point's orientation is the end orientation plus half of the angle unit's
            // SecondaryValue(0), normalized by NormalizeAzimuth back into the unit's range.
            double width2 = UnitDefinitions.UnitDef(unit).SecondaryValue(0) / 2;
            double zPoint = zDoc.Value + width2;
            zPoint = Conversion.NormalizeAzimuth(zPoint, unit);
            InsertPointFeature(startAbscissa, POINT_TYPE_START_ALIGNED_LINE, dimfid, zPoint, linefid);

            return dimfid;
        }

        public override long ModifyDimension([NotNull] Feature dimFeature, double[] offsetArray)
        {
            // Returns -1 and leaves dimFeature untouched.
            return -1;
        }

        public override void Preparation(double[] startPointArray, double[] endPointArray, double[] offsetArray)
        {
            //create start and end point 
            if(DimensionFeatureClass.Dimensions == 3)
            {
                // Three values per point are read for a 3D class and two otherwise; any extra
                // entries are ignored.
                startPoint = new Point(startPointArray[0], startPointArray[1], startPointArray[2]);
                endPoint = new Point(endPointArray[0], endPointArray[1], endPointArray[2]);
            }
            else
            {
                startPoint = new Point(startPointArray[0], startPointArray[1]);
                endPoint = new Point(endPointArray[0], endPointArray[1]);
            }

            // One value is taken as a scalar offset, and the direction constants are computed at
            // once for it. An empty array leaves the offset and offsetPoints as they were.
            if(offsetArray.Length == 1)
            {
                offset = offsetArray[0];
                CalculateTranslationConstants();
            }
            else if(offsetArray.Length > 1)
            {
                offsetPoints = DimensionFeatureClass.Dimensions == 2
                  ? new Point[offsetArray.Length / 2]
                  : new Point[offsetArray.Length / 3];

                // The body advances i with ++i for each extra coordinate and the header adds one
                // more, so each pass consumes one whole point. For 2D, [1,2,3,4] gives (1,2) and
                // (3,4). The length must be a multiple of 2 or 3.
                for(int pointIndex = 0, i = 0; i < offsetArray.Length; pointIndex++, i++)
                {
                    offsetPoints[pointIndex] = DimensionFeatureClass.Dimensions == 2
                      ? new Point(offsetArray[i], offsetArray[++i])
                      : new Point(offsetArray[i], offsetArray[++i], offsetArray[++i]);
                }
            }
        }

        protected override string GetAbscissaLineType()
        {
            return LINE_TYPE_ALIGNED_ABSCISSA;
        }

        protected override string GetHelpLineType()
        {
            return LINE_TYPE_ALIGNED_HELP;
        }

        /// <summary>
        /// Shifts both ends along the perpendicular (abscissaConstant, -ordinateConstant) by
        /// offset. Example: start (0,0), end (3,4) and offset 5 give endAbscissa (7,1) and
        /// startAbscissa (4,-3). In 3D each point keeps its own Z.
        /// </summary>
        private void CalculateAbscissaPoints()
        {
            if(offset != 0)
            {
                double x = startPoint.X + ordinateConstant * lengthSE + abscissaConstant * offset;
                double y = startPoint.Y + abscissaConstant * lengthSE - ordinateConstant * offset;
                if(DimensionFeatureClass.Dimensions == 2)
                {
                    endAbscissa = new Point(x, y);
                }
                else
                {
                    endAbscissa = new Point(x, y, endPoint.Z);
                }

                x = startPoint.X + ordinateConstant * 0 + abscissaConstant * offset;
                y = startPoint.Y + abscissaConstant * 0 - ordinateConstant * offset;
                if(DimensionFeatureClass.Dimensions == 2)
                {
                    startAbscissa = new Point(x, y);
                }
                else
                {
                    startAbscissa = new Point(x, y, startPoint.Z);
                }
            }
            else
            {
                // With no offset, the abscissa reuses the measured Point objects themselves.
                startAbscissa = startPoint;
                endAbscissa = endPoint;
            }
        }
    }
}
