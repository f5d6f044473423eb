/*
 * Reports tables whose statistics were never gathered or were gathered long ago, as the Issue
 * values name them, and gathers them on fix. All real work is handed to a database-specific
 * implementation. IsSupported, Analyze and Fix each create a fresh IGatherStatistics from
 * ChecksFactory for the current Connection and pass this check in. That object then fills Results
 * and Messages and sets FixedIssues. Connection has to be set before any of these members is used,
 * because the factory is chosen from it.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
    public class GatherStatistics : DatabaseCheck, IFixable
    {
        #region public enums ----------------------------------------------
        /// <summary>
        /// The two issue kinds the delegated analysis can report. Their results show the table and
        /// its last-analyzed value as columns.
        /// </summary>
        public enum Issue
        {
            [LRKeyDescription("GatherStatisticsNeverAnalyzed")]
            NeverAnalyzed,
            [LRKeyDescription("GatherStatisticsAnalyzedLongTimeAgo")]
            AnalyzedLongTimeAgo,
        }
        #endregion
        #region constructor -----------------------------------------------
        public GatherStatistics()
        {
            ResultsTitle = new[] { Resources.ResultColumnTable, Resources.GatherStatisticsColumnLastAnalyzed };
        }
        #endregion
        #region public override properties --------------------------------
        public override string Title
        {
            get { return Resources.GatherStatisticsTitle; }
        }
        public override string Description
        {
            get { return Resources.GatherStatisticsDescription; }
        }
        /// <summary>
        /// Whether this check applies depends on the database behind Connection, as the
        /// factory-made implementation decides.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                IGatherStatistics gatherStatistics = ChecksFactory.Create(this.Connection).CreateGatherStatistics();
                return gatherStatistics.IsSupported(this.Connection);
            }

        }
        #endregion
        #region public overrideed functions --------------------------------
        public override void Analyze(IStatusDisplay statusDisplay)
        {
            IGatherStatistics gatherStatistics = ChecksFactory.Create(this.Connection).CreateGatherStatistics();
            // Passing this lets the implementation add to this check's Results and Messages.
            gatherStatistics.Analyze(this, statusDisplay);
        }
        #endregion
        #region IFixable Members

        public int? FixedIssues
        {
            get;
            set;
        }

        public void Fix(IStatusDisplay statusDisplay)
        {
            IGatherStatistics gatherStatistics = ChecksFactory.Create(this.Connection).CreateGatherStatistics();
            // A new implementation is created for the fix too. FixedIssues is not reset here and
            // is left to that implementation.
            gatherStatistics.Fix(this, statusDisplay);
        }
        #endregion
    }
}
