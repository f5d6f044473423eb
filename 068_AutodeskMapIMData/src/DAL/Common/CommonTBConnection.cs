namespace Autodesk.Map.IM.Data.DAL.Common
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Jobs3.JobLocking;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Graphic;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL.Sys;

    /// <summary>
    /// Implementation of the <see cref="ITBConnection"/> interface that contains
    /// common functionality for this interface for all databases.
    /// </summary>
    public abstract class CommonTBConnection : ITBConnection
    {
        /// <summary>
        /// The id of the info entry that holds the SRID of the default coordinate system.
        /// </summary>
        private const long CsSridInfoId = 1004L;

        /// <summary>
        /// The TBConnection this object was constructed with.
        /// </summary>
        private readonly TBConnection tbConnection;

        /// <summary>
        /// Gets the TBConnection this object was constructed with.
        /// </summary>
        protected TBConnection TbConnection => this.tbConnection;

        /// <summary>
        /// Job locking strategy associated to this connection.
        /// </summary>
        protected ILock jobLockStrategy = new NoLock();

        /// <summary>
        /// Constructs a new CommonTBConnection object.
        /// </summary>
        /// <param name="tbConnection">
        /// The TBConnection this object wraps.
        /// </param>
        protected CommonTBConnection(TBConnection tbConnection)
        {
            // The wrapped connection is stored without a null check, so the coordinate system
            // accessors fail later if it is null.
            this.tbConnection = tbConnection;
        }

        ///<inheritdoc/>
        public virtual void InitOpenConnection()
        {
        }

        ///<inheritdoc/>
        public virtual void SetEnvironment(IDatabaseSettings databaseSettings)
        {
            // To be overwritten by specific implementations.
        }

        ///<inheritdoc/>
        public virtual void SetSessionContext(string key, string value)
        {
            // To be overwritten by specific implementation
        }

        ///<inheritdoc/>
        [CanBeNull]
        public virtual ICsDescription DefaultCoordinateSystem
        {
            get
            {
                // Without the info entry there is no SRID to resolve, so the getter returns null
                // instead of failing on a missing key.
                if (TbConnection.Infos.Contains(CsSridInfoId))
                {
                    // The stored value is numeric and is cast to long because SRIDs are whole
                    // numbers.
                    long srid = (long)TbConnection.Infos[CsSridInfoId].ValueNumber;
                    // The structure support comes from the factory for this connection, so the
                    // SRID is resolved by the database-specific implementation.
                    var structureSupport = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(TbConnection).CreateStructureSupport(TbConnection);
                    return structureSupport.GetCoordinateSystem(srid);
                }

                return null;
            }
            set
            {
                // The setter indexes the info entry directly, while the getter checks Contains
                // first; a null entry makes the assignment do nothing.
                var info = TbConnection.Infos[CsSridInfoId];
                if (info != null)
                {
                    var structureSupport = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(TbConnection).CreateStructureSupport(TbConnection);
                    // GetSrid converts the coordinate system back to the number kept in the info
                    // entry, the reverse of GetCoordinateSystem in the getter.
                    info.ValueNumber = structureSupport.GetSrid(value);
                    // Setting ValueNumber alone does not write the change; Update is needed to
                    // store the new SRID.
                    info.Update();
                }
            }
        }

        ///<inheritdoc/>
        public abstract void ResetFIDSequence();

        ///<inheritdoc/>
        public abstract long NextFID { get; }

        ///<inheritdoc/>
        public abstract IDictionary<string, string> FdoConnectionParameters { get; }

        ///<inheritdoc/>
        public abstract IDocumentSettings DocumentSettings { get; }

        ///<inheritdoc/>
        public virtual void SpatialDataForSystemTables()
        {
        }

        ///<inheritdoc/>
        public virtual void RecreatePolicies()
        {
        }

        ///<inheritdoc/>
        public virtual bool ServerSideFeatureRulesSupported => this.ServerSideStatementFeatureRulesSupported || this.ServerSideRowFeatureRulesSupported;

        ///<inheritdoc/>
        public virtual bool ServerSideRowFeatureRulesSupported => false;

        ///<inheritdoc/>
        public virtual bool ServerSideStatementFeatureRulesSupported => false;

        ///<inheritdoc/>
        public virtual string ServerSideFeatureRuleTemplate => string.Empty;

        ///<inheritdoc/>
        public virtual bool IsGuestUser => false;

        ///<inheritdoc/>
        public virtual ILock JobLockingStrategy
        {
            get
            {
                // A new NoLock is returned on every read, so the protected jobLockStrategy field
                // is never returned here and two reads never give the same instance.
                return new NoLock();
            }

            // Assignments are dropped; a derived class must override both accessors to keep a real
            // locking strategy.
            set
            {
            }
        }
    }
}
