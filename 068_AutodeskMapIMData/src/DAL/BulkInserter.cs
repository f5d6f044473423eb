using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// This class offers methods to bulk insert features into the
    /// industry model database using all the advantages and specialities
    /// of the different kinds of databases. It may use direct path loading
    /// whenever possible to improve the performance further.
    /// </summary>
    /// <remarks>
    /// The bulk inserter may never insert points or lines with the same coordinates
    /// (i.e. a line with 0 length or a point with only one coordinate defined) as this
    /// does not make sense in reality.
    /// If you intentially use direct loading in this case you may cause the industry model
    /// to behave unexpectedly. (I.e. due to direct path loading, some spatial indices may not be
    /// updated. Thus, a query on these indices may then give incorrect results.)
    /// </remarks>
    public abstract class BulkInserter : AbstractFeatureHandler
    {
        /// <summary>
        /// Returns the method used by the BulkInserter.
        /// </summary>
        public abstract InsertMethod Method
        {
            get;
        }


        /// <summary>
        /// Gets the connection associated with this bulk inserter.
        /// </summary>
        public abstract TBConnection Connection
        {
            get;
        }


        /// <summary>
        /// Wraps this <see cref="BulkInserter"/> instance so that inserter will
        /// guarantee that features are inserted in the order of adding
        /// them to this instance even if this instance currently has a
        /// reduced performance because of it.
        /// </summary>
        /// <param name="dispose">Determines if the resulting wrapper instance
        /// will dispose the current instance when the wrapper is disposed.</param>
        /// <returns>A bulk inserter that will only outperform the current
        /// instance if items are added alternated to different feature classes.</returns>
        public virtual BulkInserter KeepOrder(bool dispose)
        {
            // Each call returns a new wrapper; with dispose true, disposing the wrapper also
            // disposes this instance.
            return new KeepOrderWrapper(this, dispose);
        }


        /// <summary>
        /// Creates a bulk inserter for not optimized insertion.
        /// </summary>
        /// <param name="connection">The connection to use for bulk insert.</param>
        /// <returns>A bulker inserter instance for inserting the features.</returns>
        [DelegationMethod]
        public static BulkInserter Create(TBConnection connection, InsertMethod method)
        {
            return Create(connection, method, null);
        }

        /// <summary>
        /// Creates a bulk inserter with the given method and connection.
        /// No symbol tables or -attributes are generated.
        /// </summary>
        /// <param name="connection">The connection to use for bulk insert.</param>
        /// <param name="method">The <see cref="InsertMethod"/> to use for inserting the features.</param>
        /// <param name="tempDirectory"></param>
        /// <returns>A bulker inserter instance for inserting the features with the given method.</returns>
        [DelegationMethod]
        public static BulkInserter Create(TBConnection connection, InsertMethod method, DirectoryInfo tempDirectory)
        {
            // The concrete inserter depends on the factory registered for the connection's
            // database.
            Factory factory = Factory.GetInstance(connection);
            return factory.CreateBulkInserter(connection, method, tempDirectory);
        }

        /// <summary>
        /// Constructs an empty instance of <see cref="BulkInserter"/>.
        /// </summary>
        protected BulkInserter()
        {
        }


        #region KeepOrderWrapper

        private class KeepOrderWrapper : BulkInserter
        {
            private readonly BulkInserter inner;
            private readonly object lockObject;
            private readonly bool dispose;
            /// <summary>
            /// The feature class of the last handled feature; it is finished before any feature of
            /// another class is passed on.
            /// </summary>
            private FeatureClass lastUsedFc;


            public KeepOrderWrapper(BulkInserter inner, bool dispose)
            {
                if (inner == null)
                {
                    throw new ArgumentNullException("inner");
                }

                this.inner = inner;
                this.dispose = dispose;
                this.lockObject = new object();
            }


            public override InsertMethod Method
            {
                get { return inner.Method; }
            }


            public override TBConnection Connection
            {
                get { return inner.Connection; }
            }


            public override void HandleFeature(Feature feature)
            {
                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }
                lock (lockObject)
                {
                    // A change of class finishes the previous class first, so rows reach the inner
                    // inserter in the order they were added.
                    if (lastUsedFc != null
                        && !feature.FeatureClass.Equals(lastUsedFc))
                    {
                        inner.FeatureClassFinished(lastUsedFc);
                        lastUsedFc = null;
                    }
                    inner.HandleFeature(feature);
                    // Set after the inner call, so if that call throws, the previous class stays
                    // pending.
                    lastUsedFc = feature.FeatureClass;
                }
            }


            public override void FeatureClassFinished(FeatureClass featureClass)
            {
                if (featureClass == null)
                {
                    throw new ArgumentNullException("featureClass");
                }
                lock (lockObject)
                {
                    // Only the pending class is finished; finishing any other class is ignored,
                    // because a class is already finished when the next class starts.
                    if (featureClass.Equals(lastUsedFc))
                    {
                        inner.FeatureClassFinished(lastUsedFc);
                        lastUsedFc = null;
                    }
                }
            }


            [DelegationMethod]
            public override void WaitForCompletion(FeatureClass featureClass)
            {
                // Waits on the requested class in the inner inserter.
                inner.WaitForCompletion(featureClass);
            }


            [DelegationMethod]
            public override void WaitForCompletion()
            {
                inner.WaitForCompletion();
            }


            [DelegationMethod]
            protected override void Dispose(bool disposing)
            {
                // The inner inserter is left open when the wrapper does not own it.
                if (dispose)
                {
                    inner.Dispose(disposing);
                }
            }
        }

        #endregion


        #region InsertMethod

        /// <summary>
        /// Defines the way the industry model is fed.
        /// </summary>
        public enum InsertMethod
        {
            /// <summary>
            /// Inserts the features into the database without any optimization.
            /// </summary>
            NoOptimizations,
            /// <summary>
            /// Inserts the features into the database via the API and some
            /// extra optimization. Triggers will be activated and a standard
            /// insert will be performed.
            /// </summary>
            API,
            /// <summary>
            /// Inserts the features into the database via SQL Inserts and
            /// doesn't stream all properties, which results in a
            /// performance gain.
            /// Triggers will be activated and a standard insert will be performed.
            /// </summary>
            SQL,
            /// <summary>
            /// Inserts the features into the database via direct path loading without
            /// firing triggers. This results in a performance gain.
            /// </summary>
            Direct,
            /// <summary>
            /// Inserts the features into the database through a temporary table.
            /// </summary>
            Temp,
            /// <summary>
            /// Inserts the features into the database through a temporary table without its data.
            /// </summary>
            TempSkipData,
            /// <summary>
            /// Inserts the features into the database with the legacy insert.
            /// </summary>
            LegacyInsert,
            /// <summary>
            /// Inserts the features into the database with the legacy insert, committing in parts.
            /// </summary>
            LegacyInsertPartialCommitable,
            /// <summary>
            /// Inserts the features into the database with array inserts (the Oracle data import's default).
            /// </summary>
            ArrayInsert
        }

        #endregion
    }
}
