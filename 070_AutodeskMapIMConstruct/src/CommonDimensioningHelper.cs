/*
 * Creates and modifies dimension features in a dimension feature class. A caller gives the class
 * by name, the dimension type code and flat coordinate arrays. Both public paths resolve the class
 * on the connection. They then pick an AbstractDimension subclass from the type code and look up
 * the class's point, line and label slave classes in the TB_DIMENSION table. Those three classes
 * are assigned to the handler before it creates or modifies anything. Both methods return -1
 * whenever a lookup fails, and otherwise return what the handler returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// Delegate class for performing basic dimensioning
    /// </summary>
    public abstract class DimensioningHelper : IDbSpecificType
    {
        /// <summary>
        /// Contract used by Dimensioning.CreateFeatures: returns the FID of the new dimension
        /// feature, or -1 when nothing was created.
        /// </summary>
        internal abstract long CreateFeatures(TBConnection tbConnection
                                                , string dimensionType
                                                , string featureClassName
                                                , double[] startPointArray
                                                , double[] endPointArray
                                                , double[] offsetArray);

        /// <summary>
        /// Changes the offsets of an existing dimension feature; the result is passed back from the
        /// handler, with -1 meaning no handler ran.
        /// </summary>
        internal abstract long ModifyFeature(TBConnection tbConnection
                                                , long fid
                                                , string featureClassName
                                                , double[] offsetArray);
    }

    /// <summary>
    /// Performs basic dimensioning
    /// </summary>
    public class CommonDimensioningHelper : DimensioningHelper
    {
        internal override long CreateFeatures(TBConnection tbConnection
                                                , string dimensionType
                                                , string featureClassName
                                                , double[] startPointArray
                                                , double[] endPointArray
                                                , double[] offsetArray
                                                )
        {
            // -1 is the "nothing created" result, and Dimensioning.CreateFeatures checks for it
            // before regenerating.
            long fid = -1;
            FeatureClass parentClass = tbConnection.FeatureClasses[featureClassName];

            // An unknown class name or an empty start or end array returns -1; the offset array is
            // not checked here and goes to Preparation as it is.
            if (parentClass != null && startPointArray.Length != 0 && endPointArray.Length != 0)
            {
                // An unknown type code throws NotSupportedException here, before the TB_DIMENSION
                // lookup runs.
                AbstractDimension feature = GetFeatureHandler(parentClass, dimensionType);

                FeatureClass pointFC, lineFC, labelFC;
                // The slave classes are attached before Preparation and CreateDimension are
                // called; if the TB_DIMENSION lookup fails, no feature is created and -1 is
                // returned.
                if (TryGetSlaveClasses(parentClass, out pointFC, out lineFC, out labelFC))
                {
                    feature.PointFeatureClass = pointFC;
                    feature.LineFeatureClass = lineFC;
                    feature.LabelFeatureClass = labelFC;

                    feature.Preparation(startPointArray, endPointArray, offsetArray);
                    fid = feature.CreateDimension();
                }
            }

            return fid;
        }

        internal override long ModifyFeature(TBConnection tbConnection, long fid, string featureClassName, double[] offsetArray)
        {
            long retVal = -1;
            FeatureClass parentClass = tbConnection.FeatureClasses[featureClassName];

            if (parentClass != null && offsetArray.Length != 0)
            {
                // A FID that does not exist in the class leaves the result at -1.
                Feature feature = parentClass.GetFeature(fid);
                if (feature != null)
                {
                    // The type is read from the stored DIMENSION_TYPE attribute, so the handler
                    // kind matches the one stored on the feature rather than anything the caller
                    // passes.
                    string dimensionType = feature.Attributes.Get("DIMENSION_TYPE").ValueString;
                    AbstractDimension modifyFeature = GetFeatureHandler(parentClass, dimensionType);

                    FeatureClass pointFC, lineFC, labelFC;
                    if (TryGetSlaveClasses(parentClass, out pointFC, out lineFC, out labelFC))
                    {
                        modifyFeature.PointFeatureClass = pointFC;
                        modifyFeature.LineFeatureClass = lineFC;
                        modifyFeature.LabelFeatureClass = labelFC;

                        retVal = modifyFeature.ModifyDimension(feature, offsetArray);
                    }
                }
            }
            return retVal;
        }

        private AbstractDimension GetFeatureHandler(FeatureClass dimFC, string dimType)
        {
            // The code is upper-cased with the invariant culture, so "ac" matches
            // ALIGNED_COMPLETE. The single letters "A" and "O" are extra aliases for the two
            // complete types, and any other value throws NotSupportedException.
            switch (dimType.ToUpper(CultureInfo.InvariantCulture))
            {
                case Dimensioning.ALIGNED_COMPLETE:
                case "A":
                    return new AlignedDimension(dimFC);

                case Dimensioning.ALIGNED_ABSCISSA_ONLY:
                    return new AlignedAbscissaOnly(dimFC);

                case Dimensioning.ALIGNED_TEXT_ONLY:
                    return new AlignedTextOnly(dimFC);

                case Dimensioning.ORTHOGONAL_COMPLETE:
                case "O":
                    return new OrthogonalDimension(dimFC);

                case Dimensioning.ORTHOGONAL_EXTENSION:
                    return new OrthogonalExtension(dimFC);

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Finds the point, line and label feature classes that belong to a dimension class. It
        /// returns true only when every one of them resolves. On a false return, the out parameters
        /// may be partly set.
        /// </summary>
        private bool TryGetSlaveClasses(FeatureClass dimensionFC, out FeatureClass pointFC, out FeatureClass lineFC, out FeatureClass labelFC)
        {
            TBConnection connection = dimensionFC.Connection;

            pointFC = null;
            lineFC = null;
            labelFC = null;

            QTable QDimension = new QTable("TB_DIMENSION");

            QField QPointClassID = new QField(QDimension, "POINT_F_CLASS_ID");
            QField QLineClassID = new QField(QDimension, "LINE_F_CLASS_ID");
            QField QLabelClassID = new QField(QDimension, "LABEL_F_CLASS_ID");
            QField QDimensionClassID = new QField(QDimension, "DIMENSION_F_CLASS_ID");

            AbstractExpression[] selectColumns = new AbstractExpression[] {
                QPointClassID, QLineClassID, QLabelClassID
            };

            Query query = new Query();
            // Selects the three slave class IDs from the TB_DIMENSION row whose
            // DIMENSION_F_CLASS_ID equals this dimension class's ID.
            IEnumerable<Record> records = query.Select(selectColumns).From(QDimension).Where(QDimensionClassID == dimensionFC.ID).Execute(connection);

            List<Record> list = new List<Record>(records);

            // A missing row or duplicate rows for the same dimension class both make the lookup
            // fail, rather than picking one.
            if (list.Count != 1)
                return false;

            Record record = list[0];

            // Columns are read by position, so indexes 0, 1 and 2 must stay in the same order as
            // selectColumns (point, line, label).
            long pointClassID = record.GetInt64(0).Value;
            // Each ID is resolved on the same connection; an ID with no matching feature class
            // stops the lookup with false.
            pointFC = connection.FeatureClasses[pointClassID];
            if (pointFC == null)
                return false;

            long lineClassID = record.GetInt64(1).Value;
            lineFC = connection.FeatureClasses[lineClassID];
            if (lineFC == null)
                return false;

            long labelClassID = record.GetInt64(2).Value;
            labelFC = connection.FeatureClasses[labelClassID];
            if (labelFC == null)
                return false;

            return true;
        }
    }
}
