/*
 * Holds one child row waiting to be created: its XML feature id, its target feature class, and the
 * new parent feature and attribute that supply its key.
 */
using AcData=Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
    internal struct ChildFeatureInfo
    {
        internal string ParentAttribute { get; set; }
        internal AcData.Feature ParentFeature { get; set; }
        internal long XmlFeatureId { get; set; }
        internal AcData.FeatureClass FeatureClass { get; set; }
    }
}
