using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;

using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Jobs3
{
    /// <summary>
    /// This class provides methods for managing a (temporary) exclusion of a feature from the job perimeter cliping check. If a feature has
    /// been excludes from the check (e.g. to create a job area feature) the check for the job perimeter intersection will be ommited. This
    /// ensures that the feature is not clipped. See notes on the constructor for information on tracking exclusions and multiple exclusions.
    /// </summary>
    [DebuggerDisplay("FID: {FeatureFID}, Connection: {Connection.UserName} Hash: {GetHashCode()}")]
    public class JobPerimeterCheckExclude : IDisposable
    {
        #region private static consts
        private const string AddFIDExcludePerimeterCheck = "feature.addfidexcludeperimcheck";
        private const string attrFID = "FID";
        private const string ClearFIDExcludePerimeterCheck = "feature.clearfidexcludeperimcheck";
        #endregion

        #region private static fields

        /// <summary>
        /// This field is used to sync modifications of the list containing all exluding instances.
        /// </summary>
        private static readonly object lockObject = new object();

        /// <summary>
        /// The key ties the exclusion list to each connection, so exclusions on separate
        /// connections do not interfere.
        /// </summary>
        private static readonly UserTagKey userTagKey = new UserTagKey(typeof(JobPerimeterCheckExclude));

        #endregion

        #region private fields
        private bool disposed;
        #endregion

        #region private class fields
        private TBConnection connection;
        private long featureFID;
        private bool isExcluded;
        #endregion

        #region Constructors
        /// <summary>
        /// This constructor will activate the exclusion for a given fid.
        /// Only one feature can be excluded at a time. IDisposable must be implemented for this class, since you need to clear the exclusion afterwards.
        /// It executes the feature.addfidexcludeperimcheck stored procedure with the given fid.
        /// </summary>
        /// <param name="connection">Connection that is used to execute stored procedures etc.</param>
        /// <param name="featureFID">The feature that excluded from the (temporary) job perimeter check.</param>
        /// <exception cref="InvalidOperationException">If another feature is already excluded.</exception>
        public JobPerimeterCheckExclude(TBConnection connection, long featureFID)
        {
            // Set before Exclude, because Exclude reads both values through the property getters.
            Connection = connection;
            FeatureFID = featureFID;
            Exclude();
        }

        /// <summary>
        /// This constructor will activate the exclusion for a given feature.
        /// Only one feature can be excluded at a time. IDisposable must be implemented for this class, since you need to clear the exclusion afterwards.
        /// It executes the feature.addfidexcludeperimcheck stored procedure with the given fid.
        /// </summary>
        /// <param name="feature">The feature that is excluded from the (temporary) job perimeter check.</param>
        public JobPerimeterCheckExclude(Feature feature) : this(feature.FeatureClass.Connection, feature.FID) { }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the connection.
        /// </summary>
        public TBConnection Connection
        {
            get
            {
                this.IsInstanceDisposed(true);
                return connection;
            }
            private set
            {
                connection = value;
            }
        }

        /// <summary>
        /// Gets the fid of the excluded feature.
        /// </summary>
        public long FeatureFID
        {
            get
            {
                this.IsInstanceDisposed(true);
                return featureFID;
            }
            private set
            {
                featureFID = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this feature is excluded.
        /// </summary>
        public bool IsExcluded
        {
            get
            {
                this.IsInstanceDisposed(true);
                return isExcluded;
            }
            private set
            {
                isExcluded = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return this.IsInstanceDisposed(false); }
        }
        #endregion

        #region private Methodes

        /// <summary>
        /// Executes the feature.addfidexcludeperimcheck stored procedure.
        /// </summary>
        private void Exclude()
        {
            this.IsInstanceDisposed(true);

            lock (lockObject)
            {
                // All exclusions on a connection must share one FID; a second instance for that
                // FID adds only a reference and no extra procedure call.
                List<JobPerimeterCheckExclude> instances = GetInstances(this.Connection);

                // Check if there is any other exclusion for this connection.
                if (instances.Count > 0)
                {
                    foreach (JobPerimeterCheckExclude instance in instances)
                    {
                        if (instance.FeatureFID != this.FeatureFID)
                        {
                            // Thrown before this instance is added, so a failed constructor leaves
                            // the list unchanged.
                            throw new InvalidOperationException("Only one feature can be excluded at the same time");
                        }
                    }
                } 
                else
                {
                    // The stored procedure runs only for the first instance, and later instances
                    // for the same FID reuse that exclusion.
                    using (Command aCommand = new Command(AddFIDExcludePerimeterCheck, this.Connection))
                    {
                        aCommand.CommandType = CommandType.StoredProcedure;
                        aCommand.Parameters.Add(new DataParameter(attrFID, DbDataType.Int64, this.FeatureFID, ParameterDirection.Input));
                        aCommand.ExecuteNonQuery();
                    }
                }

                // Added only after the procedure has succeeded, so a failing call leaves no
                // instance that claims an exclusion.
                instances.Add(this);

                this.MarkAllExcluded();
            }
        }

        /// <summary>
        /// Executes the ClearFIDExcludePerimeterCheck stored procedure if this is the only or last instance.
        /// </summary>
        private void ClearExclusion()
        {
            this.IsInstanceDisposed(true);

            lock (lockObject)
            {
                // The shared list is read through its read-only wrapper, and the instance is
                // removed from it afterwards by Dispose.
                ReadOnlyCollection<JobPerimeterCheckExclude> instances = GetExcludingInstances(this.Connection);

                if (instances.Count == 0)
                {
                    throw new InvalidOperationException("instance list is empty");
                }

                // Clear exclusion if this is the only or last instance.
                if (instances[0] == this)
                {
                    if (instances.Count > 1)
                    {
                        // The first instance must be disposed last, otherwise this throws and
                        // Dispose stops before removing it or setting the disposed flag.
                        throw new InvalidOperationException("Other instances of JobPerimeterCheckExclude are not disposed.");
                    }

                    using (Command aCommand = new Command(ClearFIDExcludePerimeterCheck, this.Connection))
                    {
                        aCommand.CommandType = CommandType.StoredProcedure;
                        aCommand.ExecuteNonQuery();
                    }

                    this.MarkAllNotExcluded();
                }
            }
        }

        /// <summary>
        /// Mark all instances as excluded.
        /// </summary>
        private void MarkAllExcluded()
        {
            this.IsInstanceDisposed(true);

            lock (lockObject)
            {
                foreach (JobPerimeterCheckExclude instance in GetInstances(this.connection))
                {
                    if (!instance.IsExcluded)
                        instance.IsExcluded = true;
                }
            }
        }

        /// <summary>
        /// Mark all instances as not excluded.
        /// </summary>
        private void MarkAllNotExcluded()
        {
            this.IsInstanceDisposed(true);

            lock (lockObject)
            {
                foreach (JobPerimeterCheckExclude instance in GetInstances(this.connection))
                {
                    if (instance.IsExcluded)
                        instance.IsExcluded = false;
                }
            }
        }
        #endregion

        #region public static Methodes

        /// <summary>
        /// Gets the list of excluding instances of the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The list of excluding instances.</returns>
        private static List<JobPerimeterCheckExclude> GetInstances(TBConnection connection)
        {
            List<JobPerimeterCheckExclude> instances;
            // The list is created lazily on first access and stays stored on the connection for
            // later calls.
            if (connection.UserTags.TryGetValue<List<JobPerimeterCheckExclude>>(userTagKey, out instances) == false)
            {
                instances = new List<JobPerimeterCheckExclude>();
                connection.UserTags.Add<List<JobPerimeterCheckExclude>>(userTagKey, instances);
            }

            return instances;
        }

        /// <summary>
        /// Gets the excluding instances.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The excluding instances as read-only collection.</returns>
        public static ReadOnlyCollection<JobPerimeterCheckExclude> GetExcludingInstances(TBConnection connection)
        {
            return GetInstances(connection).AsReadOnly();
        }

        /// <summary>
        /// Check if there is an exclusion for a feature.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The fid of the feature.</param>
        /// <returns>true if the feature is excluded.</returns>
        public static bool IsFeatureExcluded(TBConnection connection, long fid)
        {
            foreach (JobPerimeterCheckExclude jobPerimeterCheckExclude in GetInstances(connection))
            {
                // Reads the field directly, so instances that are already disposed do not throw
                // here.
                if (jobPerimeterCheckExclude.featureFID == fid)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region implementation of IDisposable
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// Executes the ClearFIDExcludePerimeterCheck stored procedure.
        /// </summary>
        public void Dispose()
        {
            if (this.IsInstanceDisposed(false))
                return;

            // On a closed or disposed connection no clearing is done; on a closed connection the
            // instance is still removed from the list.
            if (this.Connection.IsOpen && !this.Connection.IsDisposed)
            {
                // Locks the connection as well, so the clear and the removal happen as one step
                // with respect to other code locking it.
                lock (this.Connection)
                {
                    this.ClearExclusion();
                    GetInstances(this.Connection).Remove(this);
                }
            }
            else if (!this.Connection.IsDisposed)
            {
                lock (lockObject)
                {
                    GetInstances(this.Connection).Remove(this);
                }
            }

            // Done before the disposed flag is set, because the setter does not check for disposal
            // while the getter does.
            this.Connection = null;

            GC.SuppressFinalize(this);

            this.disposed = true;
        }

        private bool IsInstanceDisposed(bool throwException)
        {
            if (this.disposed && throwException)
            {
                throw new ObjectDisposedException(typeof(JobPerimeterCheckExclude).FullName);
            }

            return this.disposed;
        }

        #endregion
    }
}
