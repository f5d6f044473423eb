/*
 * Collects logical topology errors by category for one topology. Categories are kept in creation
 * order in a list, with a map from each description to its list position for lookup. Each category
 * holds its features keyed by FID.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using ReadOnlyCollection = Autodesk.Map.IM.Collections.Generic.ReadOnlyCollection<
    Autodesk.Map.IM.TopologyExplorer.Logical.LogicalTopologyCheckerData.Category,
System.Collections.Generic.List<Autodesk.Map.IM.TopologyExplorer.Logical.LogicalTopologyCheckerData.Category>>;

namespace Autodesk.Map.IM.TopologyExplorer.Logical {
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class LogicalTopologyCheckerData {
        private List<Category> categories;
        /// <summary>
        /// Holds each description's position in categories; since categories are only appended, the
        /// position equals the list count at insertion.
        /// </summary>
        private HashMap<string, int> descriptionToIndex;
 
        public LogicalTopologyCheckerData(LogicalTopology topology) {
            categories = new List<Category>();
            descriptionToIndex = new HashMap<string, int>(EqualityComparers.StringEqualityComparer.Instance);
            Topology = topology;
        }

        public ICollection<Category> Categories {
            get {
                // A new read-only wrapper over the live list is returned on each call, so callers
                // add categories only through CreateOrGetCategory.
                return new ReadOnlyCollection(categories);
            }
        }
        
        public bool HasCategory(string description) {
            return descriptionToIndex.ContainsKey(description);
        }

        /// <summary>
        /// Returns the existing category for a known description and otherwise appends a new one,
        /// e.g. the first description maps to index 0 and the second to 1, and asking again for the
        /// first returns the same object.
        /// </summary>
        public Category CreateOrGetCategory(string description) {
            int index;
            if(descriptionToIndex.TryGetValue(description, out index)) {
                return categories[index];
            }

            Category category = new Category(description);
            descriptionToIndex.Add(description, categories.Count);
            categories.Add(category);
            return category;
        }

        public LogicalTopology Topology { get; private set; }


        public class Category {

            private string description;
            /// <summary>
            /// Keyed and ordered by FID, so Features enumerates in ascending FID order and features
            /// with the same FID share one key.
            /// </summary>
            private AVLTree<long, Feature> features;

            public Category(string description) {
                this.description = description;
                features = new AVLTree<long, Feature>(Comparers.Int64Comparer.Instance);
            }

            public string Description {
                get {
                    return description;
                }
            }

            public System.Collections.Generic.ICollection<Feature> Features {
                get {
                    return features.Values;
                }
            }

            public bool PutFeature(Feature f) {
                return features.Put(f.FID, f);
            }

            /// <summary>
            /// Counts only the features for which Put returns true, so the result can be lower than
            /// the size of the collection passed in.
            /// </summary>
            public int PutFeatures(System.Collections.Generic.ICollection<Feature> features) {
                int number = 0;
                foreach(Feature feat in features) {
                    if(this.features.Put(feat.FID, feat)) {
                        number++;
                    }
                }
                return number;
            }

            public bool RemoveFeature(Feature f) {
                return features.Remove(f.FID);
            }
        }
    }
}
