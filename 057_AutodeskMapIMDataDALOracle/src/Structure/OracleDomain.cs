using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.Provider;
using OracleIdentifier = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    /// <summary>
    /// Implementation of the Domain class for the Oracle object model.
    /// </summary>
    public class OracleDomain : CommonDomain
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDomain"/> class.
        /// </summary>
        /// <param name="connection">Connection to an Oracle database.</param>
        /// <param name="domain">Base domain which will be enriched with Oracle specific information.</param>
        public OracleDomain(TBConnection connection, Domain domain)
            : base(connection, domain)
        {
        }

        /// <summary>
        /// Inserts a domain entry into the domain table for given key value and value with
        /// a unique non-existing key value.
        /// </summary>
        /// <param name="key">A domain key which should be inserted (the data type should match the domain).</param>
        /// <param name="value">A domain value which should be inserted (the data type should match the domain).</param>
        /// <returns><c>true</c> if the statement executed successfully, <c>false</c> otherwise.</returns>
        public override bool InsertInto(object key, object value)
        {
            // Key and value are bound as parameters, but the table name comes from Domain.Name as
            // it stands.
            string statement = "INSERT INTO " + Domain.Name + " (id, value) VALUES (:id, :value)";

            using (var command = new Command(statement, TBConnection))
            {
                command.Parameters.Add(new DataParameter("id", DbDataType.Int64,
                    key != null ? (object)System.Convert.ToInt64(key) : null, System.Data.ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("value", DbDataType.String,
                    value != null ? value.ToString() : null, System.Data.ParameterDirection.Input));

                // Returns false only when the insert affects no row; database errors propagate as
                // exceptions.
                if (command.ExecuteNonQuery() == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the domain caption.
        /// </summary>
        /// <returns><c>true</c> if the statement successfully updated.</returns>
        public override bool Update()
        {
            // Escape values containing single quotes.
            string statement = "UPDATE TB_DOMAIN SET CAPTION = '" + Domain.Caption.Replace("'", "''") + "' WHERE ID = " + Domain.ID;

            int rowsModified = 0;

            using (var command = new Command(statement, TBConnection))
            {
                rowsModified = command.ExecuteNonQuery();
            }

            return rowsModified > 0;
        }

        /// <summary>
        /// Creates the domain table in the database and a new record in the TB_DOMAIN table.
        /// </summary>
        /// <returns>The id of the newly created domain.</returns>
        public override long Create()
        {
            // The package is called qualified by the system user's name, so it resolves in that
            // schema whatever schema the data connection uses.
            var identifier = (OracleIdentifier)((Connection)TBConnection.TBSysConnection).Identifier;

            using (Command command = new Command(identifier.UserName + ".Domain.CreateDomainTable", TBConnection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;

                var dataParam = new DataParameter("DomainTableName", DbDataType.String,
                    Domain.RemoveDefaultSuffix(Domain.Name), System.Data.ParameterDirection.Input);

                command.Parameters.Add(dataParam);

                // An empty or null caption is replaced by the domain name, which also updates the
                // Domain object itself.
                if ((Domain.Caption == null) || (Domain.Caption.Length == 0))
                {
                    Domain.Caption = Domain.Name;
                }

                dataParam = new DataParameter("Caption", DbDataType.String, Domain.Caption, System.Data.ParameterDirection.Input);
                command.Parameters.Add(dataParam);

                var result = new DataParameter("RESULT", DbDataType.Int64, System.Data.ParameterDirection.ReturnValue);
                command.Parameters.Add(result);

                command.ExecuteNonQuery();
                
                // Cached schema information is cleared because a new table now exists; the ID is
                // read only after execution fills the return value.
                TBConnection.ClearCachedSchemaInfo();
                var id = System.Convert.ToInt64(result.Value);

                return id;
            }
        }

        /// <summary>
        /// Drops the domain table from database and its record in TB_DOMAIN table.
        /// </summary>
        public override void Drop()
        {
            var identifier = (OracleIdentifier)((Connection)TBConnection.TBSysConnection).Identifier;

            using (var command = new Command(identifier.UserName + ".Domain.DropDomainTable", TBConnection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                
                // Unlike Create, the full name is passed here, without removing the default
                // suffix.
                var dataParam = new DataParameter("DomainTableName", DbDataType.String, Domain.Name,
                    System.Data.ParameterDirection.Input);

                command.Parameters.Add(dataParam);
                command.ExecuteNonQuery();
                // The domain list is reset so the dropped domain is no longer returned from the
                // cache.
                TBConnection.Domains.Reset();
            }
        }
    }
}
