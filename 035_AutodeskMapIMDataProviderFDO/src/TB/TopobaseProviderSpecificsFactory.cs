/*
 * Plugs Topobase into the FDO provider-specifics factory under the Oracle database type, with a
 * delegate that wraps each connection in a new TopobaseProviderSpecifics.
 */
using System;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.SqlServer;

namespace Autodesk.Map.IM.Data.Provider.FDO.TB
{
    public class TopobaseProviderSpecificsFactory : FdoProviderSpecificsFactory
    {
        protected override string DatabaseType
        {
            get { return "Oracle"; }
        }

        protected override Func<CommonConnection, IFdoProviderSpecifics> GetProviderSpecificsConstructor()
        {
            return conn => new TopobaseProviderSpecifics(conn);
        }
    }
}
