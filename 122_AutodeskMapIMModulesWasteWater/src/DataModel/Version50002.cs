using System.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
using System.Globalization;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using System.Reflection;
using log4net;
using Version50002Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;
using VersionNumber = Autodesk.Map.IM.Data.VersionNumber;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document
    /// </summary>
    /// <remarks>
    /// All IMPORT features that are in 'Conflicts Resolved' step are set back to the previous step 'Data in Jobs'.
    /// The reason is that the merging of jobs, which would result in the 'Conflicts Resolved' step, is no longer supported.
    /// In previous versions executing this update step would not have had any effect since the merging of jobs had not throw an error at the time.
    /// </remarks>
    public class Version50002 : DocumentStructureUpdateVersionBase
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Kept as a literal because this step value no longer exists among the current import
        /// steps.
        /// </summary>
        private const int oldValueOfConflictsResolvedStep = 40; // enum value ImportSteps.ConflictsResolved


        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(5, 0, 2); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version50002Resx.Version50002Description; }
        }

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        /// <param name="status"><see cref="IStatusDisplay"/> implementation used to show the status of the update process (optional)</param>
        public override void UpdateStructure(IStatusDisplay status)
        {
            // This update step is applied to the currently selected document, not to the main document.

            Connection connection = TBConnection;
            // For job-enabled documents the rows are changed through the job connection, so the
            // update lands in the job's data.
            if (TBConnection.IsJobEnabled == true)
            {
                // we are applying the update to the data of a job, assure that the job connection is used for updates
                connection = TBConnection.Jobs.JobConnection;
            }

            // there is no guarantee that IMPORT features in conflicts-resolved step resulted from the merging of jobs
            // but due to technical limitation there is no way to be sure, anyway

            using (Transaction transaction = connection.BeginTransaction())
            {
                using (Command command = connection.CreateCommand())
                {
                    // Every row with a step strictly between MatchedFeatures and 40 falls back to
                    // MatchedFeatures. Rows at 40 or above, and rows already at MatchedFeatures,
                    // are left unchanged.
                    command.CommandText =
                        string.Format(CultureInfo.InvariantCulture,
                            "update {0} set {1} = :MatchedFeatures where {1} > :MatchedFeatures and {1} < :OldConflictsResolved",
                            "WW_IMPORT", 
                            "STEPS_COMPLETED");
                    
                    // Parameters are bound by name, so the same placeholder can stand for the new
                    // value and the lower bound.
                    command.Parameters.Add("MatchedFeatures", DbDataType.Int32, (int) ImportSteps.MatchedFeatures, ParameterDirection.Input);
                    command.Parameters.Add("OldConflictsResolved", DbDataType.Int32, oldValueOfConflictsResolvedStep, ParameterDirection.Input);

                    int rowsAffected = command.ExecuteNonQuery();
                    // Zero affected rows is normal for documents that had nothing in those steps.
                    logger.InfoFormat("Changed {0} {1} features back to step '{2}'.", rowsAffected, "WW_IMPORT", ImportSteps.MatchedFeatures);
                }

                // Without the commit the changed steps are discarded when the transaction is
                // disposed.
                transaction.Commit();
            }
        }
    }
}
