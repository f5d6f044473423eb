using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using System;
using System.Threading;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// List of the job states of one intersection.
    /// </summary>
    /// <remarks>This will be accessed through <see cref="Intersection"/></remarks>
    [MetaData.Field(IntersectionJobState.ATTR_ID, typeof(long), HasIndex = true, IsReadOnly = true, IndexIsUnique = true)]
    [Field(IntersectionJobState.ATTR_INTERSECTION_ID, typeof(long))]
    [Field(IntersectionJobState.ATTR_JOB_STATE_ID, typeof(long))]
    internal class IntersectionJobState : MetaDataEntry
    {
        /// <summary>ID field attribute name.</summary>
        public const string ATTR_ID = "ID";

        /// <summary>INTERSECTION_ID field attribute name.</summary>
        public const string ATTR_INTERSECTION_ID = "INTERSECTION_ID";

        /// <summary>JOB_STATE_ID field attribute name.</summary>
        public const string ATTR_JOB_STATE_ID = "JOB_STATE_ID";

        /// <summary>
        /// Constructor. Needed for loading from table.
        /// </summary>
        public IntersectionJobState() { }

        /// <summary>
        /// Constructor that takes intersection and job state id.
        /// </summary>
        public IntersectionJobState(long intersectionId, long jobStateId)
        {
            this.IntersectionId = intersectionId;
            this.JobStateId = jobStateId;
        }

        /// <summary>ID attribute value.</summary>
        public long Id
        {
            get { return this.GetValueType(ATTR_ID, 0L); }
        }

        /// <summary>IntersectionID attribute value.</summary>
        public long IntersectionId
        {
            get { return this.GetValueType(ATTR_INTERSECTION_ID, 0L); }
            set { this[ATTR_INTERSECTION_ID] = value; }
        }

        /// <summary>JobStateID attribute value.</summary>
        public long JobStateId
        {
            get { return this.GetValueType(ATTR_JOB_STATE_ID, 0L); }
            set { this[ATTR_JOB_STATE_ID] = value; }
        }
    }

    /// <summary>
    /// The job states of one intersection.
    /// </summary>
    internal class IntersectionJobStateList : MetaDataList<IntersectionJobState>
    {
        /// <summary>TB_STATE_INTERSECTION Tablename</summary>
        public const string TABLE_NAME = "TB_STATE_INTERSECTION";

        /// <summary>
        /// Intersections job states list is initialized. Each intersection can have more than one job state assigned.
        /// </summary>
        internal IntersectionJobStateList([NotNull] Intersection intersection, bool workDisconnected = false)
            : base(() => new IntersectionJobState())
        {
            if (intersection == null)
            {
                throw new ArgumentNullException("intersection");
            }

            this.Intersection = intersection;

            // The flag is copied into a private field because WorkDisconnected is read-only here.
            // SetWorkDisconnected is the only way to change it later.
            this.SetWorkDisconnected(workDisconnected);
        }

        /// <summary>
        /// The intersection the job states are associated with.
        /// </summary>
        [NotNull]
        public Intersection Intersection { get; internal set; }

        /// <summary>
        /// Access to the TB connection.
        /// </summary>
        [NotNull]
        public TBConnection TBConnection { get { return this.Intersection.TBConnection; } }

        private DBTable table;
        /// <summary>
        /// Access to the TB_STATE_INTERSECTION database table.
        /// </summary>
        protected override Table Table
        {
            get
            {
                // Several threads may each build a DBTable at the same time. CompareExchange
                // stores only the first one, and every caller gets back that stored instance, so
                // the table object never changes once it is set.
                DBTable current = this.table;
                if (current == null)
                {
                    current = new DBTable(TBConnection, TABLE_NAME);
                    // The CompareExchange returns null when this thread's table was stored.
                    // Otherwise it returns the table another thread stored first, and this
                    // thread's copy is dropped.
                    DBTable existing = Interlocked.CompareExchange(ref this.table, current, null);
                    if (existing != null)
                    {
                        current = existing;
                    }
                }
                return current;
            }
        }

        private bool workDisconnected;

        /// <summary>
        /// Determine whether the job states should not be loaded from or saved to the TB_STATE_INTERSECTION table.
        /// </summary>
        public override bool WorkDisconnected
        {
            get { return this.workDisconnected; }
        }

        internal void SetWorkDisconnected(bool value)
        {
            this.workDisconnected = value;
        }

        /// <summary>
        /// The job states of the given intersection are fetched from database.
        /// </summary>
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // Only rows whose INTERSECTION_ID equals the owning intersection's ID belong to this
            // list. The ID is read each time a filter is built, not when the list is created.
            QField intersectionIDFilter = new QField(table, IntersectionJobState.ATTR_INTERSECTION_ID);
            return intersectionIDFilter == this.Intersection.ID;
        }
    }
}
