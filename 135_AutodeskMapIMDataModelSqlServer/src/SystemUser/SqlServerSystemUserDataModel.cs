using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using Version = System.Version;


namespace Autodesk.Map.IM.DataModel.SqlServer.SystemUser
{
    ///<summary>Specifies methods to initialize and update a Microsoft SQL Server Topobase System User.</summary>
    ///<remarks>Instances of this class are immutable and not thread safe.</remarks>
    internal class SqlServerSystemUserDataModel : SystemUserDataModel
    {
        #region construction

        /// <summary>
        /// The base constructor runs before the provider check, so a non SQL Server connection is
        /// still handed to the base before the ArgumentException is thrown.
        /// </summary>
        internal SqlServerSystemUserDataModel([CanBeNull] Connection adminConnection, [NotNull] SysConnection connection, [CanBeNull] ILogger log)
            : base(adminConnection, connection, log)
        {
            if (!(connection.Identifier is ConnectionIdentifier.SqlServer))
            {
                throw new ArgumentException("Can't support databases other than MS SQLServer.", "connection");
            }
        }

        #endregion



        #region protected methods

        ///<summary>
        ///Attaches the events that run after the specified versions are updated. The required format is as follows.
        ///<example><code>
        ///new KeyValuePair&lt;Version, XmlBasedStructureVersionEvents&gt;{new Version(1,0,3), Update.XmlBasedStructureVersionEvents.EventsOfUpdateTo(0,1,3)}
        ///</code></example>
        ///</summary>
        ///<remarks>This method should always call the base implementation first, otherwise the data model will not be correctly updated.</remarks>
        protected override void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // No SQL Server specific update events are added, so this provider uses only the base
            // set. Any extra events must be added after this call.
            base.AttachVersionEvents(versionEvents);
        }

        #endregion
    }
}
