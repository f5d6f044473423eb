using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.UI.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Workflows = Autodesk.Map.IM.Workflows;


namespace Autodesk.Map.IM.Schematics.UI.Utils
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Schematic Helper
    /// </summary>
    internal class SchematicHelper
    {
        #region Fields

        /// <summary>
        /// Schematic workflow pool 
        /// </summary>
        private static readonly Dictionary<Document, IReviewModifyFeatureExplorer> schematicWorkflowPool = new Dictionary<Document, IReviewModifyFeatureExplorer>();

        /// <summary>
        /// Schema plan
        /// </summary>
        private static SchemaPlan schemaPlan;
        #endregion

        #region Methods

        /// <summary>
        /// Register schematic workflow 
        /// </summary>
        /// <param name="schematicWorkflow">Schematic workflow isntance</param>
        internal static void RegisterSchematicWorkflow(IReviewModifyFeatureExplorer schematicWorkflow)
        {
            // One workflow per document: a second registration for the same document is ignored,
            // and null is ignored.
            if (schematicWorkflow != null && !schematicWorkflowPool.ContainsKey(schematicWorkflow.Document))
            {
                // The pool is static, so an entry lives until it is unregistered and keeps its
                // workflow reachable.
                schematicWorkflowPool.Add(schematicWorkflow.Document, schematicWorkflow);
            }
        }

        /// <summary>
        /// Unregister schematic workflow
        /// </summary>
        /// <param name="schematicWorkflow">Schematic workflow instance</param>
        internal static void UnregisterSchematicWorkflow(IReviewModifyFeatureExplorer schematicWorkflow)
        {
            if (schematicWorkflow != null)
            {
                // Removing a document that is not registered does nothing.
                schematicWorkflowPool.Remove(schematicWorkflow.Document);
            }
        }

        /// <summary>
        /// Get schematic workflow instance
        /// </summary>
        /// <param name="document">Document</param>
        /// <returns>Reviewmodify feature explorer</returns>
        internal static IReviewModifyFeatureExplorer GetSchematicWorkflow(Document document)
        {
            // Returns null for a null document or one with no registered workflow, so callers must
            // check the result.
            if (document != null && schematicWorkflowPool.ContainsKey(document))
            {
                return schematicWorkflowPool[document];
            }
            return null;
        }

        /// <summary>
        /// Selected schema plan
        /// </summary>
        internal static SchemaPlan SelectedSchemaPlan
        {
            // The selection is static and shared across all documents, not kept per document.
            get { return schemaPlan; }
            set { schemaPlan = value; }
        }

        /// <summary>
        /// Get corresponding utility model of the topology
        /// </summary>
        /// <param name="utilityList">Utility list</param>
        /// <param name="topology">The topology</param>
        /// <returns>The utility model of the topology or null</returns>
        internal static Data.Utility GetCorrespondingUtilityModelOfTopology(UtilityList utilityList, LogicalTopology topology)
        {
            Data.Utility utilityModel = null;
            // An empty list, a null list or a null topology gives null without looping.
            if (utilityList != null && utilityList.Count > 0 && topology != null)
            {
                foreach (Data.Utility util in utilityList)
                {
                    // The first utility whose topology id matches wins; later matches are not
                    // considered.
                    if (util.TopologyID.Equals(topology.ID))
                    {
                        utilityModel = util;
                        break;
                    }
                }
            }
            return utilityModel;
        }
        #endregion

        /// <summary>
        /// FeatureClassCaption Comparer
        /// </summary>
        internal class FeatureClassCaptionComparer : IComparer<FeatureClass>
        {
            #region IComparer<FeatureClass> Member

            /// <summary>
            /// Compare method
            /// </summary>
            /// <param name="x">FeatureClass</param>
            /// <param name="y">FeatureClass</param>
            /// <returns>string compare value</returns>
            public int Compare(FeatureClass x, FeatureClass y)
            {
                // Null feature classes are rejected, so lists to be sorted must not contain nulls.
                if (x == null || y == null)
                {
                    throw new System.ArgumentNullException();
                }
                // Compares captions ignoring case under the current culture, so the order can
                // differ between user languages.
                return string.Compare(x.Caption, y.Caption, true, System.Globalization.CultureInfo.CurrentCulture);
            }

            #endregion
        }
    }
}
