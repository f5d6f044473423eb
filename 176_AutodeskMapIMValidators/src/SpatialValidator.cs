/*
 * Checks a feature class's spatial integrity by handing the work to a data-access object built for
 * the class's connection, and reads stored results back from a result table. Both public entry
 * points reject a null class and guest connections. They then ask PerformSpatialValidation whether
 * the class takes part, and return an empty array for classes it excludes. GetInvalidGeometries
 * joins the result table with TB_UFID on FID. It builds job-aware results when the class is
 * job-enabled and plain results otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Validators.DAL;

namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Ensures spatial integrity reguarding a topic's topology.
    /// </summary>
    public class SpatialValidator : GeometricValidator
    {
        private const string RESULT_TABLE_NAME = "TB_VAL_RESULTS";

        public SpatialValidator()
        {
        }

        /// <summary>
        /// Validates the feature class against its topology.
        /// </summary>
        /// <param name="fc">A feature class.</param>
        /// <exception cref="System.ArgumentNullException">If the feature class is null.</exception>
        /// <returns>A list of validation results, alternatively an empty array if no feature class has been specified.</returns>
        public override ValidationResult[] validate(FeatureClass fc)
        {
            if (fc == null) throw new ArgumentNullException("fc");
            // The guest check runs before the topology check, so a guest gets an exception even
            // for a class that would otherwise be skipped with an empty result.
            if (fc.Connection.IsGuestUser) throw new InvalidOperationException("Spatial validation may not be executed on guest users.");

            if (!PerformSpatialValidation(fc))
            {
                return new ValidationResult[0];
            } 
            
            // A new data-access object is created from the class's connection on each call, and
            // its ValidateSpatial list supplies the returned results.
            IValidators validatorsDAL = ValidatorsFactory.Create(fc.Connection);

            return validatorsDAL.ValidateSpatial(fc).ToArray();           
        }

        /// <summary>
        /// This method keeps the same guards and exclusions as validate and differs only in calling
        /// ValidateSpatialAllJob on the data-access object.
        /// </summary>
        public ValidationResult[] validateAllJob(FeatureClass fc)
        {
            if (fc == null) throw new ArgumentNullException("fc");
            if (fc.Connection.IsGuestUser) throw new InvalidOperationException("Spatial validation may not be executed on guest users.");

            if (!PerformSpatialValidation(fc))
            {
                return new ValidationResult[0];
            }

            IValidators validatorsDAL = ValidatorsFactory.Create(fc.Connection);

            return validatorsDAL.ValidateSpatialAllJob(fc).ToArray();
        }

        /// <summary>
        /// Performs the spatial validation only if the featureclass is part of the topology.
        /// </summary>
        /// <param name="featureClass">A feature class.</param>
        /// <returns>True iff the feature class is part of a topology.</returns>
        private static bool PerformSpatialValidation(FeatureClass featureClass)
        {
            bool inArea = false;
            // Only area topologies are examined. A class equal to the polygon class or the error
            // polygon class of any of them is excluded, and the loop stops at the first match.
            foreach (Topology topology in featureClass.Connection.Topologies)
            {
                if (topology.Type == TopologyType.Area)
                {
                    AreaTopology areaTopology = (AreaTopology)topology;
                    if (featureClass.Equals(areaTopology.PolygonClass) ||
                        featureClass.Equals(areaTopology.ErrorPolygonClass))
                    {
                        inArea = true;
                        break;
                    }
                }
            }
            // The suffix test ignores case, so both "ROADS_XTRA" and "roads_xtra" are skipped. The
            // method returns true only when the class has no such suffix and belongs to no area
            // topology.
            return !featureClass.Name.EndsWith("_XTRA", StringComparison.InvariantCultureIgnoreCase) &&
                !inArea;
        }

        /// <summary>
        /// Quests the session-independent result table.
        /// </summary>
        /// <param name="fc">A feature class</param>
        /// <returns>A list with the results.</returns>
        internal static List<ValidationResult> GetInvalidGeometries(FeatureClass fc)
        {
            // The sixth column is the literal 0, so every result gets sequence number 0. The
            // condition drops rows whose RESULT is the text 'NULL', and under SQL comparison rules
            // it also drops rows where RESULT is a database NULL.
            string sql = String.Format("SELECT {0}.FID, TB_UFID.F_CLASS_ID, {0}.RESULT, {0}.job_version, {0}.job_id, 0 " +
                "FROM TB_UFID, {0} WHERE TB_UFID.FID = {0}.FID " +
                "AND TB_UFID.F_CLASS_ID = :fcId " +
                "AND RESULT != 'NULL'", RESULT_TABLE_NAME);
            List<ValidationResult> results = new List<ValidationResult>();
            using (Command command = new Command(sql, fc.Connection))
            {
                // This binds the feature class ID to the fcId placeholder, so only rows of this
                // class are read.
                command.Parameters.Add(new DataParameter(":fcId", DbDataType.Int64, fc.ID, System.Data.ParameterDirection.Input));

                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ValidationResult r;

                        // For job-enabled classes, reader[3] (job_version) and reader[4] (job_id)
                        // go to the constructor's jobVersion and jobId, in that order, after the
                        // sequence number from reader[5].
                        if (fc.IsJobEnabled)
                        {
                             r = new ValidationGeometryResultJobEnabled(fc,
                                Convert.ToInt64(reader[0]),
                                Convert.ToInt64(reader[1]),
                                reader[2].ToString(),
                                 ValidatorType.SpatialErrors,
                                 Convert.ToInt64(reader[5]),
                                  Convert.ToInt64(reader[3]),
                                   Convert.ToInt64(reader[4]));
                        }
                        else
                        {
                            r = new ValidationResult(fc,
                               Convert.ToInt64(reader[0]),
                               Convert.ToInt64(reader[1]),
                               reader[2].ToString(),
                               Convert.ToInt64(reader[5]),
                               ValidatorType.SpatialErrors);
                           
                        }

                       

                        results.Add(r);
                    }
                }
            }
            return results;
        }
    }
}
