using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
    /// <summary> 
    /// The Reader object should is responsible for reading features from the database and convert
    /// them to TopologyFeatures.
    /// </summary>
    public interface IDbReader : IDisposable
    {
        /// <summary>
        /// Loads the links of the feature with this FID into data.
        /// </summary>
        void LoadLinks(long fid, TopologyData data);

        void LoadFeaturesSpatially(IBoundingBox boundingBox, TopologyFcSplit fcSplit, TopologyData data);

        /// <summary>
        /// Needs the feature class ID as well as the FID to locate the feature.
        /// </summary>
        void LoadFeature(long fid, long fcId, TopologyData data);

        TopologyFeature ConvertToTopologyFeature(Data.Feature feature);

    }
}
