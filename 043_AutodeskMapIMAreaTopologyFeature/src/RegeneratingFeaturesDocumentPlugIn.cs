using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.AreaTopology.FeatureRules
{
    /// <summary>
    /// DocumentPlugIn for Area Topology (handling refresh of feature)
    /// </summary>
    public class RegeneratingFeaturesDocumentPlugIn : Forms.DocumentPlugIn
    {
        /// <summary>
        /// Creates a plugin
        /// </summary>
        public RegeneratingFeaturesDocumentPlugIn()
        {
            Load += RegemeratingFeaturesDocumentPlugIn_Load;
            Unload += RegemeratingFeaturesDocumentPlugIn_Unload;
        }

        private void RegemeratingFeaturesDocumentPlugIn_Load(object sender, EventArgs e)
        {
            // Unload must detach this handler, otherwise the map keeps a reference to the plug-in.
            Document.Map.RegeneratingFeatures += OnRegeneratingFeatures;
        }

        private void RegemeratingFeaturesDocumentPlugIn_Unload(object sender, EventArgs e)
        {
            Document.Map.RegeneratingFeatures -= OnRegeneratingFeatures;
        }

        /// <inheritDoc />
        public override bool LicenseAvailable()
        {
            return base.LicenseAvailable();
        }

        private void OnRegeneratingFeatures(object sender, RegeneratingFeaturesEventArgs e)
        {
            if (e.FeatureMapForRegeneration == null)
                return;

            var currentFeatureMap = e.FeatureMapForRegeneration;

            // See if there is any centroids changed. We need to redraw the polygons with same topology,
            // so the area label raised by the changed centroid on the same polygon is right.
            foreach (var t in Document.Connection.Topologies)
            {
                // Topologies that are not initialised are skipped.
                if (t.Initialized)
                {
                    var areaTopology = t as Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
                    if (areaTopology != null)
                    {
                        long centroidFcId = areaTopology.CentroidClass.ID;

                        // If 'CentroidFc::centroidFcId' had changed centroid fids.
                        ICollection <long> fids;
                        // The map is keyed by feature class id. A polygon lookup is made only for
                        // centroid classes with at least one changed fid.
                        if (currentFeatureMap.TryGetValue(centroidFcId, out fids) && fids.Count > 0)
                        {
                            // Find polygon fid with same topology with changed centroid.
                            using (IElementFinder elementFinder = new ElementFinder(Document.Connection, areaTopology))
                            {
                                // The polygons are queued under the polygon class id, so their
                                // area labels are drawn again for the changed centroids.
                                e.AddFeatures(areaTopology.PolygonClass.ID, elementFinder.PolygonFidsContaining(fids));
                            }
                        }
                    }
                }
            }
        }
    }
}
