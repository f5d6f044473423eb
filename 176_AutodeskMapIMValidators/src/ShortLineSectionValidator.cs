using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Validators.Properties;

namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Scans linear feature classes for segments shorter than the tolerance and reports at most one
    /// result per feature.
    /// </summary>
    internal class ShortLineSectionValidator : GeometricValidator
    {
        // The object count in between gets this amount of objects with a query.
        // The data will be handled in memory.
        private const int CONTINGENT_SIZE = 2000;
        /// <summary>
        /// A negative value means no tolerance was supplied; validate then resolves it once and
        /// keeps it for later calls.
        /// </summary>
        private double tolerance = -1;

        public ShortLineSectionValidator()
            : this(-1)
        {
        }

        public ShortLineSectionValidator(double tolerance)
        {
            // Any negative value makes validate look the tolerance up from the feature class on
            // first use.
            this.tolerance = tolerance;
        }

        /// <summary>
        /// Validates if a LineSection can be corrected (see <seealso cref="GeometricValidator.correctShortLineSection"/>).
        /// It checks all the sections of the object given if any section has a too short distance between points.
        /// </summary>
        /// <param name="fc">A feature class.</param>
        /// <returns>
        /// true if the object has no too short LineSections.<br />
        /// false if the object has too short LineSections
        /// </returns>
        override public ValidationResult[] validate(FeatureClass fc)
        {
            if (fc == null) throw new ArgumentNullException("fc");

            ArrayList results = new ArrayList();
            // Classes whose names end in the listed suffixes are never
            // checked, so they give an empty array.
            if ((!fc.Name.EndsWith("_TSER", StringComparison.Ordinal)) &&
                (!fc.Name.EndsWith("_XTRA", StringComparison.Ordinal)) &&
                (!fc.Name.EndsWith("_TSUR", StringComparison.Ordinal)))
            {
                if ((fc.Type == FeatureClassType.LineString) || (fc.Type == FeatureClassType.CompoundLineString))
                {
                    // evaluate the tolerance once and use it for validation
                    if (tolerance < 0)
                    {
                        // If the feature class cannot supply its tolerance, 0.0005 is used so the
                        // validation can still run.
                        try
                        {
                            this.tolerance = fc.SDOTolerance;
                        }
                        catch (IMException)
                        {
                            this.tolerance = 0.0005;
                        }
                    }

                    List<long> ids = new List<long>();
                    // The IDs are sorted only to find the lowest and highest FID, which bound the
                    // batched queries below.
                    ids.AddRange(fc.GetFeatureIDs(null));
                    ids.Sort();
                    if (ids.Count > 0)
                    {
                        // Walks the FID range in windows of CONTINGENT_SIZE with an exclusive
                        // upper bound. With IDs 5 to 4100, the windows are [5,2005), [2005,4005)
                        // and [4005,6005). Gaps in the IDs only give empty windows.
                        for (long lower = ids[0]; lower <= ids[ids.Count - 1]; lower +=CONTINGENT_SIZE)
                        {
                            FeatureList fl = fc.GetFeatures(true,
                                "FID >= :lower and FID < :upper",
                                new[] {
                                    new DataParameter("lower", DbDataType.Int64, lower, System.Data.ParameterDirection.Input),
                                    new DataParameter("upper", DbDataType.Int64, lower + CONTINGENT_SIZE, System.Data.ParameterDirection.Input) });
                            for (int i = 0; i < fl.Count; i++)
                            {
                                Feature f = fl[i];
                                Geometry g = f.Geometry;
                                LineString ls = g as LineString;
                                if (ls != null)
                                {
                                    LinePoint endPoint = ls.EndPoint;
                                    LinePoint startPoint = ls.StartPoint;
                                    int pointCount = ls.Count;
                                    // Lines with only two points are never reported, however
                                    // short.
                                    if (pointCount > 2)
                                    {
                                        for (int j = 0; j < pointCount - 1; j++)
                                        {
                                            double distance = ls[j].Distance2D(ls[j + 1]);
                                            // A segment that ends on the end point is skipped, so
                                            // the last segment is never reported by itself.
                                            if ((distance < tolerance) &&
                                                (j + 1 < ls.Count) &&
                                                (ls[j + 1] != endPoint) &&
                                                (distance >= 0))
                                            {
                                                // The message carries j, the index of the first
                                                // point of the short segment. A missing
                                                // SEQUENCE_NUMBER attribute is recorded as 0.
                                                results.Add(new ValidationResult(fc,
                                                    Convert.ToInt64(f.FID),
                                                    Convert.ToInt64(f.FeatureClass.ID),
                                                    String.Format(
                                                        Autodesk.Map.IM.Validators.Properties.Resources.elementWithTooShortLinesection,
                                                        j),
                                                    f.Attributes["SEQUENCE_NUMBER"] != null ? f.Attributes["SEQUENCE_NUMBER"].ValueLong : 0L,
                                                    Autodesk.Map.IM.Validators.ValidatorType.ShortLineSections,
                                                    this.tolerance));
                                                // Validation of a feature finished here
                                                // because it has a too short LineSection
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return results.ToArray(typeof(ValidationResult)) as ValidationResult[];
        }
    }
}
