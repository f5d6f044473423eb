namespace Autodesk.Connectivity.WebServices.WCF.AdminSvc {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Admin/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.AdminSvc.AdminService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    internal interface AdminService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/CheckRolePermissionsRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/ClearCaches", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/ClearCachesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ClearCaches();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetServerConfiguration", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetServerConfigurationRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.ServerCfg GetServerConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllUsers", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllUsersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.User[] GetAllUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllRoles", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllRolesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Role[] GetAllRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetRolesByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetRolesByUserIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Role[] GetRolesByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllPermissions", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllPermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Permis[] GetAllPermissions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPermissionsByRoleId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPermissionsByRoleIdRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Permis[] GetPermissionsByRoleId(long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPermissionsByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPermissionsByUserIdRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Permis[] GetPermissionsByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetProfileAttributeDefs", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetProfileAttributeDefsRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttrDef[] GetProfileAttributeDefs(Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddProfileAttributeDefResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttrDef AddProfileAttributeDef(string name, string activeDirMap, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateProfileAttributeDefRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttrDef UpdateProfileAttributeDef(long id, string name, string activeDirMap, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAssoc assoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteProfileAttributeDef", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteProfileAttribute" +
            "DefResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteProfileAttributeDef(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetProfileAttributeOrder", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetProfileAttributeOrd" +
            "erResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetProfileAttributeOrder(long[] attributeIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetProfileAttributes", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetProfileAttributesRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttr[] GetProfileAttributes(long[] userGroupIds, long[] attributeIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Role AddRole(string roleName, string description, long[] permissionsArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUserRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUserRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUserRole(long userId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Role UpdateRole(long roleId, string roleName, string description, long[] permissionsArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRole(long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUserRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUserRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUserRole(long userId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetRolesUsageCounts", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetRolesUsageCountsRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        int[] GetRolesUsageCounts(long[] roleIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUser", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUserResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.User AddUser(string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkVaultAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkVaultAccountToUserRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkVaultAccountToUser(long userId, string accountName, string password, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkActiveDirAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkActiveDirAccountToUserResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkActiveDirAccountToUser(long userId, string accountName, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkAutodeskAccountToUser", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkAutodeskAccountToUserR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkAutodeskAccountToUser(long userId, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateUserInfo", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateUserInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateUserInfo(long userId, string userName, string email, bool isActive, System.DateTime expirationDate, long[] roleIdArray, long[] vaultIdArray, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/ChangeVaultAccountPassword", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/ChangeVaultAccountPasswo" +
            "rdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void ChangeVaultAccountPassword(long userId, string oldpassword, string newpassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserInfoByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserInfoByUserIdRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.UserInfo GetUserInfoByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetEffectiveUserInfoByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetEffectiveUserInfoByUs" +
            "erIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.UserInfo GetEffectiveUserInfoByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserInfosByUserIds", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserInfosByUserIdsRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.UserInfo[] GetUserInfosByUserIds(long[] userIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserByUserId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetUserByUserIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.User GetUserByUserId(long userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group AddGroup(string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkActiveDirAccountToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/LinkActiveDirAccountToGrou" +
            "pResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void LinkActiveDirAccountToGroup(long groupId, string accountName, string accountEmail, bool isActive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupById", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group GetGroupById(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupByName", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupByNameResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group GetGroupByName(string groupName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupInfoByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupInfoByGroupIdRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.GroupInfo GetGroupInfoByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupInfosByGroupIds", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupInfosByGroupIdsR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.GroupInfo[] GetGroupInfosByGroupIds(long[] groupIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllGroups", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetAllGroupsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group[] GetAllGroups();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupsByIds", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupsByIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group[] GetGroupsByIds(long[] groupIdArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupsByNames", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetGroupsByNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group[] GetGroupsByNames(string[] groupNameArray);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupInfo", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.GroupInfo UpdateGroupInfo(long groupId, string groupName, string emailDL, bool isActive, long[] roleIdArray, long[] vaultIdArray, long[] userIdArray, long[] groupIdArray, Autodesk.Connectivity.WebServices.WCF.AdminSvc.ProfileAttr[] attributes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupManagers", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupManagersResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateGroupManagers(long groupId, long[] addGroupManagerIds, long[] removeGroupManagerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupMemebers", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/UpdateGroupMemebersRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateGroupMemebers(long groupId, long[] addUserMemberIds, long[] removeUserMemberIds, long[] addGroupMemeberIds, long[] removeGroupMemeberIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetMemberGroupsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetMemberGroupsByGroupIdRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.Group[] GetMemberGroupsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetMemberUsersByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetMemberUsersByGroupIdR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.User[] GetMemberUsersByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupRole(long groupId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupRole", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupRoleResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupRole(long groupId, long roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupToVault", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupToVaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupToVault(long groupId, long vaultId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupFromVault", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupFromVaultResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupFromVault(long groupId, long vaultId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUserToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUserToGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUserToGroup(long userId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUsersToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddUsersToGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddUsersToGroup(long[] userIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUserFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUserFromGroupRespon" +
            "se")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUserFromGroup(long userId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUsersFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteUsersFromGroupRespo" +
            "nse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteUsersFromGroup(long[] userIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupToGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupToGroup(long groupId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupsToGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupsToGroupResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupsToGroup(long[] groupIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupFromGroupResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupFromGroup(long groupId, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupsFromGroup", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/DeleteGroupsFromGroupRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteGroupsFromGroup(long[] groupIdArray, long parentGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetChildGroupIdsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetChildGroupIdsByGroup" +
            "IdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetChildGroupIdsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetParentGroupIdsByGroupId", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetParentGroupIdsByGrou" +
            "pIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetParentGroupIdsByGroupId(long groupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetCreateDomainUserOnLogin", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetCreateDomainUserOnLog" +
            "inResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetCreateDomainUserOnLogin();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetCreateDomainUserOnLogin", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetCreateDomainUserOnLogi" +
            "nResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetCreateDomainUserOnLogin(bool flag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPasswordPolicySetting", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/GetPasswordPolicySettin" +
            "gResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.AdminSvc.PasswordPolicySetting GetPasswordPolicySetting();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetPasswordPolicySetting", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/SetPasswordPolicySettin" +
            "gResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetPasswordPolicySetting(int passwordPolicyOptions, int minPasswordLength);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupManager", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/AddGroupManagerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddGroupManager(long groupId, long managerUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/RemoveGroupManager", ReplyAction="http://AutodeskDM/Services/Admin/12/09/2024/AdminService/RemoveGroupManagerResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void RemoveGroupManager(long groupId, long managerUserId);
    }
}
#pragma warning restore 1591
