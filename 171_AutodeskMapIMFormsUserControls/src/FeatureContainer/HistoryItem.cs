/*
 * An immutable value pairs a feature with the optional property item it came from, for use as a
 * history entry. When built from a Feature, the property item stays null. When built from a
 * FeaturePropertyItem, the feature is taken from that item.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    public struct HistoryItem
    {
        // fields --------------------------------
        private readonly FeaturePropertyItem featurePropertyItem;
        private readonly Feature feature;

        // ctors ---------------------------------
        public HistoryItem(Feature feature)
        {
            this.feature = feature;
            this.featurePropertyItem = null;
        }

        public HistoryItem(FeaturePropertyItem featurePropertyItem)
        {
            // A null featurePropertyItem throws NullReferenceException here. A default HistoryItem
            // leaves both fields null.
            this.feature = featurePropertyItem.Feature;
            this.featurePropertyItem = featurePropertyItem;
        }

        // properties ---------------------------
        public FeaturePropertyItem FeaturePropertyItem
        {
            get { return this.featurePropertyItem; }
        }

        public Feature Feature
        {
            get { return this.feature; }
        }
    }
}
