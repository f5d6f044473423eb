/*
 * Keeps an old-namespace type whose constructor only passes the version string to its base; any
 * use fails compilation.
 */
using System;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Data.DAL.Schema.Common
{
    [Obsolete("Moved to Autodesk.Map.IM.Data.DAL.Common", true)]
    public class CommonDatabaseVersion : Autodesk.Map.IM.Data.DAL.Common.CommonDatabaseVersion, IDatabaseVersion
    {
        public CommonDatabaseVersion(String fullVersionString) 
            : base(fullVersionString) 
        {}

    }
}
