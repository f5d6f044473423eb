using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Searcher interface that defines behavior for connection search capabilities
    /// </summary>
    public interface IErrorFinder : IDisposable
    {
        /// <summary>
        /// Searches for features that are not connected at all in the entire topology
        /// </summary>
        /// <returns>A list of features which are not connected at all</returns>
        FeatureList FindFeaturesWithoutConnection();

        /// <summary>
        /// Searches for features of the feature class that are not connected at all
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <returns>A list of features of the searched feature class that are not connected at all</returns>
        FeatureList FindFeaturesWithoutConnection(FeatureClass fc);

        /// <summary>
        /// Finds features without connection to the specified feature classes
        /// </summary>
        /// <param name="fc">Feature class on which search is to be performed</param>
        /// <param name="targetFcs">A collection of feature classes on which features are to check if they have a connection or not</param>
        /// <returns>A list of features of the feature class fc that do not have any connection to any feature of any of the feature classes of targetFcs</returns>
        FeatureList FindFeaturesWithoutConnectionTo(FeatureClass fc, ICollection<FeatureClass> targetFcs);

        /// <summary>
        /// Searches for features of the feature class that are not connected at all in the specified flow
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <param name="flows">A flow to perform the search on</param>
        /// <returns>A list of search results represents a list of features of the searched feature and flow</returns>
        FeatureList FindFeaturesWithoutConnection(FeatureClass fc, ICollection<LogicalTopology.Flow> flows);

        /// <summary>
        /// Searches for features of the feature class that have multiple connection in the specified flow
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <param name="flows">A flow to perform the search on</param>
        /// <returns>A list of search results represents a list of features of the searched feature and flow</returns>
        FeatureList FindFeaturesWithoutMultipleConnections(FeatureClass fc, ICollection<LogicalTopology.Flow> flows);
    }
}
