/*
 * Exposes the admin operations of AdminService (users, groups, roles, permissions, profile
 * attributes, account links and server settings) as plain methods that forward to the Channel
 * member inherited from WebServiceBaseWCF<AdminService>. Each method reads Channel at the moment
 * of the call and passes its arguments in declared order. It returns the result untouched, so the
 * class adds no state, caching, validation or error handling of its own. Any exception raised by
 * the channel call reaches the caller directly. DebuggerStepThrough makes the debugger step over
 * these one-line methods.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AdminSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the AdminService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class AdminServiceClient : WebServiceBaseWCF<AdminService>, AdminService
    {
        /// <summary>
        /// Takes no binding or address; any setup the channel needs is left to the parameterless
        /// base constructor.
        /// </summary>
        public AdminServiceClient()
        {
        }

        /// <summary>
        /// Passes the binding and remote address straight to the base constructor; this class does
        /// nothing else with them.
        /// </summary>
        public AdminServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Sends the method names as given and returns the channel's bool array as is; the client
        /// does not check for null or empty input or compare the result's length with the input.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// Void calls like this one report nothing back; success shows only as the absence of an
        /// exception from the channel.
        /// </summary>
        public void ClearCaches()
        {
            Channel.ClearCaches();
        }

        public ServerCfg GetServerConfiguration()
        {
            return Channel.GetServerConfiguration();
        }

        public User[] GetAllUsers()
        {
            return Channel.GetAllUsers();
        }

        public Role[] GetAllRoles()
        {
            return Channel.GetAllRoles();
        }

        /// <summary>
        /// Ids are plain long values; the client does not check that they are positive or that they
        /// exist, so an unknown id is answered or rejected on the channel side.
        /// </summary>
        public Role[] GetRolesByUserId(long userId)
        {
            return Channel.GetRolesByUserId(userId);
        }

        public Permis[] GetAllPermissions()
        {
            return Channel.GetAllPermissions();
        }

        public Permis[] GetPermissionsByRoleId(long roleId)
        {
            return Channel.GetPermissionsByRoleId(roleId);
        }

        public Permis[] GetPermissionsByUserId(long userId)
        {
            return Channel.GetPermissionsByUserId(userId);
        }

        public ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc)
        {
            return Channel.GetProfileAttributeDefs(assoc);
        }

        /// <summary>
        /// Name, activeDirMap and the ProfileAssoc value go out in that order, and the returned
        /// ProfileAttrDef is whatever the channel returns, null included.
        /// </summary>
        public ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc)
        {
            return Channel.AddProfileAttributeDef(name, activeDirMap, assoc);
        }

        /// <summary>
        /// Same argument order as AddProfileAttributeDef with the id in front; name and
        /// activeDirMap are both strings, so swapping them at a call site compiles yet sends wrong
        /// data.
        /// </summary>
        public ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc)
        {
            return Channel.UpdateProfileAttributeDef(id, name, activeDirMap, assoc);
        }

        public void DeleteProfileAttributeDef(long id)
        {
            Channel.DeleteProfileAttributeDef(id);
        }

        /// <summary>
        /// The array reference is handed on unchanged, so the order of ids the caller built is
        /// exactly the order the channel receives.
        /// </summary>
        public void SetProfileAttributeOrder(long[] attributeIds)
        {
            Channel.SetProfileAttributeOrder(attributeIds);
        }

        /// <summary>
        /// Both arguments are long arrays with different meanings, userGroupIds first and
        /// attributeIds second; the compiler cannot catch them being passed the other way round.
        /// </summary>
        public ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds)
        {
            return Channel.GetProfileAttributes(userGroupIds, attributeIds);
        }

        /// <summary>
        /// The created Role comes back from the channel and is not cached here, so later reads such
        /// as GetAllRoles go to the channel again.
        /// </summary>
        public Role AddRole(string roleName, string description, long[] permissionsArray)
        {
            return Channel.AddRole(roleName, description, permissionsArray);
        }

        public void AddUserRole(long userId, long roleId)
        {
            Channel.AddUserRole(userId, roleId);
        }

        public Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray)
        {
            return Channel.UpdateRole(roleId, roleName, description, permissionsArray);
        }

        public void DeleteRole(long roleId)
        {
            Channel.DeleteRole(roleId);
        }

        public void DeleteUserRole(long userId, long roleId)
        {
            Channel.DeleteUserRole(userId, roleId);
        }

        public int[] GetRolesUsageCounts(long[] roleIds)
        {
            return Channel.GetRolesUsageCounts(roleIds);
        }

        /// <summary>
        /// Seven arguments are forwarded positionally; roleIdArray and vaultIdArray share the
        /// long[] type, so their order at call sites must match this signature. expirationDate is a
        /// DateTime value and is copied into the call.
        /// </summary>
        public User AddUser(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return Channel.AddUser(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// The password goes to the channel as a plain string argument; the client has no fields,
        /// so it keeps no copy of this or any other argument.
        /// </summary>
        public void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive)
        {
            Channel.LinkVaultAccountToUser(userId, accountName, password, isActive);
        }

        public void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive)
        {
            Channel.LinkActiveDirAccountToUser(userId, accountName, accountEmail, isActive);
        }

        public void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive)
        {
            Channel.LinkAutodeskAccountToUser(userId, accountEmail, isActive);
        }

        /// <summary>
        /// Mirrors AddUser's argument list with userId in front, and returns nothing.
        /// </summary>
        public void UpdateUserInfo(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            Channel.UpdateUserInfo(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// oldpassword and newpassword are adjacent strings, so call sites must keep that order;
        /// the compiler cannot tell them apart.
        /// </summary>
        public void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword)
        {
            Channel.ChangeVaultAccountPassword(userId, oldpassword, newpassword);
        }

        public UserInfo GetUserInfoByUserId(long userId)
        {
            return Channel.GetUserInfoByUserId(userId);
        }

        public UserInfo GetEffectiveUserInfoByUserId(long userId)
        {
            return Channel.GetEffectiveUserInfoByUserId(userId);
        }

        public UserInfo[] GetUserInfosByUserIds(long[] userIdArray)
        {
            return Channel.GetUserInfosByUserIds(userIdArray);
        }

        public User GetUserByUserId(long userId)
        {
            return Channel.GetUserByUserId(userId);
        }

        public Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return Channel.AddGroup(groupName, emailDL, isActive, roleIdArray, vaultIdArray, attributes);
        }

        public void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive)
        {
            Channel.LinkActiveDirAccountToGroup(groupId, accountName, accountEmail, isActive);
        }

        public Group GetGroupById(long groupId)
        {
            return Channel.GetGroupById(groupId);
        }

        public Group GetGroupByName(string groupName)
        {
            return Channel.GetGroupByName(groupName);
        }

        public GroupInfo GetGroupInfoByGroupId(long groupId)
        {
            return Channel.GetGroupInfoByGroupId(groupId);
        }

        public GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray)
        {
            return Channel.GetGroupInfosByGroupIds(groupIdArray);
        }

        public Group[] GetAllGroups()
        {
            return Channel.GetAllGroups();
        }

        public Group[] GetGroupsByIds(long[] groupIdArray)
        {
            return Channel.GetGroupsByIds(groupIdArray);
        }

        public Group[] GetGroupsByNames(string[] groupNameArray)
        {
            return Channel.GetGroupsByNames(groupNameArray);
        }

        /// <summary>
        /// Four long[] arguments in a row (roleIdArray, vaultIdArray, userIdArray, groupIdArray)
        /// are forwarded positionally, so any reorder at a call site compiles yet sends ids to the
        /// wrong list.
        /// </summary>
        public GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes)
        {
            return Channel.UpdateGroupInfo(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, attributes);
        }

        /// <summary>
        /// Adds and removes managers in one call; the two arrays go out as given, with no check for
        /// an id that appears in both.
        /// </summary>
        public void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds)
        {
            Channel.UpdateGroupManagers(groupId, addGroupManagerIds, removeGroupManagerIds);
        }

        /// <summary>
        /// The method name must match the AdminService member it implements, spelling included;
        /// renaming it here alone leaves that interface member unimplemented and the class no
        /// longer compiles.
        /// </summary>
        public void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds)
        {
            Channel.UpdateGroupMemebers(groupId, addUserMemberIds, removeUserMemberIds, addGroupMemeberIds, removeGroupMemeberIds);
        }

        public Group[] GetMemberGroupsByGroupId(long groupId)
        {
            return Channel.GetMemberGroupsByGroupId(groupId);
        }

        public User[] GetMemberUsersByGroupId(long groupId)
        {
            return Channel.GetMemberUsersByGroupId(groupId);
        }

        public void AddGroupRole(long groupId, long roleId)
        {
            Channel.AddGroupRole(groupId, roleId);
        }

        public void DeleteGroupRole(long groupId, long roleId)
        {
            Channel.DeleteGroupRole(groupId, roleId);
        }

        public void AddGroupToVault(long groupId, long vaultId)
        {
            Channel.AddGroupToVault(groupId, vaultId);
        }

        public void DeleteGroupFromVault(long groupId, long vaultId)
        {
            Channel.DeleteGroupFromVault(groupId, vaultId);
        }

        public void AddUserToGroup(long userId, long parentGroupId)
        {
            Channel.AddUserToGroup(userId, parentGroupId);
        }

        /// <summary>
        /// Plural form of AddUserToGroup: the whole id array goes out in one channel call with a
        /// single parent group.
        /// </summary>
        public void AddUsersToGroup(long[] userIdArray, long parentGroupId)
        {
            Channel.AddUsersToGroup(userIdArray, parentGroupId);
        }

        public void DeleteUserFromGroup(long userId, long parentGroupId)
        {
            Channel.DeleteUserFromGroup(userId, parentGroupId);
        }

        public void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId)
        {
            Channel.DeleteUsersFromGroup(userIdArray, parentGroupId);
        }

        public void AddGroupToGroup(long groupId, long parentGroupId)
        {
            Channel.AddGroupToGroup(groupId, parentGroupId);
        }

        public void AddGroupsToGroup(long[] groupIdArray, long parentGroupId)
        {
            Channel.AddGroupsToGroup(groupIdArray, parentGroupId);
        }

        public void DeleteGroupFromGroup(long groupId, long parentGroupId)
        {
            Channel.DeleteGroupFromGroup(groupId, parentGroupId);
        }

        public void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId)
        {
            Channel.DeleteGroupsFromGroup(groupIdArray, parentGroupId);
        }

        /// <summary>
        /// Counterpart of GetParentGroupIdsByGroupId; both return raw id arrays rather than Group
        /// objects, which GetGroupsByIds can resolve.
        /// </summary>
        public long[] GetChildGroupIdsByGroupId(long groupId)
        {
            return Channel.GetChildGroupIdsByGroupId(groupId);
        }

        public long[] GetParentGroupIdsByGroupId(long groupId)
        {
            return Channel.GetParentGroupIdsByGroupId(groupId);
        }

        public bool GetCreateDomainUserOnLogin()
        {
            return Channel.GetCreateDomainUserOnLogin();
        }

        /// <summary>
        /// Nothing is remembered locally, so GetCreateDomainUserOnLogin always asks the channel
        /// again rather than reading back this flag.
        /// </summary>
        public void SetCreateDomainUserOnLogin(bool flag)
        {
            Channel.SetCreateDomainUserOnLogin(flag);
        }

        public PasswordPolicySetting GetPasswordPolicySetting()
        {
            return Channel.GetPasswordPolicySetting();
        }

        /// <summary>
        /// Both settings are plain ints; the client does not range-check minPasswordLength or
        /// interpret passwordPolicyOptions.
        /// </summary>
        public void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength)
        {
            Channel.SetPasswordPolicySetting(passwordPolicyOptions, minPasswordLength);
        }

        public void AddGroupManager(long groupId, long managerUserId)
        {
            Channel.AddGroupManager(groupId, managerUserId);
        }

        public void RemoveGroupManager(long groupId, long managerUserId)
        {
            Channel.RemoveGroupManager(groupId, managerUserId);
        }
    }
}
