/*
 * Forwards change-order service calls from the interfaces this class implements to the service
 * object held by its generic base class. Each public method has the same shape: it opens an
 * operation scope with WebServiceClientOperationWrapper.Create, passing this wrapper, calls the
 * same-named method on Service with its arguments unchanged, and returns that result. The using
 * block disposes the scope when the call returns or throws. The class keeps no fields of its own,
 * so any client, connection or per-call state lives in the base class or in the operation wrapper.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ChangeOrderSvc
{
    using Autodesk.Connectivity.WebServices;
    using System;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;

    /// <summary>
    /// Sealed adapter that binds the base wrapper to ChangeOrderServiceClient and
    /// ChangeOrderService and exposes the calls through four interfaces. IDisposable is listed, but
    /// no Dispose is declared here, so its implementation comes from the base class. A method added
    /// to IChangeOrderService needs a matching member here, written in the same scope-then-forward
    /// form as the others.
    /// </summary>
    internal sealed class ChangeOrderServiceClientWrapper : WebServiceClientWrapper<ChangeOrderServiceClient, ChangeOrderService>, IChangeOrderServiceWebServiceInternal, IWebServiceInternal, IDisposable, IChangeOrderService
    {
        /// <summary>
        /// The constructor does nothing itself. The factory delegate goes straight to the base
        /// constructor and is not called here, so building a wrapper does not create a client.
        /// </summary>
        public ChangeOrderServiceClientWrapper(Func<ChangeOrderServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        /// <summary>
        /// The twelve arguments reach the service in the same order. No defaults are filled in and
        /// no arrays are checked or copied here, so null or empty id lists, properties, comments or
        /// emails go to the service exactly as the caller gave them.
        /// </summary>
        public ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails)
        {
            // Every method repeats this line with the same two type arguments as the base class
            // declaration. A new method should copy them as they are, so the scope is created for
            // this wrapper's client and service pair.
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                // Because the return is inside the using block, the service's result is taken
                // first and the scope is disposed after it. The caller gets the value only once
                // disposal is done. If the call throws, the scope is still disposed and the
                // exception goes on to the caller.
                return this.Service.AddChangeOrder(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
            }
        }

        /// <summary>
        /// This call returns nothing, so the only visible effects are the service call and the
        /// scope around it. Any failure shows up only as an exception from Service.
        /// </summary>
        public void AddComment(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.AddComment(changeOrderId, addComments, notifyEmails);
            }
        }

        /// <summary>
        /// The file ids, comments and emails are passed through with no check that any of them is
        /// non-empty.
        /// </summary>
        public void AddMarkup(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.AddMarkup(changeOrderId, addFileIds, addComments, notifyEmails);
            }
        }

        /// <summary>
        /// Creates a routing on the service and returns the service's Routing object unchanged. The
        /// reqAllApproval flag and the members array are not examined here.
        /// </summary>
        public Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.AddRouting(workflowId, routingName, reqAllApproval, members);
            }
        }

        /// <summary>
        /// Returns the ChangeOrder object that the service sends back for this activity cancel,
        /// without changing it.
        /// </summary>
        public ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.CancelChangeOrderActivity(changeOrderId, activityId);
            }
        }

        /// <summary>
        /// Takes no arguments but still opens an operation scope, like every other call here, so
        /// even simple queries go through the same per-call wrapping.
        /// </summary>
        public bool CheckMessageEmailEnabled()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.CheckMessageEmailEnabled();
            }
        }

        /// <summary>
        /// The bool array comes straight from the service. Nothing here checks that its length
        /// matches svcMethods or lines each flag up with a method name, so callers depending on a
        /// one-to-one order rely on the service for it.
        /// </summary>
        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.CheckRolePermissions(svcMethods);
            }
        }

        /// <summary>
        /// Has the same parameter list as CommitChangeOrderCloseActivity. The two differ only in
        /// which service method they call, so choosing the right one is up to the caller.
        /// </summary>
        public ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.CommitChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
            }
        }

        /// <summary>
        /// Forwards to the close variant of the commit call. The stateEntered time is passed as the
        /// caller gave it, with no time-zone conversion here.
        /// </summary>
        public ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.CommitChangeOrderCloseActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
            }
        }

        /// <summary>
        /// Deletes one change order by id. This void call returns nothing, so success is known only
        /// because no exception was thrown.
        /// </summary>
        public void DeleteChangeOrder(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.DeleteChangeOrder(changeOrderId);
            }
        }

        /// <summary>
        /// Takes the list form of delete. The ids array is forwarded as one call, not looped over
        /// here, so the service handles it as a single request.
        /// </summary>
        public void DeleteChangeOrders(long[] changeOrderIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.DeleteChangeOrders(changeOrderIds);
            }
        }

        /// <summary>
        /// Unconditional variant of the list delete. It is kept as a separate service call and is
        /// not built from DeleteChangeOrders.
        /// </summary>
        public void DeleteChangeOrdersUnconditional(long[] changeOrderIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.DeleteChangeOrdersUnconditional(changeOrderIds);
            }
        }

        /// <summary>
        /// Forwards the routing id unchanged. No check against the default routing set through
        /// SetDefaultRouting is made here.
        /// </summary>
        public void DeleteRouting(long routingId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.DeleteRouting(routingId);
            }
        }

        /// <summary>
        /// Forwards the edit request. UndoEditChangeOrder is the matching call further down, and
        /// both return whatever ChangeOrder the service sends back.
        /// </summary>
        public ChangeOrder EditChangeOrder(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.EditChangeOrder(changeOrderId);
            }
        }

        /// <summary>
        /// bookmark is a ref parameter, so whatever value the service writes back reaches the
        /// caller's variable. searchstatus is an out parameter and gets its value from the service
        /// call before a normal return.
        /// </summary>
        public ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                // The ref and out arguments are passed straight into Service's method, so the
                // caller's variables are the ones updated. If the call throws, the caller cannot
                // rely on searchstatus having been set.
                return this.Service.FindChangeOrdersBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
            }
        }

        /// <summary>
        /// Returns the service's history array for one change order, without sorting or filtering
        /// it here.
        /// </summary>
        public ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetActivityHistoryByChangeOrderId(changeOrderId);
            }
        }

        /// <summary>
        /// Parameterless query. The returned array comes back exactly as the service produced it.
        /// </summary>
        public Workflow[] GetAllActiveWorkflows()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetAllActiveWorkflows();
            }
        }

        public ChangeOrderParticipant[] GetAllChangeOrderParticipants()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetAllChangeOrderParticipants();
            }
        }

        /// <summary>
        /// entityClassId is passed through as text without checking it, so any string the service
        /// does not accept is rejected only by the service.
        /// </summary>
        public ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetAssociationsByChangeOrderIDs(changeOrderIds, entityClassId);
            }
        }

        /// <summary>
        /// Three id arrays are forwarded side by side. No check here relates their lengths to one
        /// another.
        /// </summary>
        public AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderAssociationProperties(changeOrderIds, propertyListIds, itemListIds);
            }
        }

        /// <summary>
        /// Lookup by number string. A null or empty number is not caught here and goes on to the
        /// service.
        /// </summary>
        public ChangeOrder GetChangeOrderByNumber(string changeOrderNumber)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderByNumber(changeOrderNumber);
            }
        }

        public ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderFilesByFileMasterId(fileMasterId);
            }
        }

        /// <summary>
        /// Returns one ChangeOrderGrp for the given id. What comes back for an unknown id is
        /// decided by the service.
        /// </summary>
        public ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderGroupByChangeOrderId(changeOrderId);
            }
        }

        public ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderItemsByItemMasterId(itemMasterId);
            }
        }

        /// <summary>
        /// Lite worklist query for the current user. It is a separate service call from
        /// GetChangeOrderWorklistForCurrentUser and is not derived from it here.
        /// </summary>
        public ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderLiteWorklistForCurrentUser();
            }
        }

        /// <summary>
        /// Reads the markup folder configuration. SetChangeOrderMarkupFolderConfiguration is the
        /// matching setter further down.
        /// </summary>
        public ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderMarkupFolderConfiguration();
            }
        }

        /// <summary>
        /// Reads the markup folder id as a long. SetChangeOrderMarkupFolderId writes the same
        /// setting.
        /// </summary>
        public long GetChangeOrderMarkupFolderId()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderMarkupFolderId();
            }
        }

        /// <summary>
        /// Returns the number string the service produces for the given scheme id. No caching is
        /// done here, so each call reaches the service again.
        /// </summary>
        public string GetChangeOrderNumberBySchemeId(long schemeId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderNumberBySchemeId(schemeId);
            }
        }

        /// <summary>
        /// Forwards the id array in one request. The order and length of the result are whatever
        /// the service returns.
        /// </summary>
        public ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrdersByIds(changeOrderIds);
            }
        }

        public ChangeOrder[] GetChangeOrderWorklistForCurrentUser()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetChangeOrderWorklistForCurrentUser();
            }
        }

        /// <summary>
        /// GetDefaultEmailTemplate and GetEmailTemplate are separate service calls.
        /// SaveEmailTemplate further down forwards the fields a template is saved from.
        /// </summary>
        public ChangeOrderEmailTemplate GetDefaultEmailTemplate()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetDefaultEmailTemplate();
            }
        }

        public Workflow GetDefaultWorkflow()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetDefaultWorkflow();
            }
        }

        /// <summary>
        /// Getter paired with SetDisallowedItemLifeCycleStatesForSubmitActivities. Both pass long
        /// state-id arrays through unchanged.
        /// </summary>
        public long[] GetDisallowedItemLifeCycleStatesForSubmitActivities()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetDisallowedItemLifeCycleStatesForSubmitActivities();
            }
        }

        /// <summary>
        /// Getter paired with SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled, keyed by the
        /// same entityClassId string.
        /// </summary>
        public bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId);
            }
        }

        /// <summary>
        /// Passes the id, number, state name and excludeRelatedObjects flag as given. Nothing here
        /// checks that the id and the number refer to the same change order.
        /// </summary>
        public EmailMsg GetEmailMessageByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetEmailMessageByChangeOrderId(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
            }
        }

        public ChangeOrderEmailTemplate GetEmailTemplate()
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetEmailTemplate();
            }
        }

        /// <summary>
        /// Forwards two parallel id arrays and returns one StringArray per entry as the service
        /// decides. UpdateChangeOrderStateTransitionJobTypes is the per-pair setter.
        /// </summary>
        public StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetJobTypesByChangeOrderStateTransitionIds(stateIds, activityIds);
            }
        }

        /// <summary>
        /// Asks the service for rollback targets of the given files within one change order.
        /// RollbackToTargetFiles is the call that acts on them.
        /// </summary>
        public FileRollbackStatus[] GetLifecycleRollbackTargetFiles(long changeOrderId, long[] fileIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetLifecycleRollbackTargetFiles(changeOrderId, fileIds);
            }
        }

        /// <summary>
        /// Single-item counterpart of the file rollback-target query, returning one Item.
        /// </summary>
        public Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetLifecycleRollbackTargetItem(changeOrderId, itemMasterId);
            }
        }

        /// <summary>
        /// Two lookups return the same RoutingMembAndRoles type, one keyed by change order and one
        /// by routing. They are separate service calls.
        /// </summary>
        public RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetRoutingMembersByChangeOrderId(changeOrderId);
            }
        }

        public RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetRoutingMembersByRoutingId(routingId);
            }
        }

        /// <summary>
        /// Role definitions and routings are both queried by workflow id through separate service
        /// calls.
        /// </summary>
        public RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetRoutingRoleDefinitionsByWorkflowId(workflowId);
            }
        }

        public Routing[] GetRoutingsByWorkflowId(long workflowId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetRoutingsByWorkflowId(workflowId);
            }
        }

        /// <summary>
        /// The recursive flag is forwarded unchanged, so any descent through child items happens
        /// only inside the service call.
        /// </summary>
        public long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetUnreleasedChildMasterIDsByItemMasterIDs(changeOrderId, itemMasterIds, recursive);
            }
        }

        public WorkflowInfo GetWorkflowInfo(long workflowId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.GetWorkflowInfo(workflowId);
            }
        }

        /// <summary>
        /// Returns the service's answer for the routing and members array. No membership test is
        /// done locally.
        /// </summary>
        public bool IsUserAllowedInRole(long routingId, RoutingUserRoles[] members)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.IsUserAllowedInRole(routingId, members);
            }
        }

        /// <summary>
        /// Takes an item iteration id, while the rollback-target query above takes an item master
        /// id. The two ids are not interchangeable here.
        /// </summary>
        public Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.ItemRollbackLifeCycleState(changeOrderId, itemIterationId);
            }
        }

        /// <summary>
        /// fileIds and maxCkInVerNums are forwarded as parallel arrays with no length check here.
        /// For example, two files with two limits pass as they are, and any mismatch is left to the
        /// service.
        /// </summary>
        public File[] RollbackToTargetFiles(long changeOrderId, long[] fileIds, int[] maxCkInVerNums)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.RollbackToTargetFiles(changeOrderId, fileIds, maxCkInVerNums);
            }
        }

        /// <summary>
        /// Subject, body and three property-definition id lists go to the service unchanged. Null
        /// lists are not replaced with empty ones.
        /// </summary>
        public void SaveEmailTemplate(string subject, string body, long[] coPropDefIds, long[] itemPropDefIds, long[] filePropDefIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SaveEmailTemplate(subject, body, coPropDefIds, itemPropDefIds, filePropDefIds);
            }
        }

        /// <summary>
        /// Writes the configuration object as given. Nothing here reads it back or merges it with
        /// the current value.
        /// </summary>
        public void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetChangeOrderMarkupFolderConfiguration(config);
            }
        }

        public void SetChangeOrderMarkupFolderId(long folderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetChangeOrderMarkupFolderId(folderId);
            }
        }

        /// <summary>
        /// Sets the default routing by id. This class does not cache the value, so the next read
        /// asks the service again.
        /// </summary>
        public void SetDefaultRouting(long routingId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetDefaultRouting(routingId);
            }
        }

        /// <summary>
        /// Sets the default workflow. GetDefaultWorkflow above reads it back through a separate
        /// service call.
        /// </summary>
        public void SetDefaultWorkflow(long workflowId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetDefaultWorkflow(workflowId);
            }
        }

        public void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetDisallowedItemLifeCycleStatesForSubmitActivities(lcStateIds);
            }
        }

        /// <summary>
        /// Enables or disables the disallowed-state check for one entity class, matched to the
        /// getter by the same string.
        /// </summary>
        public void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId, enabled);
            }
        }

        /// <summary>
        /// Forwards the start of an activity, with stateEntered given by the caller. The commit and
        /// cancel calls above take the same changeOrderId and activityId pair.
        /// </summary>
        public ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, DateTime stateEntered)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.StartChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered);
            }
        }

        /// <summary>
        /// Forwards the undo for EditChangeOrder. Nothing here tracks whether an edit is open, so
        /// calling it with no edit open is passed on to the service.
        /// </summary>
        public ChangeOrder UndoEditChangeOrder(long changeOrderId)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UndoEditChangeOrder(changeOrderId);
            }
        }

        /// <summary>
        /// Twenty arguments are forwarded in order. The add and delete arrays for items,
        /// attachments, files, properties, associations and members are passed side by side, so
        /// overlaps between an add list and its delete list are not resolved here.
        /// </summary>
        public ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateChangeOrder(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
            }
        }

        /// <summary>
        /// Forwards the id array and the PropInstParamArray array together. No pairing check is
        /// done here.
        /// </summary>
        public void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.UpdateChangeOrderProperties(changeOrderIds, propValues);
            }
        }

        /// <summary>
        /// Updates routing members scoped to one change order. UpdateRoutingMembers at the end does
        /// the same for a routing alone.
        /// </summary>
        public RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateChangeOrderRoutingMembers(changeOrderId, routingId, addMembers, delMembers);
            }
        }

        /// <summary>
        /// Setter for the job types of one state and activity pair. The string array is forwarded
        /// as given, null or empty included.
        /// </summary>
        public void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                this.Service.UpdateChangeOrderStateTransitionJobTypes(stateId, activityId, jobTypes);
            }
        }

        /// <summary>
        /// The definition and state id arrays are expected to line up with fileMasterIds, but
        /// nothing here checks that. The comment string is passed through unchanged.
        /// </summary>
        public File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateFileLifeCycleDefinitions(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
            }
        }

        /// <summary>
        /// Same pattern as UpdateFileLifeCycleDefinitions, but without the definition ids, so only
        /// target state ids go with the files.
        /// </summary>
        public File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateFileLifeCycleStates(changeOrderId, fileMasterIds, toStateIds, comment);
            }
        }

        /// <summary>
        /// Item version of the lifecycle-definition update, taking item master ids in place of file
        /// master ids.
        /// </summary>
        public Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateItemLifeCycleDefinitions(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
            }
        }

        /// <summary>
        /// Item version of the state-only update. It returns the Item array the service sends back.
        /// </summary>
        public Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateItemLifeCycleStates(changeOrderId, itemMasterIds, toStateIds, comment);
            }
        }

        /// <summary>
        /// Forwards both flags unchanged and returns the service's updated Routing.
        /// </summary>
        public Routing UpdateRouting(long routingId, bool reqAllApproval, bool active)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateRouting(routingId, reqAllApproval, active);
            }
        }

        /// <summary>
        /// Routing-only member update that takes add and delete member arrays. Like
        /// UpdateChangeOrderRoutingMembers, it returns the service's RoutingMembAndRoles.
        /// </summary>
        public RoutingMembAndRoles UpdateRoutingMembers(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers)
        {
            using (WebServiceClientOperationWrapper.Create<ChangeOrderServiceClient, ChangeOrderService>(this))
            {
                return this.Service.UpdateRoutingMembers(routingId, addMembers, delMembers);
            }
        }
    }
}
