/*
 * Wraps an admin web service object and passes each user, group, role, vault membership,
 * permission and server setting call through to it unchanged. Each interface method is a public
 * virtual member that calls a protected underscore twin. Only the twin makes the single call on
 * ForwardTo, the wrapped instance kept by the generic base. A derived class can override a public
 * method to add work before or after it, and call the underscore twin to reach the wrapped service
 * directly. This class holds no state besides the wrapped reference and catches no exceptions, so
 * failures of the wrapped service reach the caller as they are.
 */
namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// This class forwards calls to the admin web service it wraps
    /// </summary>
    public abstract class AdminService_ServiceForwardingBase : ServiceForwardingBase<IAdminServiceWebService>, IAdminServiceWebService
    {
        /// <summary>
        /// Hands the wrapped admin service to the generic base, which throws ArgumentNullException
        /// for null, so ForwardTo is set for every instance that gets built.
        /// </summary>
        protected AdminService_ServiceForwardingBase(IAdminServiceWebService forwardTo)
            : base(forwardTo)
        {
        }

        #region Implement IAdminServiceWebService and forward requests to the web service running in the aps web site
        /// <summary>
        /// Non-virtual, so a call here always goes straight to the wrapped service even when a
        /// derived class overrides AddGroup. The role and vault id arrays are passed by reference
        /// with no check or null handling here, and the Group returned is whatever the wrapped
        /// service returns.
        /// </summary>
        protected Group AddGroup_(string groupName, AuthTyp atype, bool isActive, string emailDL, long[] roleIdArray, long[] vaultIdArray)
        {
            return ForwardTo.AddGroup(groupName, atype, isActive, emailDL, roleIdArray, vaultIdArray);
        }


        /// <summary>
        /// Links one role to one group by id. Ids are not validated here, so an unknown id is left
        /// for the wrapped service to reject.
        /// </summary>
        protected void AddGroupRole_(long groupId, long roleId)
        {
            ForwardTo.AddGroupRole(groupId, roleId);
        }


        /// <summary>
        /// Batch form of AddGroupToGroup_: the whole array and the parent id go over in a single
        /// forwarded call.
        /// </summary>
        protected void AddGroupsToGroup_(long[] groupIdArray, long parentGroupId)
        {
            ForwardTo.AddGroupsToGroup(groupIdArray, parentGroupId);
        }


        protected void AddGroupToGroup_(long groupId, long parentGroupId)
        {
            ForwardTo.AddGroupToGroup(groupId, parentGroupId);
        }


        protected void AddGroupToVault_(long groupId, long vaultId)
        {
            ForwardTo.AddGroupToVault(groupId, vaultId);
        }


        /// <summary>
        /// Carries the plain password string unchanged to the wrapped service. This layer neither
        /// stores nor transforms it.
        /// </summary>
        protected User AddUser_(string userName, string password, AuthTyp atype, string firstName, string lastName, string email, bool isActive, long[] roleIdArray, long[] vaultIdArray)
        {
            return ForwardTo.AddUser(userName, password, atype, firstName, lastName, email, isActive, roleIdArray, vaultIdArray);
        }


        protected void AddUserRole_(long userId, long roleId)
        {
            ForwardTo.AddUserRole(userId, roleId);
        }



        /// <summary>
        /// The whole user id array goes in one forwarded call, and an empty or null array is passed
        /// on as is.
        /// </summary>
        protected void AddUsersToGroup_(long[] userIdArray, long parentGroupId)
        {
            ForwardTo.AddUsersToGroup(userIdArray, parentGroupId);
        }


        protected void AddUserToGroup_(long userId, long parentGroupId)
        {
            ForwardTo.AddUserToGroup(userId, parentGroupId);
        }



        /// <summary>
        /// Takes no arguments and returns nothing. Whatever clearing happens is done entirely by
        /// the wrapped service.
        /// </summary>
        protected void ClearCaches_()
        {
            ForwardTo.ClearCaches();
        }


        /// <summary>
        /// Takes the same argument order as AddGroupToGroup_: child group first, parent second.
        /// </summary>
        protected void DeleteGroupFromGroup_(long groupId, long parentGroupId)
        {
            ForwardTo.DeleteGroupFromGroup(groupId, parentGroupId);
        }


        protected void DeleteGroupFromVault_(long groupId, long vaultId)
        {
            ForwardTo.DeleteGroupFromVault(groupId, vaultId);
        }


        protected void DeleteGroupRole_(long groupId, long roleId)
        {
            ForwardTo.DeleteGroupRole(groupId, roleId);
        }



        /// <summary>
        /// Batch counterpart of DeleteGroupFromGroup_, sending the whole id array with the parent
        /// id in one call.
        /// </summary>
        protected void DeleteGroupsFromGroup_(long[] groupIdArray, long parentGroupId)
        {
            ForwardTo.DeleteGroupsFromGroup(groupIdArray, parentGroupId);
        }


        protected void DeleteUserFromGroup_(long userId, long parentGroupId)
        {
            ForwardTo.DeleteUserFromGroup(userId, parentGroupId);
        }


        protected void DeleteUserRole_(long userId, long roleId)
        {
            ForwardTo.DeleteUserRole(userId, roleId);
        }



        protected void DeleteUsersFromGroup_(long[] userIdArray, long parentGroupId)
        {
            ForwardTo.DeleteUsersFromGroup(userIdArray, parentGroupId);
        }


        /// <summary>
        /// Arrays returned by the Get twins come straight from the wrapped service, so an empty
        /// result, a null or the very same array reference reaches the caller untouched.
        /// </summary>
        protected Group[] GetAllGroups_()
        {

            return ForwardTo.GetAllGroups();
        }


        protected Role[] GetAllRoles_()
        {
            return ForwardTo.GetAllRoles();
        }



        protected User[] GetAllUsers_()
        {
            return ForwardTo.GetAllUsers();
        }


        protected long[] GetChildGroupIdsByGroupId_(long groupId)
        {
            return ForwardTo.GetChildGroupIdsByGroupId(groupId);
        }


        /// <summary>
        /// This is the read side of SetCreateDomainUserOnLogin_. Both go through ForwardTo, so this
        /// wrapper keeps no copy of the flag and returns what the wrapped service reports.
        /// </summary>
        protected bool GetCreateDomainUserOnLogin_()
        {

            return ForwardTo.GetCreateDomainUserOnLogin();
        }



        protected Group GetGroupById_(long groupId)
        {
            return ForwardTo.GetGroupById(groupId);
        }


        /// <summary>
        /// Looks up by name rather than by id. The string is sent unchanged, so any case or
        /// whitespace handling is left to the wrapped service.
        /// </summary>
        protected Group GetGroupByName_(string groupName)
        {
            return ForwardTo.GetGroupByName(groupName);
        }


        protected GroupInfo GetGroupInfoByGroupId_(long groupId)
        {
            return ForwardTo.GetGroupInfoByGroupId(groupId);
        }


        /// <summary>
        /// Returns one result array for the whole id array in a single forwarded call, with no
        /// per-id loop here.
        /// </summary>
        protected GroupInfo[] GetGroupInfosByGroupIds_(long[] groupIdArray)
        {
            return ForwardTo.GetGroupInfosByGroupIds(groupIdArray);
        }


        protected Group[] GetGroupsByIds_(long[] groupIdArray)
        {
            return ForwardTo.GetGroupsByIds(groupIdArray);
        }


        protected Group[] GetGroupsByNames_(string[] groupNameArray)
        {
            return ForwardTo.GetGroupsByNames(groupNameArray);
        }



        protected Group[] GetMemberGroupsByGroupId_(long groupId)
        {
            return ForwardTo.GetMemberGroupsByGroupId(groupId);
        }


        protected User[] GetMemberUsersByGroupId_(long groupId)
        {
            return ForwardTo.GetMemberUsersByGroupId(groupId);
        }


        protected long[] GetParentGroupIdsByGroupId_(long groupId)
        {
            return ForwardTo.GetParentGroupIdsByGroupId(groupId);
        }


        protected Permis[] GetPermissionsByRoleId_(long roleId)
        {
            return ForwardTo.GetPermissionsByRoleId(roleId);
        }



        protected Permis[] GetPermissionsByUserId_(long userId)
        {
            return ForwardTo.GetPermissionsByUserId(userId);
        }


        protected Role[] GetRolesByUserId_(long userId)
        {
            return ForwardTo.GetRolesByUserId(userId);
        }


        /// <summary>
        /// Nothing is cached here, so each call reaches the wrapped service for the configuration
        /// object.
        /// </summary>
        protected ServerCfg GetServerConfiguration_()
        {
            return ForwardTo.GetServerConfiguration();
        }



        protected User GetUserByUserId_(long userId)
        {
            return ForwardTo.GetUserByUserId(userId);
        }


        protected UserInfo GetUserInfoByUserId_(long userId)
        {
            return ForwardTo.GetUserInfoByUserId(userId);
        }



        protected UserInfo[] GetUserInfosByUserIds_(long[] userIdArray)
        {
            return ForwardTo.GetUserInfosByUserIds(userIdArray);
        }


        /// <summary>
        /// Sets the flag on the wrapped service. A later GetCreateDomainUserOnLogin_ also goes
        /// through ForwardTo and so reads the value the wrapped service holds.
        /// </summary>
        protected void SetCreateDomainUserOnLogin_(bool flag)
        {
            ForwardTo.SetCreateDomainUserOnLogin(flag);
        }
        #endregion Implement IAdminServiceWebService and forward requests to the web service running in the aps web site

        /// <summary>
        /// Carries all nine arguments in the same order to the wrapped service. These include the
        /// user and group id arrays, which other group twins send through separate calls.
        /// </summary>
        protected GroupInfo UpdateGroupInfo_(long groupId, string groupName, AuthTyp atype, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray)
        {
            return ForwardTo.UpdateGroupInfo(groupId, groupName, atype, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray);
        }

        /// <summary>
        /// The password string goes through unchanged, as in AddUser_.
        /// </summary>
        protected void UpdatePassword_(long userId, string password)
        {
            ForwardTo.UpdatePassword(userId, password);
        }

        protected void UpdateUser_(long userId, string firstName, string lastName, string email)
        {
            ForwardTo.UpdateUser(userId, firstName, lastName, email);
        }

        /// <summary>
        /// Uses the same argument order as AddUser_, but with a user id first and no password.
        /// UpdatePassword_ is the separate twin for the password.
        /// </summary>
        protected void UpdateUserInfo_(long userId, string userName, AuthTyp atype, string firstName, string lastName, string email, bool isActive, long[] roleIdArray, long[] vaultIdArray)
        {
            ForwardTo.UpdateUserInfo(userId, userName, atype, firstName, lastName, email, isActive, roleIdArray, vaultIdArray);
        }
        #region Implement IAdminServiceWebService and forward requests to the web service running in the aps web site
        /// <summary>
        /// Public entry point: AddGroup with six arguments calls AddGroup_ with the same six, which
        /// calls ForwardTo.AddGroup and returns its Group. Overriding this changes what interface
        /// callers get, while AddGroup_ still reaches the wrapped service directly.
        /// </summary>
        public virtual Group AddGroup(string groupName, AuthTyp atype, bool isActive, string emailDL, long[] roleIdArray, long[] vaultIdArray)
        {
            return AddGroup_(groupName, atype, isActive, emailDL, roleIdArray, vaultIdArray);
        }


        public virtual void AddGroupRole(long groupId, long roleId)
        {
            AddGroupRole_(groupId, roleId);
        }


        public virtual void AddGroupsToGroup(long[] groupIdArray, long parentGroupId)
        {
            AddGroupsToGroup_(groupIdArray, parentGroupId);
        }


        public virtual void AddGroupToGroup(long groupId, long parentGroupId)
        {
            AddGroupToGroup_(groupId, parentGroupId);
        }


        public virtual void AddGroupToVault(long groupId, long vaultId)
        {
            AddGroupToVault_(groupId, vaultId);
        }


        /// <summary>
        /// Virtual so a derived class can wrap user creation. The base body only hands every
        /// argument to AddUser_.
        /// </summary>
        public virtual User AddUser(string userName, string password, AuthTyp atype, string firstName, string lastName, string email, bool isActive, long[] roleIdArray, long[] vaultIdArray)
        {
            return AddUser_(userName, password, atype, firstName, lastName, email, isActive, roleIdArray, vaultIdArray);
        }


        public virtual void AddUserRole(long userId, long roleId)
        {
            AddUserRole_(userId, roleId);
        }



        public virtual void AddUsersToGroup(long[] userIdArray, long parentGroupId)
        {
            AddUsersToGroup_(userIdArray, parentGroupId);
        }


        /// <summary>
        /// Trace: AddUserToGroup(5, 9) calls AddUserToGroup_(5, 9), which calls
        /// ForwardTo.AddUserToGroup(5, 9); nothing is added or dropped on the way.
        /// </summary>
        public virtual void AddUserToGroup(long userId, long parentGroupId)
        {
            AddUserToGroup_(userId, parentGroupId);
        }



        /// <summary>
        /// An override here can run its own work around ClearCaches_, which still clears through
        /// the wrapped service.
        /// </summary>
        public virtual void ClearCaches()
        {
            ClearCaches_();
        }


        public virtual void DeleteGroupFromGroup(long groupId, long parentGroupId)
        {
            DeleteGroupFromGroup_(groupId, parentGroupId);
        }


        public virtual void DeleteGroupFromVault(long groupId, long vaultId)
        {
            DeleteGroupFromVault_(groupId, vaultId);
        }


        public virtual void DeleteGroupRole(long groupId, long roleId)
        {
            DeleteGroupRole_(groupId, roleId);
        }



        public virtual void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId)
        {
            DeleteGroupsFromGroup_(groupIdArray, parentGroupId);
        }


        public virtual void DeleteUserFromGroup(long userId, long parentGroupId)
        {
            DeleteUserFromGroup_(userId, parentGroupId);
        }


        public virtual void DeleteUserRole(long userId, long roleId)
        {
            DeleteUserRole_(userId, roleId);
        }



        public virtual void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId)
        {
            DeleteUsersFromGroup_(userIdArray, parentGroupId);
        }


        /// <summary>
        /// Returns the array from GetAllGroups_ unchanged, so a null from the wrapped service also
        /// reaches the caller.
        /// </summary>
        public virtual Group[] GetAllGroups()
        {

            return GetAllGroups_();
        }


        public virtual Role[] GetAllRoles()
        {
            return GetAllRoles_();
        }



        public virtual User[] GetAllUsers()
        {
            return GetAllUsers_();
        }


        public virtual long[] GetChildGroupIdsByGroupId(long groupId)
        {
            return GetChildGroupIdsByGroupId_(groupId);
        }


        /// <summary>
        /// Reads the flag through GetCreateDomainUserOnLogin_, paired with
        /// SetCreateDomainUserOnLogin below.
        /// </summary>
        public virtual bool GetCreateDomainUserOnLogin()
        {

            return GetCreateDomainUserOnLogin_();
        }



        public virtual Group GetGroupById(long groupId)
        {
            return GetGroupById_(groupId);
        }


        public virtual Group GetGroupByName(string groupName)
        {
            return GetGroupByName_(groupName);
        }


        public virtual GroupInfo GetGroupInfoByGroupId(long groupId)
        {
            return GetGroupInfoByGroupId_(groupId);
        }


        public virtual GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray)
        {
            return GetGroupInfosByGroupIds_(groupIdArray);
        }


        public virtual Group[] GetGroupsByIds(long[] groupIdArray)
        {
            return GetGroupsByIds_(groupIdArray);
        }


        public virtual Group[] GetGroupsByNames(string[] groupNameArray)
        {
            return GetGroupsByNames_(groupNameArray);
        }



        public virtual Group[] GetMemberGroupsByGroupId(long groupId)
        {
            return GetMemberGroupsByGroupId_(groupId);
        }


        public virtual User[] GetMemberUsersByGroupId(long groupId)
        {
            return GetMemberUsersByGroupId_(groupId);
        }


        public virtual long[] GetParentGroupIdsByGroupId(long groupId)
        {
            return GetParentGroupIdsByGroupId_(groupId);
        }


        public virtual Permis[] GetPermissionsByRoleId(long roleId)
        {
            return GetPermissionsByRoleId_(roleId);
        }



        public virtual Permis[] GetPermissionsByUserId(long userId)
        {
            return GetPermissionsByUserId_(userId);
        }


        public virtual Role[] GetRolesByUserId(long userId)
        {
            return GetRolesByUserId_(userId);
        }


        /// <summary>
        /// Returns the ServerCfg from GetServerConfiguration_ with no caching in between.
        /// </summary>
        public virtual ServerCfg GetServerConfiguration()
        {
            return GetServerConfiguration_();
        }



        public virtual User GetUserByUserId(long userId)
        {
            return GetUserByUserId_(userId);
        }


        public virtual UserInfo GetUserInfoByUserId(long userId)
        {
            return GetUserInfoByUserId_(userId);
        }



        public virtual UserInfo[] GetUserInfosByUserIds(long[] userIdArray)
        {
            return GetUserInfosByUserIds_(userIdArray);
        }


        /// <summary>
        /// Writes the flag through SetCreateDomainUserOnLogin_. An override that skips that call
        /// leaves the wrapped service unchanged.
        /// </summary>
        public virtual void SetCreateDomainUserOnLogin(bool flag)
        {
            SetCreateDomainUserOnLogin_(flag);
        }
        #endregion Implement IAdminServiceWebService and forward requests to the web service running in the aps web site

        /// <summary>
        /// Forwards through UpdateGroupInfo_ and returns the GroupInfo the wrapped service
        /// produces.
        /// </summary>
        public virtual GroupInfo UpdateGroupInfo(long groupId, string groupName, AuthTyp atype, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray)
        {
            return UpdateGroupInfo_(groupId, groupName, atype, emailDL, isActive, roleIdArray, vaultIdArray, userIdArray, groupIdArray);
        }

        public virtual void UpdatePassword(long userId, string password)
        {
            UpdatePassword_(userId, password);
        }

        public virtual void UpdateUser(long userId, string firstName, string lastName, string email)
        {
            UpdateUser_(userId, firstName, lastName, email);
        }

        /// <summary>
        /// Last of the public forwarders. Like the others it adds nothing beyond calling its
        /// underscore twin, here with all nine arguments in order.
        /// </summary>
        public virtual void UpdateUserInfo(long userId, string userName, AuthTyp atype, string firstName, string lastName, string email, bool isActive, long[] roleIdArray, long[] vaultIdArray)
        {
            UpdateUserInfo_(userId, userName, atype, firstName, lastName, email, isActive, roleIdArray, vaultIdArray);
        }
    }

}
