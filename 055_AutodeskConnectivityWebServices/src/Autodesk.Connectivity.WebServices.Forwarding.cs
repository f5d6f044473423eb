/*
 * Wraps an IDocumentServiceExtensionsWebService in an abstract class that implements the same
 * interface by handing every call to another instance of it. Each interface member appears twice:
 * a public virtual method that only calls a protected twin whose name ends in an underscore, and
 * that twin, which calls the same member on ForwardTo. ForwardTo is inherited from the generic
 * base, and the constructor fills it through the base constructor. A subclass overrides only the
 * public methods whose behaviour it changes, and inside an override the underscore twin reaches
 * the wrapped service without re-entering the override. Neither path checks, copies or alters an
 * argument, and results and exceptions come back unchanged.
 */
namespace Autodesk.Connectivity.WebServices {
    
    /// <summary>
    /// Abstract, so it is used only through a subclass. A subclass that overrides nothing behaves
    /// exactly like the wrapped service, because every interface member here leads straight to the
    /// matching member of ForwardTo.
    /// </summary>
    public abstract class DocumentServiceExtensions_ServiceForwardingBase : Autodesk.Connectivity.WebServices.ServiceForwardingBase<Autodesk.Connectivity.WebServices.IDocumentServiceExtensionsWebService>, Autodesk.Connectivity.WebServices.IDocumentServiceExtensionsWebService {
        
        /// <summary>
        /// Protected, so only subclasses can construct it. forwardTo goes to the generic base
        /// unchanged, and every call in this class then runs against whatever the base exposes as
        /// ForwardTo.
        /// </summary>
        protected DocumentServiceExtensions_ServiceForwardingBase(Autodesk.Connectivity.WebServices.IDocumentServiceExtensionsWebService forwardTo) : 
                base(forwardTo) {
        }
        
        /// <summary>
        /// From here down to UpdateRevisionDefinitionAndNumbers_, each underscore twin is the
        /// direct path to the wrapped service. The twins are protected and not virtual, so
        /// overriding a public method never changes what its twin does, and an override can call
        /// the twin to reach the service.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.Folder AddFolderWithCategory_(string name, long parentId, bool isLibrary, long categoryId) {
            return this.ForwardTo.AddFolderWithCategory(name, parentId, isLibrary, categoryId);
        }
        
        /// <summary>
        /// All ten arguments, including the upload ticket and the master id whose behaviors are
        /// copied, go to the wrapped service in the same order. A swap would still compile where
        /// neighbouring parameters share a type, such as the strings fileName and comment, so keep
        /// this order matched to the signature.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File AddUploadedFileWithBehaviors_(long folderId, string fileName, string comment, System.DateTime lastWrite, Autodesk.Connectivity.WebServices.FileAssocParam[] associations, Autodesk.Connectivity.WebServices.BOM bom, Autodesk.Connectivity.WebServices.FileClassification fileClass, bool hidden, Autodesk.Connectivity.WebServices.ByteArray uploadTicket, long copyBehaviorsFromFileMasterId) {
            return this.ForwardTo.AddUploadedFileWithBehaviors(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
        }
        
        /// <summary>
        /// Returns nothing, so the caller learns of a failure only through an exception from the
        /// wrapped service, which passes through here uncaught.
        /// </summary>
        protected void DeleteLifeCycleDefinition_(long lcDefId) {
            this.ForwardTo.DeleteLifeCycleDefinition(lcDefId);
        }
        
        /// <summary>
        /// The id array is handed over as given. An empty or null array is not screened here, so
        /// its handling rests with the wrapped service.
        /// </summary>
        protected void DeleteLifeCycleStates_(long[] lcStateIds) {
            this.ForwardTo.DeleteLifeCycleStates(lcStateIds);
        }
        
        /// <summary>
        /// searchClause, facetSetFilter and the three filter arrays go through untouched, and
        /// computeFacetValues is passed as given. This layer supplies no defaults when a filter is
        /// null or empty.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.FacetSet[] FindFileElementFacetSetsBySearchClause_(Autodesk.Connectivity.WebServices.FileElementSrchClause searchClause, Autodesk.Connectivity.WebServices.FacetSetFilter facetSetFilter, bool computeFacetValues, Autodesk.Connectivity.WebServices.SrchCond[] fileSearchConditions, long[] fileIds, long[] folderIds) {
            return this.ForwardTo.FindFileElementFacetSetsBySearchClause(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
        }
        
