/*
 * Typed SOAP client for the revision contract: revision definitions, revision sequences and next
 * revision numbers. VaultWebServiceCreator builds it with a binding and address under the services
 * path, applies the creation settings, and gives the revision client wrapper a factory for it.
 * Every method forwards its arguments in the same order and returns the server's result unchanged.
 * None of them validates ids, arrays or strings, so null, empty or duplicate values reach the
 * server as given, and exceptions reach the caller as thrown.
 */
namespace Autodesk.Connectivity.WebServices.WCF.RevisionSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the RevisionService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class RevisionServiceClient : WebServiceBaseWCF<RevisionService>, RevisionService
    {
        /// <summary>
        /// Passes no binding or address to the base class; VaultWebServiceCreator uses the
        /// two-argument constructor instead.
        /// </summary>
        public RevisionServiceClient()
        {
        }

        public RevisionServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return Channel.CheckRolePermissions(svcMethods, entityClassId);
        }

        public RevDefInfo GetAllRevisionDefinitionInfo()
        {
            return Channel.GetAllRevisionDefinitionInfo();
        }

        public RevDefInfo GetRevisionDefinitionInfoByIds(long[] revDefIds)
        {
            return Channel.GetRevisionDefinitionInfoByIds(revDefIds);
        }

        /// <summary>
        /// The three sequence ids are forwarded as given; the client does not check that they exist
        /// or that they differ.
        /// </summary>
        public RevDef AddRevisionDefinition(string name, string descr, char separator, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return Channel.AddRevisionDefinition(name, descr, separator, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        /// <summary>
        /// Takes the same arguments as AddRevisionDefinition plus the id of the definition to
        /// change, and passes the character in the same position.
        /// </summary>
        public RevDef UpdateRevisionDefinition(long revDefId, string name, string descr, char delimiter, long primarySeqId, long secondarySeqId, long tertiarySeqId, string[] comments)
        {
            return Channel.UpdateRevisionDefinition(revDefId, name, descr, delimiter, primarySeqId, secondarySeqId, tertiarySeqId, comments);
        }

        public RevSeq AddRevisionSequence(string name, string[] labels, int startIndex)
        {
            return Channel.AddRevisionSequence(name, labels, startIndex);
        }

        /// <summary>
        /// revSeqenceId is forwarded under that name, in first position, ahead of the same
        /// arguments AddRevisionSequence takes.
        /// </summary>
        public RevSeq UpdateRevisionSequence(long revSeqenceId, string name, string[] labels, int startIndex)
        {
            return Channel.UpdateRevisionSequence(revSeqenceId, name, labels, startIndex);
        }

        /// <summary>
        /// Returns nothing, so success shows only as the absence of an exception.
        /// </summary>
        public void DeleteRevisionSequences(long[] revSeqIds)
        {
            Channel.DeleteRevisionSequences(revSeqIds);
        }

        public long[] GetRevisionDefinitionIdsByMasterIds(long[] masterIds)
        {
            return Channel.GetRevisionDefinitionIdsByMasterIds(masterIds);
        }

        public StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revDefIds)
        {
            return Channel.GetNextRevisionNumbersByMasterIds(masterIds, revDefIds);
        }

        /// <summary>
        /// Takes no sequence ids, unlike AddRevisionDefinition. It passes the new sequence's name,
        /// labels and start index in the same call and returns RevDefInfo, not RevDef.
        /// </summary>
        public RevDefInfo AddRevisionDefinitionAndSequence(string defName, string defDescription, char delimiter, string seqName, string[] labels, int startIndex)
        {
            return Channel.AddRevisionDefinitionAndSequence(defName, defDescription, delimiter, seqName, labels, startIndex);
        }

        public BhvDelRestric[] GetRevisionDefinitionDeleteRestrictionsById(long revDefId)
        {
            return Channel.GetRevisionDefinitionDeleteRestrictionsById(revDefId);
        }

        /// <summary>
        /// Returns nothing, so a refusal by the server shows only as an exception.
        /// </summary>
        public void DeleteRevisionDefinition(long revDefId)
        {
            Channel.DeleteRevisionDefinition(revDefId);
        }
    }
}
