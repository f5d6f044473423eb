/*
 * Reports the features of a feature class that have no logical connections, as the single error
 * category this finder offers. FindErrors chooses a finder for the whole topology when no
 * perimeter is given, or one limited to the perimeter geometry otherwise. It then asks that finder
 * for unconnected features and files them under that category in the shared checker data.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.LogicalTopology.Analysis;

namespace Autodesk.Map.IM.TopologyExplorer.Logical {
    using Properties = Autodesk.Map.IM.TopologyExplorer.Properties.Resources;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class DefaultLogicalErrorFinder : LogicalErrorFinder {
        public static string HasNoConnectionsCategory {
            get {
                return Properties.FeaturesWithoutConnection;
            }
        }

        /// <summary>
        /// Leaves the map untouched, so no category is ignored for any feature class.
        /// </summary>
        public override void SetCategoriesToIgnore(LogicalTopology topology,
            JobPerimeter perimeter,
            Collections.Generic.MultiHashMap<FeatureClass, string,
            Collections.Generic.HashSet<string>> categories) {

        }

        public override System.Collections.Generic.ICollection<string>
        GetAvailableCategories(LogicalTopology topology, JobPerimeter perimeter,
            FeatureClass fc) {
            return new[] { HasNoConnectionsCategory };
        }

        public override void FindErrors(LogicalTopology topology, JobPerimeter perimeter,
            string category, FeatureClass fc, LogicalTopologyCheckerData data) {

            // Only the category returned by GetAvailableCategories is accepted; any other name,
            // including null, throws.
            if(!HasNoConnectionsCategory.Equals(category)) {
                throw new ArgumentOutOfRangeException();
            }

            IErrorFinder errorFinder = null;
            try {
                if(perimeter == null) {
                    errorFinder = new GlobalErrorFinder(Document.Connection,
                        topology);
                } else {
                    errorFinder = new InsidePolygonErrorFinder(Document.Connection,
                        topology, perimeter.Geometry);
                }

                FeatureList features = errorFinder.FindFeaturesWithoutConnection(fc);
                // The category is created only when something was found, so a run without errors
                // leaves the data with no categories.
                if(features.Count > 0) {
                    LogicalTopologyCheckerData.Category cat = data.
                        CreateOrGetCategory(HasNoConnectionsCategory);
                    cat.PutFeatures(features);
                }

            } finally {
                // The null check covers a finder constructor that throws before assignment;
                // otherwise the finder is disposed even when the search fails.
                if (errorFinder != null){
                    errorFinder.Dispose();
                }
            }
        }
    }
}
