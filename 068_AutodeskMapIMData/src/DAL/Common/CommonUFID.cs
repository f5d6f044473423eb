namespace Autodesk.Map.IM.Data.DAL.Common
{
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;

    using System;
    using System.Data;

    /// <summary>
    /// Implementation of the <see cref="IUFID"/> interface that contains
    /// common functionality for this interface for all databases.
    /// </summary>
    public abstract class CommonUFID : IUFID
    {
        /// <summary>
        /// The TBConnection.
        /// </summary>
        protected TBConnection tbConnection;

        /// <summary>
        /// Constructs a new CommonUFID object.
        /// </summary>
        /// <param name="tbConnection">
        /// The TBConnection.
        /// </param>
        public CommonUFID(TBConnection tbConnection)
        {
            // The connection is required because GetFeatureCount runs its command on it.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            this.tbConnection = tbConnection;
        }

        ///<inheritdoc/>
        public virtual DateTime DatabaseTime
        {
            get
            {
                // This is the local clock of the client, not the server time, until a derived
                // class overrides it.
                return DateTime.Now;
            }
        }

        ///<inheritdoc/>
        public abstract FidTidArray GetFidTids(ref DateTime lastAccess);

        ///<inheritdoc/>
        public virtual FidTidArray GetFidTids(ref DateTime lastAccess, long jobId)
        {
            // Without a database-specific override the job id is ignored, so all matching entries
            // are returned, not only those of that job or of direct edits.
            return this.GetFidTids(ref lastAccess);
        }

        ///<inheritdoc/>
        public virtual long GetFeatureCount(FeatureClass fc)
        {
            // Counts the TB_UFID rows of one feature class; the class id is bound as a parameter,
            // not placed in the SQL text.
            var sqlCommand = "select count(fid) from TB_UFID where f_class_id = :FCId";
            using (var command = new Command(sqlCommand, this.tbConnection))
            {
                command.Parameters.Add(new DataParameter("FCId", DbDataType.Int64, fc.ID, ParameterDirection.Input));
                // ExecuteScalar returns the provider's numeric type, so Convert.ToInt64 turns it
                // into a long whatever that type is.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        ///<inheritdoc/>
        public abstract int Cleanup();

        ///<inheritdoc/>
        public abstract int Restore(FeatureClass fClass);
    }
}
