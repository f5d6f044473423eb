/*
 * Extension helpers for document structure update steps and plug-ins: they find the highest and
 * lowest version among update steps, filter the steps newer than a given version, and order
 * plug-ins by their data model dependencies. The ordering builds a graph with one node per
 * plug-in. A map from data model code to node resolves each required code of an XML-based plug-in
 * into an edge. A topological sort then sets the order, and the input order is returned unchanged
 * when sorting fails. Problems found while ordering are logged as warnings rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Graph;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update
{
	public static class Extensions
	{
		private static readonly ILog logger =
			LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		[CanBeNull]
		public static VersionNumber MaxVersion([NotNull] this IEnumerable<DocumentStructureUpdateVersionBase> updateVersionSteps)
		{
		    if (updateVersionSteps == null) {
		        throw new ArgumentNullException(nameof(updateVersionSteps));
		    }

			return updateVersionSteps.Max(versionStep => versionStep.Version);
		}

		[CanBeNull]
		public static VersionNumber MinVersion([NotNull] this IEnumerable<DocumentStructureUpdateVersionBase> updateVersionSteps)
		{
			if (updateVersionSteps == null) {
				throw new ArgumentNullException(nameof(updateVersionSteps));
			}

			return updateVersionSteps.Min(versionStep => versionStep.Version);
		}

		[NotNull]
		public static IEnumerable<DocumentStructureUpdateVersionBase> GetVersionsAbove(
			[NotNull] this IEnumerable<DocumentStructureUpdateVersionBase> updateVersionSteps, [NotNull] VersionNumber version) {
			if (updateVersionSteps == null) {
				throw new ArgumentNullException(nameof(updateVersionSteps));
			}

			if (version == null) {
				throw new ArgumentNullException(nameof(version));
			}

			// The comparison is strict, so a step whose version equals the given one is left out;
			// the filter runs lazily when the result is enumerated.
			return updateVersionSteps.Where(versionStep => versionStep.Version > version);
		}

		[NotNull]
		public static IEnumerable<DocumentStructureUpdatePlugIn> Order([NotNull] this IEnumerable<DocumentStructureUpdatePlugIn> plugIns) {
			if (plugIns == null) {
				throw new ArgumentNullException(nameof(plugIns));
			}
			
			var graph = new Graph<DocumentStructureUpdatePlugIn>();
			// Resolves a required data model code to the node of the plug-in that defines it.
			HashMap<DMCodeNumber, Node<DocumentStructureUpdatePlugIn>> dataModelCodeMap = new HashMap<DMCodeNumber, Node<DocumentStructureUpdatePlugIn>>();

			foreach (DocumentStructureUpdatePlugIn plugIn in plugIns) {
				Node<DocumentStructureUpdatePlugIn> node = graph.AddNode(plugIn);
				if (plugIn.DataModelCode != null) {
					// When Put reports the code as already present, only a warning is logged.
					// Plug-ins without a code still get a node but can never be required by
					// others.
					if (!dataModelCodeMap.Put(plugIn.DataModelCode, node)) {
						logger.WarnFormat("More than one data model defines the data model code {0}",
							plugIn.DataModelCode);
					}
				}
			}

			// An empty input is handed back as is.
			if (graph.Nodes.Count == 0) {
				// Nothing to do.
				return plugIns;
			}

			foreach (Node<DocumentStructureUpdatePlugIn> node in graph.Nodes) {
				switch (node.Payload) {
					// Only XML-based plug-ins declare requirements; other plug-in types remain
					// unconnected nodes.
					case XmlBasedDocumentStructureUpdatePlugIn xmlBasedPlugIn: {
						foreach (DMCodeNumber dataModelCode in xmlBasedPlugIn.RequiredDataModelCodes) {
							if (!dataModelCodeMap.TryGetValue(dataModelCode, out Node<DocumentStructureUpdatePlugIn> requiredNode)) {
								logger.WarnFormat("The data model {0} requires the data model with data model code = {1} which cannot be found.",
									xmlBasedPlugIn.DataModelCodeText ?? (object)xmlBasedPlugIn.DataModelCode ?? xmlBasedPlugIn.GetType(), dataModelCode);
							}
							else {
								// The edge runs from the requiring plug-in to the required one;
								// unresolved codes add no edge.
								graph.AddEdge(node, requiredNode);
							}
						}

						break;
					}
				}
			}

			var topologicalSort = new TopologicalSort();
			// Sorts all nodes in the forward direction; the result is mapped back from nodes to
			// their plug-ins.
			if (topologicalSort.Trace(graph.Nodes, null, Direction.Forward, true, out TracingResult result)) {
				// Sorting succeeded.
				IEnumerable<Node<DocumentStructureUpdatePlugIn>> pluginNodes = Graph<DocumentStructureUpdatePlugIn>.GetNodesFor(result);
				IEnumerable<DocumentStructureUpdatePlugIn> sortedPlugIns = pluginNodes.Select(n => n.Payload);
				return sortedPlugIns;
			}
			else {
				logger.Warn("Ordering the plug-ins failed.");
				return plugIns;
			}
		}
	}
}
