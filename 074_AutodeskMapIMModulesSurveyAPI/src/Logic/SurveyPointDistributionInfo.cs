namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    /// <summary>
    /// Container for information regarding number of point changes; inserts, updates, insert failed, updated failed
    /// </summary>
    public class SurveyPointDistributionInfo
    {
        /// <summary>
        /// The four counters are the only state; each starts at zero and changes only through the
        /// Add methods, the internal setters or Reset.
        /// </summary>
        private int pointInsert;
        private int pointUpdate;
        private int pointInsertFailed;
        private int pointUpdateFailed;

        #region Properties

        #region Point Result properties
        /// <summary>
        /// Gets the total number of point results.
        /// </summary>
        /// <value>
        /// The total.
        /// </value>
        public int PointTotal
        {
            // Sum of the four counts, computed on each read rather than stored, so it always
            // matches them; for example 5 inserted, 3 updated, 1 insert failed and 0 update failed
            // give 8 + 1 = 9.
            get {return this.PointInsert + this.PointUpdate + this.PointInsertFailed + this.PointUpdateFailed; }
        }
       

        /// <summary>
        /// Gets the point insert count.
        /// </summary>
        /// <value>
        /// The point insert.
        /// </value>
        public int PointInsert
        {
            get { return pointInsert; }
            // Setter is internal so only this assembly can assign a count directly; outside
            // callers can only add one at a time.
            internal set { pointInsert = value; }
        }

        /// <summary>
        /// Gets the point update count.
        /// </summary>
        /// <value>
        /// The point update.
        /// </value>
        public int PointUpdate
        {
            get { return pointUpdate; }
            internal set { pointUpdate = value; }
        }

        /// <summary>
        /// Gets the point insert failed count.
        /// </summary>
        /// <value>
        /// The point insert failed.
        /// </value>
        public int PointInsertFailed
        {
            get { return pointInsertFailed; }
            internal set { pointInsertFailed = value; }
        }

        /// <summary>
        /// Gets the point update failed count.
        /// </summary>
        /// <value>
        /// The point update failed.
        /// </value>
        public int PointUpdateFailed
        {
            get { return pointUpdateFailed; }
            internal set { pointUpdateFailed = value; }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Adds the point insert.
        /// </summary>
        public void AddPointInsert()
        {
            // Plain increment with no locking, so calls from several threads at once can lose
            // counts; int arithmetic is unchecked by default, so it wraps past int.MaxValue.
            this.pointInsert++;
        }

        /// <summary>
        /// Adds the point update.
        /// </summary>
        public void AddPointUpdate()
        {
            this.pointUpdate++;
        }

        /// <summary>
        /// Adds the point insert failed.
        /// </summary>
        public void AddPointInsertFailed()
        {
            this.pointInsertFailed++;
        }

        /// <summary>
        /// Adds the point update failed.
        /// </summary>
        public void AddPointUpdateFailed()
        {
            this.pointUpdateFailed++;
        }

        /// <summary>
        /// Resets all the distribution values.
        /// </summary>
        internal void Reset()
        {
            // All four fields are cleared together so that PointTotal reads zero afterwards.
            this.pointInsert = 0;
            this.pointUpdate = 0;
            this.pointInsertFailed = 0;
            this.pointUpdateFailed = 0;
        }

        #endregion
    }
}
