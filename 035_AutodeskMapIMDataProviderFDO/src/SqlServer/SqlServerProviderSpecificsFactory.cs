/*
 * Plugs SQL Server into the FDO provider-specifics factory by naming the database type and giving
 * a delegate that wraps each connection in a new SqlServerProviderSpecifics.
 */
using System;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqlServer
{

    public class SqlServerProviderSpecificsFactory : FdoProviderSpecificsFactory
    {
        protected override string DatabaseType
        {
            get { return "SQL Server"; }
        }

        protected override Func<CommonConnection, IFdoProviderSpecifics> GetProviderSpecificsConstructor()
        {
            return conn => new SqlServerProviderSpecifics(conn);
        }

    }
}
