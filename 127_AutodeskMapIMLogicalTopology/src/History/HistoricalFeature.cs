/*
 * Immutable snapshot of one job change to a feature: its FID, the job operation, and the feature
 * before and after the change. HistoryReader leaves OldFeature null for inserts and NewFeature
 * null for deletes, so callers must check JobOperation before reading either version.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.LogicalTopology.History
{
    public class HistoricalFeature
    {

        #region " Private Members "

        private long fid;
        private JobOperation jobOperation;
        private Feature oldFeature;
        private Feature newFeature;

        #endregion

        #region " C'tor "
        /// <summary>
        /// No checks are made; null old or new features are stored as given.
        /// </summary>
        public HistoricalFeature(long fid, JobOperation jobOperation, Feature oldFeature, Feature newFeature)
	    {
            this.fid = fid;
            this.jobOperation = jobOperation;
            this.oldFeature = oldFeature;
            this.newFeature = newFeature;
	    }
        #endregion

        #region " Public Properties/Methods "

        public long Fid
        {
            get
            {
                return fid;
            }
        }


        public JobOperation JobOperation
        {
            get
            {
                return jobOperation;
            }
        }

        public Feature OldFeature
        {
            get
            {
                return oldFeature;
            }
        }

        public Feature NewFeature
        {
            get
            {
                return newFeature;
            }
        }


        #endregion



    }
}
