/*
 * Relays change-order calls to the inherited Service member. Each public virtual method hands its
 * arguments to a non-virtual protected twin, which makes one service call and returns its result
 * unchanged. The class declares no fields, validates nothing and catches no exception, so all
 * rules on ids, arrays, dates and routing members belong to the service. ref and out parameters
 * pass through both layers, so values the service writes reach the original caller.
 * ChangeOrderService at the end is the sealed, internally constructed subclass, and it adds no
 * behavior of its own.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class ChangeOrderServiceBase : ServiceBase<IChangeOrderService>, IChangeOrderServiceWebService, IWebService, IChangeOrderService
    {
        /// <summary>
        /// Both base parameters receive the same service instance.
        /// </summary>
        protected ChangeOrderServiceBase(IChangeOrderServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Twelve arguments pass through in declaration order. itemMasterIds, attachmentIds and
        /// fileMasterIds are all long arrays, so swapping two of them here would compile and
        /// silently send ids to the wrong list.
        /// </summary>
        protected ChangeOrder AddChangeOrder_(long routingId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails)
        {
            return Service.AddChangeOrder(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
        }

        /// <summary>
        /// An override can do work before or after and call AddChangeOrder_ for the service call;
        /// calling AddChangeOrder itself from the override would recurse without end.
        /// </summary>
        public virtual ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails)
        {
            return this.AddChangeOrder_(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
        }

        /// <summary>
        /// Returns nothing, so a failure reaches the caller only as an exception from the service,
        /// which passes through both layers uncaught.
        /// </summary>
        protected void AddComment_(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails)
        {
            Service.AddComment(changeOrderId, addComments, notifyEmails);
        }

        public virtual void AddComment(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails)
        {
            this.AddComment_(changeOrderId, addComments, notifyEmails);
        }

        /// <summary>
        /// addFileIds, addComments and notifyEmails go to the service with the change order id, as
        /// the same array references the caller passed.
        /// </summary>
        protected void AddMarkup_(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails)
        {
            Service.AddMarkup(changeOrderId, addFileIds, addComments, notifyEmails);
        }

        public virtual void AddMarkup(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails)
        {
            this.AddMarkup_(changeOrderId, addFileIds, addComments, notifyEmails);
        }

        /// <summary>
        /// reqAllApproval is a bool passed as the third argument; the Routing returned is the
        /// service's object.
        /// </summary>
        protected Routing AddRouting_(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members)
        {
            return Service.AddRouting(workflowId, routingName, reqAllApproval, members);
        }

        public virtual Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members)
        {
            return this.AddRouting_(workflowId, routingName, reqAllApproval, members);
        }

        /// <summary>
        /// Both ids go through in order, change order first and then activity; the ChangeOrder
        /// returned is the service's.
        /// </summary>
        protected ChangeOrder CancelChangeOrderActivity_(long changeOrderId, long activityId)
        {
            return Service.CancelChangeOrderActivity(changeOrderId, activityId);
        }

        public virtual ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId)
        {
            return this.CancelChangeOrderActivity_(changeOrderId, activityId);
        }

        /// <summary>
        /// Takes no input and returns the service's bool unchanged.
        /// </summary>
        protected bool CheckMessageEmailEnabled_()
        {
            return Service.CheckMessageEmailEnabled();
        }

        public virtual bool CheckMessageEmailEnabled()
        {
            return this.CheckMessageEmailEnabled_();
        }

        /// <summary>
        /// All method names travel in one array, and the bool array that comes back is the
        /// service's.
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
        /// Six arguments keep a fixed order: change order id, activity id, state id, state-entered
        /// time, comments, then emails. The three leading longs share a type, so their order is the
        /// only guard against mixing them.
        /// </summary>
        protected ChangeOrder CommitChangeOrderActivity_(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return Service.CommitChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        public virtual ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return this.CommitChangeOrderActivity_(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        /// <summary>
        /// Same parameter list and order as CommitChangeOrderActivity_, but it calls the service's
        /// close-activity method.
        /// </summary>
        protected ChangeOrder CommitChangeOrderCloseActivity_(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return Service.CommitChangeOrderCloseActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        public virtual ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            return this.CommitChangeOrderCloseActivity_(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }

        /// <summary>
        /// Takes one id; the two methods below take an array of ids and call separate service
        /// methods.
        /// </summary>
        protected void DeleteChangeOrder_(long changeOrderId)
        {
            Service.DeleteChangeOrder(changeOrderId);
        }

        public virtual void DeleteChangeOrder(long changeOrderId)
        {
            this.DeleteChangeOrder_(changeOrderId);
        }

        protected void DeleteChangeOrders_(long[] changeOrderIds)
        {
            Service.DeleteChangeOrders(changeOrderIds);
        }

        public virtual void DeleteChangeOrders(long[] changeOrderIds)
        {
            this.DeleteChangeOrders_(changeOrderIds);
        }

        /// <summary>
        /// Differs from DeleteChangeOrders_ only in which service method it calls; both pass the
        /// same array reference on unchanged.
        /// </summary>
        protected void DeleteChangeOrdersUnconditional_(long[] changeOrderIds)
        {
            Service.DeleteChangeOrdersUnconditional(changeOrderIds);
        }

        public virtual void DeleteChangeOrdersUnconditional(long[] changeOrderIds)
        {
            this.DeleteChangeOrdersUnconditional_(changeOrderIds);
        }

        /// <summary>
        /// A single routing id is forwarded, and nothing is returned.
        /// </summary>
        protected void DeleteRouting_(long routingId)
        {
            Service.DeleteRouting(routingId);
        }

        public virtual void DeleteRouting(long routingId)
        {
            this.DeleteRouting_(routingId);
        }

        /// <summary>
        /// Returns the ChangeOrder the service sends back for the given id. UndoEditChangeOrder_
        /// further down calls the service's matching undo method with the same single id.
        /// </summary>
        protected ChangeOrder EditChangeOrder_(long changeOrderId)
        {
            return Service.EditChangeOrder(changeOrderId);
        }

        public virtual ChangeOrder EditChangeOrder(long changeOrderId)
        {
            return this.EditChangeOrder_(changeOrderId);
        }

        /// <summary>
        /// bookmark is passed by ref and searchstatus by out through both layers. A bookmark the
        /// service writes reaches the original caller, and the language requires the service to
        /// assign searchstatus before it returns normally.
        /// </summary>
        protected ChangeOrder[] FindChangeOrdersBySearchConditions_(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
        {
            return Service.FindChangeOrdersBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// The bookmark value the caller gets back is exactly what the service left in it; this
        /// layer neither reads nor changes it.
        /// </summary>
        public virtual ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
        {
            return this.FindChangeOrdersBySearchConditions_(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }

        /// <summary>
        /// The ActivityHist array is returned as the service built it.
        /// </summary>
        protected ActivityHist[] GetActivityHistoryByChangeOrderId_(long changeOrderId)
        {
            return Service.GetActivityHistoryByChangeOrderId(changeOrderId);
        }

        public virtual ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId)
        {
            return this.GetActivityHistoryByChangeOrderId_(changeOrderId);
        }

        /// <summary>
        /// No input; the Workflow array is the service's.
        /// </summary>
        protected Workflow[] GetAllActiveWorkflows_()
        {
            return Service.GetAllActiveWorkflows();
        }

        public virtual Workflow[] GetAllActiveWorkflows()
        {
            return this.GetAllActiveWorkflows_();
        }

        /// <summary>
        /// No input; returns the service's participant array.
        /// </summary>
        protected ChangeOrderParticipant[] GetAllChangeOrderParticipants_()
        {
            return Service.GetAllChangeOrderParticipants();
        }

        public virtual ChangeOrderParticipant[] GetAllChangeOrderParticipants()
        {
            return this.GetAllChangeOrderParticipants_();
        }

        /// <summary>
        /// changeOrderIds and entityClassId are forwarded together, and each ChangeOrderEntAssoc in
        /// the result exposes an EntIdArray of long ids.
        /// </summary>
        protected ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs_(long[] changeOrderIds, string entityClassId)
        {
            return Service.GetAssociationsByChangeOrderIDs(changeOrderIds, entityClassId);
        }

        public virtual ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId)
        {
            return this.GetAssociationsByChangeOrderIDs_(changeOrderIds, entityClassId);
        }

        /// <summary>
        /// Three long arrays come in a row: change order ids, property list ids and item list ids.
        /// Because they share a type, only their order keeps them apart.
        /// </summary>
        protected AssocPropItem[] GetChangeOrderAssociationProperties_(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds)
        {
            return Service.GetChangeOrderAssociationProperties(changeOrderIds, propertyListIds, itemListIds);
        }

        public virtual AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds)
        {
            return this.GetChangeOrderAssociationProperties_(changeOrderIds, propertyListIds, itemListIds);
        }

        /// <summary>
        /// Looks up by the change order number string rather than by id.
        /// </summary>
        protected ChangeOrder GetChangeOrderByNumber_(string changeOrderNumber)
        {
            return Service.GetChangeOrderByNumber(changeOrderNumber);
        }

        public virtual ChangeOrder GetChangeOrderByNumber(string changeOrderNumber)
        {
            return this.GetChangeOrderByNumber_(changeOrderNumber);
        }

        /// <summary>
        /// One file master id goes in, and an array of ChangeOrderFile comes out.
        /// </summary>
        protected ChangeOrderFile[] GetChangeOrderFilesByFileMasterId_(long fileMasterId)
        {
            return Service.GetChangeOrderFilesByFileMasterId(fileMasterId);
        }

        public virtual ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId)
        {
            return this.GetChangeOrderFilesByFileMasterId_(fileMasterId);
        }

        /// <summary>
        /// Returns one ChangeOrderGrp for the id, as the service gives it.
        /// </summary>
        protected ChangeOrderGrp GetChangeOrderGroupByChangeOrderId_(long changeOrderId)
        {
            return Service.GetChangeOrderGroupByChangeOrderId(changeOrderId);
        }

        public virtual ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId)
        {
            return this.GetChangeOrderGroupByChangeOrderId_(changeOrderId);
        }

        /// <summary>
        /// One item master id goes in, and an array of ChangeOrderItem comes out.
        /// </summary>
        protected ChangeOrderItem[] GetChangeOrderItemsByItemMasterId_(long itemMasterId)
        {
            return Service.GetChangeOrderItemsByItemMasterId(itemMasterId);
        }

        public virtual ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId)
        {
            return this.GetChangeOrderItemsByItemMasterId_(itemMasterId);
        }

        /// <summary>
        /// This layer passes no user id, so the current user is whatever the service takes it to
        /// be.
        /// </summary>
        protected ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser_()
        {
            return Service.GetChangeOrderLiteWorklistForCurrentUser();
        }

        public virtual ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser()
        {
            return this.GetChangeOrderLiteWorklistForCurrentUser_();
        }

        /// <summary>
        /// The get and set pairs for the markup folder configuration and folder id sit together;
        /// the setters below pass a config object or a folder id straight to the service.
        /// </summary>
        protected ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration_()
        {
            return Service.GetChangeOrderMarkupFolderConfiguration();
        }

        public virtual ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration()
        {
            return this.GetChangeOrderMarkupFolderConfiguration_();
        }

        protected long GetChangeOrderMarkupFolderId_()
        {
            return Service.GetChangeOrderMarkupFolderId();
        }

        public virtual long GetChangeOrderMarkupFolderId()
        {
            return this.GetChangeOrderMarkupFolderId_();
        }

        /// <summary>
        /// Returns the string the service produces for the given scheme id.
        /// </summary>
        protected string GetChangeOrderNumberBySchemeId_(long schemeId)
        {
            return Service.GetChangeOrderNumberBySchemeId(schemeId);
        }

        public virtual string GetChangeOrderNumberBySchemeId(long schemeId)
        {
            return this.GetChangeOrderNumberBySchemeId_(schemeId);
        }

        /// <summary>
        /// The array of ids goes out as one reference, and the ChangeOrder array returned is the
        /// service's.
        /// </summary>
        protected ChangeOrder[] GetChangeOrdersByIds_(long[] changeOrderIds)
        {
            return Service.GetChangeOrdersByIds(changeOrderIds);
        }

        public virtual ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds)
        {
            return this.GetChangeOrdersByIds_(changeOrderIds);
        }

        /// <summary>
        /// Same no-argument shape as the lite worklist above, but returns full ChangeOrder objects.
        /// </summary>
        protected ChangeOrder[] GetChangeOrderWorklistForCurrentUser_()
        {
            return Service.GetChangeOrderWorklistForCurrentUser();
        }

        public virtual ChangeOrder[] GetChangeOrderWorklistForCurrentUser()
        {
            return this.GetChangeOrderWorklistForCurrentUser_();
        }

        /// <summary>
        /// GetDefaultEmailTemplate_ and GetEmailTemplate_ both take no input and return a
        /// ChangeOrderEmailTemplate, but they call different service methods.
        /// </summary>
        protected ChangeOrderEmailTemplate GetDefaultEmailTemplate_()
        {
            return Service.GetDefaultEmailTemplate();
        }

        public virtual ChangeOrderEmailTemplate GetDefaultEmailTemplate()
        {
            return this.GetDefaultEmailTemplate_();
        }

        /// <summary>
        /// No input; returns the service's default Workflow.
        /// </summary>
        protected Workflow GetDefaultWorkflow_()
        {
            return Service.GetDefaultWorkflow();
        }

        public virtual Workflow GetDefaultWorkflow()
        {
            return this.GetDefaultWorkflow_();
        }

        /// <summary>
        /// Returns the long array from the service; its setter counterpart further down sends a
        /// long array of lifecycle state ids back.
        /// </summary>
        protected long[] GetDisallowedItemLifeCycleStatesForSubmitActivities_()
        {
            return Service.GetDisallowedItemLifeCycleStatesForSubmitActivities();
        }

        public virtual long[] GetDisallowedItemLifeCycleStatesForSubmitActivities()
        {
            return this.GetDisallowedItemLifeCycleStatesForSubmitActivities_();
        }

        /// <summary>
        /// The enabled flag is read per entity class id; its setter below takes the same id plus
        /// the bool.
        /// </summary>
        protected bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(string entityClassId)
        {
            return Service.GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId);
        }

        public virtual bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId)
        {
            return this.GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(entityClassId);
        }

        /// <summary>
        /// Four arguments go in order: id, number, state name and a flag. changeOrderNumber and
        /// stateName are both strings, so their order is all that tells them apart.
        /// </summary>
        protected EmailMsg GetEmailMessageByChangeOrderId_(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects)
        {
            return Service.GetEmailMessageByChangeOrderId(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
        }

        public virtual EmailMsg GetEmailMessageByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects)
        {
            return this.GetEmailMessageByChangeOrderId_(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
        }

        protected ChangeOrderEmailTemplate GetEmailTemplate_()
        {
            return Service.GetEmailTemplate();
        }

        public virtual ChangeOrderEmailTemplate GetEmailTemplate()
        {
            return this.GetEmailTemplate_();
        }

        /// <summary>
        /// stateIds and activityIds are two long arrays sent in that order, and the result is an
        /// array of StringArray objects as the service returns it.
        /// </summary>
        protected StringArray[] GetJobTypesByChangeOrderStateTransitionIds_(long[] stateIds, long[] activityIds)
        {
            return Service.GetJobTypesByChangeOrderStateTransitionIds(stateIds, activityIds);
        }

        public virtual StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds)
        {
            return this.GetJobTypesByChangeOrderStateTransitionIds_(stateIds, activityIds);
        }

        /// <summary>
        /// changeOrderId and fileIds go to the service, and the FileRollbackStatus array returned
        /// is passed back untouched.
        /// </summary>
        protected FileRollbackStatus[] GetLifecycleRollbackTargetFiles_(long changeOrderId, long[] fileIds)
        {
            return Service.GetLifecycleRollbackTargetFiles(changeOrderId, fileIds);
        }

        public virtual FileRollbackStatus[] GetLifecycleRollbackTargetFiles(long changeOrderId, long[] fileIds)
        {
            return this.GetLifecycleRollbackTargetFiles_(changeOrderId, fileIds);
        }

        /// <summary>
        /// Takes one item master id, where the file variant above takes an array.
        /// </summary>
        protected Item GetLifecycleRollbackTargetItem_(long changeOrderId, long itemMasterId)
        {
            return Service.GetLifecycleRollbackTargetItem(changeOrderId, itemMasterId);
        }

        public virtual Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId)
        {
            return this.GetLifecycleRollbackTargetItem_(changeOrderId, itemMasterId);
        }

        /// <summary>
        /// This method and the next both return RoutingMembAndRoles, one keyed by change order id
        /// and one by routing id. Both take a plain long, so the caller must pick the right method.
        /// </summary>
        protected RoutingMembAndRoles GetRoutingMembersByChangeOrderId_(long changeOrderId)
        {
            return Service.GetRoutingMembersByChangeOrderId(changeOrderId);
        }

        public virtual RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId)
        {
            return this.GetRoutingMembersByChangeOrderId_(changeOrderId);
        }

        protected RoutingMembAndRoles GetRoutingMembersByRoutingId_(long routingId)
        {
            return Service.GetRoutingMembersByRoutingId(routingId);
        }

        public virtual RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId)
        {
            return this.GetRoutingMembersByRoutingId_(routingId);
        }

        /// <summary>
        /// Routing role definitions here and routings in the next method are both fetched by
        /// workflow id.
        /// </summary>
        protected RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId_(long workflowId)
        {
            return Service.GetRoutingRoleDefinitionsByWorkflowId(workflowId);
        }

        public virtual RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId)
        {
            return this.GetRoutingRoleDefinitionsByWorkflowId_(workflowId);
        }

        protected Routing[] GetRoutingsByWorkflowId_(long workflowId)
        {
            return Service.GetRoutingsByWorkflowId(workflowId);
        }

        public virtual Routing[] GetRoutingsByWorkflowId(long workflowId)
        {
            return this.GetRoutingsByWorkflowId_(workflowId);
        }

        /// <summary>
        /// recursive is a bool forwarded as the last argument; whether deeper children are included
        /// is decided by the service.
        /// </summary>
        protected long[] GetUnreleasedChildMasterIDsByItemMasterIDs_(long changeOrderId, long[] itemMasterIds, bool recursive)
        {
            return Service.GetUnreleasedChildMasterIDsByItemMasterIDs(changeOrderId, itemMasterIds, recursive);
        }

        public virtual long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive)
        {
            return this.GetUnreleasedChildMasterIDsByItemMasterIDs_(changeOrderId, itemMasterIds, recursive);
        }

        protected WorkflowInfo GetWorkflowInfo_(long workflowId)
        {
            return Service.GetWorkflowInfo(workflowId);
        }

        public virtual WorkflowInfo GetWorkflowInfo(long workflowId)
        {
            return this.GetWorkflowInfo_(workflowId);
        }

        /// <summary>
        /// Returns the service's bool for the routing id and member array given.
        /// </summary>
        protected bool IsUserAllowedInRole_(long routingId, RoutingUserRoles[] members)
        {
            return Service.IsUserAllowedInRole(routingId, members);
        }

        public virtual bool IsUserAllowedInRole(long routingId, RoutingUserRoles[] members)
        {
            return this.IsUserAllowedInRole_(routingId, members);
        }

        /// <summary>
        /// Takes an item iteration id, not a master id, alongside the change order id.
        /// </summary>
        protected Item ItemRollbackLifeCycleState_(long changeOrderId, long itemIterationId)
        {
            return Service.ItemRollbackLifeCycleState(changeOrderId, itemIterationId);
        }

        public virtual Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId)
        {
            return this.ItemRollbackLifeCycleState_(changeOrderId, itemIterationId);
        }

        /// <summary>
        /// fileIds and maxCkInVerNums are separate arrays of long and int. Any pairing of their
        /// elements is the service's concern, since this layer only passes both references on.
        /// </summary>
        protected File[] RollbackToTargetFiles_(long changeOrderId, long[] fileIds, int[] maxCkInVerNums)
        {
            return Service.RollbackToTargetFiles(changeOrderId, fileIds, maxCkInVerNums);
        }

        public virtual File[] RollbackToTargetFiles(long changeOrderId, long[] fileIds, int[] maxCkInVerNums)
        {
            return this.RollbackToTargetFiles_(changeOrderId, fileIds, maxCkInVerNums);
        }

        /// <summary>
        /// The subject and body strings come first, then coPropDefIds, itemPropDefIds and
        /// filePropDefIds. The three arrays share the long array type and are kept apart only by
        /// position.
        /// </summary>
        protected void SaveEmailTemplate_(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds)
        {
            Service.SaveEmailTemplate(subject, body, coPropDefIds, itemPropDefIds, filePropDefIds);
        }

        public virtual void SaveEmailTemplate(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds)
        {
            this.SaveEmailTemplate_(subject, body, coPropDefIds, itemPropDefIds, filePropDefIds);
        }

        /// <summary>
        /// The config object reference is handed to the service as is.
        /// </summary>
        protected void SetChangeOrderMarkupFolderConfiguration_(ChangeOrderMarkupFolderConfig config)
        {
            Service.SetChangeOrderMarkupFolderConfiguration(config);
        }

        public virtual void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config)
        {
            this.SetChangeOrderMarkupFolderConfiguration_(config);
        }

        /// <summary>
        /// This folder id setter pairs with GetChangeOrderMarkupFolderId_ above.
        /// </summary>
        protected void SetChangeOrderMarkupFolderId_(long folderId)
        {
            Service.SetChangeOrderMarkupFolderId(folderId);
        }

        public virtual void SetChangeOrderMarkupFolderId(long folderId)
        {
            this.SetChangeOrderMarkupFolderId_(folderId);
        }

        /// <summary>
        /// Both default setters take a single long id and return nothing, so a failure shows only
        /// as an exception from the service.
        /// </summary>
        protected void SetDefaultRouting_(long routingId)
        {
            Service.SetDefaultRouting(routingId);
        }

        public virtual void SetDefaultRouting(long routingId)
        {
            this.SetDefaultRouting_(routingId);
        }

        protected void SetDefaultWorkflow_(long workflowId)
        {
            Service.SetDefaultWorkflow(workflowId);
        }

        public virtual void SetDefaultWorkflow(long workflowId)
        {
            this.SetDefaultWorkflow_(workflowId);
        }

        /// <summary>
        /// The caller's long array reference is passed on unchanged.
        /// </summary>
        protected void SetDisallowedItemLifeCycleStatesForSubmitActivities_(long[] lcStateIds)
        {
            Service.SetDisallowedItemLifeCycleStatesForSubmitActivities(lcStateIds);
        }

        public virtual void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds)
        {
            this.SetDisallowedItemLifeCycleStatesForSubmitActivities_(lcStateIds);
        }

        /// <summary>
        /// Entity class id first, then the enabled flag.
        /// </summary>
        protected void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(string entityClassId, bool enabled)
        {
            Service.SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId, enabled);
        }

        public virtual void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled)
        {
            this.SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(entityClassId, enabled);
        }

        /// <summary>
        /// Same four leading arguments as the commit methods above, without comments or emails.
        /// </summary>
        protected ChangeOrder StartChangeOrderActivity_(long changeOrderId, long activityId, long stateId, DateTime stateEntered)
        {
            return Service.StartChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered);
        }

        public virtual ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered)
        {
            return this.StartChangeOrderActivity_(changeOrderId, activityId, stateId, stateEntered);
        }

        /// <summary>
        /// Takes only the change order id and returns the service's ChangeOrder.
        /// </summary>
        protected ChangeOrder UndoEditChangeOrder_(long changeOrderId)
        {
            return Service.UndoEditChangeOrder(changeOrderId);
        }

        public virtual ChangeOrder UndoEditChangeOrder(long changeOrderId)
        {
            return this.UndoEditChangeOrder_(changeOrderId);
        }

        /// <summary>
        /// Twenty arguments pass through in declaration order. Many are long arrays in add and
        /// delete pairs, plus two RoutingUserRoles arrays, so a slip in order here would compile
        /// and send ids to the wrong list.
        /// </summary>
        protected ChangeOrder UpdateChangeOrder_(long changeOrderId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Service.UpdateChangeOrder(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
        }

        /// <summary>
        /// An override that changes just one of the twenty values can pass the rest straight to
        /// UpdateChangeOrder_ in the same order.
        /// </summary>
        public virtual ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return this.UpdateChangeOrder_(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
        }

        /// <summary>
        /// changeOrderIds and propValues are separate arrays forwarded together; any matching of
        /// one to the other by position is left to the service.
        /// </summary>
        protected void UpdateChangeOrderProperties_(long[] changeOrderIds, PropInstParamArray[] propValues)
        {
            Service.UpdateChangeOrderProperties(changeOrderIds, propValues);
        }

        public virtual void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues)
        {
            this.UpdateChangeOrderProperties_(changeOrderIds, propValues);
        }

        /// <summary>
        /// addMembers and delMembers share the RoutingUserRoles array type, so only their position
        /// keeps an add from being sent as a delete.
        /// </summary>
        protected RoutingMembAndRoles UpdateChangeOrderRoutingMembers_(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Service.UpdateChangeOrderRoutingMembers(changeOrderId, routingId, addMembers, delMembers);
        }

        public virtual RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return this.UpdateChangeOrderRoutingMembers_(changeOrderId, routingId, addMembers, delMembers);
        }

        /// <summary>
        /// stateId and activityId are both long and come before the job type strings. The pair
        /// matches the inputs of GetJobTypesByChangeOrderStateTransitionIds_ above, but as single
        /// ids rather than arrays.
        /// </summary>
        protected void UpdateChangeOrderStateTransitionJobTypes_(long stateId, long activityId, string[] jobTypes)
        {
            Service.UpdateChangeOrderStateTransitionJobTypes(stateId, activityId, jobTypes);
        }

        public virtual void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes)
        {
            this.UpdateChangeOrderStateTransitionJobTypes_(stateId, activityId, jobTypes);
        }

        /// <summary>
        /// fileMasterIds, toLCDefIds and toStateIds are three long arrays in a row, followed by one
        /// comment string for the whole call.
        /// </summary>
        protected File[] UpdateFileLifeCycleDefinitions_(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Service.UpdateFileLifeCycleDefinitions(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        public virtual File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return this.UpdateFileLifeCycleDefinitions_(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// Like the method above, but without the lifecycle definition array.
        /// </summary>
        protected File[] UpdateFileLifeCycleStates_(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment)
        {
            return Service.UpdateFileLifeCycleStates(changeOrderId, fileMasterIds, toStateIds, comment);
        }

        public virtual File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment)
        {
            return this.UpdateFileLifeCycleStates_(changeOrderId, fileMasterIds, toStateIds, comment);
        }

        /// <summary>
        /// The item counterpart of UpdateFileLifeCycleDefinitions_, with the same argument order
        /// and an Item array returned.
        /// </summary>
        protected Item[] UpdateItemLifeCycleDefinitions_(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return Service.UpdateItemLifeCycleDefinitions(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
        }

        public virtual Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            return this.UpdateItemLifeCycleDefinitions_(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
        }

        /// <summary>
        /// The item counterpart of UpdateFileLifeCycleStates_.
        /// </summary>
        protected Item[] UpdateItemLifeCycleStates_(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return Service.UpdateItemLifeCycleStates(changeOrderId, itemMasterIds, toStateIds, comment);
        }

        public virtual Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment)
        {
            return this.UpdateItemLifeCycleStates_(changeOrderId, itemMasterIds, toStateIds, comment);
        }

        /// <summary>
        /// reqAllApproval and active are two bools in a row, so their order is the only thing
        /// separating them.
        /// </summary>
        protected Routing UpdateRouting_(long routingId, bool reqAllApproval, bool active)
        {
            return Service.UpdateRouting(routingId, reqAllApproval, active);
        }

        public virtual Routing UpdateRouting(long routingId, bool reqAllApproval, bool active)
        {
            return this.UpdateRouting_(routingId, reqAllApproval, active);
        }

        /// <summary>
        /// Uses the same add-then-delete member arrays as UpdateChangeOrderRoutingMembers_, keyed
        /// by routing id alone.
        /// </summary>
        protected RoutingMembAndRoles UpdateRoutingMembers_(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return Service.UpdateRoutingMembers(routingId, addMembers, delMembers);
        }

        public virtual RoutingMembAndRoles UpdateRoutingMembers(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            return this.UpdateRoutingMembers_(routingId, addMembers, delMembers);
        }
    }

    /// <summary>
    /// Sealed, so nothing can derive from it, and its constructor is internal, so only code in the
    /// same assembly can create one. It adds nothing to the forwarding it inherits.
    /// </summary>
    public sealed class ChangeOrderService : ChangeOrderServiceBase
    {
        /// <summary>
        /// Hands the service straight to the base constructor.
        /// </summary>
        internal ChangeOrderService(IChangeOrderServiceWebServiceInternal service) : base(service) { }
    }
}
