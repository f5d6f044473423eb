/*
 * Forwards knowledge vault lookups straight to the Channel inherited from WebServiceBaseWCF, with
 * no message classes. Each method returns the channel's result unchanged, by single id or name and
 * by arrays of ids or names.
 */
namespace Autodesk.Connectivity.WebServices.WCF.FilestoreVaultSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the FilestoreVaultService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class FilestoreVaultServiceClient : WebServiceBaseWCF<FilestoreVaultService>, FilestoreVaultService
    {
        /// <summary>
        /// Uses the base class's parameterless constructor for its binding and address.
        /// </summary>
        public FilestoreVaultServiceClient()
        {
        }

        /// <summary>
        /// Hands the binding and endpoint address to the base class.
        /// </summary>
        public FilestoreVaultServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public KnowledgeVault[] GetAllKnowledgeVaults()
        {
            return Channel.GetAllKnowledgeVaults();
        }

        public KnowledgeVault GetKnowledgeVaultById(long id)
        {
            return Channel.GetKnowledgeVaultById(id);
        }

        /// <summary>
        /// The ids array is sent as given. The client does not check it for duplicates or nulls.
        /// </summary>
        public KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
        {
            return Channel.GetKnowledgeVaultsByIds(ids);
        }

        public KnowledgeVault GetKnowledgeVaultByName(string name)
        {
            return Channel.GetKnowledgeVaultByName(name);
        }

        /// <summary>
        /// The names array is sent as given, with no filtering.
        /// </summary>
        public KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
        {
            return Channel.GetKnowledgeVaultsByNames(names);
        }
    }
}
