/*
 * Exposes the revision service's calls for revision definitions and revision sequences through
 * overridable members. These calls add, update and delete definitions and sequences, read their
 * info, find delete restrictions and next revision numbers, and check role permissions. Each
 * public virtual member calls its underscore twin, and the twin hands the arguments unchanged to
 * the wrapped service and returns its answer. An override can wrap a call and still reach the
 * plain one through the twin. The class keeps no state and does not validate, copy or reorder any
 * argument.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class RevisionServiceBase : ServiceBase<IRevisionService>, IRevisionServiceWebService, IWebService, IRevisionService
    {
        /// <summary>
        /// The one argument fills both parameters of the base constructor.
        /// </summary>
        protected RevisionServiceBase(IRevisionServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// The seven arguments go on in the same order, including the three sequence ids and the
        /// comments array.
        /// </summary>
        protected RevDef AddRevisionDefinition_(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return Service.AddRevisionDefinition(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        public virtual RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return this.AddRevisionDefinition_(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        /// <summary>
        /// Creates a definition and a sequence in one call and returns a RevDefInfo, not the RevDef
        /// that AddRevisionDefinition_ returns.
        /// </summary>
        protected RevDefInfo AddRevisionDefinitionAndSequence_(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex)
        {
            return Service.AddRevisionDefinitionAndSequence(defName, defDescription, delimiter, seqName, labels, startIndex);
        }

        public virtual RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex)
        {
            return this.AddRevisionDefinitionAndSequence_(defName, defDescription, delimiter, seqName, labels, startIndex);
        }

        protected RevSeq AddRevisionSequence_(string name, string[] labels, int startIndex)
        {
            return Service.AddRevisionSequence(name, labels, startIndex);
        }

        public virtual RevSeq AddRevisionSequence(string name, string[] labels, int startIndex)
        {
            return this.AddRevisionSequence_(name, labels, startIndex);
        }

        /// <summary>
        /// Unlike the replication and security versions, this check also takes an entity class id
        /// and passes it on with the method names.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods, string entityClassId)
        {
            return Service.CheckRolePermissions(svcMethods, entityClassId);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return this.CheckRolePermissions_(svcMethods, entityClassId);
        }

        /// <summary>
        /// Returns nothing, and nothing here catches, so whatever the wrapped service throws
        /// reaches the caller unchanged.
        /// </summary>
        protected void DeleteRevisionDefinition_(long revDefId)
        {
            Service.DeleteRevisionDefinition(revDefId);
        }

        public virtual void DeleteRevisionDefinition(long revDefId)
        {
            this.DeleteRevisionDefinition_(revDefId);
        }

        /// <summary>
        /// Passes the whole id array in one call. A null or empty array is not checked here.
        /// </summary>
        protected void DeleteRevisionSequences_(long[] revSeqIds)
        {
            Service.DeleteRevisionSequences(revSeqIds);
        }

        public virtual void DeleteRevisionSequences(long[] revSeqIds)
        {
            this.DeleteRevisionSequences_(revSeqIds);
        }

        protected RevDefInfo GetAllRevisionDefinitionInfo_()
        {
            return Service.GetAllRevisionDefinitionInfo();
        }

        public virtual RevDefInfo GetAllRevisionDefinitionInfo()
        {
            return this.GetAllRevisionDefinitionInfo_();
        }

        /// <summary>
        /// Both id arrays go on as given. Their lengths are not compared here, and the StringArray
        /// results come back without being read.
        /// </summary>
        protected StringArray[] GetNextRevisionNumbersByMasterIds_(long[] masterIds, long[] revDefIds)
        {
            return Service.GetNextRevisionNumbersByMasterIds(masterIds, revDefIds);
        }

        public virtual StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds)
        {
            return this.GetNextRevisionNumbersByMasterIds_(masterIds, revDefIds);
        }

        /// <summary>
        /// Takes the same single definition id as DeleteRevisionDefinition_ and returns the
        /// restrictions the wrapped service reports.
        /// </summary>
        protected BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById_(long revDefId)
        {
            return Service.GetRevisionDefinitionDeleteRestrictionsById(revDefId);
        }

        public virtual BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId)
        {
            return this.GetRevisionDefinitionDeleteRestrictionsById_(revDefId);
        }

        protected long[] GetRevisionDefinitionIdsByMasterIds_(long[] masterIds)
        {
            return Service.GetRevisionDefinitionIdsByMasterIds(masterIds);
        }

        public virtual long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds)
        {
            return this.GetRevisionDefinitionIdsByMasterIds_(masterIds);
        }

        protected RevDefInfo GetRevisionDefinitionInfoByIds_(long[] revDefIds)
        {
            return Service.GetRevisionDefinitionInfoByIds(revDefIds);
        }

        public virtual RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds)
        {
            return this.GetRevisionDefinitionInfoByIds_(revDefIds);
        }

        /// <summary>
        /// Takes the definition id first and then the same seven values as AddRevisionDefinition_.
        /// The separator parameter is named delimiter here.
        /// </summary>
        protected RevDef UpdateRevisionDefinition_(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return Service.UpdateRevisionDefinition(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        public virtual RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return this.UpdateRevisionDefinition_(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        /// <summary>
        /// The id parameter is passed on under its name as it stands.
        /// </summary>
        protected RevSeq UpdateRevisionSequence_(long revSeqenceId, string name, string[] labels, int startIndex)
        {
            return Service.UpdateRevisionSequence(revSeqenceId, name, labels, startIndex);
        }

        public virtual RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex)
        {
            return this.UpdateRevisionSequence_(revSeqenceId, name, labels, startIndex);
        }
    }
}
