/*
 * Exposes the AdminService operations through one wrapper class. Each method opens a scope with
 * WebServiceClientOperationWrapper.Create, passing this wrapper, and then calls the method of the
 * same name on the base class's Service member with its arguments unchanged. The scope is a using
 * block, so it is disposed once the service call returns or throws. A returned value is evaluated
 * before that disposal. Nothing here validates, copies or reshapes input or output, so null, empty
 * or duplicate values reach the service as given and its exceptions reach the caller.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AdminSvc
{
	#region Using Directives

	using System;

	#endregion

	/// <summary>
	/// Combines the generic base wrapper, typed on the generated client and the AdminService
	/// contract, with the internal admin interface that the public methods below satisfy.
	/// </summary>
	internal sealed class AdminServiceClientWrapper : WebServiceClientWrapper<AdminServiceClient, AdminService>, IAdminServiceWebServiceInternal
	{
		/// <summary>
		/// The factory delegate is not invoked here; it goes to the base class unchanged, and the
		/// base class builds whatever Service refers to.
		/// </summary>
		public AdminServiceClientWrapper(Func<AdminServiceClient> serviceCreator) : base(serviceCreator)
		{
		}

		public Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
		{
			// The using block scopes exactly one service call. The return expression runs first
			// and the scope is disposed before the Group reaches the caller; disposal also happens
			// when the call throws. New operations added here should keep this shape so that each
			// call gets its own scope.
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// roleIdArray, vaultIdArray and attributes are forwarded unchanged. A null or
				// empty array is sent as is, so what it means for the new group is decided by the
				// service.
				return Service.AddGroup(groupName, emailDL, isActive, roleIdArray, vaultIdArray, attributes);
			}
		}

		public void AddGroupManager(long groupId, long managerUserId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The arguments are the group first and then the managing user. RemoveGroupManager
				// further down takes the same pair in the same order.
				Service.AddGroupManager(groupId, managerUserId);
			}
		}

		public void AddGroupRole(long groupId, long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.AddGroupRole(groupId, roleId);
			}
		}

		public void AddGroupsToGroup(long[] groupIdArray, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The array lists the groups to nest and parentGroupId names the single target
				// group. AddGroupToGroup is the one-ID form with the same child-then-parent order.
				Service.AddGroupsToGroup(groupIdArray, parentGroupId);
			}
		}

		public void AddGroupToGroup(long groupId, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.AddGroupToGroup(groupId, parentGroupId);
			}
		}

		public void AddGroupToVault(long groupId, long vaultId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.AddGroupToVault(groupId, vaultId);
			}
		}

		public ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// activeDirMap and assoc pass straight through; this wrapper does not check that
				// the name is unique or that the mapping is non-empty.
				return Service.AddProfileAttributeDef(name, activeDirMap, assoc);
			}
		}

		public Role AddRole(string roleName, string description, long[] permissionsArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// permissionsArray is handed over as given, so duplicate or unknown permission IDs
				// are left for the service to accept or reject.
				return Service.AddRole(roleName, description, permissionsArray);
			}
		}

		public User AddUser(string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// expirationDate is passed as the DateTime value the caller built, with whatever
				// Kind it carries; no conversion to UTC or local time happens here.
				return Service.AddUser(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
			}
		}

		public void AddUserRole(long userId, long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.AddUserRole(userId, roleId);
			}
		}

		public void AddUsersToGroup(long[] userIdArray, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Batch form of AddUserToGroup below. It uses the same member-then-parent order,
				// and all IDs travel in one service call.
				Service.AddUsersToGroup(userIdArray, parentGroupId);
			}
		}

		public void AddUserToGroup(long userId, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.AddUserToGroup(userId, parentGroupId);
			}
		}

		public void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Both password strings are passed through untouched. Any policy check, such as
				// the minimum length set through SetPasswordPolicySetting, is left to the service.
				Service.ChangeVaultAccountPassword(userId, oldpassword, newpassword);
			}
		}

		public bool[] CheckRolePermissions(string[] svcMethods)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The returned bool array is handed back as the service produced it; matching its
				// entries to svcMethods is left to the caller.
				return Service.CheckRolePermissions(svcMethods);
			}
		}

		public void ClearCaches()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Takes no arguments and returns nothing, yet it still runs inside its own
				// operation scope like the other calls.
				Service.ClearCaches();
			}
		}

		public void DeleteGroupFromGroup(long groupId, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteGroupFromGroup(groupId, parentGroupId);
			}
		}

		public void DeleteGroupFromVault(long groupId, long vaultId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteGroupFromVault(groupId, vaultId);
			}
		}

		public void DeleteGroupRole(long groupId, long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteGroupRole(groupId, roleId);
			}
		}

		public void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Batch counterpart of DeleteGroupFromGroup, with the same child-then-parent
				// argument order.
				Service.DeleteGroupsFromGroup(groupIdArray, parentGroupId);
			}
		}

		public void DeleteProfileAttributeDef(long id)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteProfileAttributeDef(id);
			}
		}

		public void DeleteRole(long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteRole(roleId);
			}
		}

		public void DeleteUserFromGroup(long userId, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteUserFromGroup(userId, parentGroupId);
			}
		}

		public void DeleteUserRole(long userId, long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteUserRole(userId, roleId);
			}
		}

		public void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.DeleteUsersFromGroup(userIdArray, parentGroupId);
			}
		}

		public Group[] GetAllGroups()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The service's array is returned as is. An empty result stays empty, and nothing
				// is cached here, so repeated calls go to Service each time.
				return Service.GetAllGroups();
			}
		}

		public Permis[] GetAllPermissions()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetAllPermissions();
			}
		}

		public Role[] GetAllRoles()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetAllRoles();
			}
		}

		public User[] GetAllUsers()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetAllUsers();
			}
		}

		public long[] GetChildGroupIdsByGroupId(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetChildGroupIdsByGroupId(groupId);
			}
		}

		public bool GetCreateDomainUserOnLogin()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetCreateDomainUserOnLogin();
			}
		}

		public UserInfo GetEffectiveUserInfoByUserId(long userId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// A separate service operation from GetUserInfoByUserId further down. This wrapper
				// adds no logic that relates the two results.
				return Service.GetEffectiveUserInfoByUserId(userId);
			}
		}

		public Group GetGroupById(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetGroupById(groupId);
			}
		}

		public Group GetGroupByName(string groupName)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetGroupByName(groupName);
			}
		}

		public GroupInfo GetGroupInfoByGroupId(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetGroupInfoByGroupId(groupId);
			}
		}

		public GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Results come back in whatever order the service returns them; this code does not
				// reorder them or align them with groupIdArray.
				return Service.GetGroupInfosByGroupIds(groupIdArray);
			}
		}

		public Group[] GetGroupsByIds(long[] groupIdArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetGroupsByIds(groupIdArray);
			}
		}

		public Group[] GetGroupsByNames(string[] groupNameArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetGroupsByNames(groupNameArray);
			}
		}

		public Group[] GetMemberGroupsByGroupId(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetMemberGroupsByGroupId(groupId);
			}
		}

		public User[] GetMemberUsersByGroupId(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetMemberUsersByGroupId(groupId);
			}
		}

		public long[] GetParentGroupIdsByGroupId(long groupId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetParentGroupIdsByGroupId(groupId);
			}
		}

		public PasswordPolicySetting GetPasswordPolicySetting()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetPasswordPolicySetting();
			}
		}

		public Permis[] GetPermissionsByRoleId(long roleId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetPermissionsByRoleId(roleId);
			}
		}

		public Permis[] GetPermissionsByUserId(long userId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetPermissionsByUserId(userId);
			}
		}

		public ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetProfileAttributeDefs(assoc);
			}
		}

		public ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Both ID arrays are forwarded together in one call. How users or groups are
				// paired with attribute IDs is decided by the service, not here.
				return Service.GetProfileAttributes(userGroupIds, attributeIds);
			}
		}

		public Role[] GetRolesByUserId(long userId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetRolesByUserId(userId);
			}
		}

		public int[] GetRolesUsageCounts(long[] roleIds)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Takes long role IDs and returns int counts. The array is returned unchanged,
				// with no length check against roleIds.
				return Service.GetRolesUsageCounts(roleIds);
			}
		}

		public ServerCfg GetServerConfiguration()
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetServerConfiguration();
			}
		}

		public User GetUserByUserId(long userId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetUserByUserId(userId);
			}
		}

		public UserInfo GetUserInfoByUserId(long userId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetUserInfoByUserId(userId);
			}
		}

		public UserInfo[] GetUserInfosByUserIds(long[] userIdArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				return Service.GetUserInfosByUserIds(userIdArray);
			}
		}

		public void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.LinkActiveDirAccountToGroup(groupId, accountName, accountEmail, isActive);
			}
		}

		public void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Same shape as LinkActiveDirAccountToGroup above, except that it targets a user
				// ID instead of a group ID.
				Service.LinkActiveDirAccountToUser(userId, accountName, accountEmail, isActive);
			}
		}

		public void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Unlike the other link methods, this takes only an email and an active flag and
				// no account name.
				Service.LinkAutodeskAccountToUser(userId, accountEmail, isActive);
			}
		}

		public void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The password is forwarded as a plain argument together with the account name;
				// nothing in this method inspects it.
				Service.LinkVaultAccountToUser(userId, accountName, password, isActive);
			}
		}

		public void RemoveGroupManager(long groupId, long managerUserId)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				Service.RemoveGroupManager(groupId, managerUserId);
			}
		}

		public void SetCreateDomainUserOnLogin(bool flag)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// A single flag goes to the service; GetCreateDomainUserOnLogin above reads the
				// same setting back through a separate call.
				Service.SetCreateDomainUserOnLogin(flag);
			}
		}

		public void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Both integers are forwarded unchanged. The meaning of the passwordPolicyOptions
				// values is set by the service, and minPasswordLength is not range-checked here.
				Service.SetPasswordPolicySetting(passwordPolicyOptions, minPasswordLength);
			}
		}

		public void SetProfileAttributeOrder(long[] attributeIds)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The position of each ID in attributeIds is the data being sent, so the array is
				// passed without sorting or removing duplicates.
				Service.SetProfileAttributeOrder(attributeIds);
			}
		}

		public GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// This call takes whole arrays for roles, vaults, member users and member groups
				// and returns the resulting GroupInfo. UpdateGroupMemebers below takes add and
				// remove lists instead.
				return Service.UpdateGroupInfo(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, attributes);
			}
		}

		public void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// The add and remove lists are sent separately in one call. An ID that appears in
				// both lists is forwarded as is, and the outcome is up to the service.
				Service.UpdateGroupManagers(groupId, addGroupManagerIds, removeGroupManagerIds);
			}
		}

		public void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Four separate lists, user adds, user removes, group adds and group removes, go
				// out in a single call, so they share one operation scope.
				Service.UpdateGroupMemebers(groupId, addUserMemberIds, removeUserMemberIds, addGroupMemeberIds, removeGroupMemeberIds);
			}
		}

		public ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Returns the definition as the service sends it back after the update, so callers
				// can use it in place of their old copy.
				return Service.UpdateProfileAttributeDef(id, name, activeDirMap, assoc);
			}
		}

		public Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// permissionsArray is passed unchanged, and the Role returned by the service
				// reflects whatever it stored.
				return Service.UpdateRole(roleId, roleName, description, permissionsArray);
			}
		}

		public void UpdateUserInfo(long userId, string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
		{
			using (WebServiceClientOperationWrapper.Create<AdminServiceClient, AdminService>(this))
			{
				// Unlike UpdateGroupInfo this returns nothing, so a caller that needs the updated
				// user must read it again, for example through GetUserInfoByUserId.
				Service.UpdateUserInfo(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
			}
		}
	}
}
