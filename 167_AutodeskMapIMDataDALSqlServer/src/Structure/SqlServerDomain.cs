/*
 * Wraps domain creation and removal in a transaction and keeps the FDO metadata of the domain's
 * "<Name>_TBD" table in step with it. Create registers that table and its attributes after the
 * base create; Drop unregisters them after the base drop. When that table is not found, only the
 * base operation runs and the transaction still commits.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
    public class SqlServerDomain : CommonDomain
    {
        [DelegationMethod]
        public SqlServerDomain(TBConnection connection, Domain domain)
            : base(connection, domain)
        {
        }

        [DelegationMethod]
        public override long Create()
        {
            // The base create and the metadata registration commit or roll back together.
            using (Transaction transaction = ((Connection)TBConnection).BeginTransaction())
            {
                long id = base.Create();
                SqlServerSchemaInfo schemaInfo = (SqlServerSchemaInfo) ((Connection)TBConnection).GetSchemaInfo();
                SqlServerFdoMetaDataHandler metaData = schemaInfo.FdoMetaDataHandler;
                bool ok = false;
                SqlServerTable tbdTable;
                // The registration results collected in ok are never inspected, and the id is
                // returned whether or not the table was found.
                if (schemaInfo.TryGetTable(Domain.Name + "_TBD", out tbdTable))
                {
                    ok = metaData.RegisterTable(tbdTable, Domain.Caption, null);
                    foreach (SqlServerAttribute attribute in tbdTable.Attributes)
                    {
                        // ID gets display order 0; every other attribute gets -1.
                        int? dbOrder = attribute.Name.Equals("ID", System.StringComparison.OrdinalIgnoreCase) ? 0 : -1;
                        ok &=
                            metaData.RegisterAttribute(attribute, string.Empty, null, dbOrder, false);
                    }
                }
                transaction.Commit();
                return id;
            }
        }

        [DelegationMethod]
        public override void Drop()
        {
            using (Transaction transaction = ((Connection)TBConnection).BeginTransaction())
            {
                base.Drop();
                SqlServerSchemaInfo schemaInfo = (SqlServerSchemaInfo)((Connection)TBConnection).GetSchemaInfo();
                SqlServerFdoMetaDataHandler metaData = schemaInfo.FdoMetaDataHandler;
                bool ok = false;
                SqlServerTable tbdTable;
                if (schemaInfo.TryGetTable(Domain.Name + "_TBD", out tbdTable))
                {
                    // A table without its own schema falls back to the schema name of the schema
                    // info.
                    string metaSchemaName = tbdTable.ObjectName.Schema;
                    if (string.IsNullOrEmpty(metaSchemaName))
                        metaSchemaName = schemaInfo.SchemaName;
                    // Attributes are unregistered before the table itself.
                    ok = metaData.UnregisterTableAttributes(metaSchemaName, tbdTable.Name);
                    ok &=
                        metaData.UnregisterTable(metaSchemaName, tbdTable.Name);
                }
                transaction.Commit();
            }
        }
    }
}