        /// <summary>
        /// bookmark travels by ref and totalHits by out through both layers, so the caller receives
        /// the paging position and hit count that the wrapped service writes back. If ref were
        /// dropped at either layer, the caller's bookmark would stay unchanged between calls.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.FileElement[] FindFileElementsBySearchClause_(Autodesk.Connectivity.WebServices.FileElementSrchClause searchClause, ref int bookmark, Autodesk.Connectivity.WebServices.SrchCond[] fileSearchConditions, long[] fileIds, long[] folderIds, out int totalHits) {
            return this.ForwardTo.FindFileElementsBySearchClause(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
        }
        
        /// <summary>
        /// Takes no arguments, so the result depends only on the wrapped service, and this layer
        /// neither caches nor filters it.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.LfCycDef[] GetAllLifeCycleDefinitions_() {
            return this.ForwardTo.GetAllLifeCycleDefinitions();
        }
        
        /// <summary>
        /// Returns the wrapped service's array of transition ids as it is, without sorting or
        /// removing duplicates.
        /// </summary>
        protected long[] GetAllowedFileLifeCycleStateTransitionIds_() {
            return this.ForwardTo.GetAllowedFileLifeCycleStateTransitionIds();
        }
        
        /// <summary>
        /// behClassNames is forwarded as given, and no names are trimmed or deduplicated here.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.BhvCfg[] GetBehaviorConfigurationsByNames_(string[] behClassNames) {
            return this.ForwardTo.GetBehaviorConfigurationsByNames(behClassNames);
        }
        
        /// <summary>
        /// transitionIds is forwarded as given, and the StringArray results come back in whatever
        /// order the wrapped service returns them.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.StringArray[] GetJobTypesByLifeCycleStateTransitionIds_(long[] transitionIds) {
            return this.ForwardTo.GetJobTypesByLifeCycleStateTransitionIds(transitionIds);
        }
        
        protected Autodesk.Connectivity.WebServices.LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId_(long lcDefId) {
            return this.ForwardTo.GetLatestRevisionLifeCycleStatesByDefinitionId(lcDefId);
        }
        
        protected Autodesk.Connectivity.WebServices.BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById_(long lcDefId) {
            return this.ForwardTo.GetLifeCycleDefinitionDeleteRestrictionsById(lcDefId);
        }
        
        protected Autodesk.Connectivity.WebServices.LfCycDef[] GetLifeCycleDefinitionsByIds_(long[] lcdefIds) {
            return this.ForwardTo.GetLifeCycleDefinitionsByIds(lcdefIds);
        }
        
        /// <summary>
        /// Only reads a file from the wrapped service; RollbackToTargetFile_ is the separate call
        /// that performs a rollback.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File GetLifecycleRollbackTargetFile_(long fileId) {
            return this.ForwardTo.GetLifecycleRollbackTargetFile(fileId);
        }
        
        /// <summary>
        /// Returns IdPair results straight from the wrapped service. The folder-based variant that
        /// follows differs only in the ids it accepts.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.IdPair[] GetLifeCycleStateIdsByFileMasterIds_(long[] fileMasterIds) {
            return this.ForwardTo.GetLifeCycleStateIdsByFileMasterIds(fileMasterIds);
        }
        
        protected Autodesk.Connectivity.WebServices.IdPair[] GetLifeCycleStateIdsByFolderIds_(long[] folderIds) {
            return this.ForwardTo.GetLifeCycleStateIdsByFolderIds(folderIds);
        }
        
        protected Autodesk.Connectivity.WebServices.LfCycState[] GetLifeCycleStatesByIds_(long[] stateIds) {
            return this.ForwardTo.GetLifeCycleStatesByIds(stateIds);
        }
        
        protected Autodesk.Connectivity.WebServices.LfCycTrans[] GetLifeCycleStateTransitionsByIds_(long[] transitionIds) {
            return this.ForwardTo.GetLifeCycleStateTransitionsByIds(transitionIds);
        }
        
        /// <summary>
        /// The getter and SetRestrictFileLifeCycleStateChangeToChangeOrder_ both use the
        /// RestrictLifecycleChange type, so a value read here can be passed back to the setter
        /// unchanged.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder_() {
            return this.ForwardTo.GetRestrictFileLifeCycleStateChangeToChangeOrder();
        }
        
        protected Autodesk.Connectivity.WebServices.StateACL GetStateACLByLifeCycleStateId_(long stateId) {
            return this.ForwardTo.GetStateACLByLifeCycleStateId(stateId);
        }
        
        protected Autodesk.Connectivity.WebServices.TransACE[] GetTransitionACEsByTransitionId_(long transitionId) {
            return this.ForwardTo.GetTransitionACEsByTransitionId(transitionId);
        }
        
        /// <summary>
        /// fileId is a long and maxCkInVerNum an int, so the two cannot be swapped without a
        /// compile error.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File RollbackToTargetFile_(long fileId, int maxCkInVerNum) {
            return this.ForwardTo.RollbackToTargetFile(fileId, maxCkInVerNum);
        }
        
        protected void SetRestrictFileLifeCycleStateChangeToChangeOrder_(Autodesk.Connectivity.WebServices.RestrictLifecycleChange restrictToChangeOrder) {
            this.ForwardTo.SetRestrictFileLifeCycleStateChangeToChangeOrder(restrictToChangeOrder);
        }
        
        /// <summary>
        /// behaviorClassName, allowNoBehavior, both arrays and disableAllThenApply are forwarded
        /// untouched. This layer does not compare the lengths of behaviorIds and
        /// behaviorAssignTypes.
        /// </summary>
        protected void UpdateBehaviorAssignmentTypes_(string behaviorClassName, Autodesk.Connectivity.WebServices.AllowNoBehavior allowNoBehavior, long[] behaviorIds, Autodesk.Connectivity.WebServices.BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply) {
            this.ForwardTo.UpdateBehaviorAssignmentTypes(behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }
        
        /// <summary>
        /// masterIds and categoryIds are forwarded without any check that their lengths match, and
        /// the comment string is passed through even when it is null or empty.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File[] UpdateFileCategories_(long[] masterIds, long[] categoryIds, string comment) {
            return this.ForwardTo.UpdateFileCategories(masterIds, categoryIds, comment);
        }
        
        /// <summary>
        /// The three id arrays and the comment are handed over in the declared order. Since all
        /// three arrays are long[], mixing up toLCDefIds and toStateIds here would compile and go
        /// unnoticed.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File[] UpdateFileLifeCycleDefinitions_(long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return this.ForwardTo.UpdateFileLifeCycleDefinitions(fileMasterIds, toLCDefIds, toStateIds, comment);
        }
        
        /// <summary>
        /// Like the definition update above, but without toLCDefIds, so only fileMasterIds and
        /// toStateIds are paired by the wrapped service.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File[] UpdateFileLifeCycleStates_(long[] fileMasterIds, long[] toStateIds, string comment) {
            return this.ForwardTo.UpdateFileLifeCycleStates(fileMasterIds, toStateIds, comment);
        }
        
        /// <summary>
        /// fileIds is long[] and revNumbers is string[], so passing them in the wrong order fails
        /// at compile time.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File[] UpdateFileRevisionNumbers_(long[] fileIds, string[] revNumbers, string comment) {
            return this.ForwardTo.UpdateFileRevisionNumbers(fileIds, revNumbers, comment);
        }
        
        protected Autodesk.Connectivity.WebServices.Folder[] UpdateFolderCategories_(long[] folderIds, long[] categoryIds) {
            return this.ForwardTo.UpdateFolderCategories(folderIds, categoryIds);
        }
        
        /// <summary>
        /// Takes the same argument layout as the file-level definition update, except that the
        /// first array holds folder ids and the result is Folder[].
        /// </summary>
        protected Autodesk.Connectivity.WebServices.Folder[] UpdateFolderLifeCycleDefinitions_(long[] folderIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return this.ForwardTo.UpdateFolderLifeCycleDefinitions(folderIds, toLCDefIds, toStateIds, comment);
        }
        
        protected Autodesk.Connectivity.WebServices.Folder[] UpdateFolderLifeCycleStates_(long[] folderIds, long[] toStateIds, string comment) {
            return this.ForwardTo.UpdateFolderLifeCycleStates(folderIds, toStateIds, comment);
        }
        
        /// <summary>
        /// Returns nothing even though the other folder updates return Folder[], so a caller that
        /// needs the changed folders must read them again through the wrapped service.
        /// </summary>
        protected void UpdateFolderProperties_(long[] folderIds, Autodesk.Connectivity.WebServices.PropInstParamArray[] propValues) {
            this.ForwardTo.UpdateFolderProperties(folderIds, propValues);
        }
        
        /// <summary>
        /// addedPropDefIds and removedPropDefIds are both long[]. Reversing them would compile and
        /// would add the definitions that were meant to be removed.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.Folder[] UpdateFolderPropertyDefinitions_(long[] folderIds, long[] addedPropDefIds, long[] removedPropDefIds) {
            return this.ForwardTo.UpdateFolderPropertyDefinitions(folderIds, addedPropDefIds, removedPropDefIds);
        }
        
        /// <summary>
        /// Returns nothing; jobTypes is forwarded as given for the single transitionId.
        /// </summary>
        protected void UpdateLifeCycleStateTransitionJobTypes_(long transitionId, string[] jobTypes) {
            this.ForwardTo.UpdateLifeCycleStateTransitionJobTypes(transitionId, jobTypes);
        }
        
        /// <summary>
        /// fileIds, revDefIds and revNumbers go through in the declared order. Only revNumbers has
        /// a different element type, so confusing the two long arrays compiles.
        /// </summary>
        protected Autodesk.Connectivity.WebServices.File[] UpdateRevisionDefinitionAndNumbers_(long[] fileIds, long[] revDefIds, string[] revNumbers, string comment) {
            return this.ForwardTo.UpdateRevisionDefinitionAndNumbers(fileIds, revDefIds, revNumbers, comment);
        }
        
        /// <summary>
        /// From here to the end of the class are the public interface implementations. Each one
        /// only calls its underscore twin, so an override that never calls the twin keeps the call
        /// from reaching the wrapped service at all.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.Folder AddFolderWithCategory(string name, long parentId, bool isLibrary, long categoryId) {
            return this.AddFolderWithCategory_(name, parentId, isLibrary, categoryId);
        }
        
        /// <summary>
        /// An override that changes only some arguments, for example the comment, can pass the rest
        /// to AddUploadedFileWithBehaviors_ unchanged to keep the forwarded call complete.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.File AddUploadedFileWithBehaviors(long folderId, string fileName, string comment, System.DateTime lastWrite, Autodesk.Connectivity.WebServices.FileAssocParam[] associations, Autodesk.Connectivity.WebServices.BOM bom, Autodesk.Connectivity.WebServices.FileClassification fileClass, bool hidden, Autodesk.Connectivity.WebServices.ByteArray uploadTicket, long copyBehaviorsFromFileMasterId) {
            return this.AddUploadedFileWithBehaviors_(folderId, fileName, comment, lastWrite, associations, bom, fileClass, hidden, uploadTicket, copyBehaviorsFromFileMasterId);
        }
        
        public virtual void DeleteLifeCycleDefinition(long lcDefId) {
            this.DeleteLifeCycleDefinition_(lcDefId);
        }
        
        public virtual void DeleteLifeCycleStates(long[] lcStateIds) {
            this.DeleteLifeCycleStates_(lcStateIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.FacetSet[] FindFileElementFacetSetsBySearchClause(Autodesk.Connectivity.WebServices.FileElementSrchClause searchClause, Autodesk.Connectivity.WebServices.FacetSetFilter facetSetFilter, bool computeFacetValues, Autodesk.Connectivity.WebServices.SrchCond[] fileSearchConditions, long[] fileIds, long[] folderIds) {
            return this.FindFileElementFacetSetsBySearchClause_(searchClause, facetSetFilter, computeFacetValues, fileSearchConditions, fileIds, folderIds);
        }
        
        /// <summary>
        /// An override of this method has to keep ref and out when it delegates. The language
        /// requires totalHits to be assigned before the method returns, and the caller reads
        /// bookmark after the call.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.FileElement[] FindFileElementsBySearchClause(Autodesk.Connectivity.WebServices.FileElementSrchClause searchClause, ref int bookmark, Autodesk.Connectivity.WebServices.SrchCond[] fileSearchConditions, long[] fileIds, long[] folderIds, out int totalHits) {
            return this.FindFileElementsBySearchClause_(searchClause, ref bookmark, fileSearchConditions, fileIds, folderIds, out totalHits);
        }
        
        /// <summary>
        /// Because these methods are virtual, an override can return its own array without calling
        /// the twin. The wrapped service is then never asked.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.LfCycDef[] GetAllLifeCycleDefinitions() {
            return this.GetAllLifeCycleDefinitions_();
        }
        
        public virtual long[] GetAllowedFileLifeCycleStateTransitionIds() {
            return this.GetAllowedFileLifeCycleStateTransitionIds_();
        }
        
        public virtual Autodesk.Connectivity.WebServices.BhvCfg[] GetBehaviorConfigurationsByNames(string[] behClassNames) {
            return this.GetBehaviorConfigurationsByNames_(behClassNames);
        }
        
        public virtual Autodesk.Connectivity.WebServices.StringArray[] GetJobTypesByLifeCycleStateTransitionIds(long[] transitionIds) {
            return this.GetJobTypesByLifeCycleStateTransitionIds_(transitionIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.LfCycState[] GetLatestRevisionLifeCycleStatesByDefinitionId(long lcDefId) {
            return this.GetLatestRevisionLifeCycleStatesByDefinitionId_(lcDefId);
        }
        
        public virtual Autodesk.Connectivity.WebServices.BhvDelRestric[] GetLifeCycleDefinitionDeleteRestrictionsById(long lcDefId) {
            return this.GetLifeCycleDefinitionDeleteRestrictionsById_(lcDefId);
        }
        
        public virtual Autodesk.Connectivity.WebServices.LfCycDef[] GetLifeCycleDefinitionsByIds(long[] lcdefIds) {
            return this.GetLifeCycleDefinitionsByIds_(lcdefIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.File GetLifecycleRollbackTargetFile(long fileId) {
            return this.GetLifecycleRollbackTargetFile_(fileId);
        }
        
        public virtual Autodesk.Connectivity.WebServices.IdPair[] GetLifeCycleStateIdsByFileMasterIds(long[] fileMasterIds) {
            return this.GetLifeCycleStateIdsByFileMasterIds_(fileMasterIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.IdPair[] GetLifeCycleStateIdsByFolderIds(long[] folderIds) {
            return this.GetLifeCycleStateIdsByFolderIds_(folderIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.LfCycState[] GetLifeCycleStatesByIds(long[] stateIds) {
            return this.GetLifeCycleStatesByIds_(stateIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.LfCycTrans[] GetLifeCycleStateTransitionsByIds(long[] transitionIds) {
            return this.GetLifeCycleStateTransitionsByIds_(transitionIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.RestrictLifecycleChange GetRestrictFileLifeCycleStateChangeToChangeOrder() {
            return this.GetRestrictFileLifeCycleStateChangeToChangeOrder_();
        }
        
        public virtual Autodesk.Connectivity.WebServices.StateACL GetStateACLByLifeCycleStateId(long stateId) {
            return this.GetStateACLByLifeCycleStateId_(stateId);
        }
        
        public virtual Autodesk.Connectivity.WebServices.TransACE[] GetTransitionACEsByTransitionId(long transitionId) {
            return this.GetTransitionACEsByTransitionId_(transitionId);
        }
        
        /// <summary>
        /// Overriding this method is the only way to intercept a rollback through this class.
        /// RollbackToTargetFile_ still reaches the wrapped service directly.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.File RollbackToTargetFile(long fileId, int maxCkInVerNum) {
            return this.RollbackToTargetFile_(fileId, maxCkInVerNum);
        }
        
        /// <summary>
        /// A void setter: an override that skips SetRestrictFileLifeCycleStateChangeToChangeOrder_
        /// leaves the wrapped service's setting unchanged without telling the caller.
        /// </summary>
        public virtual void SetRestrictFileLifeCycleStateChangeToChangeOrder(Autodesk.Connectivity.WebServices.RestrictLifecycleChange restrictToChangeOrder) {
            this.SetRestrictFileLifeCycleStateChangeToChangeOrder_(restrictToChangeOrder);
        }
        
        /// <summary>
        /// An override can inspect disableAllThenApply before delegating. The twin forwards all
        /// five arguments in the order they are declared here.
        /// </summary>
        public virtual void UpdateBehaviorAssignmentTypes(string behaviorClassName, Autodesk.Connectivity.WebServices.AllowNoBehavior allowNoBehavior, long[] behaviorIds, Autodesk.Connectivity.WebServices.BehaviorAssignmentType[] behaviorAssignTypes, bool disableAllThenApply) {
            this.UpdateBehaviorAssignmentTypes_(behaviorClassName, allowNoBehavior, behaviorIds, behaviorAssignTypes, disableAllThenApply);
        }
        
        public virtual Autodesk.Connectivity.WebServices.File[] UpdateFileCategories(long[] masterIds, long[] categoryIds, string comment) {
            return this.UpdateFileCategories_(masterIds, categoryIds, comment);
        }
        
        public virtual Autodesk.Connectivity.WebServices.File[] UpdateFileLifeCycleDefinitions(long[] fileMasterIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return this.UpdateFileLifeCycleDefinitions_(fileMasterIds, toLCDefIds, toStateIds, comment);
        }
        
        public virtual Autodesk.Connectivity.WebServices.File[] UpdateFileLifeCycleStates(long[] fileMasterIds, long[] toStateIds, string comment) {
            return this.UpdateFileLifeCycleStates_(fileMasterIds, toStateIds, comment);
        }
        
        public virtual Autodesk.Connectivity.WebServices.File[] UpdateFileRevisionNumbers(long[] fileIds, string[] revNumbers, string comment) {
            return this.UpdateFileRevisionNumbers_(fileIds, revNumbers, comment);
        }
        
        public virtual Autodesk.Connectivity.WebServices.Folder[] UpdateFolderCategories(long[] folderIds, long[] categoryIds) {
            return this.UpdateFolderCategories_(folderIds, categoryIds);
        }
        
        public virtual Autodesk.Connectivity.WebServices.Folder[] UpdateFolderLifeCycleDefinitions(long[] folderIds, long[] toLCDefIds, long[] toStateIds, string comment) {
            return this.UpdateFolderLifeCycleDefinitions_(folderIds, toLCDefIds, toStateIds, comment);
        }
        
        public virtual Autodesk.Connectivity.WebServices.Folder[] UpdateFolderLifeCycleStates(long[] folderIds, long[] toStateIds, string comment) {
            return this.UpdateFolderLifeCycleStates_(folderIds, toStateIds, comment);
        }
        
        /// <summary>
        /// Like the other void members, this method has no return value to alter. An override can
        /// only change the arguments, skip the call, or add work before or after it.
        /// </summary>
        public virtual void UpdateFolderProperties(long[] folderIds, Autodesk.Connectivity.WebServices.PropInstParamArray[] propValues) {
            this.UpdateFolderProperties_(folderIds, propValues);
        }
        
        public virtual Autodesk.Connectivity.WebServices.Folder[] UpdateFolderPropertyDefinitions(long[] folderIds, long[] addedPropDefIds, long[] removedPropDefIds) {
            return this.UpdateFolderPropertyDefinitions_(folderIds, addedPropDefIds, removedPropDefIds);
        }
        
        public virtual void UpdateLifeCycleStateTransitionJobTypes(long transitionId, string[] jobTypes) {
            this.UpdateLifeCycleStateTransitionJobTypes_(transitionId, jobTypes);
        }
        
        /// <summary>
        /// The last member follows the same pattern as all the others: a public virtual method
        /// whose only step is to call its underscore twin with the arguments in the same order.
        /// </summary>
        public virtual Autodesk.Connectivity.WebServices.File[] UpdateRevisionDefinitionAndNumbers(long[] fileIds, long[] revDefIds, string[] revNumbers, string comment) {
            return this.UpdateRevisionDefinitionAndNumbers_(fileIds, revDefIds, revNumbers, comment);
        }
    }
}
