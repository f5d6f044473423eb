using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using System.Globalization;
using System.Text;
using System.Threading;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Validation;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "DbConnection has exactly the same dependency on CommonConnection.")]
    public class Connection : IDbConnection, IEquatable<Connection>
    {
        /// <summary>
        /// Pooling is off unless a caller asks for it through the two-argument constructor.
        /// </summary>
        private const bool defaultPooling = false;

        /// <summary>
        /// Name of the default table space property in database settings
        /// </summary>
        internal const string DefaultTableSpace = "DefaultTablespace";

        /// <summary>
        /// Name of the temporary table space property in database settings
        /// </summary>
        internal const string TemporaryTableSpace = "TemporaryTablespace";

        internal const string IndexTableSpace = "IndexTablespace";

        private Privileges privileges;

        private CommonConnection commonConnection;

        private IJobSupport jobSupport;

        private IStructureSupport iStructureSupport;

        /// <summary>
        /// Maximum number of values in one IN list. Every IN builder in this class splits its input
        /// at this count.
        /// </summary>
        private const int IN_CONDITION_LENGTH = 200;

        /// <summary>
        /// Initializes a new (closed) instance of the <see cref="Connection"/> class.
        /// </summary>
        /// <param name="identifier">The connection identifier that identifies this connection.</param>
        [DelegationMethod]
        public Connection([NotNull]ConnectionIdentifier identifier) : this(identifier, defaultPooling)
        {
        }

        /// <summary>
        /// Initializes a new (closed) instance of the <see cref="Connection"/> class.
        /// </summary>
        /// <param name="identifier">The connection identifier that identifies this connection.</param>
        /// <param name="pooling">Specifies whether or not pooling should be used.</param>
        [DelegationMethod]
        public Connection([NotNull]ConnectionIdentifier identifier, bool pooling)
        {
            // The null check must come before the factory call, which dereferences identifier.
            if (identifier == null)
                throw new ArgumentNullException("identifier");

            // The factory of the identifier decides which database-specific connection does all
            // the delegated work.
            commonConnection = identifier.Factory.CreateConnection(identifier, pooling);
            // The back reference is set before the Created event fires, so handlers already see a
            // fully wired connection.
            commonConnection.Connection = this;

            //don't change this into "if (this is Connection)" as the truth function also returns "true" 
            //if another class is derived from Connection.
            if (GetType() == typeof(Connection))
            {
                //Make the Connection Created event fire
                InvokeConnectionCreated();
            }
        }

       

        private static ConnectionIdentifier CreateOracleConnectionIdentifier(string username, string password, string datasource)
        {
            // The datasource is stored as the Oracle service name.
            var identifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
            identifier.UserName = username;
            identifier.Password = password;
            identifier.ServiceName = datasource;
            return identifier;
        }

        /// <summary>
        /// Gets the <see cref="T:Autodesk.Map.IM.Data.Provider.Common.CommonConnection"/> that belongs to this connection.
        /// </summary>
        /// <value>
        /// The <see cref="T:Autodesk.Map.IM.Data.Provider.Common.CommonConnection"/> that belongs to this connection.
        /// </value>
        public CommonConnection CommonConnection
        {
            get
            {
                return commonConnection;
            }
        }

        /// <summary>
        /// Gets the maximum length of names (such as document names).
        /// </summary>
        /// <seealso cref="IDatabaseInfo.MaxDocNameLength"/>
        [Obsolete("Please use the validation framework in Tools instead (Autodesk.Map.IM.Tools.Validation.ValidationFactory.Instance.Validate(value, ValidationTarget.DocumentName, out exceptions))", true)]
        [DelegationMethod]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Type names are explicitly required in the name of this member.")]
        public int MAX_NAME_LENGTH
        {
            get
            {
                return commonConnection.MaxUserNameLength;
            }
        }

        

        /// <summary>
        /// Gets a value indicating whether the underlying database connection is open or not. 
        /// </summary>
        [DelegationMethod]
        public bool IsOpen
        {
            get
            {
                return commonConnection.IsOpen;
            }
        }

        /// <summary>
        /// The String you can use to show the connected server version
        /// </summary>
        [DelegationMethod]
        public string ServerVersion
        {
            get
            {
                return commonConnection.ServerVersion;
            }
        }

        /// <summary>
        /// The String you can use to show the client version.
        /// </summary>
        /// <remarks>
        /// This string is <b>not</b> dynamically retrieved from database.
        /// it is a fixed string specified explicitly by the DAL vendor.
        /// </remarks>
        [DelegationMethod]
        [Obsolete("This property is not supported any more.", true)]
        public string ClientVersion
        {
            get
            {
                return commonConnection.ClientVersion;
            }
        }

        [Obsolete("Use not all databases support a long key. Use IDatabaseInfo.ValidCoordinateSystems to get all supported coordinate systems; use IStructureSupport.GetSrid or GetCoordinateSystem to convert between spatial reference id's and coordinate system descriptions.", true)]
        public IDictionary<long, ICsDescription> ValidCsDescriptions
        {
            get
            {
                // Keyed by coordinate system id. A later entry with the same id replaces an
                // earlier one.
                Map.IM.Collections.Generic.HashMap<long, ICsDescription> retVal = new Map.IM.Collections.Generic.HashMap<long, ICsDescription>(Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
                IDatabaseInfo databaseInfo = DAL.Factory.GetInstance(this).CreateDatabaseInfo(this);
                foreach (CoordinateSystemDetails coordinateSystemDetails in databaseInfo.ValidCoordinateSystems)
                {
                    var cs = coordinateSystemDetails.CoordinateSystem;
                    retVal.Put(cs.Id, cs);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets a bool that indicates if the connection is disposed
        /// </summary>
        [DelegationMethod]
        public bool IsDisposed
        {
            get
            {
                return commonConnection.IsDisposed;
            }
        }

        /// <summary>
        /// Gets whether this database supports jobs and job nodes, that is;
        /// whether the method <see cref="GetJobNode(long)"/> might return 
        /// a valid node or not.
        /// </summary>
        [DelegationMethod]
        public bool SupportsJobs
        {
            get
            {
                // Asking this creates the structure support if it does not exist yet.
                return StructureSupport.SupportJobs();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the connection identifies an enterprise feature source.
        /// </summary>
        /// <value>
        /// <c>True</c> if the connection identifies an enterprise feature source; otherwise, <c>false</c>.
        /// </value>
        public bool EnterpriseMode
        {
            get
            {
                return Identifier.EnterpriseMode;
            }
        }

        /// <summary>
        /// Gets the privileges that are held by the user on this connection.
        /// </summary>
        /// <value>
        /// The privileges held by the user on this connection.
        /// </value>
        [NotNull]
        public Privileges Privileges
        {
            get
            {
                // Created on first access and then reused for the lifetime of this connection.
                if (privileges == null)
                {
                    privileges = new Privileges(this);
                }
                return privileges;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this connection has an active transaction.
        /// </summary>
        /// <value>
        /// <c>True</c> if this connection  has an active transaction; otherwise, <c>false</c>.
        /// </value>
        public bool HasActiveTransaction
        {
            get
            {
                // The active transaction is tracked by the common connection, not by this wrapper.
                return CommonConnection.Transaction != null;
            }
        }

        internal IJobSupport JobSupport
        {           
            get
            {
                if (jobSupport == null)
                {
                    // Created once from the factory and reused afterwards.
                    jobSupport = DAL.Factory.GetInstance(this).CreateJobSupport();
                }

                return jobSupport;

            }
        }

        /// <summary>
        /// Gets a value indicating whether this connection is a database administrator connection.
        /// </summary>
        /// <value>
        /// <c>True</c> if this connection is a database administrator connection; otherwise, <c>false</c>.
        /// </value>
        /// <remarks><para>
        /// By default, a connection does not point to a database administrator connection, unless the connection string or connection 
        /// identifier is modified. For Oracle connections, this is done by setting <see cref="ConnectionIdentifier.Oracle.AsSysDba"/> to <c>true</c>.
        /// </para>
        /// <para>
        /// Spatial Data Services (SDS) requires a database administrator connection for certain operations and/or SDS versions. Please see this connection's database
        /// settings for more information
        /// </para>
        /// </remarks>
        /// <seealso cref="ConnectionIdentifier.Oracle.AsSysDba"></seealso>
        [Obsolete("Use the AsSysDba property of the Oracle connection identifier instead, or a similar property for other connection identifiers.")]
        public bool IsDatabaseAdmin
        {
            get
            {
                return commonConnection.IsDatabaseAdmin;
            }
        }

        internal IStructureSupport StructureSupport
        {
            get
            {
                if (iStructureSupport == null)
                {
                    // Created once from the factory for this connection and reused by grants, jobs
                    // and sequence lookups.
                    iStructureSupport = DAL.Factory.GetInstance(this).CreateStructureSupport(this);
                }
                return iStructureSupport;
            }
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <remarks>if include is false, result will be the logical inverse (NOT IN) of expected expression.</remarks>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static string BuildInCondition([NotNull]string columnName, [NotNull]IEnumerable ids)
        {
            return BuildInCondition(columnName, ids, true);
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="include">Whether to include or exclude the given values.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <remarks>if include is false, result will be the logical inverse (NOT IN) of expected expression.</remarks>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.")]
        public static string BuildInCondition([NotNull]string columnName, [NotNull]IEnumerable ids, bool include)
        {
            if (string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");
            if (ids == null)
                throw new ArgumentNullException("ids");

            // The input is copied into a list first, so the enumerable is read only once and can
            // be cut into ranges.
            var idList = new ArrayList();
            foreach(object id in ids)
            {
                idList.Add(id);
            }

            // An empty IN list is not valid SQL, so a constant expression stands in: "1 = 0"
            // matches nothing for include, and "1 = 1" matches everything for exclude.
            if (idList.Count == 0)
            {
                //NOTE: since SIT does not support 0-parameter arithmetic, a false expression must be built manually
                return include ? "1 = 0" : "1 = 1";
            }

            // The starting capacity is only a size estimate of about 7 characters per id. The
            // builder grows as needed.
            var sb = new StringBuilder(idList.Count * 7);

            while (idList.Count > 0)
            {
                // Take at most IN_CONDITION_LENGTH values per clause. For example, 450 ids give
                // clauses of 200, 200 and 50 values, joined by OR for include or AND for exclude.
                var remainingList = idList.GetRange(0, idList.Count > IN_CONDITION_LENGTH ? IN_CONDITION_LENGTH : idList.Count);

                if (sb.Length > 0)
                {
                    if (include)
                    {
                        sb.Append(" OR ");

                    }
                    else
                    {

                        sb.Append(" AND ");
                    }
                }

                if (include)
                {
                    sb.Append(columnName).Append(" IN (");
                }
                else
                {
                    sb.Append(columnName).Append(" NOT IN (");
                }

                
                foreach (object obj in remainingList)
                {
                    // The string data type must be enclosed in single quotes, as well as characters for other data types such as date.

                    string objAsString = obj as string;
                    // Non-string values are written with their own ToString form and without
                    // quotes. Only strings are quoted.
                    if (objAsString == null)
                    {
                        sb.Append(obj).Append(",");
                    }
                    else
                    {
                        // Single quotes are doubled so the value stays inside its literal, for
                        // example O'Brien becomes 'O''Brien'.
                        objAsString = objAsString.Replace("'", "''");
                        sb.Append('\'').Append(objAsString).Append("',");
                    }
                }

                //remove last comma from the idlist.
                sb.Length = sb.Length - 1;

                sb.Append(")");

                //remove number of ids as specified above.
                idList.RemoveRange(0, idList.Count > IN_CONDITION_LENGTH ? IN_CONDITION_LENGTH : idList.Count);
            }

            // The whole chain is wrapped in brackets so that an OR of several clauses binds as one
            // term when combined with other conditions.
            return sb.Insert(0, '(').Append(')').ToString();
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <returns>The resulting SQL expression and parameter-values.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static IList<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditions([NotNull]string columnName, [NotNull]ICollection<long> ids)
        {
            return BuildMultipleInConditions(columnName, ids, "id");
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <returns>The resulting SQL expression and parameter-values.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable([NotNull]string columnName, [NotNull]ICollection<long> ids)
        {
            return BuildMultipleInConditionsEnumerable(columnName, ids, "id");
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>The resulting SQL expression and parameter-values.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.")]
        public static IList<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditions([NotNull]string columnName, [NotNull]ICollection<long> ids, [NotNull]string parameterName)
        {
            // The list only materializes the pairs of the enumerable overload, so argument errors
            // from that overload surface here, during the loop.
            List<KeyValuePair<string, IList<DataParameter>>> result = new List<KeyValuePair<string, IList<DataParameter>>>((ids.Count + IN_CONDITION_LENGTH - 1) % IN_CONDITION_LENGTH);
            foreach (KeyValuePair<string, IList<DataParameter>> pair in BuildMultipleInConditionsEnumerable(columnName, ids, parameterName))
            {
                result.Add(pair);
            }
            return result;
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>The resulting SQL expression and parameter-values.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable([NotNull]string columnName, [NotNull]ICollection<long> ids, [NotNull]string parameterName)
        {
            return BuildMultipleInConditionsEnumerable(columnName, ParameterType.Number, ids, parameterName);
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// This method returns SQL expressions composed of 'IN' clauses in the case 
        /// of value counts exceeding the maximum number of values per 'IN' clause.  This is required to support a large number
        /// of values in the 'IN' clause.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="dataType">the data type of the values.</param>
        /// <param name="values">The collection containing the finite values contained in the right operand.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>The resulting SQL expression and parameter-values.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="values"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.")]
        public static IEnumerable<KeyValuePair<string, IList<DataParameter>>> BuildMultipleInConditionsEnumerable([NotNull]string columnName, ParameterType dataType, [NotNull]IEnumerable values, [NotNull]string parameterName)
        {
            // This is an iterator method, so these argument checks only run on the first MoveNext
            // of the result, not when the method is called.
            if (columnName == null)
                throw new ArgumentNullException("columnName");
            if (values == null)
                throw new ArgumentNullException("values");
            if (string.IsNullOrEmpty(parameterName))
                throw new ArgumentException("parameterName");

            List<object> temporaryIds = new List<object>();
            IEnumerator valueEnum = values.GetEnumerator();
            while(valueEnum.MoveNext())
            {
                temporaryIds.Add(valueEnum.Current);
                // Values are collected in batches of IN_CONDITION_LENGTH, and one condition is
                // yielded per full batch. For example, 450 values yield batches of 200, 200 and
                // 50. Each batch is built by a separate BuildInCondition call, so parameter names
                // restart at paramName0 in every yielded pair. Each pair must therefore go into
                // its own statement with its own parameter list.
                if(temporaryIds.Count == IN_CONDITION_LENGTH)
                {
                    IList<DataParameter> parameters;
                    string inCondition = BuildInCondition(columnName, dataType, temporaryIds, true, parameterName, out parameters);
                    yield return new KeyValuePair<string, IList<DataParameter>>(inCondition, parameters);
                    // Clearing the batch is fine here, because the yielded pair already holds the
                    // built text and its own parameter list.
                    temporaryIds.Clear();
                }
            }
            // A trailing partial batch is emitted here. An empty input yields no pairs at all, not
            // a constant expression.
            if(temporaryIds.Count > 0)
            {
                IList<DataParameter> parameters;
                string inCondition = BuildInCondition(columnName, dataType, temporaryIds, true, parameterName, out parameters);
                yield return new KeyValuePair<string, IList<DataParameter>>(inCondition, parameters);
            }
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="parameters">The resulting parameter-values.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="parameters"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static string BuildInCondition([NotNull]string columnName, [NotNull]ICollection<long> ids, [NotNull]out IList<DataParameter> parameters)
        {
            return BuildInCondition(columnName, ids, true, out parameters);
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="include">Whether to include or exclude the given values.</param>
        /// <param name="parameters">The resulting parameter-values.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <remarks>if include is false, result will be the logical inverse (NOT IN) of expected expression.</remarks>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="parameters"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static string BuildInCondition([NotNull]string columnName, [NotNull]ICollection<long> ids, bool include, [NotNull]out IList<DataParameter> parameters)
        {
            return BuildInCondition(columnName, ids, include, "id", out parameters);
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="ids">The collection containing the finite values contained in the right operand.</param>
        /// <param name="include">Whether to include or exclude the given values.</param>
        /// <param name="paramName">The prefix to use for the parameter names.</param>
        /// <param name="parameters">The resulting parameter-values.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <remarks>if include is <c>false</c>, result will be the logical inverse (<c>NOT IN</c>) of expected expression.</remarks>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="ids"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="paramName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="parameters"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.", true)]
        public static string BuildInCondition([NotNull]string columnName, [NotNull]ICollection<long> ids, bool include, [NotNull]string paramName, [NotNull]out IList<DataParameter> parameters)
        {
            return BuildInCondition(columnName, ParameterType.Number, ids, include, paramName, out parameters);
        }

        /// <summary>
        /// Builds an expression that is allowed in SQL statements,
        /// that evaluates whether the left operand is contained in the right operand,
        /// by OR'ing all elements of the finite list of values contained in the right operand.
        /// </summary>
        /// <param name="columnName">The name of the column that is the left operand.</param>
        /// <param name="dataType">the data type of the values.</param>
        /// <param name="values">The collection containing the finite values contained in the right operand.</param>
        /// <param name="include">Whether to include or exclude the given values.</param>
        /// <param name="paramName">The prefix to use for the parameter names.</param>
        /// <param name="parameters">The resulting parameter-values.</param>
        /// <returns>The resulting SQL expression.</returns>
        /// <remarks><para>if include is <c>false</c>, result will be the logical inverse (<c>NOT IN</c>) of expected expression.</para>
        /// <para><b>Be careful!</b> Results returned by this method can only be used as a single 
        /// argument to a function.</para></remarks>
        /// <exception cref="ArgumentNullException">
        /// 	<para><paramref name="columnName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="values"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="paramName"/> is <c>null</c>.</para>
        /// 	<para>-or-</para>
        /// 	<para><paramref name="parameters"/> is <c>null</c>.</para>
        /// </exception>
        [NotNull]
        [Obsolete("Use the BuildMultipleInConditionsEnumerable extension methods (defined in Topbase.Data.DAL) or ISqlBuilder.BuildMultipleInConditionsEnumerable instead.")]
        public static string BuildInCondition([NotNull]string columnName, ParameterType dataType, [NotNull]IEnumerable values, bool include, [NotNull]string paramName, [NotNull]out IList<DataParameter> parameters)
        {
            if (columnName == null)
                throw new ArgumentNullException("columnName");
            if (values == null)
                throw new ArgumentNullException("values");
            if (string.IsNullOrEmpty(paramName))
                throw new ArgumentException("parameterName");

            //assure upper case column name and optimize speed.
            columnName = columnName.ToUpperInvariant();

            // The format string appends the parameter index to the prefix, for example "id" with
            // index 3 gives "id3".
            string paramNameFormat = paramName + "{0}";
            int valueCount = 0;

            string lastParameterName = null;
            parameters = new List<DataParameter>();

            StringBuilder result = new StringBuilder();
            // The counter is reset to 0 whenever a clause opens and counts values in the current
            // clause.
            int currentLength = IN_CONDITION_LENGTH;
            foreach(object value in values)
            {
                //handle max of IN_CONDITION_LENGTH ids per in condition
                if(currentLength == IN_CONDITION_LENGTH)
                {
                    if(include)
                    {
                        // A length above 1 means a clause is already open and ends in a comma.
                        // That comma becomes the closing bracket before the next clause is joined:
                        // "or" for include, "and" for exclude.
                        if(result.Length > 1)
                        {
                            //remove comma from last string
                            result[result.Length - 1] = ')';    //close bracket of last in condition
                            result.Append(" or ");  //add or as connection of in conditions
                        }

                        result.Append(columnName);
                        result.Append(" in (");  //open first bracket for comparing operator "in" expecting a set
                    }
                    else
                    {
                        if(result.Length > 1)
                        {
                            result[result.Length - 1] = ')';
                            result.Append(" and ");
                        }

                        result.Append(columnName);
                        result.Append(" not in (");
                    }

                    currentLength = 0;
                }

                // Names come from paramName plus the running parameter count, such as id0, id1 and
                // so on. The count is not reset per clause, so names stay unique across all
                // clauses of one expression.
                lastParameterName = string.Format(CultureInfo.InvariantCulture, paramNameFormat, parameters.Count);
                result.Append(':');
                result.Append(lastParameterName);
                result.Append(',');

                // Each value is converted through GetParameterBindingValue before it is bound, and
                // the parameter carries dataType.
                object parameterValue = GetParameterBindingValue(value, dataType, null);
                parameters.Add(new DataParameter(lastParameterName, dataType, parameterValue, ParameterDirection.Input));

                ++currentLength;
                ++valueCount;
            }

            // With no values there is no valid IN list, so a constant false (include) or true
            // (exclude) expression is returned. parameters is left as an empty list.
            if (valueCount == 0)
            {
                return include ? "1=0" : "1=1";
            }
            else if (valueCount == 1)
            {
                // A single value discards the built "in (" text and produces a plain comparison,
                // for example "COL=:id0" or "not COL=:id0". The one parameter is kept.
                result.Length = 0;
                if (!include)
                {
                    result.Append("not ");
                }
                result.Append(columnName);
                result.Append("=:");
                Debug.Assert(lastParameterName != null);
                result.Append(lastParameterName);
                return result.ToString();
            }
            else
            {
                // Replace the trailing comma of the last clause with its closing bracket.
                result[result.Length - 1] = ')';
                // Outer brackets are added only when several clauses were joined. For example, 201
                // values give "(COL in (:id0,...,:id199) or COL in (:id200))", so the or-chain
                // stays one unit inside a larger AND.
                if (valueCount > IN_CONDITION_LENGTH)
                {
                    result.Insert(0, '(');
                    result.Append(')');
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Converts a value to a type that can be used in a in bind.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="type">The data type to convert the value to.
        /// Pass in null to explicitly set a parameter value to null rather than DBNull.Value.</param>
        /// <param name="geomInfoGetter">Delegate that fetches srid and dimensions of the geometry to be added.
        /// Only required for ParameterType.Geometry.</param>
        /// <returns>The converted value.</returns>
        [CanBeNull]
        [Obsolete("Use the method in ISqlBuilder instead.", true)]
        public static object GetParameterBindingValue([CanBeNull]object value, ParameterType type, [NotNull]GetSridAndDimensions geomInfoGetter)
        {
            throw new NotImplementedException("Support for type not implemented");
        }
        [Obsolete("Only used for obsolete methods.", true)]
        public delegate KeyValuePair<int, int> GetSridAndDimensions();

        /// <summary>
        /// Changes db connection database.
        /// </summary>
        /// <param name="databaseName">The database name.</param>
        [DelegationMethod]
        public void ChangeDatabase(string databaseName)
        {
            commonConnection.ChangeDatabase(databaseName);
        }

        void IDbConnection.ChangeDatabase(string databaseName)
        {
            ChangeDatabase(databaseName);
        }

        /// <summary>
        /// Begins a database transaction with the indicated isolation level.
        /// </summary>
        /// <param name="il">One of the <see cref="IsolationLevel"/> values.</param>
        /// <returns>A <see cref="Transaction"/> object representing the new transaction.</returns>
        [NotNull, DelegationMethod]
        public Transaction BeginTransaction(IsolationLevel il)
        {
            // The wrapper pairs this connection with the transaction started by the common
            // connection.
            return new Transaction(this, commonConnection.BeginTransaction(il));
        }

        [DelegationMethod]
        IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il)
        {
            return BeginTransaction(il);
        }

        /// <summary>
        /// Begins a database transaction.
        /// </summary>
        /// <returns>A <see cref="Transaction"/> object representing the new transaction.</returns>
        [NotNull, DelegationMethod]
        public Transaction BeginTransaction()
        {
            var trans = new Transaction(this, commonConnection.BeginTransaction());
            // OnBeginTransaction runs only from this parameterless overload.
            // BeginTransaction(IsolationLevel) does not call it, so overrides do not see those
            // transactions.
            OnBeginTransaction(trans);

            return trans;           
        }

        /// <summary>
        /// This hook is empty by default. It receives the wrapper after the underlying transaction
        /// has started.
        /// </summary>
        protected virtual void OnBeginTransaction([NotNull] Transaction transaction)
        {
            
        }

        [DelegationMethod]
        IDbTransaction IDbConnection.BeginTransaction()
        {
            return BeginTransaction();
        }

        /// <summary>
        /// Creates and returns a new <see cref="Command"/> object associated with this connection.
        /// </summary>
        /// <returns>A <see cref="Command"/> object initialized with this <see cref="Connection"/>.</returns>
        [NotNull, DelegationMethod]
        public Command CreateCommand()
        {
            var commonCommand = commonConnection.CreateCommand();
            return new Command(commonCommand, this);
        }

        [DelegationMethod]
        IDbCommand IDbConnection.CreateCommand()
        {
            return CreateCommand();
        }

        /// <summary>
        /// Closes the connection to the database.
        /// </summary>
        [DelegationMethod]
        public virtual void Close()
        {
            commonConnection.Close();
            // Closed is raised only after the underlying close returns. If that close throws, no
            // event fires.
            InvokeClosed(EventArgs.Empty);
        }

        [DelegationMethod]
        void IDbConnection.Close()
        {
            Close();
        }

       

        [DelegationMethod]
        public virtual void Open()
        {
            commonConnection.Open();
            // Opened is raised only after the underlying open succeeds.
            InvokeOpened(EventArgs.Empty);
        }

        [DelegationMethod]
        void IDbConnection.Open()
        {
            Open();
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <param name="asDatabaseAdmin">if set to <c>true</c> , a database admin connection is created</param>
        [DelegationMethod]
        [Obsolete("Call Open() and use the AsSysDba property of the Oracle connection identifier instead, or a similar property for other connection identifiers.")]
        public virtual void Open(bool asDatabaseAdmin)
        {
            var oracleIdentifier = Identifier as ConnectionIdentifier.Oracle;
            // Only Oracle identifiers take the flag. For any other identifier the argument has no
            // effect and a normal Open follows.
            if (oracleIdentifier != null)
                oracleIdentifier.AsSysDba = asDatabaseAdmin;
            Open();
        }

        #region IDbConnection Members

        /// <summary>
        /// Gets the current state of the connection.
        /// </summary>
        /// <value>
        /// A bitwise combination of the <see cref="ConnectionState"/> values.
        /// </value>
        [DelegationMethod]
        public ConnectionState State
        {
            get
            {
                return commonConnection.State;
            }
        }        

        [DelegationMethod]
        ConnectionState IDbConnection.State
        {
            get
            {
                return State;
            }
        }

        /// <summary>
        /// Gets the <see cref="ConnectionIdentifier"/> that identifies this connection.
        /// </summary>
        /// <value>
        /// The <see cref="ConnectionIdentifier"/> that identifies this connection.
        /// </value>
        [DelegationMethod]
        [NotNull]
        public ConnectionIdentifier Identifier
        {
            get
            {
                return commonConnection.Identifier;
            }
        }

        /// <summary>
        /// Gets or sets the connection string represented by this connection object.
        /// </summary>
        /// <value>
        /// The connection string used to open the database connection.
        /// </value>
        [DelegationMethod]
        public string ConnectionString
        {
            get
            {
                return commonConnection.ConnectionString;
            }
            set
            {
                commonConnection.ConnectionString = value;
            }
        }

        [DelegationMethod]
        string IDbConnection.ConnectionString
        {
            get
            {
                return ConnectionString;
            }
            set
            {
                ConnectionString = value;
            }
        }

        /// <summary>
        /// Retrieves the name of the database (Connection string -> Database).
        /// </summary>
        /// <value>The name of the current database or the name of the database to be used once a connection is open.</value>
        [DelegationMethod]
        public string Database
        {
            get
            {
                return commonConnection.Database;
            }
        }

        /// <summary>
        /// Gets the name of the current feature source 
        /// </summary>
        [DelegationMethod]
        public string FeatureSource
        {
            get
            {
                return commonConnection.FeatureSource;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether connection pooling should be used.
        /// </summary>
        /// <value>
        /// <c>true</c> if connection pooling should be used; otherwise, <c>false</c>.
        /// </value>
        [DelegationMethod]
        public bool Pooling
        {
            get
            {
                return commonConnection.Pooling;
            }
            set
            {
                commonConnection.Pooling = value;
            }
        }

        [DelegationMethod]
        string IDbConnection.Database
        {
            get
            {
                return Database;
            }
        }

        /// <summary>
        /// Gets the time (if any) to wait for a connection to open.
        /// </summary>
        /// <value>The time (in seconds) to wait for a connection to open.</value>
        [DelegationMethod]
        public int ConnectionTimeout
        {
            get
            {
                return commonConnection.ConnectionTimeout;
            }
        }

        [DelegationMethod]
        int IDbConnection.ConnectionTimeout
        {
            get
            {
                return ConnectionTimeout;
            }
        }
        #endregion

        /// <summary>
        /// Gets the next ID from the specified sequence.
        /// </summary>
        /// <param name="sequenceName">Name of the sequence.</param>
        /// <returns>The next ID from a sequence.</returns>
        public long GetNextID([NotNull] string sequenceName)
        {
            // Both null and empty names are rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(sequenceName))
                throw new ArgumentNullException("sequenceName");

            // Each call advances the sequence, so the returned value is consumed even if it is
            // never stored.
            return StructureSupport.GetSequenceValueAndIncrement(sequenceName);
        }

        /// <summary>
        /// Gets the next serial (autoincremental) ID from the specified table using the column name specified for its primary key (assuming the ID's have increasing numbers).
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columnName">Column name of the primary key field.</param>
        /// <returns>The next serial ID value of the specified table.</returns>
        /// <remarks>This function works only on tables which have auto incremental value defined while table creation.</remarks>
        public long GetNextID([NotNull] string tableName, [NotNull] string columnName)
        {
            // Ignore means no restriction around the 10000 boundary.
            return GetNextID(tableName, columnName, UseIDGreaterThan10000.Ignore);
        }

        /// <summary>
        /// Gets the next ID.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columnName">Column name of primary key field.</param>
        /// <param name="idGreater">The id greater.</param>
        /// <returns>The next ID value.</returns>
        /// <remarks>The <see cref="idGreater"/> parameter controls whether to only return IDs greater than, less than or either than 10000.  
        /// This is useful to prohibit using feature IDs which are less than 10000 if you plan to shape later on.</remarks>
        
        public long GetNextID([NotNull] string tableName, [NotNull] string columnName, UseIDGreaterThan10000 idGreater)
        {
            if (string.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");
            if (string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");

            ITable table;
            // Returns -1 when the table is not found in the schema, rather than throwing.
            if (this.GetSchemaInfo().TryGetTable(tableName, out table))
                return table.GetNextID(columnName, idGreater);

            return -1;
        }

        /// <summary>
        /// Gets the next serial (autoincremental) ID from the specified table using the column name specified for its primary key (assuming the ID's have increasing numbers).
        /// </summary>
        /// <param name="tableName">the name of the table.</param>
        /// <param name="columnName">column name of primarykey field.</param>
        /// <param name="lowerBound">Lower bound for ID.</param>
        /// <param name="upperBound">Upper bound for ID.</param>
        /// <param name="alternate">Alternate ID to return if none could be found.</param>
        /// <returns>the next serial ID value of the specified table</returns>
        /// <remarks>This function works only on tables which have auto incremental value defined while table creation.</remarks>
       
        public long GetNextID([NotNull] string tableName, [NotNull] string columnName, long lowerBound, long upperBound, long alternate)
        {
            if (string.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");
            if (string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException("columnName");

            ITable table;
            // Returns -1 when the table is not found in the schema. The alternate value applies
            // only inside the table's own lookup.
            if (this.GetSchemaInfo().TryGetTable(tableName, out table))
                return table.GetNextID(columnName, lowerBound, upperBound, alternate);

            return -1;
        }
        
        /// <summary>
        /// Creates the user with the specific properties.
        /// </summary>
        /// <param name="dbaConnection">A <see cref="Connection"/> to database administrator user - no not try to use 'regular' connection here</param>
        /// <param name="defaultTablespace">The default tablespace for the newly created user.</param>
        /// <param name="temporaryTablespace">The temporary tablespace MUST be specified for the newly created user.</param>
        [DelegationMethod]
        [Obsolete("Use overloaded method with IDatabaseSettings parameter", true)]
        public void CreateUser([NotNull] Connection dbaConnection, string defaultTablespace, string temporaryTablespace)
        {
            if (dbaConnection == null)
                throw new ArgumentNullException("dbaConnection");

            // set the DefaultTablespace property of the IDatabaseSettings
            IDatabaseSettings databaseSettings = this.GetDatabaseSettings();
            // These values reach the settings object only through reflection on properties of the
            // same names. Where such a property is missing, the value is dropped without an error.
            SetIDatabaseProperty(databaseSettings, DefaultTableSpace, defaultTablespace);
            SetIDatabaseProperty(databaseSettings, TemporaryTableSpace, temporaryTablespace);
            CreateUser(dbaConnection, databaseSettings);
        }

        /// <summary>
        /// Creates the user with the specific properties.
        /// </summary>
        /// <param name="dbaConnection">A <see cref="Connection"/> to database administrator user - no not try to use 'regular' connection here</param>
        /// <param name="databaseSettings">The IDatabaseSettings used to create the new database user.</param>
        [DelegationMethod]
        public void CreateUser([CanBeNull] Connection dbaConnection, IDatabaseSettings databaseSettings)
        {
            CommonConnection commonConnection = null;

            // A null administrator connection is passed on as a null common connection, and is
            // then also handed to CreateGrants.
            if (dbaConnection != null)
            {
                commonConnection = dbaConnection.commonConnection;
            }

            // Create user
            this.commonConnection.CreateUser(commonConnection, databaseSettings);

            // Create grants
            CreateGrants(dbaConnection);
        }

        /// <summary>
        /// Creates the grants for the current user.
        /// </summary>
        /// <param name="dbaConnection">A <see cref="Connection"/> to database administrator user - no not try to use 'regular' connection here.</param>
        [DelegationMethod]
        public void CreateGrants([CanBeNull] Connection dbaConnection)
        {
            // Create Rights for this user
            StructureSupport.CreateGrants(dbaConnection);
        }

        /// <summary>
        /// Drops the current user.
        /// </summary>
        /// <param name="dbaConnection">A <see cref="Connection"/> to database administrator user - no not try to use 'regular' connection here.</param>
        [DelegationMethod]
        public void DropUser([NotNull] Connection dbaConnection)
        {
            if (dbaConnection == null)
                throw new ArgumentNullException("dbaConnection");

            // Close the connection if neccessary (there're errors with ORACLE if the connection isn't closed!). 
            Close();

            // The drop runs through the administrator's common connection, not through this one.
            commonConnection.DropUser(dbaConnection.commonConnection);
        }

        /// <summary>
        /// Test if a specified user already exists.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        /// 	<c>true</c> if the specified user already exists; otherwise, <c>false</c>.
        /// </returns>
        [DelegationMethod]
        [Obsolete("Use IDatabaseInfo.UserExists instead. This method will only work for Oracle", false)]
        public bool ExistsUser(string userName)
        {
            return commonConnection.ExistsUser(userName);
        }

        /// <summary>
        /// Optimizes the database: cleans up all unavailable space, delete multiple user's 
        /// sessions, re-writes all tables and so on.
        /// </summary>
        /// <exception cref="ConnectionException">
        /// 	<para>If no connection is open.</para>
        /// </exception>
        [DelegationMethod]
        public void OptimizeDatabase()
        {
            ISchemaInfo schemaInfo = this.GetSchemaInfo();
            // Vacuum runs before Analyze, so statistics are gathered after the space has been
            // reclaimed.
            schemaInfo.Vacuum();
            schemaInfo.Analyze();
        }

        /// <summary>
        /// Determines whether the specified name can be used as the name of a table on this database.
        /// </summary>
        /// <param name="tableName">The string to test whether it can be used as the name of a table on this database.</param>
        /// <returns>
        /// 	<c>true</c> if the specified table name is a valid name; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTableNameValidOnDb([NotNull] string tableName)
        {
            ValidationExceptions exceptions;
            // The database-side check runs only when the general table-name validation has already
            // passed.
            return ValidationFactory.Instance.Validate(tableName, ValidationTarget.TableName, out exceptions) && this.GetSchemaInfo().TableNameIsValidOnDb(tableName);
        }

        /// <summary>
        /// Determines whether the specified table exists in this connection.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>
        /// 	<c>true</c> if exists table with the specified table name; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// <para>If this connection is a database-administrator connection, and therefore allows <b>any</b> table in any schema
        /// to be queried, the schema name must be prefixed to <paramref name="tableName"/>:</para>
        /// <code>
        /// // returns true even for database-administrator connections
        /// conn.ExistsTable( "schema.tablename" );
        /// </code>
        /// </remarks>
        public bool ExistsTable([NotNull]string tableName)
        {
            if (tableName == null)
                throw new ArgumentNullException("tableName");
            ValidationExceptions exceptions;
            // A schema-qualified name such as "schema.tablename" passes this check, as the remarks
            // require for administrator connections.
            if (!ValidationFactory.Instance.Validate(tableName, ValidationTarget.DocumentName | ValidationTarget.TableName, out exceptions))
                throw new ArgumentException("invalid tableName");

            ITable table;
            // Only existence matters here. The table object found is discarded.
            return this.GetSchemaInfo().TryGetTable(tableName, out table);
        }

        [Obsolete("use TBConnection.IsGuestUser or SysConnection.IsGuestUser instead.", true)]
        public virtual bool IsGuestUser
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Executes a query that does not return
        /// </summary>
        /// <param name="sql">The sql to execute that returns no result set.</param>
        /// <returns>The number of rows affected.</returns>
        public int ExecuteNonQuery(string sql)
        {
            // The command is disposed as soon as the statement returns, including when it throws.
            using (Command cmd = new Command(sql, this))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Executes a query that does not return
        /// </summary>
        /// <param name="sql">The sql to execute that returns no result set.</param>
        /// <param name="parameters">The parameters and their values.</param>
        /// <returns>The number of rows affected.</returns>
        public int ExecuteNonQuery(string sql, ICollection<DataParameter> parameters)
        {
            using (Command cmd = new Command(sql, this))
            {
                // Parameters are added before execution. Their names must match the placeholders
                // in sql.
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates an instance that implements <see cref="ISqlBuilder"/> that specifies how SQL queries are to be built for this connection.
        /// </summary>
        /// 
        /// <returns>
        /// The <see cref="ISqlBuilder"/> that's bound to this connection.
        /// </returns>
        /// 
        public ISqlBuilder CreateSqlBuilder()
        {
            return DAL.Factory.GetInstance(this).CreateSqlBuilder(this);
        }

        [Obsolete] //we don't call this anymore but in case any other client code calls it, we need to keep the obsolete function around
        private static bool IsValidIdentifierChar(char c)
        {
            // Only letters, digits, '_', '$' and '#' are accepted.
            if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                return false;

            return true;
        }

        [Obsolete] //we don't call this anymore but in case any other client code calls it, we need to keep the obsolete function around
        private static bool IsValidIdentifierStartChar(char c)
        {
            // The first character must be a letter, so digits, '_', '$' and '#' are rejected.
            if (!char.IsLetter(c))
                return false;

            return true;
        }

        /// <summary>
        /// This event is static, so handlers receive creations of every Connection and stay
        /// referenced until they are removed.
        /// </summary>
        public static event EventHandler<EventArgs> ConnectionCreated;

        protected void InvokeConnectionCreated()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot turn it into a null call.
            EventHandler<EventArgs> handler = ConnectionCreated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Set the value of a IDatabaseProperty 
        /// </summary>
        /// <param name="databaseSettings">The database setttings</param>
        /// <param name="propertyName">The name of the property</param>
        /// <param name="value">The value</param>
        internal void SetIDatabaseProperty([NotNull]IDatabaseSettings databaseSettings, [NotNull]string propertyName, [CanBeNull]object value)
        {
            if (databaseSettings == null)
                throw new ArgumentNullException("databaseSettings");
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            // The lookup uses the runtime type of the settings and public instance properties
            // only. A missing property name is skipped without an error, while a value of the
            // wrong type makes SetValue throw.
            Type type = databaseSettings.GetType();
            System.Reflection.PropertyInfo propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(databaseSettings, value, null);
            }
        }

        /// <summary>
        /// Occurs after a connection is opened.
        /// </summary>
        [field: SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "EventHandler<> is the preferred way for events.")]
        [field: SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Event naming done according to .NET conventions.")]
        public event EventHandler<EventArgs> Opened;

        /// <summary>
        /// Occurs after a connection is closed.
        /// </summary>
        [field: SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "EventHandler<> is the preferred way for events.")]
        [field: SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Event naming done according to .NET conventions.")]
        public event EventHandler<EventArgs> Closed;

        /// <summary>
        /// Occurs immediately before a non-query is executed.
        /// </summary>
        public event Map.IM.Events.CommandExecuteEventHandler ExecutingNonQuery;

        /// <summary>
        /// Occurs immediately before an array is executed.
        /// </summary>
        public event Map.IM.Events.CommandExecuteEventHandler ExecutingArray;

        /// <summary>
        /// Occurs immediately before a scalar is executed.
        /// </summary>
        public event Map.IM.Events.CommandExecuteEventHandler ExecutingScalar;

        /// <summary>
        /// Occurs immediately before a reader is executed.
        /// </summary>
        public event Map.IM.Events.CommandExecuteEventHandler ExecutingReader;

        /// <summary>
        /// Occurs when an <see cref="Map.IM.Exception.DelegationMethodAttribute"/>
        /// catches a database-related exception while executing a command.
        /// </summary>
        public event Map.IM.Events.CommandExecuteExceptionEventHandler ExecutingCommandException;

        /// <summary>
        /// Fires the <see cref="Opened"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void InvokeOpened([NotNull]EventArgs e)
        {
            // Same local-copy pattern as ConnectionCreated.
            EventHandler<EventArgs> handler = Opened;
            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Closed"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void InvokeClosed([NotNull]EventArgs e)
        {
            // Same local-copy pattern as ConnectionCreated.
            EventHandler<EventArgs> handler = Closed;
            if (null != handler)
                handler(this, e);
        }

        internal void OnExecutingNonQuery([NotNull]Map.IM.Events.CommandExecuteEventArgs e)
        {
            if (null != ExecutingNonQuery)
                ExecutingNonQuery(this, e);
        }

        internal void OnExecutingArray([NotNull]Map.IM.Events.CommandExecuteEventArgs e)
        {
            if (null != ExecutingArray)
                ExecutingArray(this, e);
        }

        internal void OnExecutingScalar([NotNull]Map.IM.Events.CommandExecuteEventArgs e)
        {
            if (null != ExecutingScalar)
                ExecutingScalar(this, e);
        }

        internal void OnExecutingReader([NotNull]Map.IM.Events.CommandExecuteEventArgs e)
        {
            if (null != ExecutingReader)
                ExecutingReader(this, e);
        }

        internal void OnExecutingCommandException([NotNull]Map.IM.Events.CommandExecuteExceptionEventArgs e)
        {
            if (null != ExecutingCommandException)
                ExecutingCommandException(this, e);
        }

        #region IDataMigration Members

        /// <summary>
        /// Determines whether the specified string is a valid identifier for the current database.
        /// </summary>
        /// <param name="s">The string to test (may have any case).</param>
        /// <returns></returns>
        /// <remarks>Requirements for identifiers </remarks>
        [Obsolete("Please use Autodesk.Map.IM.Tools.Validation.ValidationFactory.Instance.Validate instead", true)]
        public bool IsValidIdentifier([CanBeNull]string s)
        {
            ValidationExceptions exceptions;
            return ValidationFactory.Instance.Validate(s, ValidationTarget.Table, out exceptions);
        }

        /// <summary>
        /// Converts the specified string to one that is a valid identifier on this database.
        /// </summary>
        /// <param name="s">String to convert to a valid identifier.</param>
        /// <returns>A valid identifier.</returns>
        [NotNull]
        [Obsolete("Please don't use this anymore", true)]
        public string ConvertToIdentifier([NotNull]string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            StringBuilder sb = new StringBuilder(30);

            string trim = s.Trim();
            foreach (char c in trim)
            {
                // Any character outside letters, digits, '_', '$' and '#' becomes '_'. For
                // example, "my-table" becomes "my_table".
                if (IsValidIdentifierChar(c))
                    sb.Append(c);
                else
                    sb.Append("_");

                // Output stops at 30 characters, and any further input characters are ignored.
                if (sb.Length == 30)	//ADO.NET-identifiers are max 30 chars (for now).
                    break;
            }

            // An empty result, or one starting with a non-letter, gets an "A" prefix. For example,
            // "1abc" becomes "A1abc", and " " trims to empty and becomes "A".
            if (sb.Length == 0 || !IsValidIdentifierStartChar(sb[0])) //never empty or start with _ or number or $ or #
            {
                // At the 30-character cap the last character is dropped first so the prefixed
                // result still has 30 characters.
                if (sb.Length == 30) // can there be space for another letter?
                    sb.Length--;
                sb.Insert(0, "A");
            }

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Attaches one data item to the connection.
        /// </summary>
        /// <param name="key">The key which allows retrieving the attached data.</param>
        /// <param name="value">The value to attach, or <c>null</c> to remove the key-value-pair from the connection.</param>
        /// <param name="replaceExisting">Indicates whether the value should be replaced if an attached data item with the given key already exists.</param>
        /// <returns>
        /// Whether an operation was done, i.e. the value was set or the key-value-pair was removed.
        /// Returns <c>false</c> if <paramref name="replaceExisting"/> is <c>false</c> and there
        /// already exists an attached data item with the given key.
        /// </returns>
        public bool AttachData(object key, object value, bool replaceExisting)
        {
            // A null value removes the key instead of storing null. With replaceExisting false, an
            // existing key is left as it is and false is returned.
            return commonConnection.AttachData(key, value, replaceExisting);
        }

        /// <summary>
        /// Gets a data item that was attached to the connection.
        /// </summary>
        /// <param name="key">The key by which the attached data item is identified.</param>
        /// <param name="value">The attached data item, or <c>null</c> if not existent.</param>
        /// <returns>
        /// Whether a data item with the given key is attached to the connection.
        /// </returns>
        public bool TryGetAttachedData(object key, out object value)
        {
            return commonConnection.TryGetAttachedData(key, out value);
        }

        /// <summary>
        /// Removes the attached data item with the given key.
        /// </summary>
        /// <param name="key">The key by which the attached data item is identified.</param>
        /// <returns>
        /// Whether a data item with the given key was attached to the connection.
        /// </returns>
        public bool RemoveAttachedData(object key)
        {
            return commonConnection.RemoveAttachedData(key);
        }

        /// <summary>
        /// Indicates whether this instance is the same instance as the other instance with defined constraints respected.
        /// </summary>
        /// <param name="other">Copmarator instance</param>
        public bool Equals([CanBeNull] Connection other)
        {
            // Connection defines no == operator here, so this compares references. The same
            // instance is always equal to itself.
            if (this == other)
                return true;

            // Any non-null other that still has its common connection is compared below.
            if (other == null || other.commonConnection == null)
                return false;
            
            // Two distinct wrappers are equal when their common connections compare equal.
            return commonConnection.Equals(other.commonConnection);

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Take a local copy first, because the CompareExchange below only succeeds if the
            // field still holds this exact instance.
            var commonConnection1 = commonConnection;

            // A second Dispose call, or one made after another thread has already swapped in the
            // placeholder, returns here without doing anything.
            if (commonConnection1.IsDisposed)
                return;

            // The finalizer path (disposing false) never touches the managed common connection.
            if (disposing)
            {
                // Swap in a DisposedConnection placeholder atomically so that only the thread that
                // wins the exchange disposes the old connection. Every later call reaches the
                // placeholder instead of a null field, and IsDisposed then reports true through
                // it.
                if (Interlocked.CompareExchange(ref commonConnection, new Provider.Common.DisposedConnection(commonConnection1), commonConnection1) == commonConnection1)
                {
                    commonConnection1.Dispose();
                }
            }
        }

        /// <summary>
        /// True is the zero value, so default(UseIDGreaterThan10000) means True, not Ignore.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        public enum UseIDGreaterThan10000
        {
            True,
            False,
            /// <summary>
            /// Ignore places no restriction around the 10000 boundary.
            /// </summary>
            Ignore
        }
    }
}
