using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using EventArgs = System.EventArgs;

namespace Autodesk.Map.IM.TopologyExplorer.Logical {
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Defines the available logical error finders.
    /// </summary>
    public abstract class LogicalErrorFinder : Autodesk.Map.IM.Forms.DocumentPlugIn {
        /// <summary>
        /// Sets the categories that will NOT be studied when looking
        /// for errors in the specified feature class. By default all features
        /// must be studied. This method is useful for reducing the query time
        /// and avoid false positives. 
        /// </summary>
        /// <param name="topology">Selected logical topology</param>
        /// <param name="perimeter">Selected perimeter (may be null)</param>
        /// <param name="categories">Categories to ignore.</param>
        public abstract void SetCategoriesToIgnore(LogicalTopology topology,
            JobPerimeter perimeter, MultiHashMap<FeatureClass, string, 
                Collections.Generic.HashSet<string>> categories);

        /// <summary>
        /// Returns the category descriptions this finder can report for the given feature class;
        /// the perimeter may be null.
        /// </summary>
        public abstract ICollection<string> GetAvailableCategories(LogicalTopology topology,
            JobPerimeter perimeter, FeatureClass fc);

        /// <summary>
        /// Adds any features found for the category to data, reusing an existing category with the
        /// same description.
        /// </summary>
        public abstract void FindErrors(LogicalTopology topology, JobPerimeter perimeter,
            string category, FeatureClass fc, LogicalTopologyCheckerData data);

        /// <summary>
        /// Registers this finder with the document's plug-in during pre-load; if no such plug-in is
        /// found, the finder is never used.
        /// </summary>
        public override void OnPreLoad(object sender, EventArgs e) {
            base.OnPreLoad(sender, e);
            DocumentPlugIn dplugin;
            if(DocumentPlugIn.TryGetPlugIn(Document, out dplugin)) {
                dplugin.PutLogicalErrorFinder(this);
            }
        }
    }
}
