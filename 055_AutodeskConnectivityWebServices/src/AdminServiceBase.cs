/*
 * Each call is passed straight on to one wrapped admin service object, reached through Service.
 * The underscore methods are not virtual, so calling one always reaches the service. The public
 * method in front of each one is the only point a subclass can replace. No argument is checked and
 * no exception is caught, so a service error or a null result reaches the caller unchanged.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class AdminServiceBase : ServiceBase<IAdminService>, IAdminServiceWebService, IWebService, IAdminService
    {
        /// <summary>
        /// The one service object fills both parameters of the ServiceBase constructor; Service,
        /// which every underscore method reads, is a member of that base.
        /// </summary>
        protected AdminServiceBase(IAdminServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Passes the name, mail list, active flag, role ids, vault ids and attributes to the
        /// service in that order, and returns the Group it hands back, null included.
        /// </summary>
        protected Group AddGroup_(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return Service.AddGroup(groupName, emailDL, isActive, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// An override can reach the service through AddGroup_ directly. That skips any override in
        /// a class between it and this one, which base.AddGroup would not.
        /// </summary>
        public virtual Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return this.AddGroup_(groupName, emailDL, isActive, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// Both ids go to the service unchanged; nothing comes back, so a failure can show here
        /// only as an exception from the service.
        /// </summary>
        protected void AddGroupManager_(long groupId, long managerUserId)
        {
            Service.AddGroupManager(groupId, managerUserId);
        }

        /// <summary>
        /// Overriding this method changes only this entry point; AddGroupManager_ still goes
        /// straight to the service.
        /// </summary>
        public virtual void AddGroupManager(long groupId, long managerUserId)
        {
            this.AddGroupManager_(groupId, managerUserId);
        }

        /// <summary>
        /// Passes the group id first and the role id second, matching the order of the service
        /// call; there is no result.
        /// </summary>
        protected void AddGroupRole_(long groupId, long roleId)
        {
            Service.AddGroupRole(groupId, roleId);
        }

        public virtual void AddGroupRole(long groupId, long roleId)
        {
            this.AddGroupRole_(groupId, roleId);
        }

        /// <summary>
        /// The id array is handed on as the same reference, not copied, so the service gets it
        /// exactly as the caller built it, null or empty included.
        /// </summary>
        protected void AddGroupsToGroup_(long[] groupIdArray, long parentGroupId)
        {
            Service.AddGroupsToGroup(groupIdArray, parentGroupId);
        }

        public virtual void AddGroupsToGroup(long[] groupIdArray, long parentGroupId)
        {
            this.AddGroupsToGroup_(groupIdArray, parentGroupId);
        }

        /// <summary>
        /// Single-id form beside AddGroupsToGroup_; each is its own service call, and neither one
        /// calls the other here.
        /// </summary>
        protected void AddGroupToGroup_(long groupId, long parentGroupId)
        {
            Service.AddGroupToGroup(groupId, parentGroupId);
        }

        public virtual void AddGroupToGroup(long groupId, long parentGroupId)
        {
            this.AddGroupToGroup_(groupId, parentGroupId);
        }

        /// <summary>
        /// Forwards the group id and the vault id, in that order, to the matching service call.
        /// </summary>
        protected void AddGroupToVault_(long groupId, long vaultId)
        {
            Service.AddGroupToVault(groupId, vaultId);
        }

        public virtual void AddGroupToVault(long groupId, long vaultId)
        {
            this.AddGroupToVault_(groupId, vaultId);
        }

        /// <summary>
        /// Returns whatever ProfileAttrDef the service gives back for the name, the directory
        /// mapping text and the association.
        /// </summary>
        protected ProfileAttrDef AddProfileAttributeDef_(string name, string activeDirMap, ProfileAssoc assoc)
        {
            return Service.AddProfileAttributeDef(name, activeDirMap, assoc);
        }

        public virtual ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc)
        {
            return this.AddProfileAttributeDef_(name, activeDirMap, assoc);
        }

        /// <summary>
        /// The permission ids travel as one array together with the name and description; the Role
        /// returned is the object the service produced, unchanged.
        /// </summary>
        protected Role AddRole_(string roleName, string description, long[] permissionsArray)
        {
            return Service.AddRole(roleName, description, permissionsArray);
        }

        public virtual Role AddRole(string roleName, string description, long[] permissionsArray)
        {
            return this.AddRole_(roleName, description, permissionsArray);
        }

        /// <summary>
        /// The expiration date is passed as the DateTime value given, with no change to its Kind or
        /// time zone; the User the service returns is handed back.
        /// </summary>
        protected User AddUser_(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return Service.AddUser(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        public virtual User AddUser(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            return this.AddUser_(userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// User id first, role id second; the call returns nothing.
        /// </summary>
        protected void AddUserRole_(long userId, long roleId)
        {
            Service.AddUserRole(userId, roleId);
        }

        public virtual void AddUserRole(long userId, long roleId)
        {
            this.AddUserRole_(userId, roleId);
        }

        /// <summary>
        /// Array form beside AddUserToGroup_; the array reference goes to the service as given, so
        /// an empty array is not filtered out here.
        /// </summary>
        protected void AddUsersToGroup_(long[] userIdArray, long parentGroupId)
        {
            Service.AddUsersToGroup(userIdArray, parentGroupId);
        }

        public virtual void AddUsersToGroup(long[] userIdArray, long parentGroupId)
        {
            this.AddUsersToGroup_(userIdArray, parentGroupId);
        }

        /// <summary>
        /// Forwards one user id and the parent group id, in the same order as AddUsersToGroup_
        /// takes its array and parent.
        /// </summary>
        protected void AddUserToGroup_(long userId, long parentGroupId)
        {
            Service.AddUserToGroup(userId, parentGroupId);
        }

        public virtual void AddUserToGroup(long userId, long parentGroupId)
        {
            this.AddUserToGroup_(userId, parentGroupId);
        }

        /// <summary>
        /// Both password strings pass through as given; this class neither stores them nor checks
        /// them.
        /// </summary>
        protected void ChangeVaultAccountPassword_(long userId, string oldpassword, string newpassword)
        {
            Service.ChangeVaultAccountPassword(userId, oldpassword, newpassword);
        }

        public virtual void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword)
        {
            this.ChangeVaultAccountPassword_(userId, oldpassword, newpassword);
        }

        /// <summary>
        /// Returns the service's bool array unchanged; this class does not check that its length
        /// matches svcMethods.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        /// <summary>
        /// Only forwards the call; this class keeps no cache of its own, so nothing here is
        /// cleared.
        /// </summary>
        protected void ClearCaches_()
        {
            Service.ClearCaches();
        }

        public virtual void ClearCaches()
        {
            this.ClearCaches_();
        }

        /// <summary>
        /// Takes the same argument order as AddGroupToGroup_: the group id, then the parent group
        /// id.
        /// </summary>
        protected void DeleteGroupFromGroup_(long groupId, long parentGroupId)
        {
            Service.DeleteGroupFromGroup(groupId, parentGroupId);
        }

        public virtual void DeleteGroupFromGroup(long groupId, long parentGroupId)
        {
            this.DeleteGroupFromGroup_(groupId, parentGroupId);
        }

        /// <summary>
        /// Group id first, vault id second, as in AddGroupToVault_.
        /// </summary>
        protected void DeleteGroupFromVault_(long groupId, long vaultId)
        {
            Service.DeleteGroupFromVault(groupId, vaultId);
        }

        public virtual void DeleteGroupFromVault(long groupId, long vaultId)
        {
            this.DeleteGroupFromVault_(groupId, vaultId);
        }

        /// <summary>
        /// Same argument order as AddGroupRole_: group id, then role id.
        /// </summary>
        protected void DeleteGroupRole_(long groupId, long roleId)
        {
            Service.DeleteGroupRole(groupId, roleId);
        }

        public virtual void DeleteGroupRole(long groupId, long roleId)
        {
            this.DeleteGroupRole_(groupId, roleId);
        }

        /// <summary>
        /// Array form of DeleteGroupFromGroup_; both are separate service calls, so the caller
        /// picks one, and the array goes on uncopied.
        /// </summary>
        protected void DeleteGroupsFromGroup_(long[] groupIdArray, long parentGroupId)
        {
            Service.DeleteGroupsFromGroup(groupIdArray, parentGroupId);
        }

        public virtual void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId)
        {
            this.DeleteGroupsFromGroup_(groupIdArray, parentGroupId);
        }

        /// <summary>
        /// Takes only the id, where AddProfileAttributeDef_ takes a name, a mapping and an
        /// association.
        /// </summary>
        protected void DeleteProfileAttributeDef_(long id)
        {
            Service.DeleteProfileAttributeDef(id);
        }

        public virtual void DeleteProfileAttributeDef(long id)
        {
            this.DeleteProfileAttributeDef_(id);
        }

        /// <summary>
        /// The call has no result, so the only way a problem can come back through here is an
        /// exception from the service.
        /// </summary>
        protected void DeleteRole_(long roleId)
        {
            Service.DeleteRole(roleId);
        }

        public virtual void DeleteRole(long roleId)
        {
            this.DeleteRole_(roleId);
        }

        /// <summary>
        /// Same order as AddUserToGroup_: user id, then parent group id.
        /// </summary>
        protected void DeleteUserFromGroup_(long userId, long parentGroupId)
        {
            Service.DeleteUserFromGroup(userId, parentGroupId);
        }

        public virtual void DeleteUserFromGroup(long userId, long parentGroupId)
        {
            this.DeleteUserFromGroup_(userId, parentGroupId);
        }

        /// <summary>
        /// Same order as AddUserRole_: user id, then role id.
        /// </summary>
        protected void DeleteUserRole_(long userId, long roleId)
        {
            Service.DeleteUserRole(userId, roleId);
        }

        public virtual void DeleteUserRole(long userId, long roleId)
        {
            this.DeleteUserRole_(userId, roleId);
        }

        /// <summary>
        /// Array form of DeleteUserFromGroup_; the array reference is passed on as given.
        /// </summary>
        protected void DeleteUsersFromGroup_(long[] userIdArray, long parentGroupId)
        {
            Service.DeleteUsersFromGroup(userIdArray, parentGroupId);
        }

        public virtual void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId)
        {
            this.DeleteUsersFromGroup_(userIdArray, parentGroupId);
        }

        /// <summary>
        /// Returns the service's array as it is; since nothing is copied, a caller that changes it
        /// changes that same array.
        /// </summary>
        protected Group[] GetAllGroups_()
        {
            return Service.GetAllGroups();
        }

        /// <summary>
        /// Each call goes to the service again; no earlier result is reused.
        /// </summary>
        public virtual Group[] GetAllGroups()
        {
            return this.GetAllGroups_();
        }

        /// <summary>
        /// Takes no arguments; the whole permission list comes straight from the service on every
        /// call, with no caching in this class.
        /// </summary>
        protected Permis[] GetAllPermissions_()
        {
            return Service.GetAllPermissions();
        }

        public virtual Permis[] GetAllPermissions()
        {
            return this.GetAllPermissions_();
        }

        /// <summary>
        /// As with GetAllGroups_, the returned array is neither copied nor cached.
        /// </summary>
        protected Role[] GetAllRoles_()
        {
            return Service.GetAllRoles();
        }

        public virtual Role[] GetAllRoles()
        {
            return this.GetAllRoles_();
        }

        /// <summary>
        /// As with GetAllGroups_, the returned array is neither copied nor cached.
        /// </summary>
        protected User[] GetAllUsers_()
        {
            return Service.GetAllUsers();
        }

        public virtual User[] GetAllUsers()
        {
            return this.GetAllUsers_();
        }

        /// <summary>
        /// Returns ids only; GetMemberGroupsByGroupId_ is the separate call whose result is Group
        /// objects.
        /// </summary>
        protected long[] GetChildGroupIdsByGroupId_(long groupId)
        {
            return Service.GetChildGroupIdsByGroupId(groupId);
        }

        public virtual long[] GetChildGroupIdsByGroupId(long groupId)
        {
            return this.GetChildGroupIdsByGroupId_(groupId);
        }

        /// <summary>
        /// The flag is asked of the service on each call; this class holds no copy, so a value set
        /// through SetCreateDomainUserOnLogin_ is not remembered here.
        /// </summary>
        protected bool GetCreateDomainUserOnLogin_()
        {
            return Service.GetCreateDomainUserOnLogin();
        }

        public virtual bool GetCreateDomainUserOnLogin()
        {
            return this.GetCreateDomainUserOnLogin_();
        }

        /// <summary>
        /// A separate service call from GetUserInfoByUserId_, with the same argument and result
        /// type; this class does not relate the two.
        /// </summary>
        protected UserInfo GetEffectiveUserInfoByUserId_(long userId)
        {
            return Service.GetEffectiveUserInfoByUserId(userId);
        }

        public virtual UserInfo GetEffectiveUserInfoByUserId(long userId)
        {
            return this.GetEffectiveUserInfoByUserId_(userId);
        }

        /// <summary>
        /// Returns the service's Group, or its null, as given; no lookup by id happens in this
        /// class.
        /// </summary>
        protected Group GetGroupById_(long groupId)
        {
            return Service.GetGroupById(groupId);
        }

        public virtual Group GetGroupById(long groupId)
        {
            return this.GetGroupById_(groupId);
        }

        /// <summary>
        /// The name goes on as given, with no trimming and no change of case.
        /// </summary>
        protected Group GetGroupByName_(string groupName)
        {
            return Service.GetGroupByName(groupName);
        }

        public virtual Group GetGroupByName(string groupName)
        {
            return this.GetGroupByName_(groupName);
        }

        /// <summary>
        /// Single-id form beside GetGroupInfosByGroupIds_; each is its own service call.
        /// </summary>
        protected GroupInfo GetGroupInfoByGroupId_(long groupId)
        {
            return Service.GetGroupInfoByGroupId(groupId);
        }

        public virtual GroupInfo GetGroupInfoByGroupId(long groupId)
        {
            return this.GetGroupInfoByGroupId_(groupId);
        }

        /// <summary>
        /// Makes one service call for the whole array rather than one GetGroupInfoByGroupId_ per
        /// id; the result array is returned unchanged.
        /// </summary>
        protected GroupInfo[] GetGroupInfosByGroupIds_(long[] groupIdArray)
        {
            return Service.GetGroupInfosByGroupIds(groupIdArray);
        }

        public virtual GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray)
        {
            return this.GetGroupInfosByGroupIds_(groupIdArray);
        }

        /// <summary>
        /// One service call for all ids; this class does not match the returned groups back to the
        /// ids.
        /// </summary>
        protected Group[] GetGroupsByIds_(long[] groupIdArray)
        {
            return Service.GetGroupsByIds(groupIdArray);
        }

        public virtual Group[] GetGroupsByIds(long[] groupIdArray)
        {
            return this.GetGroupsByIds_(groupIdArray);
        }

        /// <summary>
        /// Names go as one array; this class does not match the returned groups back to the names.
        /// </summary>
        protected Group[] GetGroupsByNames_(string[] groupNameArray)
        {
            return Service.GetGroupsByNames(groupNameArray);
        }

        public virtual Group[] GetGroupsByNames(string[] groupNameArray)
        {
            return this.GetGroupsByNames_(groupNameArray);
        }

        /// <summary>
        /// Returns Group objects, where GetChildGroupIdsByGroupId_ returns only ids.
        /// </summary>
        protected Group[] GetMemberGroupsByGroupId_(long groupId)
        {
            return Service.GetMemberGroupsByGroupId(groupId);
        }

        public virtual Group[] GetMemberGroupsByGroupId(long groupId)
        {
            return this.GetMemberGroupsByGroupId_(groupId);
        }

        /// <summary>
        /// Returns User objects straight from the service for the given group id.
        /// </summary>
        protected User[] GetMemberUsersByGroupId_(long groupId)
        {
            return Service.GetMemberUsersByGroupId(groupId);
        }

        public virtual User[] GetMemberUsersByGroupId(long groupId)
        {
            return this.GetMemberUsersByGroupId_(groupId);
        }

        /// <summary>
        /// Returns ids, like GetChildGroupIdsByGroupId_, straight from the service.
        /// </summary>
        protected long[] GetParentGroupIdsByGroupId_(long groupId)
        {
            return Service.GetParentGroupIdsByGroupId(groupId);
        }

        public virtual long[] GetParentGroupIdsByGroupId(long groupId)
        {
            return this.GetParentGroupIdsByGroupId_(groupId);
        }

        /// <summary>
        /// Returns one PasswordPolicySetting object, while SetPasswordPolicySetting_ takes two
        /// ints; this class does no mapping between the two forms.
        /// </summary>
        protected PasswordPolicySetting GetPasswordPolicySetting_()
        {
            return Service.GetPasswordPolicySetting();
        }

        public virtual PasswordPolicySetting GetPasswordPolicySetting()
        {
            return this.GetPasswordPolicySetting_();
        }

        /// <summary>
        /// Same result type as GetPermissionsByUserId_; only the kind of id passed differs.
        /// </summary>
        protected Permis[] GetPermissionsByRoleId_(long roleId)
        {
            return Service.GetPermissionsByRoleId(roleId);
        }

        public virtual Permis[] GetPermissionsByRoleId(long roleId)
        {
            return this.GetPermissionsByRoleId_(roleId);
        }

        /// <summary>
        /// Same result type as GetPermissionsByRoleId_; only the kind of id passed differs.
        /// </summary>
        protected Permis[] GetPermissionsByUserId_(long userId)
        {
            return Service.GetPermissionsByUserId(userId);
        }

        public virtual Permis[] GetPermissionsByUserId(long userId)
        {
            return this.GetPermissionsByUserId_(userId);
        }

        /// <summary>
        /// The association is passed on with no range check, so any ProfileAssoc value, named or
        /// not, reaches the service.
        /// </summary>
        protected ProfileAttrDef[] GetProfileAttributeDefs_(ProfileAssoc assoc)
        {
            return Service.GetProfileAttributeDefs(assoc);
        }

        public virtual ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc)
        {
            return this.GetProfileAttributeDefs_(assoc);
        }

        /// <summary>
        /// Both id arrays pass on as given; no pairing of user or group ids with attribute ids is
        /// done here.
        /// </summary>
        protected ProfileAttr[] GetProfileAttributes_(long[] userGroupIds, long[] attributeIds)
        {
            return Service.GetProfileAttributes(userGroupIds, attributeIds);
        }

        public virtual ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds)
        {
            return this.GetProfileAttributes_(userGroupIds, attributeIds);
        }

        /// <summary>
        /// Returns the service's Role array for the user id unchanged.
        /// </summary>
        protected Role[] GetRolesByUserId_(long userId)
        {
            return Service.GetRolesByUserId(userId);
        }

        public virtual Role[] GetRolesByUserId(long userId)
        {
            return this.GetRolesByUserId_(userId);
        }

        /// <summary>
        /// The counts come back as int[] beside the long[] role ids; this class does not check that
        /// their lengths agree.
        /// </summary>
        protected int[] GetRolesUsageCounts_(long[] roleIds)
        {
            return Service.GetRolesUsageCounts(roleIds);
        }

        public virtual int[] GetRolesUsageCounts(long[] roleIds)
        {
            return this.GetRolesUsageCounts_(roleIds);
        }

        /// <summary>
        /// Fetched from the service on every call; no copy is kept here.
        /// </summary>
        protected ServerCfg GetServerConfiguration_()
        {
            return Service.GetServerConfiguration();
        }

        public virtual ServerCfg GetServerConfiguration()
        {
            return this.GetServerConfiguration_();
        }

        /// <summary>
        /// Returns the service's User for the id, or its null, as given.
        /// </summary>
        protected User GetUserByUserId_(long userId)
        {
            return Service.GetUserByUserId(userId);
        }

        public virtual User GetUserByUserId(long userId)
        {
            return this.GetUserByUserId_(userId);
        }

        /// <summary>
        /// Single-id form beside GetUserInfosByUserIds_; each is its own service call.
        /// </summary>
        protected UserInfo GetUserInfoByUserId_(long userId)
        {
            return Service.GetUserInfoByUserId(userId);
        }

        public virtual UserInfo GetUserInfoByUserId(long userId)
        {
            return this.GetUserInfoByUserId_(userId);
        }

        /// <summary>
        /// Makes one service call for the whole array; the result array is returned as the service
        /// gives it.
        /// </summary>
        protected UserInfo[] GetUserInfosByUserIds_(long[] userIdArray)
        {
            return Service.GetUserInfosByUserIds(userIdArray);
        }

        public virtual UserInfo[] GetUserInfosByUserIds(long[] userIdArray)
        {
            return this.GetUserInfosByUserIds_(userIdArray);
        }

        /// <summary>
        /// The account name, mail address and active flag follow the group id, in the order the
        /// service call takes them.
        /// </summary>
        protected void LinkActiveDirAccountToGroup_(long groupId, string accountName, string accountEmail, bool isActive)
        {
            Service.LinkActiveDirAccountToGroup(groupId, accountName, accountEmail, isActive);
        }

        public virtual void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive)
        {
            this.LinkActiveDirAccountToGroup_(groupId, accountName, accountEmail, isActive);
        }

        /// <summary>
        /// Same arguments as LinkActiveDirAccountToGroup_ with a user id first; the two are
        /// separate service calls.
        /// </summary>
        protected void LinkActiveDirAccountToUser_(long userId, string accountName, string accountEmail, bool isActive)
        {
            Service.LinkActiveDirAccountToUser(userId, accountName, accountEmail, isActive);
        }

        public virtual void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive)
        {
            this.LinkActiveDirAccountToUser_(userId, accountName, accountEmail, isActive);
        }

        /// <summary>
        /// Takes a mail address but no account name, unlike the other link calls here.
        /// </summary>
        protected void LinkAutodeskAccountToUser_(long userId, string accountEmail, bool isActive)
        {
            Service.LinkAutodeskAccountToUser(userId, accountEmail, isActive);
        }

        public virtual void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive)
        {
            this.LinkAutodeskAccountToUser_(userId, accountEmail, isActive);
        }

        /// <summary>
        /// The password string is passed as given; this class keeps no reference to it after the
        /// call.
        /// </summary>
        protected void LinkVaultAccountToUser_(long userId, string accountName, string password, bool isActive)
        {
            Service.LinkVaultAccountToUser(userId, accountName, password, isActive);
        }

        public virtual void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive)
        {
            this.LinkVaultAccountToUser_(userId, accountName, password, isActive);
        }

        /// <summary>
        /// Same argument order as AddGroupManager_: group id, then manager user id.
        /// </summary>
        protected void RemoveGroupManager_(long groupId, long managerUserId)
        {
            Service.RemoveGroupManager(groupId, managerUserId);
        }

        public virtual void RemoveGroupManager(long groupId, long managerUserId)
        {
            this.RemoveGroupManager_(groupId, managerUserId);
        }

        /// <summary>
        /// The flag goes straight to the service; nothing is remembered here for
        /// GetCreateDomainUserOnLogin_ to return.
        /// </summary>
        protected void SetCreateDomainUserOnLogin_(bool flag)
        {
            Service.SetCreateDomainUserOnLogin(flag);
        }

        public virtual void SetCreateDomainUserOnLogin(bool flag)
        {
            this.SetCreateDomainUserOnLogin_(flag);
        }

        /// <summary>
        /// Both ints pass unchecked, so a zero or negative minimum length reaches the service as it
        /// is; the options value is not decoded here.
        /// </summary>
        protected void SetPasswordPolicySetting_(int passwordPolicyOptions, int minPasswordLength)
        {
            Service.SetPasswordPolicySetting(passwordPolicyOptions, minPasswordLength);
        }

        public virtual void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength)
        {
            this.SetPasswordPolicySetting_(passwordPolicyOptions, minPasswordLength);
        }

        /// <summary>
        /// The service gets the ids in the order they have in the array; nothing here sorts them or
        /// removes duplicates.
        /// </summary>
        protected void SetProfileAttributeOrder_(long[] attributeIds)
        {
            Service.SetProfileAttributeOrder(attributeIds);
        }

        public virtual void SetProfileAttributeOrder(long[] attributeIds)
        {
            this.SetProfileAttributeOrder_(attributeIds);
        }

        /// <summary>
        /// Nine values go on in one call, including user and group member id arrays that AddGroup_
        /// lacks; the GroupInfo returned is the service's.
        /// </summary>
        protected GroupInfo UpdateGroupInfo_(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes)
        {
            return Service.UpdateGroupInfo(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, attributes);
        }

        public virtual GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes)
        {
            return this.UpdateGroupInfo_(groupId, groupName, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray, attributes);
        }

        /// <summary>
        /// Ids to add and ids to remove travel as two arrays; an id found in both is passed to the
        /// service as it is, with no check here.
        /// </summary>
        protected void UpdateGroupManagers_(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds)
        {
            Service.UpdateGroupManagers(groupId, addGroupManagerIds, removeGroupManagerIds);
        }

        public virtual void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds)
        {
            this.UpdateGroupManagers_(groupId, addGroupManagerIds, removeGroupManagerIds);
        }

        /// <summary>
        /// Four arrays, in this order: users to add, users to remove, groups to add, groups to
        /// remove. All are long[], so swapping two of them still compiles.
        /// </summary>
        protected void UpdateGroupMemebers_(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds)
        {
            Service.UpdateGroupMemebers(groupId, addUserMemberIds, removeUserMemberIds, addGroupMemeberIds, removeGroupMemeberIds);
        }

        public virtual void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds)
        {
            this.UpdateGroupMemebers_(groupId, addUserMemberIds, removeUserMemberIds, addGroupMemeberIds, removeGroupMemeberIds);
        }

        /// <summary>
        /// Like AddProfileAttributeDef_ with the id first; returns the service's ProfileAttrDef.
        /// </summary>
        protected ProfileAttrDef UpdateProfileAttributeDef_(long id, string name, string activeDirMap, ProfileAssoc assoc)
        {
            return Service.UpdateProfileAttributeDef(id, name, activeDirMap, assoc);
        }

        public virtual ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc)
        {
            return this.UpdateProfileAttributeDef_(id, name, activeDirMap, assoc);
        }

        /// <summary>
        /// The permission array goes in whole; this class does not merge it with anything the role
        /// held before.
        /// </summary>
        protected Role UpdateRole_(long roleId, string roleName, string description, long[] permissionsArray)
        {
            return Service.UpdateRole(roleId, roleName, description, permissionsArray);
        }

        public virtual Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray)
        {
            return this.UpdateRole_(roleId, roleName, description, permissionsArray);
        }

        /// <summary>
        /// Unlike UpdateGroupInfo_, this returns nothing, so a caller that needs the result must
        /// ask for it in a second call, such as GetUserInfoByUserId_.
        /// </summary>
        protected void UpdateUserInfo_(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            Service.UpdateUserInfo(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }

        /// <summary>
        /// Overriding this alone changes only this entry point; every other update method still
        /// goes straight to the service.
        /// </summary>
        public virtual void UpdateUserInfo(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes)
        {
            this.UpdateUserInfo_(userId, userName, email, isActive, expirationDate, roleIdArray, vaultIdArray, attributes);
        }
    }
}
