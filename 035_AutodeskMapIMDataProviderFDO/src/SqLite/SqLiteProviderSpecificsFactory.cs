/*
 * Plugs SQLite into the FDO provider-specifics factory by naming the database type and giving a
 * delegate that wraps each connection in a new SqLiteProviderSpecifics.
 */
using System;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.SqlServer;

namespace Autodesk.Map.IM.Data.Provider.FDO.SqLite
{
    public class SqLiteProviderSpecificsFactory : FdoProviderSpecificsFactory
    {
        protected override string DatabaseType
        {
            get { return "SQLite"; }
        }

        protected override Func<CommonConnection, IFdoProviderSpecifics> GetProviderSpecificsConstructor()
        {
            return conn => new SqLiteProviderSpecifics(conn);
        }
    }
}
