using System.Collections.Generic;

using Autodesk.Map.IM.Data.Provider.Common;
using System.Threading;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// This class is used to read a ton of rows from a query.
    /// </summary>
    /// <exception cref="InvalidOperationException">ReadRows must not be used on the same thread concurrently. If that
    /// is tried an InvalidOperationException is thrown.</exception>
    /// <remarks>
    /// BulkReader is marked as obsolete, but it has not been deprecated entirely. For the current version the
    /// class is still available in binary form. Future versions may or may not support this class.
    /// </remarks>
#warning Stop all use of BulkReader, use Autodesk.Map.IM.Data.FeatureClass.GetFeatures(..), Autodesk.Map.IM.Data.DBTable.GetRows(..), Autodesk.Map.IM.Data.DAL.Queries.Query, or ITable.Select(..) instead.
    [System.Obsolete("This class is obsolete. Please use one of the following alternatives: Autodesk.Map.IM.Data.FeatureClass.GetFeatures(..), Autodesk.Map.IM.Data.DBTable.GetRows(..), Autodesk.Map.IM.Data.DAL.Queries.Query, or ITable.Select(..).")]
    public class BulkReader : System.IDisposable
    {
        /// <summary>
        /// Whether to allow the BulkReader to use threads or not.
        /// <para>None - No use of threads are allowed.</para>
        /// <para>High - The BulkReader is allowed to use threads.
        /// The thread count is dependent on the data source.</para>
        /// </summary>
        public enum OptimizationLevel
        {
            /// <summary>
            /// Don't optimize.
            /// </summary>
            None,

            /// <summary>
            /// Optimize in a safe manner.
            /// </summary>
            Safe,

            /// <summary>
            /// Optimize aggressively.
            /// </summary>
            High
        }

        private readonly Connection connection;

        private Common.CommonBulkReader commonBulkReader;

        private readonly List<DataParameter> parameters;

        #region Constructors

        /// <summary>
        /// Creates a bulkreader to read rows from the connection.
        /// </summary>
        /// <param name="optimizationLevel">The optimization level to use.</param>
        /// <param name="connection">The <see cref="Connection"/> to read from.</param>
        /// <param name="table">The name of the table to read from.</param>
        /// <param name="primaryKey">The name of the primarykey field.</param>
        /// <param name="primaryKeyType">The type of the primarykey.</param>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public BulkReader(OptimizationLevel optimizationLevel,
            Connection connection, string table, string primaryKey, System.Type primaryKeyType)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }

            this.connection = connection;
            this.commonBulkReader = this.connection.Identifier.Factory.CreateBulkReader(optimizationLevel,
                this.connection.CommonConnection, table, primaryKey, primaryKeyType);

            this.parameters = new List<DataParameter>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the optimization level.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public OptimizationLevel Level
        {
            get
            {
                return (OptimizationLevel)commonBulkReader.Level;
            }
        }

        /// <summary>
        /// Gets the connection that is read from.
        /// </summary>
        public Connection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Gets the name of the table that is read from.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public string Table
        {
            get
            {
                return commonBulkReader.Table;
            }
        }

        /// <summary>
        /// Gets the name of the primary key field.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public string PrimaryKey
        {
            get
            {
                return commonBulkReader.PrimaryKey;
            }
        }

        /// <summary>
        /// Gets or sets the "where" clause to use when obtaining rows from the table.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public string Condition
        {
            get
            {
                return commonBulkReader.Condition;
            }
            set
            {
                commonBulkReader.Condition = value;
            }
        }

        /// <summary>
        /// Gets the parameters of the condition clause.
        /// </summary>
        public List<DataParameter> Parameters
        {
            get
            {
                return parameters;
            }
        }

        /// <summary>
        /// Gets or sets the order clause.
        /// </summary>
        public string OrderClause
        {
            get
            {
                return commonBulkReader.OrderClause;
            }
            set
            {
                commonBulkReader.OrderClause = value;
            }
        }

        /// <summary>
        /// Gets a list of fields (and their types) which are readable.
        /// </summary>
        [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
        public IList<KeyValuePair<string, System.Type>> FieldsToRead
        {
            get
            {
                return commonBulkReader.FieldsToRead;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the rows from the <see cref="Connection"/>.
        /// It is important that you enumerate the rows
        /// immediately when they are yielded since the same
        /// array will be reused on each iteration.
        /// <para>The amount of objects and its type is dependent on
        /// the table that is being read from.</para>
        /// </summary>
        /// <returns>A <see cref="IEnumerable{T}"/> of object arrays which can be
        /// used to enumerate all rows.</returns>
        /// <exception cref="InvalidOperationException">ReadRows must not be used on the same thread concurrently. If that
        /// is tried an InvalidOperationException is thrown.</exception>
        public System.Collections.Generic.IEnumerable<object[]> ReadRows()
        {
            // The parameters are rebuilt on every call, so changes to Parameters take effect on
            // the next read.
            commonBulkReader.Parameters.Clear();
            foreach (var parameter in parameters)
            {
                Autodesk.Map.IM.Data.Provider.Common.CommonDataParameter commondataparameter =
                    this.connection.Identifier.Factory.CreateDataParameter(parameter.Values);
                this.commonBulkReader.Parameters.Add(commondataparameter);
            }

            // Each yielded array is reused by the next step. Copy any values you need before
            // advancing.
            return commonBulkReader.ReadRows();
        }

        #endregion Methods

        #region IDisposable Members

        /// <summary>
        /// Disposes the bulk reader and all resources that it holds.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the bulk reader and all resources that it holds.
        /// </summary>
        /// <param name="disposing">True if disposing from other methods in the code.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose must be called on the reader captured here, which is the same one the swap
            // below compares against.
            Common.CommonBulkReader reader = this.commonBulkReader;
            // Calling Dispose more than once has no effect once the reader is disposed.
            if (reader.IsDisposed)
            {
                return;
            }
            if (disposing)
            {
                // threadsafe disposal:
                if (Interlocked.CompareExchange(ref this.commonBulkReader, new Common.DisposedBulkReader(reader), reader) == reader)
                {
                    reader.Dispose();
                }
            }
        }
        #endregion IDisposable Members
    }
}
