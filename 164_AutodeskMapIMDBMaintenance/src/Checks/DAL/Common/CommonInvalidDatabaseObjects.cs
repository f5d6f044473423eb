/*
 * Base class for the invalid database object check, which OracleInvalidDatabaseObjects overrides.
 * Here IsSupported returns false, and Analyze adds one information message built from the
 * connection's localized type name. Fix finds nothing to repair.
 */
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonInvalidDatabaseObjects : IInvalidDatabaseObjects
{
    #region Implementation of IInvalidDatabaseObjects

    public virtual bool IsSupported(TBConnection connection)
    {
        return false;
    }

    [NotNull]
    public virtual void Analyze(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
        invalidDatabaseObjects.Messages.Add(new Message(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CheckNotSupportedForX, invalidDatabaseObjects.Connection.Identifier.LocalizedConnectionType), Status.Information));
    }

    /// <summary>
    /// Leaves FixedIssues at zero rather than null, so the run reads as no repairs made.
    /// </summary>
    public virtual void Fix(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
    {
        invalidDatabaseObjects.FixedIssues = 0;
    }

    #endregion
}
