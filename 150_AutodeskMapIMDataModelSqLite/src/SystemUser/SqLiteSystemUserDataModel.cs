/*
 * Specializes the system user data model for SQLite by having its constructor reject any
 * SysConnection whose identifier is not a SQLite identifier.
 */
#region

using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Tools.Logging;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.DataModel.SqLite.SystemUser
{
    internal class SqLiteSystemUserDataModel : DataModel.SystemUser.SystemUserDataModel
    {
        internal SqLiteSystemUserDataModel([CanBeNull] Connection adminConnection, [NotNull] SysConnection connection, [CanBeNull] ILogger log)
            : base(adminConnection, connection, log)
        {
            // This check runs only after the base constructor has received the connection, so a
            // non-SQLite connection is rejected once base construction has finished.
            if (!(connection.Identifier is ConnectionIdentifier.SQLite))
            {
                throw new ArgumentException("Can't support databases other than SQLite.", "connection");
            }
        }
    }
}
