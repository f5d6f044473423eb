/*
 * Forwards the ChangeOrderService operations to the inherited Channel member. These cover change
 * orders and their associations, routings and members, workflows, comments and markups, email
 * templates, and lifecycle updates and rollbacks. Each method reads Channel at call time and
 * passes its arguments in declared order. It returns the result untouched, with no validation,
 * caching or exception handling. Several calls take long runs of same-typed arrays, so argument
 * order at call sites matters even though the compiler cannot enforce it. The one search method
 * passes its ref and out parameters straight through to the channel.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the ChangeOrderService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class ChangeOrderServiceClient : WebServiceBaseWCF<ChangeOrderService>, ChangeOrderService
    {
        public ChangeOrderServiceClient()
        {
        }

        public ChangeOrderServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Takes only the method names; unlike the category service's check there is no
        /// entityClassId.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// Takes no argument; this client does nothing to identify the current user, and the
        /// channel call alone decides which change orders come back.
        /// </summary>
        public ChangeOrder[] GetChangeOrderWorklistForCurrentUser()
        {
            return Channel.GetChangeOrderWorklistForCurrentUser();
        }

        public ChangeOrder GetChangeOrderByNumber(string changeOrderNumber)
        {
            return Channel.GetChangeOrderByNumber(changeOrderNumber);
        }

        public ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId)
        {
            return Channel.GetChangeOrderGroupByChangeOrderId(changeOrderId);
        }

        /// <summary>
        /// entityClassId narrows nothing in the client; it is only sent along with the id array.
        /// </summary>
        public ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId)
        {
            return Channel.GetAssociationsByChangeOrderIDs(changeOrderIds, entityClassId);
        }

        public ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId)
        {
            return Channel.GetChangeOrderItemsByItemMasterId(itemMasterId);
        }

        public ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId)
        {
            return Channel.GetChangeOrderFilesByFileMasterId(fileMasterId);
        }

        /// <summary>
        /// Twelve arguments are forwarded positionally. itemMasterIds, attachmentIds and
        /// fileMasterIds are three long arrays in a row, so a swap at a call site compiles yet
        /// sends ids to the wrong list. approveDeadline is a DateTime value copied into the call.
        /// </summary>
        public ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails)
        {
            return Channel.AddChangeOrder(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
        }

        /// <summary>
        /// EditChangeOrder, UpdateChangeOrder and UndoEditChangeOrder are separate channel calls,
        /// and this client enforces no order between them.
        /// </summary>
        public ChangeOrder EditChangeOrder(long changeOrderId)
        {
            return Channel.EditChangeOrder(changeOrderId);
        }

        /// <summary>
        /// Batch form of DeleteChangeOrder; DeleteChangeOrdersUnconditional below has the same
        /// signature, so picking the wrong one at a call site is not caught by the compiler.
        /// </summary>
        public void DeleteChangeOrders(long[] changeOrderIds)
        {
            Channel.DeleteChangeOrders(changeOrderIds);
        }

        public void DeleteChangeOrder(long changeOrderId)
        {
            Channel.DeleteChangeOrder(changeOrderId);
        }

        public void DeleteChangeOrdersUnconditional(long[] changeOrderIds)
        {
            Channel.DeleteChangeOrdersUnconditional(changeOrderIds);
        }

        /// <summary>
        /// Twenty arguments, mostly add/delete pairs of long arrays (items, attachments, files,
        /// property definitions, associated properties) plus a pair of routing member arrays. All
        /// of them go out in exactly the order of this signature. The client does not check that an
        /// id is absent from one list of a pair when it is in the other.
        /// </summary>
        public ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Channel.UpdateChangeOrder(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
        }

        /// <summary>
        /// changeOrderIds and propValues are sent as given, with no local check that their lengths
        /// match.
        /// </summary>
        public void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues)
        {
            Channel.UpdateChangeOrderProperties(changeOrderIds, propValues);
        }

        public ChangeOrder UndoEditChangeOrder(long changeOrderId)
        {
            return Channel.UndoEditChangeOrder(changeOrderId);
        }

        /// <summary>
        /// Start, Commit, CommitClose and Cancel each make one channel call, and this client
        /// enforces no order between them.
        /// </summary>
        public ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered)
        {
            return Channel.StartChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered);
        }

        public ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return Channel.CommitChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        /// <summary>
        /// Has the same argument list as CommitChangeOrderActivity; only the channel operation it
        /// calls differs.
        /// </summary>
        public ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return Channel.CommitChangeOrderCloseActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        public ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId)
        {
            return Channel.CancelChangeOrderActivity(changeOrderId, activityId);
        }

        public ChangeOrderParticipant[] GetAllChangeOrderParticipants()
        {
            return Channel.GetAllChangeOrderParticipants();
        }

        public Routing[] GetRoutingsByWorkflowId(long workflowId)
        {
            return Channel.GetRoutingsByWorkflowId(workflowId);
        }

        public RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId)
        {
            return Channel.GetRoutingRoleDefinitionsByWorkflowId(workflowId);
        }

        public RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId)
        {
            return Channel.GetRoutingMembersByRoutingId(routingId);
        }

        public RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId)
        {
            return Channel.GetRoutingMembersByChangeOrderId(changeOrderId);
        }

        /// <summary>
        /// members goes out as the caller built it, and reqAllApproval is forwarded as a plain
        /// flag.
        /// </summary>
        public Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members)
        {
            return Channel.AddRouting(workflowId, routingName, reqAllApproval, members);
        }

        public void DeleteRouting(long routingId)
        {
            Channel.DeleteRouting(routingId);
        }

        public void SetDefaultRouting(long routingId)
        {
            Channel.SetDefaultRouting(routingId);
        }

        public Routing UpdateRouting(long routingId, bool reqAllApproval, bool active)
        {
            return Channel.UpdateRouting(routingId, reqAllApproval, active);
        }

        /// <summary>
        /// Routing-level member update; UpdateChangeOrderRoutingMembers below does the same for one
        /// change order and also takes a routingId.
        /// </summary>
        public RoutingMembAndRoles UpdateRoutingMembers(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Channel.UpdateRoutingMembers(routingId, addMembers, delMembers);
        }

        public RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Channel.UpdateChangeOrderRoutingMembers(changeOrderId, routingId, addMembers, delMembers);
        }

        public string GetChangeOrderNumberBySchemeId(long schemeId)
        {
            return Channel.GetChangeOrderNumberBySchemeId(schemeId);
        }

        public AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds)
        {
            return Channel.GetChangeOrderAssociationProperties(changeOrderIds, propertyListIds, itemListIds);
        }

        /// <summary>
        /// bookmark is passed by ref, so the caller's current value goes out with the call and any
        /// value the channel writes into it lands in the caller's variable. searchstatus is an out
        /// parameter; passing it on as out to the channel call is what gives it a definite value
        /// before this method returns.
        /// </summary>
        public ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
        {
            return Channel.FindChangeOrdersBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        public ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId)
        {
            return Channel.GetActivityHistoryByChangeOrderId(changeOrderId);
        }

        public Workflow[] GetAllActiveWorkflows()
        {
            return Channel.GetAllActiveWorkflows();
        }

        public Workflow GetDefaultWorkflow()
        {
            return Channel.GetDefaultWorkflow();
        }

        public void SetDefaultWorkflow(long workflowId)
        {
            Channel.SetDefaultWorkflow(workflowId);
        }

        public WorkflowInfo GetWorkflowInfo(long workflowId)
        {
            return Channel.GetWorkflowInfo(workflowId);
        }

        /// <summary>
        /// This getter and the setter below work on a bare folder id; the fuller
        /// ChangeOrderMarkupFolderConfig has its own get and set pair further down.
        /// </summary>
        public long GetChangeOrderMarkupFolderId()
        {
            return Channel.GetChangeOrderMarkupFolderId();
        }

        public void SetChangeOrderMarkupFolderId(long folderId)
        {
            Channel.SetChangeOrderMarkupFolderId(folderId);
        }

        public ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration()
        {
            return Channel.GetChangeOrderMarkupFolderConfiguration();
        }

        public void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config)
        {
            Channel.SetChangeOrderMarkupFolderConfiguration(config);
        }

        /// <summary>
        /// Comments and notification emails go out together in one channel call; this client sends
        /// nothing separately.
        /// </summary>
        public void AddComment(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails)
        {
            Channel.AddComment(changeOrderId, addComments, notifyEmails);
        }

        /// <summary>
        /// Like AddComment, with an extra array of file ids in front of the comments.
        /// </summary>
        public void AddMarkup(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails)
        {
            Channel.AddMarkup(changeOrderId, addFileIds, addComments, notifyEmails);
        }

        /// <summary>
        /// recursive is only passed on; the client does no traversal of its own.
        /// </summary>
        public long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive)
        {
            return Channel.GetUnreleasedChildMasterIDsByItemMasterIDs(changeOrderId, itemMasterIds, recursive);
        }

        public ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser()
        {
            return Channel.GetChangeOrderLiteWorklistForCurrentUser();
        }

        public ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds)
        {
            return Channel.GetChangeOrdersByIds(changeOrderIds);
        }

        public bool CheckMessageEmailEnabled()
        {
            return Channel.CheckMessageEmailEnabled();
        }

        public ChangeOrderEmailTemplate GetDefaultEmailTemplate()
        {
            return Channel.GetDefaultEmailTemplate();
        }

        public ChangeOrderEmailTemplate GetEmailTemplate()
        {
            return Channel.GetEmailTemplate();
        }

        /// <summary>
        /// Three arrays of property definition ids follow subject and body, in the order
        /// coPropDefIds, itemPropDefIds, filePropDefIds, and call sites must match it.
        /// </summary>
        public void SaveEmailTemplate(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds)
        {
            Channel.SaveEmailTemplate(subject, body, coPropDefIds, itemPropDefIds, filePropDefIds);
        }

        public EmailMsg GetEmailMessageByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects)
        {
            return Channel.GetEmailMessageByChangeOrderId(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
        }

        public bool IsUserAllowedInRole(long routingId, RoutingUserRoles[] members)
        {
            return Channel.IsUserAllowedInRole(routingId, members);
        }

        public void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes)
        {
            Channel.UpdateChangeOrderStateTransitionJobTypes(stateId, activityId, jobTypes);
        }

        /// <summary>
        /// stateIds and activityIds are sent as a pair, and the StringArray array is returned as
        /// is, with no local check against the input lengths.
        /// </summary>
        public StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds)
        {
            return Channel.GetJobTypesByChangeOrderStateTransitionIds(stateIds, activityIds);
        }

        /// <summary>
        /// The four lifecycle update methods share one shape: a change order id, master ids, target
        /// ids and a comment. The Definitions variants take toLCDefIds before toStateIds, and since
        /// both are long arrays the compiler does not check their order.
        /// </summary>
        public Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateItemLifeCycleStates(changeOrderId, itemMasterIds, toStateIds, comment);
        }

        public Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateItemLifeCycleDefinitions(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
        }

        public File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateFileLifeCycleStates(changeOrderId, fileMasterIds, toStateIds, comment);
        }

        public File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Channel.UpdateFileLifeCycleDefinitions(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// This setter takes only state ids and its getter takes nothing, while the Enabled pair
        /// below also takes an entityClassId.
        /// </summary>
        public void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds)
        {
            Channel.SetDisallowedItemLifeCycleStatesForSubmitActivities(lcStateIds);
        }

        public long[] GetDisallowedItemLifeCycleStatesForSubmitActivities()
        {
            return Channel.GetDisallowedItemLifeCycleStatesForSubmitActivities();
        }

        public bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId)
        {
            return Channel.GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId);
        }

        public void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled)
        {
            Channel.SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId, enabled);
        }

        public Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId)
        {
            return Channel.GetLifecycleRollbackTargetItem(changeOrderId, itemMasterId);
        }

        /// <summary>
        /// Takes an item iteration id, unlike GetLifecycleRollbackTargetItem above, which takes a
        /// master id.
        /// </summary>
        public Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId)
        {
            return Channel.ItemRollbackLifeCycleState(changeOrderId, itemIterationId);
        }

        public FileRollbackStatus[] GetLifecycleRollbackTargetFiles(long changeOrderId, long[] fileIds)
        {
            return Channel.GetLifecycleRollbackTargetFiles(changeOrderId, fileIds);
        }

        /// <summary>
        /// fileIds and maxCkInVerNums are sent together as given, and their lengths are not
        /// compared here.
        /// </summary>
        public File[] RollbackToTargetFiles(long changeOrderId, long[] fileIds, int[] maxCkInVerNums)
        {
            return Channel.RollbackToTargetFiles(changeOrderId, fileIds, maxCkInVerNums);
        }
    }
}
