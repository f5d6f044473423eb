/*
 * Supplies Oracle-specific parts to the data model factory base class: the database type name,
 * plus new handler and database-information objects.
 */
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.DataModel.Oracle
{
    public class OracleDataModelFactory : DataModelFactory
    {
        protected override string DatabaseType
        {
            get
            {
                return "Oracle";
            }
        }
        [DelegationMethod]
        public override IDataModelHandler CreateDataModelHandler()
        {
            // A fresh handler is created on every call; nothing is cached or shared.
            return new OracleDataModelHandler();
        }

        public override IDatabaseInformation CreateDatabaseInformation()
        {
            return new OracleDatabaseInformation();
        }
    }
}
