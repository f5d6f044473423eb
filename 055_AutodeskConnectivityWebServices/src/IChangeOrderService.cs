/*
 * Declares the contract for change order work. It covers creating, editing, deleting and querying
 * change orders, managing routings, workflows, comments, markup and email templates, and moving
 * files and items through lifecycle states. The interface has no state and sets no call order, so
 * any such rules belong to its implementations. Many methods identify records by long ids or
 * arrays of them.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    public interface IChangeOrderService
    {
        /// <summary>
        /// approveDeadline is a DateTime value type and cannot be null, so callers always pass some
        /// date.
        /// </summary>
        ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails);
        void AddComment(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails);
        void AddMarkup(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails);
        Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members);
        ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId);
        bool CheckMessageEmailEnabled();
        /// <summary>
        /// Has the same signature as ForumServiceBase's CheckRolePermissions, which takes method
        /// names and returns one bool array.
        /// </summary>
        bool[] CheckRolePermissions(string[] svcMethods);
        ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails);
        ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails);
        void DeleteChangeOrder(long changeOrderId);
        void DeleteChangeOrders(long[] changeOrderIds);
        /// <summary>
        /// Has the same parameter shape as DeleteChangeOrders. The two differ only in name, and the
        /// signature says nothing about how their behavior differs.
        /// </summary>
        void DeleteChangeOrdersUnconditional(long[] changeOrderIds);
        void DeleteRouting(long routingId);
        ChangeOrder EditChangeOrder(long changeOrderId);
        /// <summary>
        /// bookmark is ref, so an implementation can read the caller's value and replace it.
        /// searchstatus is out, so it must be assigned before the method returns.
        /// </summary>
        ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus);
        ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId);
        Workflow[] GetAllActiveWorkflows();
        ChangeOrderParticipant[] GetAllChangeOrderParticipants();
        ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId);
        AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds);
        ChangeOrder GetChangeOrderByNumber(string changeOrderNumber);
        ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId);
        ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId);
        ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId);
        ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser();
        ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration();
        /// <summary>
        /// Forms a getter and setter pair with SetChangeOrderMarkupFolderId, both using a single
        /// long folder id.
        /// </summary>
        long GetChangeOrderMarkupFolderId();
        string GetChangeOrderNumberBySchemeId(long schemeId);
        ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds);
        ChangeOrder[] GetChangeOrderWorklistForCurrentUser();
        ChangeOrderEmailTemplate GetDefaultEmailTemplate();
        Workflow GetDefaultWorkflow();
        /// <summary>
        /// Returns the same long[] shape that SetDisallowedItemLifeCycleStatesForSubmitActivities
        /// takes.
        /// </summary>
        long[] GetDisallowedItemLifeCycleStatesForSubmitActivities();
        /// <summary>
        /// entityClassId is a string, the same type as Ent.EntClassId and EntClassCfg.Id.
        /// </summary>
        bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId);
        EmailMsg GetEmailMessageByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects);
        ChangeOrderEmailTemplate GetEmailTemplate();
        /// <summary>
        /// Takes arrays of state and activity ids and returns StringArray[].
        /// UpdateChangeOrderStateTransitionJobTypes sets the job types for only one stateId and
        /// activityId pair per call.
        /// </summary>
        StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds);
        FileRollbackStatus[] GetLifecycleRollbackTargetFiles(long changeOrderId, long[] fileIds);
        Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId);
        RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId);
        RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId);
        RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId);
        Routing[] GetRoutingsByWorkflowId(long workflowId);
        long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive);
        WorkflowInfo GetWorkflowInfo(long workflowId);
        bool IsUserAllowedInRole(long routingId, RoutingUserRoles[] members);
        Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId);
        /// <summary>
        /// fileIds and maxCkInVerNums are separate arrays, and nothing in the signature ties their
        /// lengths together.
        /// </summary>
        File[] RollbackToTargetFiles(long changeOrderId, long[] fileIds, int[] maxCkInVerNums);
        void SaveEmailTemplate(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds);
        void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config);
        void SetChangeOrderMarkupFolderId(long folderId);
        void SetDefaultRouting(long routingId);
        void SetDefaultWorkflow(long workflowId);
        void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds);
        void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled);
        /// <summary>
        /// Has the same first four parameters as the two Commit methods but takes no comments or
        /// emails.
        /// </summary>
        ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered);
        ChangeOrder UndoEditChangeOrder(long changeOrderId);
        /// <summary>
        /// Each collection edit comes as a pair of add and delete arrays. One call can therefore
        /// add and remove items, attachments, files, properties, association properties and routing
        /// members together, alongside the scalar fields and routingId.
        /// </summary>
        ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers);
        /// <summary>
        /// Takes a PropInstParamArray[] next to changeOrderIds, and nothing in the signature says
        /// how their lengths or order must match.
        /// </summary>
        void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues);
        RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers);
        void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes);
        /// <summary>
        /// Takes three long arrays plus one comment string shared by the whole call.
        /// UpdateFileLifeCycleStates drops toLCDefIds and leaves the definitions unchanged in its
        /// signature.
        /// </summary>
        File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment);
        Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment);
        Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment);
        Routing UpdateRouting(long routingId, bool reqAllApproval, bool active);
        /// <summary>
        /// Uses the same add and delete member arrays as UpdateChangeOrderRoutingMembers, but it is
        /// keyed only by routingId.
        /// </summary>
        RoutingMembAndRoles UpdateRoutingMembers(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers);
    }
}
