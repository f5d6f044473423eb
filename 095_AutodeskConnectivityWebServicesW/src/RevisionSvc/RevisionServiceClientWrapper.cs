/*
 * Forwards each revision-scheme call to the Service object from its base class. Every call sits
 * inside a scope object built from this wrapper, which is disposed on return or on an exception.
 * The methods create, update and delete revision definitions and sequences, read definition info,
 * and request the next revision numbers for master ids. Arguments pass through unchanged, with no
 * validation, caching or conversion here, so empty or null arrays reach the service exactly as
 * given.
 */
namespace Autodesk.Connectivity.WebServices.WCF.RevisionSvc
{
    using System;

    internal sealed class RevisionServiceClientWrapper : WebServiceClientWrapper<RevisionServiceClient,RevisionService>, IRevisionServiceWebServiceInternal
    {
        public RevisionServiceClientWrapper(Func<RevisionServiceClient>serviceCreator) : base(serviceCreator) {

        }

        /// <summary>
        /// The three sequence ids are passed by position as primary, secondary and tertiary.
        /// Swapping them changes which sequence the service receives in each slot.
        /// </summary>
        public RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.AddRevisionDefinition(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
            }
        }
        /// <summary>
        /// Creates a definition and a sequence in a single call. labels and startIndex go to the
        /// service with no range or length check here.
        /// </summary>
        public RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.AddRevisionDefinitionAndSequence(defName, defDescription, delimiter, seqName, labels, startIndex);
            }
        }
        public RevSeq AddRevisionSequence(string name, string[] labels, int startIndex) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.AddRevisionSequence(name, labels, startIndex);
            }
        }
        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }
        public void DeleteRevisionDefinition(long revDefId) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                // Methods that return nothing still use the scope, so its disposal runs after the
                // delete completes or fails.
                Service.DeleteRevisionDefinition(revDefId);
            }
        }
        public void DeleteRevisionSequences(long[] revSeqIds) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                Service.DeleteRevisionSequences(revSeqIds);
            }
        }
        public RevDefInfo GetAllRevisionDefinitionInfo() {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.GetAllRevisionDefinitionInfo();
            }
        }
        /// <summary>
        /// masterIds and revDefIds are sent as two separate arrays. Any pairing between them, or
        /// any check that their lengths agree, is left to the service.
        /// </summary>
        public StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.GetNextRevisionNumbersByMasterIds(masterIds, revDefIds);
            }
        }
        public BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.GetRevisionDefinitionDeleteRestrictionsById(revDefId);
            }
        }
        public long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.GetRevisionDefinitionIdsByMasterIds(masterIds);
            }
        }
        public RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.GetRevisionDefinitionInfoByIds(revDefIds);
            }
        }
        public RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                // Takes the same arguments as AddRevisionDefinition, with the definition id added
                // in front. The character parameter is named delimiter here rather than separator,
                // but only its position decides where it goes.
                return Service.UpdateRevisionDefinition(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
            }
        }
        /// <summary>
        /// Mirrors AddRevisionSequence, with the sequence id added in front.
        /// </summary>
        public RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex) {
            using (WebServiceClientOperationWrapper.Create<RevisionServiceClient, RevisionService>(this)) {
                return Service.UpdateRevisionSequence(revSeqenceId, name, labels, startIndex);
            }
        }
    }
}
