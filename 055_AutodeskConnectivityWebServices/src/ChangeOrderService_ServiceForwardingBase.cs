/*
 * Implements every member of IChangeOrderServiceWebService by passing the call, with its arguments
 * unchanged, to the wrapped instance that the base class exposes as ForwardTo. Each operation has
 * two layers. A protected method whose name ends in an underscore makes the real call on
 * ForwardTo, and a public virtual interface method calls that protected method. A subclass can
 * override only the public methods it wants to change and still reach the wrapped service through
 * the matching underscore method, while every member it leaves alone keeps forwarding. The class
 * declares no fields and requires no call order, and results, ref/out values and exceptions come
 * back from the wrapped service as they are.
 */
using System;
using Autodesk.Connectivity.WebServicesTools;
using System.Xml.Serialization;
using System.Web.Services;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.Util;
 
namespace Autodesk.Connectivity.WebServices { 
    /// <summary>
    /// Abstract, so it is used only through a subclass. The generic argument to
    /// ServiceForwardingBase is the same interface this class implements, which is why each
    /// forwarding line can call the interface member on ForwardTo directly.
    /// </summary>
    public abstract class ChangeOrderService_ServiceForwardingBase : ServiceForwardingBase<IChangeOrderServiceWebService>, IChangeOrderServiceWebService {
        /// <summary>
        /// The wrapped service goes straight to the base constructor with no check at this level,
        /// so what happens with a null argument is decided by the base class.
        /// </summary>
        protected ChangeOrderService_ServiceForwardingBase(IChangeOrderServiceWebService forwardTo) : base(forwardTo) { }
        /// <summary>
        /// Start of the protected forwarding layer. Each method down to the region calls the
        /// same-named member of ForwardTo with identical arguments and returns its result. These
        /// methods are not virtual, so an override of the public method cannot change them. An
        /// override that wants the wrapped behaviour should call its underscore twin, because
        /// calling its own public name would recurse without end.
        /// </summary>
        protected ChangeOrderNumSchm[] ActivateNumberingSchemes_(long[] numberingSchemeIdArray) {
            return ForwardTo.ActivateNumberingSchemes(numberingSchemeIdArray);
        }
        /// <summary>
        /// Twelve arguments are passed by position in the interface's order. changeOrderNumber,
        /// title and description are all strings, and itemMasterIds, attachmentIds and
        /// fileMasterIds are all long[]. Swapping two of the same type still compiles and would
        /// send the wrong values without any error at this layer.
        /// </summary>
        protected ChangeOrder AddChangeOrder_(long routingId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails) {
            return ForwardTo.AddChangeOrder(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
        }
        /// <summary>
        /// Void forwarders such as this one return nothing to inspect. A failure in the wrapped
        /// service can only reach the caller as an exception, which passes through because no
        /// method in this class catches.
        /// </summary>
        protected void AddComment_(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails) {
            ForwardTo.AddComment(changeOrderId, addComments, notifyEmails);
        }
        /// <summary>
        /// addFileIds and addComments are handed on as given. Whether an empty or null array is
        /// accepted is left entirely to the wrapped service.
        /// </summary>
        protected void AddMarkup_(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails) {
            ForwardTo.AddMarkup(changeOrderId, addFileIds, addComments, notifyEmails);
        }
        /// <summary>
        /// startNumber and numberFieldLength are both int, and isDefault and
        /// workgroupLabelFieldIncluded are both bool, so their order matters as much as that of the
        /// ID arrays. No range check on the numbers happens here.
        /// </summary>
        protected ChangeOrderNumSchm AddNumberingScheme_(string name, string description, bool isDefault, int startNumber, int numberFieldLength, bool workgroupLabelFieldIncluded) {
            return ForwardTo.AddNumberingScheme(name, description, isDefault, startNumber, numberFieldLength, workgroupLabelFieldIncluded);
        }
        /// <summary>
        /// The members array and reqAllApproval flag go through untouched, and the Routing returned
        /// is the wrapped service's object, not a copy made here.
        /// </summary>
        protected Routing AddRouting_(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members) {
            return ForwardTo.AddRouting(workflowId, routingName, reqAllApproval, members);
        }
        protected ChangeOrder CancelChangeOrderActivity_(long changeOrderId, long activityId) {
            return ForwardTo.CancelChangeOrderActivity(changeOrderId, activityId);
        }
        protected bool CheckMessageEmailEnabled_() {
            return ForwardTo.CheckMessageEmailEnabled();
        }
        /// <summary>
        /// The commit and close-commit forwarders take the same six parameters in the same order
        /// and differ only in which ForwardTo member they call. Copying one into the other without
        /// changing the target would silently change the operation.
        /// </summary>
        protected ChangeOrder CommitChangeOrderActivity_(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails) {
            return ForwardTo.CommitChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }
        protected ChangeOrder CommitChangeOrderCloseActivity_(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails) {
            return ForwardTo.CommitChangeOrderCloseActivity(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }
        /// <summary>
        /// Mirror of ActivateNumberingSchemes_ with the same long[] input and array result,
        /// reaching a separate member of the wrapped service.
        /// </summary>
        protected ChangeOrderNumSchm[] DeactivateNumberingSchemes_(long[] numberingSchemeIdArray) {
            return ForwardTo.DeactivateNumberingSchemes(numberingSchemeIdArray);
        }
        /// <summary>
        /// DeleteChangeOrder_, DeleteChangeOrders_ and DeleteChangeOrdersUnconditional_ each reach
        /// a distinct member of ForwardTo. Nothing at this layer chooses between them or checks
        /// that the IDs exist.
        /// </summary>
        protected void DeleteChangeOrder_(long changeOrderId) {
            ForwardTo.DeleteChangeOrder(changeOrderId);
        }
        protected void DeleteChangeOrderPropertyDefinitions_(long[] propertyDefIDs) {
            ForwardTo.DeleteChangeOrderPropertyDefinitions(propertyDefIDs);
        }
        protected void DeleteChangeOrders_(long[] changeOrderIds) {
            ForwardTo.DeleteChangeOrders(changeOrderIds);
        }
        protected void DeleteChangeOrdersUnconditional_(long[] changeOrderIds) {
            ForwardTo.DeleteChangeOrdersUnconditional(changeOrderIds);
        }
        protected void DeleteNumberingScheme_(long numberingSchemeId) {
            ForwardTo.DeleteNumberingScheme(numberingSchemeId);
        }
        protected void DeleteRouting_(long routingId) {
            ForwardTo.DeleteRouting(routingId);
        }
        /// <summary>
        /// EditChangeOrder_ and UndoEditChangeOrder_ further down both take only the change order
        /// id and return a ChangeOrder. Any pairing between them is kept by the wrapped service,
        /// not by this class.
        /// </summary>
        protected ChangeOrder EditChangeOrder_(long changeOrderId) {
            return ForwardTo.EditChangeOrder(changeOrderId);
        }
        /// <summary>
        /// bookmark is passed by ref, so the wrapped service sees the caller's incoming value and
        /// whatever it writes back is visible to the caller. searchstatus is an out parameter, so
        /// C# guarantees it holds the wrapped call's value whenever this method returns without
        /// throwing.
        /// </summary>
        protected ChangeOrder[] FindChangeOrdersBySearchConditions_(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus) {
            return ForwardTo.FindChangeOrdersBySearchConditions(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }
        protected ActivityHist[] GetActivityHistoryByChangeOrderId_(long changeOrderId) {
            return ForwardTo.GetActivityHistoryByChangeOrderId(changeOrderId);
        }
        protected Workflow[] GetAllActiveWorkflows_() {
            return ForwardTo.GetAllActiveWorkflows();
        }
        protected AssocPropDef[] GetAllChangeOrderAssociationPropertyDefinitions_() {
            return ForwardTo.GetAllChangeOrderAssociationPropertyDefinitions();
        }
        protected ChangeOrderParticipant[] GetAllChangeOrderParticipants_() {
            return ForwardTo.GetAllChangeOrderParticipants();
        }
        protected ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs_(long[] changeOrderIds, string entityClassId) {
            return ForwardTo.GetAssociationsByChangeOrderIDs(changeOrderIds, entityClassId);
        }
        protected AssocPropItem[] GetChangeOrderAssociationProperties_(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds) {
            return ForwardTo.GetChangeOrderAssociationProperties(changeOrderIds, propertyListIds, itemListIds);
        }
        /// <summary>
        /// The number string is forwarded as is. Any trimming or case handling would have to happen
        /// in the wrapped service.
        /// </summary>
        protected ChangeOrder GetChangeOrderByNumber_(string changeOrderNumber) {
            return ForwardTo.GetChangeOrderByNumber(changeOrderNumber);
        }
        protected ChangeOrderFile[] GetChangeOrderFilesByFileMasterId_(long fileMasterId) {
            return ForwardTo.GetChangeOrderFilesByFileMasterId(fileMasterId);
        }
        protected ChangeOrderGrp GetChangeOrderGroupByChangeOrderId_(long changeOrderId) {
            return ForwardTo.GetChangeOrderGroupByChangeOrderId(changeOrderId);
        }
        protected ChangeOrderItem[] GetChangeOrderItemsByItemMasterId_(long itemMasterId) {
            return ForwardTo.GetChangeOrderItemsByItemMasterId(itemMasterId);
        }
        /// <summary>
        /// The lite and full worklists are separate calls, and neither takes a user argument, so
        /// which user counts as current is decided entirely by the wrapped service.
        /// </summary>
        protected ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser_() {
            return ForwardTo.GetChangeOrderLiteWorklistForCurrentUser();
        }
        /// <summary>
        /// The markup folder has two getters, one for a configuration object and one for a bare
        /// long id. Each is matched by a setter further down, and all four go to separate members
        /// of ForwardTo.
        /// </summary>
        protected ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration_() {
            return ForwardTo.GetChangeOrderMarkupFolderConfiguration();
        }
        protected long GetChangeOrderMarkupFolderId_() {
            return ForwardTo.GetChangeOrderMarkupFolderId();
        }
        protected string GetChangeOrderNumberBySchemeId_(long schemeId) {
            return ForwardTo.GetChangeOrderNumberBySchemeId(schemeId);
        }
        protected ChangeOrder[] GetChangeOrdersByIds_(long[] changeOrderIds) {
            return ForwardTo.GetChangeOrdersByIds(changeOrderIds);
        }
        protected ChangeOrder[] GetChangeOrderWorklistForCurrentUser_() {
            return ForwardTo.GetChangeOrderWorklistForCurrentUser();
        }
        protected Workflow GetDefaultWorkflow_() {
            return ForwardTo.GetDefaultWorkflow();
        }
        /// <summary>
        /// This getter returns long[] and its setter further down takes long[] lcStateIds. The
        /// related enabled flag has its own getter and setter, keyed by an entity class id string.
        /// </summary>
        protected long[] GetDisallowedItemLifeCycleStatesForSubmitActivities_() {
            return ForwardTo.GetDisallowedItemLifeCycleStatesForSubmitActivities();
        }
        protected bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(string entityClassId) {
            return ForwardTo.GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId);
        }
        /// <summary>
        /// changeOrderNumber and stateName are both strings passed by position after changeOrderId,
        /// so swapping them would compile. excludeRelatedObjects is forwarded unchanged.
        /// </summary>
        protected string GetEmailBodyByChangeOrderId_(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects) {
            return ForwardTo.GetEmailBodyByChangeOrderId(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
        }
        /// <summary>
        /// stateIds and activityIds are both long[] and are passed in that order. No check at this
        /// level compares their lengths.
        /// </summary>
        protected StringArray[] GetJobTypesByChangeOrderStateTransitionIds_(long[] stateIds, long[] activityIds) {
            return ForwardTo.GetJobTypesByChangeOrderStateTransitionIds(stateIds, activityIds);
        }
        protected Item GetLifecycleRollbackTargetItem_(long changeOrderId, long itemMasterId) {
            return ForwardTo.GetLifecycleRollbackTargetItem(changeOrderId, itemMasterId);
        }
        /// <summary>
        /// The NumSchmType value is forwarded without validation, so an out-of-range enum value
        /// cast from an integer would still reach the wrapped service.
        /// </summary>
        protected ChangeOrderNumSchm[] GetNumberingSchemesByType_(NumSchmType category) {
            return ForwardTo.GetNumberingSchemesByType(category);
        }
        protected RoutingMembAndRoles GetRoutingMembersByChangeOrderId_(long changeOrderId) {
            return ForwardTo.GetRoutingMembersByChangeOrderId(changeOrderId);
        }
        protected RoutingMembAndRoles GetRoutingMembersByRoutingId_(long routingId) {
            return ForwardTo.GetRoutingMembersByRoutingId(routingId);
        }
        protected RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId_(long workflowId) {
            return ForwardTo.GetRoutingRoleDefinitionsByWorkflowId(workflowId);
        }
        protected Routing[] GetRoutingsByWorkflowId_(long workflowId) {
            return ForwardTo.GetRoutingsByWorkflowId(workflowId);
        }
        /// <summary>
        /// recursive is passed through as given. This layer does no traversal of child items
        /// itself.
        /// </summary>
        protected long[] GetUnreleasedChildMasterIDsByItemMasterIDs_(long changeOrderId, long[] itemMasterIds, bool recursive) {
            return ForwardTo.GetUnreleasedChildMasterIDsByItemMasterIDs(changeOrderId, itemMasterIds, recursive);
        }
        protected WorkflowInfo GetWorkflowInfo_(long workflowId) {
            return ForwardTo.GetWorkflowInfo(workflowId);
        }
        /// <summary>
        /// The members array is forwarded along with routingId, and the bool result comes straight
        /// from the wrapped service.
        /// </summary>
        protected bool IsUserAllowedInRole_(long routingId, RoutingUserRoles[] members) {
            return ForwardTo.IsUserAllowedInRole(routingId, members);
        }
        /// <summary>
        /// Takes itemIterationId, unlike GetLifecycleRollbackTargetItem_ above, which takes
        /// itemMasterId. Both are long, so passing the wrong kind of id would compile.
        /// </summary>
        protected Item ItemRollbackLifeCycleState_(long changeOrderId, long itemIterationId) {
            return ForwardTo.ItemRollbackLifeCycleState(changeOrderId, itemIterationId);
        }
        protected void SetChangeOrderMarkupFolderConfiguration_(ChangeOrderMarkupFolderConfig config) {
            ForwardTo.SetChangeOrderMarkupFolderConfiguration(config);
        }
        protected void SetChangeOrderMarkupFolderId_(long folderId) {
            ForwardTo.SetChangeOrderMarkupFolderId(folderId);
        }
        /// <summary>
        /// The default setters for numbering scheme, routing and workflow each take one long and
        /// return nothing. Confirming that the change took effect means calling a getter such as
        /// GetDefaultWorkflow_.
        /// </summary>
        protected void SetDefaultNumberingScheme_(long numberingSchemeId) {
            ForwardTo.SetDefaultNumberingScheme(numberingSchemeId);
        }
        protected void SetDefaultRouting_(long routingId) {
            ForwardTo.SetDefaultRouting(routingId);
        }
        protected void SetDefaultWorkflow_(long workflowId) {
            ForwardTo.SetDefaultWorkflow(workflowId);
        }
        protected void SetDisallowedItemLifeCycleStatesForSubmitActivities_(long[] lcStateIds) {
            ForwardTo.SetDisallowedItemLifeCycleStatesForSubmitActivities(lcStateIds);
        }
        protected void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(string entityClassId, bool enabled) {
            ForwardTo.SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(entityClassId, enabled);
        }
        protected ChangeOrder StartChangeOrderActivity_(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered) {
            return ForwardTo.StartChangeOrderActivity(changeOrderId, activityId, stateId, stateEntered);
        }
        protected ChangeOrder UndoEditChangeOrder_(long changeOrderId) {
            return ForwardTo.UndoEditChangeOrder(changeOrderId);
        }
        /// <summary>
        /// Twenty arguments are passed in the interface's order. Eight of them are long[], and
        /// addMembers and delMembers share RoutingUserRoles[]. Each add/del pair must stay in
        /// exactly this position, because the compiler will not catch, for example,
        /// addItemMasterIds swapped with delItemMasterIds.
        /// </summary>
        protected ChangeOrder UpdateChangeOrder_(long changeOrderId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            return ForwardTo.UpdateChangeOrder(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
        }
        /// <summary>
        /// changeOrderIds and propValues are separate arrays forwarded together. Their lengths are
        /// not compared here.
        /// </summary>
        protected void UpdateChangeOrderProperties_(long[] changeOrderIds, PropInstParamArray[] propValues) {
            ForwardTo.UpdateChangeOrderProperties(changeOrderIds, propValues);
        }
        /// <summary>
        /// addMembers and delMembers share a type, so their order must match the interface.
        /// UpdateRoutingMembers_ below has the same pair but no changeOrderId.
        /// </summary>
        protected RoutingMembAndRoles UpdateChangeOrderRoutingMembers_(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            return ForwardTo.UpdateChangeOrderRoutingMembers(changeOrderId, routingId, addMembers, delMembers);
        }
        /// <summary>
        /// The jobTypes string array is forwarded for a single state and activity pair. Compare the
        /// array-based getter GetJobTypesByChangeOrderStateTransitionIds_.
        /// </summary>
        protected void UpdateChangeOrderStateTransitionJobTypes_(long stateId, long activityId, string[] jobTypes) {
            ForwardTo.UpdateChangeOrderStateTransitionJobTypes(stateId, activityId, jobTypes);
        }
        /// <summary>
        /// fileMasterIds, toLCDefIds and toStateIds are all long[] and go through unchanged in that
        /// order, with no length comparison here. The state-only variant below drops toLCDefIds.
        /// </summary>
        protected File[] UpdateFileLifeCycleDefinitions_(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return ForwardTo.UpdateFileLifeCycleDefinitions(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
        }
        protected File[] UpdateFileLifeCycleStates_(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment) {
            return ForwardTo.UpdateFileLifeCycleStates(changeOrderId, fileMasterIds, toStateIds, comment);
        }
        /// <summary>
        /// Item counterparts of the two file methods above. They have the same parameter shapes and
        /// the same risk from swapped long[] arguments, and they return Item[] instead of File[].
        /// </summary>
        protected Item[] UpdateItemLifeCycleDefinitions_(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return ForwardTo.UpdateItemLifeCycleDefinitions(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
        }
        protected Item[] UpdateItemLifeCycleStates_(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment) {
            return ForwardTo.UpdateItemLifeCycleStates(changeOrderId, itemMasterIds, toStateIds, comment);
        }
        /// <summary>
        /// The whole scheme object is handed over. This layer neither reads nor copies its fields.
        /// </summary>
        protected void UpdateNumberingScheme_(ChangeOrderNumSchm scheme) {
            ForwardTo.UpdateNumberingScheme(scheme);
        }
        /// <summary>
        /// reqAllApproval and active are both bool, so their order must match the interface.
        /// </summary>
        protected Routing UpdateRouting_(long routingId, bool reqAllApproval, bool active) {
            return ForwardTo.UpdateRouting(routingId, reqAllApproval, active);
        }
        protected RoutingMembAndRoles UpdateRoutingMembers_(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            return ForwardTo.UpdateRoutingMembers(routingId, addMembers, delMembers);
        }
        #region IChangeOrderServiceWebService Members
        /// <summary>
        /// Start of the public interface layer. Each method below only calls its underscore twin,
        /// so overriding one of them changes that operation for every caller, while the underscore
        /// method still reaches ForwardTo directly.
        /// </summary>
        public virtual ChangeOrderNumSchm[] ActivateNumberingSchemes(long[] numberingSchemeIdArray) {
            return ActivateNumberingSchemes_(numberingSchemeIdArray);
        }
        public virtual ChangeOrder AddChangeOrder(long routingId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] itemMasterIds, long[] attachmentIds, long[] fileMasterIds, PropInst[] properties, AssocPropItem[] assocProperties, MsgGroup[] comments, Email[] notifyEmails) {
            return AddChangeOrder_(routingId, changeOrderNumber, title, description, approveDeadline, itemMasterIds, attachmentIds, fileMasterIds, properties, assocProperties, comments, notifyEmails);
        }
        public virtual void AddComment(long changeOrderId, MsgGroup[] addComments, Email[] notifyEmails) {
            AddComment_(changeOrderId, addComments, notifyEmails);
        }
        public virtual void AddMarkup(long changeOrderId, long[] addFileIds, MsgGroup[] addComments, Email[] notifyEmails) {
            AddMarkup_(changeOrderId, addFileIds, addComments, notifyEmails);
        }
        public virtual ChangeOrderNumSchm AddNumberingScheme(string name, string description, bool isDefault, int startNumber, int numberFieldLength, bool workgroupLabelFieldIncluded) {
            return AddNumberingScheme_(name, description, isDefault, startNumber, numberFieldLength, workgroupLabelFieldIncluded);
        }
        public virtual Routing AddRouting(long workflowId, string routingName, bool reqAllApproval, RoutingUserRoles[] members) {
            return AddRouting_(workflowId, routingName, reqAllApproval, members);
        }
        public virtual ChangeOrder CancelChangeOrderActivity(long changeOrderId, long activityId) {
            return CancelChangeOrderActivity_(changeOrderId, activityId);
        }
        /// <summary>
        /// Takes no arguments. The bool comes straight from the wrapped service through
        /// CheckMessageEmailEnabled_.
        /// </summary>
        public virtual bool CheckMessageEmailEnabled() {
            return CheckMessageEmailEnabled_();
        }
        public virtual ChangeOrder CommitChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails) {
            return CommitChangeOrderActivity_(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }
        public virtual ChangeOrder CommitChangeOrderCloseActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered, MsgGroup[] addComments, Email[] notifyEmails) {
            return CommitChangeOrderCloseActivity_(changeOrderId, activityId, stateId, stateEntered, addComments, notifyEmails);
        }
        public virtual ChangeOrderNumSchm[] DeactivateNumberingSchemes(long[] numberingSchemeIdArray) {
            return DeactivateNumberingSchemes_(numberingSchemeIdArray);
        }
        /// <summary>
        /// An override of any delete method that skips the call to its underscore twin stops the
        /// request from reaching the wrapped service at all. That is how a subclass can block an
        /// operation.
        /// </summary>
        public virtual void DeleteChangeOrder(long changeOrderId) {
            DeleteChangeOrder_(changeOrderId);
        }
        public virtual void DeleteChangeOrderPropertyDefinitions(long[] propertyDefIDs) {
            DeleteChangeOrderPropertyDefinitions_(propertyDefIDs);
        }
        public virtual void DeleteChangeOrders(long[] changeOrderIds) {
            DeleteChangeOrders_(changeOrderIds);
        }
        public virtual void DeleteChangeOrdersUnconditional(long[] changeOrderIds) {
            DeleteChangeOrdersUnconditional_(changeOrderIds);
        }
        public virtual void DeleteNumberingScheme(long numberingSchemeId) {
            DeleteNumberingScheme_(numberingSchemeId);
        }
        public virtual void DeleteRouting(long routingId) {
            DeleteRouting_(routingId);
        }
        public virtual ChangeOrder EditChangeOrder(long changeOrderId) {
            return EditChangeOrder_(changeOrderId);
        }
        /// <summary>
        /// ref and out are threaded through two levels, so the wrapped service's writes to bookmark
        /// and searchstatus reach the original caller. An override that does not pass them on
        /// leaves the caller's bookmark unchanged and must assign searchstatus itself.
        /// </summary>
        public virtual ChangeOrder[] FindChangeOrdersBySearchConditions(SrchCond[] searchConditions, SrchSort[] sortConditions, ref string bookmark, out SrchStatus searchstatus) {
            return FindChangeOrdersBySearchConditions_(searchConditions, sortConditions, ref bookmark, out searchstatus);
        }
        public virtual ActivityHist[] GetActivityHistoryByChangeOrderId(long changeOrderId) {
            return GetActivityHistoryByChangeOrderId_(changeOrderId);
        }
        public virtual Workflow[] GetAllActiveWorkflows() {
            return GetAllActiveWorkflows_();
        }
        public virtual AssocPropDef[] GetAllChangeOrderAssociationPropertyDefinitions() {
            return GetAllChangeOrderAssociationPropertyDefinitions_();
        }
        public virtual ChangeOrderParticipant[] GetAllChangeOrderParticipants() {
            return GetAllChangeOrderParticipants_();
        }
        public virtual ChangeOrderEntAssoc[] GetAssociationsByChangeOrderIDs(long[] changeOrderIds, string entityClassId) {
            return GetAssociationsByChangeOrderIDs_(changeOrderIds, entityClassId);
        }
        public virtual AssocPropItem[] GetChangeOrderAssociationProperties(long[] changeOrderIds, long[] propertyListIds, long[] itemListIds) {
            return GetChangeOrderAssociationProperties_(changeOrderIds, propertyListIds, itemListIds);
        }
        /// <summary>
        /// Overriding this method does not affect GetChangeOrdersByIds or any other lookup. Each
        /// public method dispatches only to its own twin.
        /// </summary>
        public virtual ChangeOrder GetChangeOrderByNumber(string changeOrderNumber) {
            return GetChangeOrderByNumber_(changeOrderNumber);
        }
        public virtual ChangeOrderFile[] GetChangeOrderFilesByFileMasterId(long fileMasterId) {
            return GetChangeOrderFilesByFileMasterId_(fileMasterId);
        }
        public virtual ChangeOrderGrp GetChangeOrderGroupByChangeOrderId(long changeOrderId) {
            return GetChangeOrderGroupByChangeOrderId_(changeOrderId);
        }
        public virtual ChangeOrderItem[] GetChangeOrderItemsByItemMasterId(long itemMasterId) {
            return GetChangeOrderItemsByItemMasterId_(itemMasterId);
        }
        public virtual ChangeOrderLite[] GetChangeOrderLiteWorklistForCurrentUser() {
            return GetChangeOrderLiteWorklistForCurrentUser_();
        }
        public virtual ChangeOrderMarkupFolderConfig GetChangeOrderMarkupFolderConfiguration() {
            return GetChangeOrderMarkupFolderConfiguration_();
        }
        public virtual long GetChangeOrderMarkupFolderId() {
            return GetChangeOrderMarkupFolderId_();
        }
        public virtual string GetChangeOrderNumberBySchemeId(long schemeId) {
            return GetChangeOrderNumberBySchemeId_(schemeId);
        }
        public virtual ChangeOrder[] GetChangeOrdersByIds(long[] changeOrderIds) {
            return GetChangeOrdersByIds_(changeOrderIds);
        }
        public virtual ChangeOrder[] GetChangeOrderWorklistForCurrentUser() {
            return GetChangeOrderWorklistForCurrentUser_();
        }
        public virtual Workflow GetDefaultWorkflow() {
            return GetDefaultWorkflow_();
        }
        public virtual long[] GetDisallowedItemLifeCycleStatesForSubmitActivities() {
            return GetDisallowedItemLifeCycleStatesForSubmitActivities_();
        }
        public virtual bool GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId) {
            return GetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(entityClassId);
        }
        public virtual string GetEmailBodyByChangeOrderId(long changeOrderId, string changeOrderNumber, string stateName, bool excludeRelatedObjects) {
            return GetEmailBodyByChangeOrderId_(changeOrderId, changeOrderNumber, stateName, excludeRelatedObjects);
        }
        public virtual StringArray[] GetJobTypesByChangeOrderStateTransitionIds(long[] stateIds, long[] activityIds) {
            return GetJobTypesByChangeOrderStateTransitionIds_(stateIds, activityIds);
        }
        public virtual Item GetLifecycleRollbackTargetItem(long changeOrderId, long itemMasterId) {
            return GetLifecycleRollbackTargetItem_(changeOrderId, itemMasterId);
        }
        /// <summary>
        /// The category enum passes through two calls unchanged. An override can filter the
        /// returned array before handing it back.
        /// </summary>
        public virtual ChangeOrderNumSchm[] GetNumberingSchemesByType(NumSchmType category) {
            return GetNumberingSchemesByType_(category);
        }
        public virtual RoutingMembAndRoles GetRoutingMembersByChangeOrderId(long changeOrderId) {
            return GetRoutingMembersByChangeOrderId_(changeOrderId);
        }
        public virtual RoutingMembAndRoles GetRoutingMembersByRoutingId(long routingId) {
            return GetRoutingMembersByRoutingId_(routingId);
        }
        public virtual RoutingRoleDef[] GetRoutingRoleDefinitionsByWorkflowId(long workflowId) {
            return GetRoutingRoleDefinitionsByWorkflowId_(workflowId);
        }
        public virtual Routing[] GetRoutingsByWorkflowId(long workflowId) {
            return GetRoutingsByWorkflowId_(workflowId);
        }
        public virtual long[] GetUnreleasedChildMasterIDsByItemMasterIDs(long changeOrderId, long[] itemMasterIds, bool recursive) {
            return GetUnreleasedChildMasterIDsByItemMasterIDs_(changeOrderId, itemMasterIds, recursive);
        }
        public virtual WorkflowInfo GetWorkflowInfo(long workflowId) {
            return GetWorkflowInfo_(workflowId);
        }
        /// <summary>
        /// The bool result can be replaced by an override without touching ForwardTo, because this
        /// method is the only route the class offers callers to IsUserAllowedInRole_.
        /// </summary>
        public virtual bool IsUserAllowedInRole(long routingId, RoutingUserRoles[] members) {
            return IsUserAllowedInRole_(routingId, members);
        }
        public virtual Item ItemRollbackLifeCycleState(long changeOrderId, long itemIterationId) {
            return ItemRollbackLifeCycleState_(changeOrderId, itemIterationId);
        }
        public virtual void SetChangeOrderMarkupFolderConfiguration(ChangeOrderMarkupFolderConfig config) {
            SetChangeOrderMarkupFolderConfiguration_(config);
        }
        public virtual void SetChangeOrderMarkupFolderId(long folderId) {
            SetChangeOrderMarkupFolderId_(folderId);
        }
        /// <summary>
        /// The setters at this level return nothing, so an override that wants to check the new
        /// default has to call the matching getter itself.
        /// </summary>
        public virtual void SetDefaultNumberingScheme(long numberingSchemeId) {
            SetDefaultNumberingScheme_(numberingSchemeId);
        }
        public virtual void SetDefaultRouting(long routingId) {
            SetDefaultRouting_(routingId);
        }
        public virtual void SetDefaultWorkflow(long workflowId) {
            SetDefaultWorkflow_(workflowId);
        }
        public virtual void SetDisallowedItemLifeCycleStatesForSubmitActivities(long[] lcStateIds) {
            SetDisallowedItemLifeCycleStatesForSubmitActivities_(lcStateIds);
        }
        public virtual void SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled(string entityClassId, bool enabled) {
            SetDisallowedLifeCycleStatesForSubmitActivitiesEnabled_(entityClassId, enabled);
        }
        public virtual ChangeOrder StartChangeOrderActivity(long changeOrderId, long activityId, long stateId, System.DateTime stateEntered) {
            return StartChangeOrderActivity_(changeOrderId, activityId, stateId, stateEntered);
        }
        public virtual ChangeOrder UndoEditChangeOrder(long changeOrderId) {
            return UndoEditChangeOrder_(changeOrderId);
        }
        /// <summary>
        /// Same twenty-argument order as UpdateChangeOrder_. An override that alters or filters any
        /// of the add/del arrays has to pass them on in this exact order.
        /// </summary>
        public virtual ChangeOrder UpdateChangeOrder(long changeOrderId, string changeOrderNumber, string title, string description, System.DateTime approveDeadline, long[] addItemMasterIds, long[] delItemMasterIds, long[] addAttmtMasterIds, long[] delAttmtMasterIds, long[] addFileMasterIds, long[] delFileMasterIds, PropInst[] addProperties, long[] delPropDefIds, MsgGroup[] addComments, Email[] notifyEmails, AssocPropItem[] addAssocProperties, long[] delAssocPropIds, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            return UpdateChangeOrder_(changeOrderId, changeOrderNumber, title, description, approveDeadline, addItemMasterIds, delItemMasterIds, addAttmtMasterIds, delAttmtMasterIds, addFileMasterIds, delFileMasterIds, addProperties, delPropDefIds, addComments, notifyEmails, addAssocProperties, delAssocPropIds, routingId, addMembers, delMembers);
        }
        /// <summary>
        /// changeOrderIds and propValues travel together through both layers. An override that
        /// trims one array should trim the other in step.
        /// </summary>
        public virtual void UpdateChangeOrderProperties(long[] changeOrderIds, PropInstParamArray[] propValues) {
            UpdateChangeOrderProperties_(changeOrderIds, propValues);
        }
        public virtual RoutingMembAndRoles UpdateChangeOrderRoutingMembers(long changeOrderId, long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            return UpdateChangeOrderRoutingMembers_(changeOrderId, routingId, addMembers, delMembers);
        }
        public virtual void UpdateChangeOrderStateTransitionJobTypes(long stateId, long activityId, string[] jobTypes) {
            UpdateChangeOrderStateTransitionJobTypes_(stateId, activityId, jobTypes);
        }
        /// <summary>
        /// The three long[] arguments reach UpdateFileLifeCycleDefinitions_ in the same order they
        /// arrive here, so an override that reorders or filters one of them has to keep the others
        /// aligned.
        /// </summary>
        public virtual File[] UpdateFileLifeCycleDefinitions(long changeOrderId, long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return UpdateFileLifeCycleDefinitions_(changeOrderId, fileMasterIds, toLCDefIds, toStateIds, comment);
        }
        public virtual File[] UpdateFileLifeCycleStates(long changeOrderId, long[] fileMasterIds, long[] toStateIds, string comment) {
            return UpdateFileLifeCycleStates_(changeOrderId, fileMasterIds, toStateIds, comment);
        }
        public virtual Item[] UpdateItemLifeCycleDefinitions(long changeOrderId, long[] itemMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return UpdateItemLifeCycleDefinitions_(changeOrderId, itemMasterIds, toLCDefIds, toStateIds, comment);
        }
        public virtual Item[] UpdateItemLifeCycleStates(long changeOrderId, long[] itemMasterIds, long[] toStateIds, string comment) {
            return UpdateItemLifeCycleStates_(changeOrderId, itemMasterIds, toStateIds, comment);
        }
        public virtual void UpdateNumberingScheme(ChangeOrderNumSchm scheme) {
            UpdateNumberingScheme_(scheme);
        }
        public virtual Routing UpdateRouting(long routingId, bool reqAllApproval, bool active) {
            return UpdateRouting_(routingId, reqAllApproval, active);
        }
        public virtual RoutingMembAndRoles UpdateRoutingMembers(long routingId, RoutingUserRoles[] addMembers, RoutingUserRoles[] delMembers) {
            // The class declares no abstract members, so each member of
            // IChangeOrderServiceWebService must have a body here. Adding a member to the
            // interface means adding both a protected twin and a public virtual method, or the
            // class will not compile.
            return UpdateRoutingMembers_(routingId, addMembers, delMembers);
        }
        #endregion
    }
}
