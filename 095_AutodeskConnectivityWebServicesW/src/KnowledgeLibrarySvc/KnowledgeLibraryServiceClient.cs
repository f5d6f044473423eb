/*
 * Forwards each KnowledgeLibraryService operation to the Channel member from
 * WebServiceBaseWCF<KnowledgeLibraryService>, passing arguments and results through unchanged.
 * Nothing is kept between calls and nothing is validated or caught, so null arrays, duplicate ids
 * or names, and channel exceptions are all left to the service and the channel.
 */
namespace Autodesk.Connectivity.WebServices.WCF.KnowledgeLibrarySvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the KnowledgeLibraryService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class KnowledgeLibraryServiceClient : WebServiceBaseWCF<KnowledgeLibraryService>, KnowledgeLibraryService
    {
        /// <summary>
        /// Relies on the base class's parameterless constructor, which runs implicitly.
        /// </summary>
        public KnowledgeLibraryServiceClient()
        {
        }

        /// <summary>
        /// Passes binding and remoteAddress to the base constructor unchanged.
        /// </summary>
        public KnowledgeLibraryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// libraryName, libraryGuid and partitionId are forwarded as given, with no client-side
        /// check that the name or GUID is new.
        /// </summary>
        public KnowledgeLibrary AddKnowledgeLibrary(string libraryName, System.Guid libraryGuid, string partitionId)
        {
            return Channel.AddKnowledgeLibrary(libraryName, libraryGuid, partitionId);
        }

        /// <summary>
        /// Libraries can be removed by id here or by name through DeleteLibraryByName; both paths
        /// only forward to the channel.
        /// </summary>
        public void DeleteLibraryById(long libraryId)
        {
            Channel.DeleteLibraryById(libraryId);
        }

        public void DeleteLibraryByName(string libraryName)
        {
            Channel.DeleteLibraryByName(libraryName);
        }

        public KnowledgeLibrary[] GetAllKnowledgeLibraries()
        {
            return Channel.GetAllKnowledgeLibraries();
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByIds(long[] ids)
        {
            return Channel.FindKnowledgeLibrariesByIds(ids);
        }

        /// <summary>
        /// The GUID array and partitionId travel together in one call; the client neither filters
        /// nor deduplicates the GUIDs.
        /// </summary>
        public KnowledgeLibrary[] FindKnowledgeLibraries(System.Guid[] libguids, string partitionId)
        {
            return Channel.FindKnowledgeLibraries(libguids, partitionId);
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(string partitionId)
        {
            return Channel.FindKnowledgeLibrariesByPartitionId(partitionId);
        }

        public KnowledgeLibrary[] FindKnowledgeLibrariesByNames(string[] libnames)
        {
            return Channel.FindKnowledgeLibrariesByNames(libnames);
        }

        public SiteCompat GetSiteCompatibilityWithKnowledgeLibrary(string libName)
        {
            return Channel.GetSiteCompatibilityWithKnowledgeLibrary(libName);
        }

        public void AddLibraryPartition(string partitionId, string partitionDisplayName)
        {
            Channel.AddLibraryPartition(partitionId, partitionDisplayName);
        }

        /// <summary>
        /// The two partition ids are sent in from, to order, and both are strings, so swapping the
        /// arguments compiles but sends a different association.
        /// </summary>
        public void AddLibraryPartitionUpdateAssociation(string fromPartitionId, string toPartitionId)
        {
            Channel.AddLibraryPartitionUpdateAssociation(fromPartitionId, toPartitionId);
        }

        public LibraryPartition[] GetAllLibraryPartitions()
        {
            return Channel.GetAllLibraryPartitions();
        }
    }
}
