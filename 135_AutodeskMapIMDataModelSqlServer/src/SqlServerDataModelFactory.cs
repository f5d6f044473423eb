/*
 * Supplies the SQL Server versions of the data-model services. It names the database type and has
 * factory methods that each return a new SQL Server handler or database-information object.
 */
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.DataModel.SqlServer
{
    public class SqlServerDataModelFactory : DataModelFactory
    {
        /// <summary>
        /// The name for SQL Server databases.
        /// </summary>
        protected override string DatabaseType
        {
            get
            {
                return "SQL Server";
            }
        }


        #region create instances

        [DelegationMethod]
        public override IDataModelHandler CreateDataModelHandler()
        {
            return new SqlServerDataModelHandler();
        }

        [DelegationMethod]
        public override IDatabaseInformation CreateDatabaseInformation()
        {
            return new SqlServerDatabaseInformation();
        }

        #endregion
    }
}
