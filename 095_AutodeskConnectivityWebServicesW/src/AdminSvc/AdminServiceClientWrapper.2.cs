/*
 * Exposes the admin web service operations (users, groups, roles, permissions, profile attributes,
 * account links and server settings) through a client wrapper around the underlying Service
 * object. Every method follows the same two steps. It opens a scope by passing this wrapper to
 * WebServiceClientOperationWrapper.Create, then hands its arguments unchanged to the same-named
 * method on Service and returns whatever comes back. Each using block disposes its scope when the
 * call returns or throws, so every remote operation gets its own scope and no scope is shared
 * between calls. No argument is checked, copied or converted here, and no exception is caught.
 */
using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.AdminSvc
{
    /// <summary>
    /// Sealed, so no subclass can change how calls are forwarded. The generic arguments tie the
    /// base to the AdminServiceClient proxy and the AdminService contract. The interface list lets
    /// callers reach the same operations through IAdminService or the internal web service
    /// interfaces.
    /// </summary>
    internal sealed class AdminServiceClientWrapper : WebServiceClientWrapper<AdminServiceClient, AdminService>, IAdminServiceWebServiceInternal, IWebServiceInternal, IDisposable, IAdminService
    {
        /// <summary>
        /// Takes a factory rather than a ready client and passes it to the base unchanged. This
        /// constructor builds no client itself; when the factory is invoked, and what is done with
        /// its result, is left to the base class.
        /// </summary>
        public AdminServiceClientWrapper(Func<AdminServiceClient> serviceCreator)
            : base(serviceCreator)
        {
        }

        /// <summary>
        /// Returns the Group that Service produces. The role, vault and attribute arrays are
        /// forwarded as given, so a null or empty array reaches Service as it is, and Service
        /// decides how to treat it.
        /// </summary>
        public Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            // The return inside the using block is evaluated before the scope is disposed, so the
            // scope spans the whole call, including producing the result. Disposal still happens
            // if Service.AddGroup throws.
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.AddGroup(groupName, emailDL, isActive, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// Returns nothing. Success shows only as the absence of an exception from Service, which
        /// reaches the caller after the scope has been disposed.
        /// </summary>
        public void AddGroupManager(long groupId, long managerUserId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddGroupManager(groupId, managerUserId);
        }

        public void AddGroupRole(long groupId, long roleId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddGroupRole(groupId, roleId);
        }

        /// <summary>
        /// Batch form of AddGroupToGroup. An array of, say, three group ids goes to Service in one
        /// call under one scope, not three calls that each open a scope.
        /// </summary>
        public void AddGroupsToGroup(long[] groupIdArray, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddGroupsToGroup(groupIdArray, parentGroupId);
        }

        public void AddGroupToGroup(long groupId, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddGroupToGroup(groupId, parentGroupId);
        }

        public void AddGroupToVault(long groupId, long vaultId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddGroupToVault(groupId, vaultId);
        }

        /// <summary>
        /// ProfileAssoc is the same type that GetProfileAttributeDefs takes as its filter and
        /// UpdateProfileAttributeDef takes again, and it is forwarded untouched.
        /// </summary>
        public ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.AddProfileAttributeDef(name, activeDirMap, assoc);
        }

        public Role AddRole(string roleName, string description, long[] permissionsArray) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.AddRole(roleName, description, permissionsArray);
        }

        /// <summary>
        /// expirationDate is a DateTime value, so it can never be null here. Its value and Kind are
        /// passed to Service without any time zone conversion.
        /// </summary>
        public User AddUser(string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.AddUser(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        public void AddUserRole(long userId, long roleId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddUserRole(userId, roleId);
        }

        /// <summary>
        /// Takes an array of user ids for one parent group in a single call. AddUserToGroup below
        /// does the same for a single id.
        /// </summary>
        public void AddUsersToGroup(long[] userIdArray, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddUsersToGroup(userIdArray, parentGroupId);
        }

        public void AddUserToGroup(long userId, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.AddUserToGroup(userId, parentGroupId);
        }

        /// <summary>
        /// Both passwords are passed straight through. No length or policy check happens in this
        /// wrapper, even though GetPasswordPolicySetting exposes a policy.
        /// </summary>
        public void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.ChangeVaultAccountPassword(userId, oldpassword, newpassword);
        }

        /// <summary>
        /// Returns the bool array from Service as is. Nothing here checks that its length matches
        /// svcMethods, so callers who pair results with method names by index depend on Service for
        /// that.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// Takes no arguments but still runs inside its own operation scope, like every other call.
        /// </summary>
        public void ClearCaches()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.ClearCaches();
        }

        public void DeleteGroupFromGroup(long groupId, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteGroupFromGroup(groupId, parentGroupId);
        }

        public void DeleteGroupFromVault(long groupId, long vaultId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteGroupFromVault(groupId, vaultId);
        }

        public void DeleteGroupRole(long groupId, long roleId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteGroupRole(groupId, roleId);
        }

        /// <summary>
        /// Batch counterpart of DeleteGroupFromGroup. All ids in groupIdArray go to Service in one
        /// call.
        /// </summary>
        public void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteGroupsFromGroup(groupIdArray, parentGroupId);
        }

        public void DeleteProfileAttributeDef(long id)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteProfileAttributeDef(id);
        }

        public void DeleteRole(long roleId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteRole(roleId);
        }

        public void DeleteUserFromGroup(long userId, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteUserFromGroup(userId, parentGroupId);
        }

        public void DeleteUserRole(long userId, long roleId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteUserRole(userId, roleId);
        }

        /// <summary>
        /// Batch counterpart of DeleteUserFromGroup, sending every id in userIdArray under a single
        /// scope.
        /// </summary>
        public void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.DeleteUsersFromGroup(userIdArray, parentGroupId);
        }

        /// <summary>
        /// Returns Service's array reference directly. Whether it is null or empty when there are
        /// no groups is decided by Service.
        /// </summary>
        public Group[] GetAllGroups()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetAllGroups();
        }

        public Permis[] GetAllPermissions() 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetAllPermissions();
        }

        public Role[] GetAllRoles() 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetAllRoles();
        }

        public User[] GetAllUsers()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetAllUsers();
        }

        /// <summary>
        /// Returns raw ids, not Group objects. Pass the result to GetGroupsByIds or
        /// GetGroupInfosByGroupIds to load the groups themselves.
        /// </summary>
        public long[] GetChildGroupIdsByGroupId(long groupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetChildGroupIdsByGroupId(groupId);
        }

        /// <summary>
        /// Reads the flag that SetCreateDomainUserOnLogin writes. Each call goes to Service
        /// separately, and this wrapper caches nothing.
        /// </summary>
        public bool GetCreateDomainUserOnLogin()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetCreateDomainUserOnLogin();
        }

        /// <summary>
        /// Both this method and GetUserInfoByUserId return a UserInfo for a user id. They forward
        /// to different service methods, so any difference between their results comes from
        /// Service.
        /// </summary>
        public UserInfo GetEffectiveUserInfoByUserId(long userId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetEffectiveUserInfoByUserId(userId);
        }

        public Group GetGroupById(long groupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupById(groupId);
        }

        public Group GetGroupByName(string groupName)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupByName(groupName);
        }

        public GroupInfo GetGroupInfoByGroupId(long groupId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupInfoByGroupId(groupId);
        }

        /// <summary>
        /// Sends the whole id array in one call. The order and length of the returned array come
        /// from Service.
        /// </summary>
        public GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupInfosByGroupIds(groupIdArray);
        }

        public Group[] GetGroupsByIds(long[] groupIdArray)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupsByIds(groupIdArray);
        }

        public Group[] GetGroupsByNames(string[] groupNameArray)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetGroupsByNames(groupNameArray);
        }

        public Group[] GetMemberGroupsByGroupId(long groupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetMemberGroupsByGroupId(groupId);
        }

        public User[] GetMemberUsersByGroupId(long groupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetMemberUsersByGroupId(groupId);
        }

        /// <summary>
        /// Mirror of GetChildGroupIdsByGroupId, returning parent rather than child ids for the same
        /// group.
        /// </summary>
        public long[] GetParentGroupIdsByGroupId(long groupId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetParentGroupIdsByGroupId(groupId);
        }

        /// <summary>
        /// Reads the policy that SetPasswordPolicySetting writes. The returned object is passed
        /// back without changes.
        /// </summary>
        public PasswordPolicySetting GetPasswordPolicySetting()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetPasswordPolicySetting();
        }

        public Permis[] GetPermissionsByRoleId(long roleId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetPermissionsByRoleId(roleId);
        }

        public Permis[] GetPermissionsByUserId(long userId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetPermissionsByUserId(userId);
        }

        /// <summary>
        /// Only definitions matching the given ProfileAssoc are requested, the same value used when
        /// they were added or updated.
        /// </summary>
        public ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetProfileAttributeDefs(assoc);
        }

        /// <summary>
        /// Takes two parallel filters, one of user or group ids and one of attribute definition
        /// ids, and forwards both arrays unchanged.
        /// </summary>
        public ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetProfileAttributes(userGroupIds, attributeIds);
        }

        public Role[] GetRolesByUserId(long userId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetRolesByUserId(userId);
        }

        /// <summary>
        /// Returns one int per role id as produced by Service. Nothing here aligns the counts with
        /// roleIds or checks their length.
        /// </summary>
        public int[] GetRolesUsageCounts(long[] roleIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetRolesUsageCounts(roleIds);
        }

        public ServerCfg GetServerConfiguration()
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetServerConfiguration();
        }

        public User GetUserByUserId(long userId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetUserByUserId(userId);
        }

        public UserInfo GetUserInfoByUserId(long userId) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetUserInfoByUserId(userId);
        }

        public UserInfo[] GetUserInfosByUserIds(long[] userIdArray)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.GetUserInfosByUserIds(userIdArray);
        }

        /// <summary>
        /// The group and user variants of the Active Directory link take the same account fields
        /// and differ only in the kind of id passed first.
        /// </summary>
        public void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.LinkActiveDirAccountToGroup(groupId, accountName, accountEmail, isActive);
        }

        public void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.LinkActiveDirAccountToUser(userId, accountName, accountEmail, isActive);
        }

        public void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.LinkAutodeskAccountToUser(userId, accountEmail, isActive);
        }

        /// <summary>
        /// The password is forwarded as a plain string argument, as in ChangeVaultAccountPassword,
        /// with no processing here.
        /// </summary>
        public void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.LinkVaultAccountToUser(userId, accountName, password, isActive);
        }

        public void RemoveGroupManager(long groupId, long managerUserId)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.RemoveGroupManager(groupId, managerUserId);
        }

        /// <summary>
        /// Writes the flag that GetCreateDomainUserOnLogin reads back.
        /// </summary>
        public void SetCreateDomainUserOnLogin(bool flag)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.SetCreateDomainUserOnLogin(flag);
        }

        /// <summary>
        /// Both values are plain ints. There is no range check, so a zero or negative
        /// minPasswordLength reaches Service as given.
        /// </summary>
        public void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.SetPasswordPolicySetting(passwordPolicyOptions, minPasswordLength);
        }

        /// <summary>
        /// Forwards the id array in the order given. That order is the only input that carries
        /// meaning here.
        /// </summary>
        public void SetProfileAttributeOrder(long[] attributeIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.SetProfileAttributeOrder(attributeIds);
        }

        /// <summary>
        /// Forwards all nine arguments in the same order. Unlike UpdateUserInfo, it returns the
        /// resulting GroupInfo from Service.
        /// </summary>
        public GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.UpdateGroupInfo(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, attributes);
        }

        /// <summary>
        /// Adds and removes managers in one call under one scope. AddGroupManager and
        /// RemoveGroupManager handle one manager per call.
        /// </summary>
        public void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.UpdateGroupManagers(groupId, addGroupManagerIds, removeGroupManagerIds);
        }

        /// <summary>
        /// Sends four separate id arrays (users to add, users to remove, groups to add, groups to
        /// remove) for one group in a single call. The method name must match the Service member
        /// exactly.
        /// </summary>
        public void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds) 
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.UpdateGroupMemebers(groupId, addUserMemberIds, removeUserMemberIds, addGroupMemeberIds, removeGroupMemeberIds);
        }

        /// <summary>
        /// Returns the updated definition from Service, with the id selecting which definition the
        /// other arguments apply to.
        /// </summary>
        public ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.UpdateProfileAttributeDef(id, name, activeDirMap, assoc);
        }

        /// <summary>
        /// Returns the Role from Service. permissionsArray is forwarded as is, like the array in
        /// AddRole.
        /// </summary>
        public Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                return Service.UpdateRole(roleId, roleName, description, permissionsArray);
        }

        /// <summary>
        /// Returns nothing, unlike UpdateGroupInfo. Callers who need the stored state afterwards
        /// must call GetUserInfoByUserId.
        /// </summary>
        public void UpdateUserInfo(long userId, string userName, string email, bool isActive, DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            using (WebServiceClientOperationWrapper.Create(this))
                Service.UpdateUserInfo(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }
    }
}
