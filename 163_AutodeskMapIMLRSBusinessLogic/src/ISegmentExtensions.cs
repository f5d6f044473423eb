using Autodesk.Map.IM.LRS.API;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <summary>
    /// The feature behind an API segment, as the data model tags it (DataAccess.APIExtensionMethods.GetAPISegment).
    /// </summary>
    internal static class ISegmentExtensions
    {
        extension(ISegment segment)
        {
            /// <summary>The geometry feature the segment was made from; null when it has none.</summary>
            public Data.Feature Feature =>
                segment.Tags.TryGetValue(typeof(Data.Feature).ToString(), out var feature) ? feature as Data.Feature : null;

            /// <summary>True when the segment's feature is no longer stored in its feature class.</summary>
            public bool IsDeleted
            {
                get
                {
                    var feature = segment.Feature;
                    return feature != null && feature.FeatureClass.GetFeature(feature.FID, false, false) == null;
                }
            }
        }
    }
}
