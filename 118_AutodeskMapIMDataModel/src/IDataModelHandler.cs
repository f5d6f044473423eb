using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Logging;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// Provides methods for working with database objects of different kind.
    /// </summary>
    public interface IDataModelHandler
    {
        /// <summary>
        /// Creates database folder or user/schema if needed.
        /// </summary>
        /// <param name="adminConnection">A connection with administrator rights.</param>
        /// <param name="newSystemUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of a system user that shall be created if it does not exist already.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <remarks>
        /// An appropriate <see cref="Autodesk.Map.IM.Data.Util.SchemaBuilder"/>, depending on the database type,
        /// will be instantiated inside this method. All paths necessary for the database type will also be evaluated.
        /// The appropriate <see cref="Autodesk.Map.IM.Data.Util.SchemaBuilder.CompleteScript"/> for the new database/folder will then be run and
        /// finally all users will be created.
        /// </remarks>
        /// <param name="databaseTypeSpecificSettings">The <see cref="Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings"/> for the new user.</param>
        /// <param name="status">The interface for displaying status when in graphical mode. Null allowed.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> here:
        /// <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/>.</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>True if at least some portion of the schema build has been successful.</returns>
        /// <exception cref="System.ArgumentException">Thrown if the loginName of <paramref name="databaseTypeSpecificSettings">databaseTypeSpecificSettings.DatabaseUserName</paramref> is invalid.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown if the <paramref name="databaseTypeSpecificSettings"/> parameter is null.</exception>.
        /// <exception cref="System.ArgumentException">Thrown if a <see cref="System.ArgumentException"/> other than the one above is found.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown if an unsupported databaseType is found. Possible values for <paramref name="databaseTypeSpecificSettings">databaseTypeSpecificSettings.DBMSType</paramref> are the constants provided in <see cref="Autodesk.Map.IM.Data.Provider.DbType"/>.<br/>
        /// Other exceptions can be thrown depending on the Platform that is running topobase.</exception>
        bool CreateSystemUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier newSystemUserIdentifier, [NotNull]IDatabaseSettings databaseTypeSpecificSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);

        /// <summary>
        /// This method synchronizes the existing system user with the system database.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        /// <param name="systemConnection">This parameter stores the connection details like information about user name, password and the schema. A new
        /// user is created, based on these details, if the user does not exist or is dropped.</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>Returns true if at least some portion of the schema build has been successful.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the <paramref name="systemConnection"/> parameter is null.</exception>.
        /// <exception cref="Autodesk.Map.IM.Data.DataModelException">Thrown if something else goes wrong.</exception>
        bool UpdateSystemUser([CanBeNull]Connection adminConnection, [NotNull]SysConnection systemConnection, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);

        /// <summary>
        /// This method drops a System User by calling an appropriate CompleteScript.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        /// <param name="systemUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of the system user that shall be dropped.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="errorMessage">In case the system user is in use by one or more process, the error message is stored in this out parameter.</param>
        /// <returns>True if dropping the schema is successful</returns>
        /// <exception cref="Autodesk.Map.IM.Data.DataModelException">Thrown if something else goes wrong.</exception>
        bool DeleteSystemUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [CanBeNull]IStatusDisplay status, [CanBeNull]out string errorMessage);

        /// <summary>
        /// Returns true only if creating or synchronizing primary schema is supported.
        /// </summary>
        bool MainUserSupported { get; }

        /// <summary>
        /// Creates a new document schema with same database properties as a system's database.
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN rights. It is used to perform a administrator tasks.</param>
        /// <param name="systemUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of the system user to use system schema of.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="newMainUserIdentifier">This parameter stores the connection details like information about user name, password and the schema
        /// The primary user is created based on these details.</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="databaseTypeSpecificSettings">The <see cref="Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings"/> for the new user.</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>Returns true if at least some portion of the schema build has been successful.</returns>
        bool CreateMainUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [NotNull]ConnectionIdentifier newMainUserIdentifier, [NotNull]IDatabaseSettings databaseTypeSpecificSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);


        /// <summary>
        /// Creates a new document schema with same database properties as a system's database within given database folder.
        /// </summary>
        /// <param name="systemConnection">This parameter stores the connection details like information about user name, password and
        /// the schema. The primary user is created based on this details. It gives also access to the system schema</param>
        /// <param name="newDocumentUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of a document user that shall be created if it does not exist already.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="documentSettings">This parameter stores additional details specific to the document user</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>Returns true if at least some portion of the schema build has been successful.</returns>
        bool CreateDocumentUser([NotNull]SysConnection systemConnection, [NotNull]ConnectionIdentifier newDocumentUserIdentifier, [NotNull]IDocumentSettings documentSettings,
            [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);

        /// <summary>
        /// Creates a new document schema with same database properties as a system's database within given database folder.
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN privileges. It is used to perform an administrator tasks.</param>
        /// <param name="systemConnection">This parameter stores the connection details like information about user name, password and
        /// the schema. The primary user is created based on this details. It gives also access to the system schema</param>
        /// <param name="newDocumentUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of a document user that shall be created if it does not exist already.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="documentSettings">This parameter stores additional details specific to the document user</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>Returns true if at least some portion of the schema build has been successful.</returns>
        bool CreateDocumentUser([CanBeNull]Connection adminConnection, [NotNull]SysConnection systemConnection, [NotNull]ConnectionIdentifier newDocumentUserIdentifier, [NotNull]IDocumentSettings documentSettings,
            [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);

        /// <summary>
        /// Updates user with data from UserInformation object.
        /// </summary>
        /// <param name="documentConnection">Targeted TBConnection.</param>
        /// <param name="status">Optional reference to status display.</param>
        /// <param name="log">Optionally specified logger for messages.</param>
        /// <returns>True when updated successfully.</returns>
        /// <exception cref="Autodesk.Map.IM.Data.DataModelException">Thrown if something else goes wrong.</exception>
        bool UpdateDocumentUser([NotNull]TBConnection documentConnection, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log);

        /// <summary>
        /// Returns true only if creating or synchronizing spatial schema is supported.
        /// </summary>
        bool SpatialUserSupported { get; }

        /// <summary>
        /// Unlocks spatial user on Oracle database
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN rights. It is used to perform a administrator tasks.</param>
        /// <param name="userIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of a spatial user that shall be unlocked.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="errorMessage">In case the method finishes unsuccessfully the error message is stored in this out parameter</param>
        /// <returns>True only if unlock is successful.</returns>
        bool UnlockSpatialUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier userIdentifier, [CanBeNull]IStatusDisplay status, [CanBeNull]out string errorMessage);

        /// <summary>
        /// Returns true only if unlocking a user is supported.
        /// </summary>
        bool UnlockUserSupported { get; }
        
        /// <summary>
        /// Unlocks spatial or system user on Oracle database.
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN rights. It is used to perform a administrator tasks.</param>
        /// <param name="userIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of a spatial or system user that shall be unlocked.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="status">Optional reference to status display</param>
        /// <param name="errorMessage">In case the method finishes unsuccessfully the error message is stored in this out parameter</param>
        /// <returns>True only if unlock is successful.</returns>
        bool UnlockUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier userIdentifier, [CanBeNull]IStatusDisplay status, [CanBeNull]out string errorMessage);
    }
}
