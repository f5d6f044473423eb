#pragma warning disable 1591

namespace Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/ChangeOrder/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.ChangeOrderService")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface ChangeOrderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CheckRolePermiss" +
            "ions", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CheckRolePermiss" +
            "ionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderWork" +
            "listForCurrentUser", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderWork" +
            "listForCurrentUserResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder[] GetChangeOrderWorklistForCurrentUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderByNu" +
            "mber", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderByNu" +
            "mberResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder GetChangeOrderByNumber(string changeOrderNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderGrou" +
            "pByChangeOrderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderGrou" +
            "pByChangeOrderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAssociationsByChange" +
            "OrderIDs", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAssociationsByChange" +
            "OrderIDsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderItemsByI" +
            "temMasterId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderItemsByI" +
            "temMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderFilesBy" +
            "FileMasterId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderFilesBy" +
            "FileMasterIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddChangeOrder", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddChangeOrder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.AssocPropItem[] assocProperties, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] comments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/EditChangeOrder", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/EditChangeOrder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder EditChangeOrder(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrders" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrders" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteChangeOrders(long[] changeOrderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrder" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteChangeOrder(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrders" +
            "Unconditional", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteChangeOrders" +
            "UnconditionalResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteChangeOrdersUnconditional(long[] changeOrderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrder" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrder" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] addComments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] addMembers, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] delMembers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrder" +
            "Properties", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrder" +
            "PropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UndoEditChangeOrde" +
            "r", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UndoEditChangeOrde" +
            "rResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder UndoEditChangeOrder(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/StartChangeOrderAc" +
            "tivity", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/StartChangeOrderAc" +
            "tivityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CommitChangeOrderA" +
            "ctivity", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CommitChangeOrderA" +
            "ctivityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] addComments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CommitChangeOrderC" +
            "loseActivity", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CommitChangeOrderC" +
            "loseActivityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] addComments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CancelChangeOr" +
            "derActivity", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CancelChangeOr" +
            "derActivityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAllChangeOrderP" +
            "articipants", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAllChangeOrderP" +
            "articipantsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderParticipant[] GetAllChangeOrderParticipants();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingsByWorkfl" +
            "owId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingsByWorkfl" +
            "owIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Routing[] GetRoutingsByWorkflowId(long workflowId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingRoleDefi" +
            "nitionsByWorkflowId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingRoleDefi" +
            "nitionsByWorkflowIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingMembers" +
            "ByRoutingId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingMembers" +
            "ByRoutingIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingMembers" +
            "ByChangeOrderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetRoutingMembers" +
            "ByChangeOrderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddRouting", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddRouting" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] members);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteRouting", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/DeleteRouting" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteRouting(long routingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDefaultRouting", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDefaultRouting" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDefaultRouting(long routingId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateRouting", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateRouting" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Routing UpdateRouting(long routingId, bool reqAllApproval, bool active);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateRoutingMemb" +
            "ers", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateRoutingMemb" +
            "ersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RoutingMembAndRoles UpdateRoutingMembers(long routingId, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] addMembers, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] delMembers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrde" +
            "rRoutingMembers", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrde" +
            "rRoutingMembersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] addMembers, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] delMembers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderNum" +
            "berBySchemeId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderNum" +
            "berBySchemeIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GetChangeOrderNumberBySchemeId(long schemeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderAsso" +
            "ciationProperties", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderAsso" +
            "ciationPropertiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/FindChangeOrdersBySea" +
            "rchConditions", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/FindChangeOrdersBySea" +
            "rchConditionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetActivityHistoryBy" +
            "ChangeOrderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetActivityHistoryBy" +
            "ChangeOrderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAllActiveWork" +
            "flows", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetAllActiveWork" +
            "flowsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Workflow[] GetAllActiveWorkflows();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDefaultWorkflow" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDefaultWorkflow" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Workflow GetDefaultWorkflow();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDefaultWorkflow" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDefaultWorkflow" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDefaultWorkflow(long workflowId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetWorkflowInfo", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetWorkflowInfo" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WorkflowInfo GetWorkflowInfo(long workflowId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderMarku" +
            "pFolderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderMarku" +
            "pFolderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetChangeOrderMarkupFolderId();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetChangeOrderMark" +
            "upFolderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetChangeOrderMark" +
            "upFolderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetChangeOrderMarkupFolderId(long folderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderMarku" +
            "pFolderConfiguration", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderMarku" +
            "pFolderConfigurationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetChangeOrderMark" +
            "upFolderConfiguration", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetChangeOrderMark" +
            "upFolderConfigurationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddComment", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddComment" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddComment(long changeOrderId, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] addComments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddMarkup", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/AddMarkup" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void AddMarkup(long changeOrderId, long[] addFileIds, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.MsgGroup[] addComments, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.Email[] notifyEmails);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetUnreleasedChild" +
            "MasterIDsByItemMasterIDs", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetUnreleasedChild" +
            "MasterIDsByItemMasterIDsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderLiteWo" +
            "rklistForCurrentUser", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrderLiteWo" +
            "rklistForCurrentUserResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrdersByI" +
            "ds", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetChangeOrdersByI" +
            "dsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CheckMessageEmailE" +
            "nabled", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/CheckMessageEmailE" +
            "nabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool CheckMessageEmailEnabled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDefaultEmailTe" +
            "mplate", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDefaultEmailTe" +
            "mplateResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderEmailTemplate GetDefaultEmailTemplate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetEmailTemplate" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetEmailTemplate" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ChangeOrderEmailTemplate GetEmailTemplate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SaveEmailTemplate" +
            "", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SaveEmailTemplate" +
            "Response")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SaveEmailTemplate(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetEmailMessageByC" +
            "hangeOrderId", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetEmailMessageByC" +
            "hangeOrderIdResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        EmailMsg GetEmailMessageByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/IsUserAllowedI" +
            "nRole", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/IsUserAllowedI" +
            "nRoleResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool IsUserAllowedInRole(long routingId, Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.RoutingUserRoles[] members);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrde" +
            "rStateTransitionJobTypes", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateChangeOrde" +
            "rStateTransitionJobTypesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetJobTypesByChang" +
            "eOrderStateTransitionIds", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetJobTypesByChang" +
            "eOrderStateTransitionIdsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateItemLifeCycleSt" +
            "ates", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateItemLifeCycleSt" +
            "atesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateItemLifeCycleDe" +
            "finitions", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateItemLifeCycleDe" +
            "finitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateFileLifeCycleStates", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateFileLifeCycleStatesResponse" +
            "")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateFileLifeCycleDe" +
            "finitions", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/UpdateFileLifeCycleDe" +
            "finitionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDisallowedItemLif" +
            "eCycleStatesForSubmitActivities", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDisallowedItemLif" +
            "eCycleStatesForSubmitActivitiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDisallowedItemLif" +
            "eCycleStatesForSubmitActivities", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDisallowedItemLif" +
            "eCycleStatesForSubmitActivitiesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long[] GetDisallowedItemLifeCycleStatesForSubmitActivities();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDisallowedLifeC" +
            "ycleStatesForSubmitActivitiesEnabled", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetDisallowedLifeC" +
            "ycleStatesForSubmitActivitiesEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDisallowedLifeC" +
            "ycleStatesForSubmitActivitiesEnabled", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/SetDisallowedLifeC" +
            "ycleStatesForSubmitActivitiesEnabledResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetLifecycleRollback" +
            "TargetItem", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetLifecycleRollback" +
            "TargetItemResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/ItemRollbackLifeCycle" +
            "State", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/ItemRollbackLifeCycle" +
            "StateResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetLifecycleRollback" +
            "TargetFiles", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/GetLifecycleRollback" +
            "TargetFilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileRollbackStatus[] GetLifecycleRollbackTargetFiles(long changeOrderId, long[] fileIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/RollbackToTargetF" +
            "iles", ReplyAction="http://AutodeskDM/Services/ChangeOrder/12/08/2025/ChangeOrderService/RollbackToTargetF" +
            "ilesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.PropInst[]))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc.File[] RollbackToTargetFiles(long changeOrderId, long[] fileIds, int[] maxCkInVerNums);
    }
}

#pragma warning restore 1591
