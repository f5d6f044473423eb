using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Administrator.JobAdministration
{
    /// <summary>
    /// Job administration tasks of the document settings: after job enabling or the job locking
    /// changed, the job system tables are analyzed so that queries on them stay fast.
    /// </summary>
    public class JobAdministrationSupport
    {
        private readonly TBConnection connection;

        public JobAdministrationSupport([NotNull] TBConnection connection)
        {
            this.connection = connection ?? throw new System.ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Optimizes the job tables (jobs, topics, perimeters, states, versions) and the tables
        /// they are read with.
        /// </summary>
        public void OptimizeDatabaseAfterJobStateChange()
        {
            connection.OptimizeDatabaseForImportantSystemTables();
        }
    }
}
