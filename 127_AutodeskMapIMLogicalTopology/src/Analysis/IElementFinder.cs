using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// This interface allows a user to find a connected element or connections of a given element
    /// </summary>
    public interface IElementFinder : IDisposable
    {
        /// <summary>
        /// For a given feature fid and feature class, determines which features are connected to it using the Connection Feature class
        /// </summary>
        /// <param name="fidFeature">The FID of the feature that needs its connections found</param>
        /// <param name="fcFeature">The feature class of the feature that needs its connections found</param>
        /// <returns>A list of features that are connected</returns>
        List<Feature> ConnectedFeatures(long fidFeature, FeatureClass fcFeature);

        /// <summary>
        /// For a given feature fid and feature class, determines which features are connected to it using the Connection Feature class
        /// </summary>
        /// <param name="fidFeature">The FID of the feature that needs its connections found</param>
        /// <param name="fcFeature">The feature class of the feature that needs its connections found</param>
        /// <returns>A list of tuples where for each tuple the key is the fid and the value is the feature class ID of a connected feature</returns>
        List<KeyValuePair<long, long>> ConnectedFidsAndFcs(long fidFeature, FeatureClass fcFeature);

        /// <summary>
        /// For a given feature, determines which features are connected to it using the Connection Feature class
        /// </summary>
        /// <param name="feature">The feature that needs its connections found</param>
        /// <returns>A list of features that are connected</returns>
        List<Feature> ConnectedFeatures(Feature feature);

        /// <summary>
        /// For a given feature fid and feature class, determines which connections are attached to it using the Connection Feature class
        /// </summary>
        /// <param name="fidFeature">The FID of the feature that needs its connections found</param>
        /// <param name="fcFeature">The feature class of the feature that needs its connections found</param>
        /// <returns>A list of connections for a given feature</returns>
        List<KeyValuePair<LogicalTopology.Flow, Feature>> Connections(long fidFeature, FeatureClass fcFeature);

        /// <summary>
        /// For a given feature, determines which connections are attached to it using the Connection Feature class
        /// </summary>
        /// <param name="feature">The feature that needs its connections found</param>
        /// <returns>A list of connections for a given feature</returns>
        List<KeyValuePair<LogicalTopology.Flow, Feature>> Connections(Feature feature);

        /// <summary>
        /// For a given feature fid, determines which connections are attached to it using the Connection Feature class
        /// </summary>
        /// <param name="fidFeature">The FID of the feature that needs its connections found</param>
        /// <returns>A list Connections for a given feature</returns>
        List<Connection> Connections(long fidFeature);
    }
}
