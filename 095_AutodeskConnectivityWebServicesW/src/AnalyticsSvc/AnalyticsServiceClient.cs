/*
 * Forwards the AnalyticsService operations (server statistics, duplicate-search configuration,
 * status, queries and groups, and the knowledge master id) to the inherited Channel member. Each
 * method makes one call and passes its arguments and result through untouched. The class is also
 * declared to implement IAnalyticsServiceWebServiceInternal, and any member that interface shares
 * with AnalyticsService is met by these same public methods.
 */
namespace Autodesk.Connectivity.WebServices.WCF.AnalyticsSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the AnalyticsService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class AnalyticsServiceClient : WebServiceBaseWCF<AnalyticsService>, AnalyticsService, IAnalyticsServiceWebServiceInternal
    {
        public AnalyticsServiceClient()
        {
        }

        public AnalyticsServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public StatCategory[] GetServerStatistics()
        {
            return Channel.GetServerStatistics();
        }

        public DuplicateSearchConfiguration GetDuplicateSearchConfiguration()
        {
            return Channel.GetDuplicateSearchConfiguration();
        }

        public void SetDuplicateSearchConfiguration(DuplicateSearchConfiguration config)
        {
            Channel.SetDuplicateSearchConfiguration(config);
        }

        public DupSearchMetaData[] GetDupSearchEntityDataByMasterIds(long[] entityIDs)
        {
            return Channel.GetDupSearchEntityDataByMasterIds(entityIDs);
        }

        /// <summary>
        /// The two arrays go out together as given; the client does not check that entityIDs and
        /// metaDataArray have the same length.
        /// </summary>
        public void SetDuplicateSearchEntityData(long[] entityIDs, DupSearchMetaData[] metaDataArray)
        {
            Channel.SetDuplicateSearchEntityData(entityIDs, metaDataArray);
        }

        public DuplicateSearchStatus GetDuplicateSearchStatus()
        {
            return Channel.GetDuplicateSearchStatus();
        }

        /// <summary>
        /// The query array and the options object are forwarded by reference unchanged, and the
        /// results are returned exactly as the channel gives them.
        /// </summary>
        public DuplicateSearchQueryResult[] SearchDuplicates(DuplicateSearchQuery[] queryArray, DuplicateSearchOptions options)
        {
            return Channel.SearchDuplicates(queryArray, options);
        }

        public DupSrchGrp[] GetDuplicateGroups(DuplicateSearchPageOptions options)
        {
            return Channel.GetDuplicateGroups(options);
        }

        public string GetKnowledgeMasterId()
        {
            return Channel.GetKnowledgeMasterId();
        }
    }
}
