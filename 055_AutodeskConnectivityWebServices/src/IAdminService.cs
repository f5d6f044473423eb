/*
 * Declares the administration contract for Vault users, groups, roles, permissions, profile
 * attributes and server settings, expressed through long ids, arrays and service data types rather
 * than object references. Many operations come in a single form and a batch form, such as
 * AddGroupToGroup and AddGroupsToGroup. The interface holds no state of its own.
 */
using System;
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SC = System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
	public interface IAdminService
	{
		/// <summary>
		/// Roles and vaults are passed as id arrays when the group is created, so it can start out
		/// assigned without separate AddGroupRole and AddGroupToVault calls.
		/// </summary>
		Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
		void AddGroupManager(long groupId, long managerUserId);
		void AddGroupRole(long groupId, long roleId);
		void AddGroupsToGroup(long[] groupIdArray, long parentGroupId);
		void AddGroupToGroup(long groupId, long parentGroupId);
		void AddGroupToVault(long groupId, long vaultId);
		ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc);
		Role AddRole(string roleName, string description, long[] permissionsArray);
		/// <summary>
		/// There is no password parameter; sign-in credentials are attached afterwards through the
		/// Link...ToUser members.
		/// </summary>
		User AddUser(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
		void AddUserRole(long userId, long roleId);
		void AddUsersToGroup(long[] userIdArray, long parentGroupId);
		void AddUserToGroup(long userId, long parentGroupId);
		/// <summary>
		/// Identifies the account by user id, whereas IAuthService.ChangeVaultAccountPassword
		/// identifies it by user name.
		/// </summary>
		void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword);
		bool[] CheckRolePermissions(string[] svcMethods);
		void ClearCaches();
		void DeleteGroupFromGroup(long groupId, long parentGroupId);
		void DeleteGroupFromVault(long groupId, long vaultId);
		void DeleteGroupRole(long groupId, long roleId);
		void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId);
		void DeleteProfileAttributeDef(long id);
		void DeleteRole(long roleId);
		void DeleteUserFromGroup(long userId, long parentGroupId);
		void DeleteUserRole(long userId, long roleId);
		void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId);
		Group[] GetAllGroups();
		Permis[] GetAllPermissions();
		Role[] GetAllRoles();
		User[] GetAllUsers();
		long[] GetChildGroupIdsByGroupId(long groupId);
		bool GetCreateDomainUserOnLogin();
		UserInfo GetEffectiveUserInfoByUserId(long userId);
		Group GetGroupById(long groupId);
		Group GetGroupByName(string groupName);
		GroupInfo GetGroupInfoByGroupId(long groupId);
		GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray);
		Group[] GetGroupsByIds(long[] groupIdArray);
		Group[] GetGroupsByNames(string[] groupNameArray);
		Group[] GetMemberGroupsByGroupId(long groupId);
		User[] GetMemberUsersByGroupId(long groupId);
		long[] GetParentGroupIdsByGroupId(long groupId);
		PasswordPolicySetting GetPasswordPolicySetting();
		Permis[] GetPermissionsByRoleId(long roleId);
		Permis[] GetPermissionsByUserId(long userId);
		ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc);
		ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds);
		Role[] GetRolesByUserId(long userId);
		int[] GetRolesUsageCounts(long[] roleIds);
		ServerCfg GetServerConfiguration();
		User GetUserByUserId(long userId);
		UserInfo GetUserInfoByUserId(long userId);
		UserInfo[] GetUserInfosByUserIds(long[] userIdArray);
		/// <summary>
		/// Each link method attaches one account source with its own isActive flag: Active
		/// Directory takes a name and email and also exists for groups, Autodesk takes only an
		/// email, and Vault takes a name and password.
		/// </summary>
		void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive);
		void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive);
		void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive);
		void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive);
		void RemoveGroupManager(long groupId, long managerUserId);
		void SetCreateDomainUserOnLogin(bool flag);
		/// <summary>
		/// The policy options are passed as a raw int next to the minimum length, while
		/// GetPasswordPolicySetting returns a PasswordPolicySetting object.
		/// </summary>
		void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength);
		void SetProfileAttributeOrder(long[] attributeIds);
		/// <summary>
		/// Takes the role, vault, user and member-group id arrays together in one call, unlike
		/// UpdateGroupMemebers, which takes separate add and remove arrays.
		/// </summary>
		GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes);
		void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds);
		void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds);
		ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc);
		Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray);
		/// <summary>
		/// Returns nothing, whereas UpdateGroupInfo returns the resulting GroupInfo.
		/// </summary>
		void UpdateUserInfo(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
	}
}
