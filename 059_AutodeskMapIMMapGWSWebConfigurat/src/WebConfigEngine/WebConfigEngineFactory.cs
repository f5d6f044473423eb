/*
 * Chooses an engine implementation from the connected database type: SQLite gets its own engine,
 * everything else the common one.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration.WebConfigEngine;

internal class WebConfigEngineFactory
{
    public IWebConfigEngine CreateWebConfigEngine(Application application)
    {
        if (application == null)
        {
            throw new ArgumentNullException("application");
        }

        var dataSourceType = application.Connection.Identifier.DatabaseType;

        // The match ignores case, so "sqlite" also qualifies, and any other type falls through to
        // the common engine.
        if (dataSourceType.Equals("SQLite", StringComparison.InvariantCultureIgnoreCase))
        {
            return new SqLiteWebConfigEngine(application);
        }

        return new CommonWebConfigEngine(application);
    }
}
