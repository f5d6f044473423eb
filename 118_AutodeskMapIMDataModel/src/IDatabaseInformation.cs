using System;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// Provides information about database users.
    /// </summary>
    public interface IDatabaseInformation
    {
        /// <summary>
        /// Checks whether the database user is locked.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        /// <param name="identifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of the user which status is to be checked.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <returns>True when database user is locked. Otherwise False.</returns>
        bool DatabaseUserIsLocked([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier identifier);

        /// <summary>
        /// Indicates whether a system user specified by a <see cref="Autodesk.Map.IM.Data.DBConnection.DataSource"/> and <see cref="Autodesk.Map.IM.Data.DBConnection.LoginName"/> exists.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        /// <param name="topobaseUserName">The Topobase user name which is to be checked in the system user DB.</param>
        /// <returns><c>True</c> if the system user exists; otherwise <c>False</c>.</returns>
        /// <remarks>The absence of the requested system user in the system user DB does not automatically mean
        /// that there is no such a user in the database (and vice versa).<br/>
        /// The other side is that under the circumstances listed below a Topobase can not rely only on the system user DB and retrieve
        /// the requested system user information.<br/>
        /// <note type="inheritinfo">Therefore another approach of getting required information may be required in the inheriting class.
        /// (E.g. retrieve information directly from the database system tables.)</note></remarks>
        [Obsolete("Use IndustryModelExists method with ConnectionIdentifier instead")]
        bool TopobaseUserExists([CanBeNull]Connection adminConnection, [NotNull]string topobaseUserName);

        /// <summary>
        /// Indicates whether a system user specified by a <see cref="ConnectionIdentifier"/> exists.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        /// <param name="connectionIdentifier">The Topobase <see cref="ConnectionIdentifier"/> which is to be checked in the system user DB.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        bool IndustryModelExists([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier connectionIdentifier);

        /// <summary>
        /// Gets a list of all system users.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        [NotNull, Obsolete("Use GetSystemUsers instead")]
        ObservableCollection<ConnectionIdentifier> GetTopobaseSystemUsers([CanBeNull]Connection adminConnection);

        ///<summary>
        /// Gets a list of all system users.
        /// </summary>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        [NotNull]
        ObservableCollection<ConnectionIdentifier> GetSystemUsers([CanBeNull]Connection adminConnection);

        /// <summary>
        /// Gets an Observable collection of all the attributes from the system user DB matching the specified Topobase <see cref="ConnectionIdentifier"/>.
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN rights.</param>
        /// <param name="systemUserIdentifier">This identifier specifies the system user.</param>
        [NotNull, Obsolete("Use GetSystemUserInfo().InformationItems instead.")]
        ObservableCollection<InformationCollectionEntry> GetTopobaseSystemUserInfo([CanBeNull] Connection adminConnection, [NotNull] ConnectionIdentifier systemUserIdentifier);
        /// <remarks>The absence of the requested system user in the system user DB does not automatically mean
        /// that there is no such a user in the database (and vice versa).<br/>
        /// The other side is that under the circumstances listed below a Topobase can not rely only on the system user DB and retrieve
        /// the requested system user information.<br/>
        /// In this case we have the following logic to gather information from the database.
        /// <ul>
        /// <li>In case the system database data can be retrieved from the system user DB this methods fetches this information.</li>
        /// <li>If some entries are missing in the system user DB it fetches the missing information from the database system tables whenever possible.</li>
        /// <li>If the user does not exist it returns in the parameterless constructor under one specific circumstance
        /// (it will try to take user information from a separate system user info source - which also throws an exception if the workspace
        /// also does not exist) otherwise it will throw an exception.</li>
        /// </ul>
        /// </remarks>
        [NotNull]
        SystemUserInfo GetSystemUserInfo([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier);

        /// <summary>
        /// Selects the status fields of a system user.
        /// </summary>
        /// <param name="adminConnection">This connection must have ADMIN rights.</param>
        /// <param name="userName">the user name of the system user which status fields shall be checked.<br/>
        /// The user name shall be stored in uppercase. For Oracle this is not mandatory, but quite useful.</param>
        /// <param name="exists">Whether the user exists in the db.</param>
        /// <param name="locked">Whether the user is locked.</param>
        /// <param name="passwordExpired">Whether the users password is expired.</param>
        void SystemUserStatus([CanBeNull]Connection adminConnection, [NotNull]string userName, out bool exists, out bool locked, out bool passwordExpired);

        /// <summary>
        /// Gets a collection of the users that depend on the specified system user.
        /// </summary>
        /// <param name="systemUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of the system user.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        [NotNull, Obsolete("Use GetRestrictedUsers instead")]
        ObservableCollection<ConnectionIdentifier> GetTopobaseMainUsers([NotNull] ConnectionIdentifier systemUserIdentifier, [CanBeNull]Connection adminConnection);

        /// <summary>
        /// Gets a collection of the users that depend on the specified Topobase system user.
        /// </summary>
        /// <param name="systemUserIdentifier">The <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> of the system user.<br/>
        /// Find more information about <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/> here: <see cref="Autodesk.Map.IM.Data.Provider.ConnectionIdentifier"/>.</param>
        /// <param name="adminConnection">A connection with ADMIN rights.</param>
        [NotNull]
        ObservableCollection<ConnectionIdentifier> GetRestrictedUsers([NotNull] ConnectionIdentifier systemUserIdentifier, [CanBeNull]Connection adminConnection);

        /// <summary>
        /// Gets a collection of the dm codes and their related version numbers
        /// from the U_SETS table of the specified document schema <paramref name="documentConnection"/>.
        /// </summary>
        /// <param name="adminConnection">The administrative user has to have 'READ' rights on the U_SETS schema.</param>
        /// <param name="documentConnection">The connection to the user to read the u_sets data from.</param>
        /// <returns>Returns a hash map that associates the dm codes with their version numbers and names; never returns null.</returns>
        [NotNull]
        HashMap<DMCodeNumber, Tuple<VersionNumber, string>> GetDmCodeVersions([NotNull] TBConnection documentConnection, [CanBeNull]Connection adminConnection);

        /// <summary>
        /// Returns <c>True</c> when the given document user connection identifier
        /// has read-only privileges.
        /// </summary>
        /// <param name="documentUserIdentifier">A document user identifier.</param>
        /// <param name="adminConnection">The administrative user has to have 'READ' rights on the U_SETS schema.</param>
        bool IsGuestUser([NotNull] ConnectionIdentifier documentUserIdentifier, [CanBeNull]Connection adminConnection);

        /// <summary>
        /// Determines whether the administrator privileges are sufficient to perform user management.
        /// </summary>
        /// <param name="adminConnection">Administrative connection.</param>
        /// <param name="privilege">Privilege</param>
        /// <param name="error">Determination error, if any.</param>
        /// <returns>True if the user has privilege, otherwise false.</returns>
        bool HasRequiredPrivilegesTo([CanBeNull]Connection adminConnection, AdminUserPrivilegeTo privilege, [CanBeNull]out string error);

        /// <summary>
        /// Determines whether the given connection identifier has sufficient privileges to perform restricted user management.
        /// </summary>
        /// <param name="adminConnection">Administrative connection.</param>
        /// <param name="connectionIdentifier">The user's connection identifier which has to be understand as user with privileges.</param>
        /// <param name="privilege">Privilege</param>
        /// <param name="error">Determination error, if any.</param>
        /// <returns>True if the user has privilege, otherwise false.</returns>
        bool HasRequiredPrivilegesTo([CanBeNull]Connection adminConnection, [CanBeNull]ConnectionIdentifier connectionIdentifier, AdminUserPrivilegeTo privilege, [CanBeNull]out string error);

        /// <summary>
        /// Returns <c>True</c> only if restricted users are supported.
        /// </summary>
        bool SupportsRestrictedUser { get; }
    }
}
