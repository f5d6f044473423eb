/*
 * Exposes administration operations as static one-line wrappers: users, groups, roles,
 * permissions, profile attributes, password policy and server caches. Each wrapper takes a
 * Connection and forwards its arguments to the AdminService held by that connection's
 * WebServiceManager. Every public method first calls GetAdminService, so a null connection, or one
 * without a WebServiceManager, fails with ArgumentNullException before any request is sent. The
 * class keeps no state of its own: the service is looked up again on each call. Results and
 * exceptions from the service reach the caller unchanged, with no retry, caching or translation
 * here.
 */
using System;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using vdf=Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
	/// <summary> AdminServiceMethods </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public static class AdminServiceMethods
	{
	// User/Roles:

		public static User[] GetAllUsers(Connection vdfConn)
		{
			// The service result is returned directly, so whatever the service yields, including
			// an empty array, reaches the caller without any check in this class.
			return GetAdminService(vdfConn).GetAllUsers();
		}
		public static Role[] GetAllRoles(Connection vdfConn)
		{
			return GetAdminService(vdfConn).GetAllRoles();
		}
		/// <summary>
		/// The ProfileAssoc value chooses which set of attribute definitions is asked for; like the
		/// name and mapping strings in the add and update methods below, it is passed on without
		/// validation.
		/// </summary>
		public static ProfileAttrDef[] GetProfileAttributeDefs(Connection vdfConn, ProfileAssoc assoc)
		{
			return GetAdminService(vdfConn).GetProfileAttributeDefs(assoc);
		}
		public static ProfileAttrDef AddProfileAttributeDef(Connection vdfConn, string name, string adMapping, ProfileAssoc assoc)
		{
			return GetAdminService(vdfConn).AddProfileAttributeDef(name, adMapping, assoc);
		}
		/// <summary>
		/// Delete and update name a definition only by its id, and no lookup or existence check
		/// happens here, so an unknown id is left for the service to deal with.
		/// </summary>
		public static void DeleteProfileAttributeDef(Connection vdfConn, long id)
		{
			GetAdminService(vdfConn).DeleteProfileAttributeDef(id);
		}
		public static ProfileAttrDef UpdateProfileAttributeDef(Connection vdfConn, long id, string name, string adMapping, ProfileAssoc assoc)
		{
			return GetAdminService(vdfConn).UpdateProfileAttributeDef(id, name, adMapping, assoc);
		}
		/// <summary>
		/// The id array is forwarded in exactly the order the caller builds it, so that order is
		/// the ordering the service receives; duplicates or missing ids are not filtered here.
		/// </summary>
		public static void SetProfileAttributeOrder(Connection vdfConn, long[] attributeIds)
		{
			GetAdminService(vdfConn).SetProfileAttributeOrder(attributeIds);
		}
		/// <summary>
		/// Both id arrays go to the service together in one request, so attributes for several
		/// users or groups can be read in a single round trip rather than one call per id.
		/// </summary>
		public static ProfileAttr[] GetProfileAttributes(Connection vdfConn, long[] userGroupsIds, long[] attributeIds)
		{
			return GetAdminService(vdfConn).GetProfileAttributes(userGroupsIds, attributeIds);
		}
		public static Permis[] GetAllPermissions(Connection vdfConn)
		{
			return GetAdminService(vdfConn).GetAllPermissions();
		}
		public static Role[] GetRolesByUserId(Connection vdfConn, long userID)
		{
			return GetAdminService(vdfConn).GetRolesByUserId(userID);
		}
		public static int[] GetRolesUsageCounts(Connection vdfConn, long[] roleIds)
		{
			return GetAdminService(vdfConn).GetRolesUsageCounts(roleIds);
		}
		/// <summary>
		/// The role link methods return nothing, so success shows only as the absence of an
		/// exception; a caller that needs the resulting state must read it back, for example with
		/// GetRolesByUserId.
		/// </summary>
		public static void AddUserRole(Connection vdfConn, long userId, long roleId)
		{
			GetAdminService(vdfConn).AddUserRole(userId, roleId);
		}
		public static void DeleteUserRole(Connection vdfConn, long userId, long roleId)
		{
			GetAdminService(vdfConn).DeleteUserRole(userId, roleId);
		}
		public static Permis[] GetPermissionsByRoleId(Connection vdfConn, long roleId)
		{
			return GetAdminService(vdfConn).GetPermissionsByRoleId(roleId);
		}
		public static Permis[] GetPermissionsByUserId(Connection vdfConn, long userId)
		{
			return GetAdminService(vdfConn).GetPermissionsByUserId(userId);
		}
		/// <summary>
		/// AddUser and UpdateUserInfo take the whole user record at once, with roles, vaults and
		/// profile attributes as arrays, and hand all of it over in a single call; this class
		/// offers no field-by-field update.
		/// </summary>
		public static User AddUser(Connection vdfConn, string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] profileAttrs)
		{
			return GetAdminService(vdfConn).AddUser(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, profileAttrs);
		}
		public static void UpdateUserInfo(Connection vdfConn, long userId, string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] profileAttrs)
		{
			GetAdminService(vdfConn).UpdateUserInfo(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, profileAttrs);
		}
		/// <summary>
		/// Credentials such as this password are passed straight into the service call and are
		/// neither stored nor inspected by this class.
		/// </summary>
		public static void LinkVaultAccountToUser(Connection vdfConn, long userId, string accountName, string password, bool isActive)
		{
			GetAdminService(vdfConn).LinkVaultAccountToUser(userId, accountName, password, isActive);
		}
		public static void LinkAutodeskAccountToUser(Connection vdfConn, long userId, string accountEmail, bool isActive)
		{
			GetAdminService(vdfConn).LinkAutodeskAccountToUser(userId, accountEmail, isActive);
		}
		public static void LinkActiveDirAccountToUser(Connection vdfConn, long userId, string accountName, string accountEmail, bool isActive)
		{
			GetAdminService(vdfConn).LinkActiveDirAccountToUser(userId, accountName, accountEmail, isActive);
		}
		public static void LinkActiveDirAccountToGroup(Connection vdfConn, long userId, string accountName, string accountEmail, bool isActive)
		{
			GetAdminService(vdfConn).LinkActiveDirAccountToGroup(userId, accountName, accountEmail, isActive);
		}
		/// <summary>
		/// The old and new passwords are forwarded together, and no comparison between them is made
		/// in this method.
		/// </summary>
		public static void ChangeVaultAccountPassword(Connection vdfConn, long userId, string oldPassword, string newPassword)
		{
			GetAdminService(vdfConn).ChangeVaultAccountPassword(userId, oldPassword, newPassword);
		}
		public static UserInfo GetUserInfoByUserId(Connection vdfConn, long userId)
		{
			return GetAdminService(vdfConn).GetUserInfoByUserId(userId);
		}
		public static UserInfo[] GetUserInfosByUserIds(Connection vdfConn, long[] userIdArray)
		{
			return GetAdminService(vdfConn).GetUserInfosByUserIds(userIdArray);
		}
		public static User GetUserByUserId(Connection vdfConn, long userId)
		{
			return GetAdminService(vdfConn).GetUserByUserId(userId);
		}
		public static Group AddGroup(Connection vdfConn, string groupName, AuthTyp authtype, bool isActive, string emailDL, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] profileAttrs)
		{
			return GetAdminService(vdfConn).AddGroup(groupName, emailDL, isActive, roleIdArray, vaultIdArray, profileAttrs);
		}
		/// <summary>
		/// GetGroupById and GetGroupByName read the same kind of record by different keys; the
		/// plural variants below take arrays so several groups can be fetched in one call.
		/// </summary>
		public static Group GetGroupById(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetGroupById(groupId);
		}
		public static Group GetGroupByName(Connection vdfConn, string groupName)
		{
			return GetAdminService(vdfConn).GetGroupByName(groupName);
		}
		public static GroupInfo GetGroupInfoByGroupId(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetGroupInfoByGroupId(groupId);
		}
		public static GroupInfo[] GetGroupInfosByGroupIds(Connection vdfConn, long[] groupIdArray)
		{
			return GetAdminService(vdfConn).GetGroupInfosByGroupIds(groupIdArray);
		}
		public static Group[] GetAllGroups(Connection vdfConn)
		{
			return GetAdminService(vdfConn).GetAllGroups();
		}
		public static Group[] GetGroupsByIds(Connection vdfConn, long[] groupIdArray)
		{
			return GetAdminService(vdfConn).GetGroupsByIds(groupIdArray);
		}
		public static Group[] GetGroupsByNames(Connection vdfConn, string[] groupNameArray)
		{
			return GetAdminService(vdfConn).GetGroupsByNames(groupNameArray);
		}
		public static GroupInfo UpdateGroupInfo(Connection vdfConn, long groupId, string groupName, AuthTyp authtype, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] profileAttrs)
		{
			return GetAdminService(vdfConn).UpdateGroupInfo(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, profileAttrs);
		}
		public static Group[] GetMemberGroupsByGroupId(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetMemberGroupsByGroupId(groupId);
		}
		public static User[] GetMemberUsersByGroupId(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetMemberUsersByGroupId(groupId);
		}
		public static void AddGroupRole(Connection vdfConn, long groupId, long roleId)
		{
			GetAdminService(vdfConn).AddGroupRole(groupId, roleId);
		}
		public static void DeleteGroupRole(Connection vdfConn, long groupId, long roleId)
		{
			GetAdminService(vdfConn).DeleteGroupRole(groupId, roleId);
		}
		public static void AddGroupToVault(Connection vdfConn, long groupId, long vaultId)
		{
			GetAdminService(vdfConn).AddGroupToVault(groupId, vaultId);
		}
		public static void DeleteGroupFromVault(Connection vdfConn, long groupId, long vaultId)
		{
			GetAdminService(vdfConn).DeleteGroupFromVault(groupId, vaultId);
		}
		/// <summary>
		/// Membership methods come in add and delete pairs keyed by a child id and a parent group
		/// id; each is a separate service call, so a set of membership changes becomes a series of
		/// requests.
		/// </summary>
		public static void AddUserToGroup(Connection vdfConn, long userId, long parentGroupId)
		{
			GetAdminService(vdfConn).AddUserToGroup(userId, parentGroupId);
		}
		public static void DeleteUserFromGroup(Connection vdfConn, long userId, long parentGroupId)
		{
			GetAdminService(vdfConn).DeleteUserFromGroup(userId, parentGroupId);
		}
		public static void AddGroupToGroup(Connection vdfConn, long groupId, long parentGroupId)
		{
			GetAdminService(vdfConn).AddGroupToGroup(groupId, parentGroupId);
		}
		public static void DeleteGroupFromGroup(Connection vdfConn, long groupId, long parentGroupId)
		{
			GetAdminService(vdfConn).DeleteGroupFromGroup(groupId, parentGroupId);
		}
		/// <summary>
		/// Child and parent lookups return ids only; turning them into Group objects takes a
		/// further call such as GetGroupsByIds.
		/// </summary>
		public static long[] GetChildGroupIdsByGroupId(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetChildGroupIdsByGroupId(groupId);
		}
		public static long[] GetParentGroupIdsByGroupId(Connection vdfConn, long groupId)
		{
			return GetAdminService(vdfConn).GetParentGroupIdsByGroupId(groupId);
		}
		/// <summary>
		/// A role's permissions are given as an array of ids; UpdateRole sends that full array
		/// together with the name and description in one call.
		/// </summary>
		public static Role AddRole(Connection vdfConn, string roleName, string description, long[] permissions)
		{
			return GetAdminService(vdfConn).AddRole(roleName, description, permissions);
		}
		public static Role UpdateRole(Connection vdfConn, long roleId, string roleName, string description, long[] permissions)
		{
			return GetAdminService(vdfConn).UpdateRole(roleId, roleName, description, permissions);
		}
		public static void DeleteRole(Connection vdfConn, long roleId)
		{
			GetAdminService(vdfConn).DeleteRole(roleId);
		}
		/// <summary>
		/// This getter and the setter below work on one boolean setting whose value is read from or
		/// written to the service on every call and never kept in this class.
		/// </summary>
		public static bool GetCreateDomainUserOnLogin(Connection vdfConn)
		{
			return GetAdminService(vdfConn).GetCreateDomainUserOnLogin();
		}
		public static void SetCreateDomainUserOnLogin(Connection vdfConn, bool flag)
		{
			GetAdminService(vdfConn).SetCreateDomainUserOnLogin(flag);
		}
		public static PasswordPolicySetting GetPasswordPolicySetting(Connection vdfConn)
		{
			return GetAdminService(vdfConn).GetPasswordPolicySetting();
		}
		/// <summary>
		/// Both integers are passed through unchanged; this layer checks neither their meaning nor
		/// their range.
		/// </summary>
		public static void SetPasswordPolicySetting(Connection vdfConn, int option, int length)
		{
			GetAdminService(vdfConn).SetPasswordPolicySetting(option, length);
		}
		public static void ClearCaches(Connection vdfConn)
		{
			GetAdminService(vdfConn).ClearCaches();
		}

	// Utils:

		private static AdminService GetAdminService(Connection vdfConn)
		{
			// Every public method above goes through this helper, so these two checks are the only
			// validation in the class; the first reports a missing connection under the parameter
			// name vdfConn.
			if (vdfConn == null) { throw new ArgumentNullException("vdfConn"); }
			// A connection without a WebServiceManager is reported the same way but under the name
			// WebServiceManager, so the exception alone shows which of the two was null.
			if (vdfConn.WebServiceManager == null) { throw new ArgumentNullException("WebServiceManager"); }
			// The service is read from the manager on each call rather than stored in a field, so
			// the static class holds no per-connection state and its methods can serve any number
			// of connections.
			return vdfConn.WebServiceManager.AdminService;
		}
	}
}
