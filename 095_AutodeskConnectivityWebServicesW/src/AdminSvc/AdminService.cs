namespace Autodesk.Connectivity.WebServices.WCF.AdminSvc {
    using System;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Admin/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AdminSvc.AdminService")]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface AdminService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/ClearCaches", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/ClearCachesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ClearCaches();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetServerConfiguration", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetServerConfigurationRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ServerCfg GetServerConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllUsers", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllUsersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        User[] GetAllUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllRoles", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllRolesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Role[] GetAllRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetRolesByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetRolesByUserIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Role[] GetRolesByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllPermissions", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllPermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Permis[] GetAllPermissions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPermissionsByRoleId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPermissionsByRoleIdResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Permis[] GetPermissionsByRoleId(long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPermissionsByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPermissionsByUserIdRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Permis[] GetPermissionsByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetProfileAttributeDefs", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetProfileAttributeDefsRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProfileAttrDef[] GetProfileAttributeDefs(ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddProfileAttributeDefResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateProfileAttributeDe" +
            "fResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteProfileAttributeDef" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteProfileAttributeDef(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetProfileAttributeOrder", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetProfileAttributeOrderRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetProfileAttributeOrder(long[] attributeIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetProfileAttributes", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetProfileAttributesRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Role AddRole(string roleName, string description, long[] permissionsArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUserRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUserRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUserRole(long userId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRole(long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUserRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUserRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUserRole(long userId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetRolesUsageCounts", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetRolesUsageCountsResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] GetRolesUsageCounts(long[] roleIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUser", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUserResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        User AddUser(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkVaultAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkVaultAccountToUserRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkActiveDirAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkActiveDirAccountToUserRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkAutodeskAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkAutodeskAccountToUserResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateUserInfo", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateUserInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateUserInfo(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/ChangeVaultAccountPassword", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/ChangeVaultAccountPassword" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserInfoByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserInfoByUserIdRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UserInfo GetUserInfoByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetEffectiveUserInfoByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetEffectiveUserInfoBy" +
            "UserIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UserInfo GetEffectiveUserInfoByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserInfosByUserIds", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserInfosByUserIdsRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        UserInfo[] GetUserInfosByUserIds(long[] userIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetUserByUserIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        User GetUserByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkActiveDirAccountToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/LinkActiveDirAccountToGroupRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupById", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group GetGroupById(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupByName", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupByNameResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group GetGroupByName(string groupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupInfoByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupInfoByGroupIdRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GroupInfo GetGroupInfoByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupInfosByGroupIds", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupInfosByGroupIdsR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllGroups", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetAllGroupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group[] GetAllGroups();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupsByIds", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupsByIdsResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group[] GetGroupsByIds(long[] groupIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupsByNames", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetGroupsByNamesResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group[] GetGroupsByNames(string[] groupNameArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupInfo", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupInfoResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupManagers", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupManagersRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupMemebers", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/UpdateGroupMemebersRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetMemberGroupsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetMemberGroupsByGroupIdRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Group[] GetMemberGroupsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetMemberUsersByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetMemberUsersByGroupIdRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        User[] GetMemberUsersByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupRole(long groupId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupRole", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupRoleResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupRole(long groupId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupToVault", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupToVaultRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupToVault(long groupId, long vaultId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupFromVault", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupFromVaultResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupFromVault(long groupId, long vaultId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUserToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUserToGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUserToGroup(long userId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUsersToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddUsersToGroupResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUsersToGroup(long[] userIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUserFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUserFromGroupRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUserFromGroup(long userId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUsersFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteUsersFromGroupResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupToGroupResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupToGroup(long groupId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupsToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupsToGroupResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupsToGroup(long[] groupIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupFromGroupRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupFromGroup(long groupId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupsFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/DeleteGroupsFromGroupResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetChildGroupIdsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetChildGroupIdsByGroupIdRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetChildGroupIdsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetParentGroupIdsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetParentGroupIdsByGroupId" +
            "Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetParentGroupIdsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetCreateDomainUserOnLogin", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetCreateDomainUserOnLogi" +
            "nResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetCreateDomainUserOnLogin();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetCreateDomainUserOnLogin", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetCreateDomainUserOnLogi" +
            "nResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetCreateDomainUserOnLogin(bool flag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPasswordPolicySetting", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/GetPasswordPolicySettin" +
            "gResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PasswordPolicySetting GetPasswordPolicySetting();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetPasswordPolicySetting", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/SetPasswordPolicySettin" +
            "gResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupManager", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/AddGroupManagerRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupManager(long groupId, long managerUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/RemoveGroupManager", ReplyAction="http://AutodeskDM/Services/Admin/12/08/2025/AdminService/RemoveGroupManagerResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RemoveGroupManager(long groupId, long managerUserId);
    }
}
