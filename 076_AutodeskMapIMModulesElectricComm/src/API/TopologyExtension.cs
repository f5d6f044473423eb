using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// Lookups that find the logical topology holding a feature class, and the utility features
    /// behind a feature.
    /// </summary>
    public static class TopologyExtension
    {
        /// <summary>
        /// Get the logical topology using a featureClass
        /// </summary>
        /// <param name="topologyList"></param>
        /// <param name="featureClass"></param>
        /// <returns>Logical topology object</returns>
        [CanBeNull]
        public static LogicalTopology GetLogicalTopology([NotNull] this TopologyList topologyList, [NotNull] FeatureClass featureClass)
        {
            // Returns the first logical topology in list order; a class in several topologies gets
            // only the first one.
            if (topologyList == null)
                throw new ArgumentNullException(nameof(topologyList));

            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));

            foreach (var topo in topologyList)
                if (topo is LogicalTopology)
                {
                    // Defining classes and member classes are both checked, so either kind of
                    // membership counts.
                    if (topo.DefiningFeatureClasses.Contains(featureClass))
                        return (LogicalTopology)topo;
                    if (topo.FeatureClasses.Contains(featureClass))
                        return (LogicalTopology)topo;
                }
            return null;
        }

        /// <summary>
        /// Get all logical topologies using a featureClass
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns>Logical topology object list </returns>
        [NotNull]
        public static IList<LogicalTopology> GetLoigcalTopologies([NotNull] this FeatureClass featureClass,
            bool throwException)
        {
            // An empty result throws only when throwException is true.
            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));

            var topologyList = new List<LogicalTopology>();
            // Each topology is added at most once, because of the else-if.
            foreach (var topo in featureClass.Connection.Topologies)
            {
                if (topo is LogicalTopology)
                {
                    if (topo.DefiningFeatureClasses.Contains(featureClass))
                        topologyList.Add((LogicalTopology)topo);
                    else if (topo.FeatureClasses.Contains(featureClass))
                        topologyList.Add((LogicalTopology)topo);

                }
            }
            // No match throws TopologyNotFoundException when throwException is true; otherwise the list is empty.
            if (topologyList.Count == 0 && throwException)
                throw new TopologyNotFoundException("logical topology");

            return topologyList;
        }


        /// <summary>
        /// Get the logical topology using a featureClass
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns>Logical topology object</returns>
        [CanBeNull]
        public static LogicalTopology GetLogicalTopology([NotNull] this FeatureClass featureClass, bool throwException)
        {
            // Returns null when nothing matches and throwException is false.
            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));

            // The utility check inside the loop does not depend on topo, so a utility class
            // returns on the first logical topology reached.
            foreach (var topo in featureClass.Connection.Topologies)
                if (topo is LogicalTopology)
                {
                    // Utility Support is a special case: we want to return the Utility's LogicalTopology
                    if (MixedTopologyFeatureItem.IsUtilityFeatureClass(featureClass, out UtilityFeatureClass utilityFeatureClass))
                    {
                        // A null out value with a true result means the class has several utility
                        // owners; the first owner's topology is used.
                        if (utilityFeatureClass == null)
                        {
                            var ufcList = UtilityFeatureClassFactory.GetInstances(featureClass);
                            // The instance list may be empty; an attribute table with no utility
                            // class reaches here with a null out value and falls through to the checks below.
                            if (ufcList.Length > 0)
                                return ufcList[0].Utility.Topology;
                        }
                        else
                            return utilityFeatureClass.Utility.Topology;
                    }
                    if (topo.DefiningFeatureClasses.Contains(featureClass))
                        return (LogicalTopology)topo;
                    if (topo.FeatureClasses.Contains(featureClass))
                        return (LogicalTopology)topo;
                }
            if (throwException)
            {
                throw new TopologyNotFoundException("logical topology");
            }
            return null;
        }

        /// <summary>
        /// Get the UtilityFeature objects from a feature
        /// </summary>
        /// <param name="feature"></param>
        /// <returns>Array of UtilityFeature objects</returns>
        [NotNull]
        public static UtilityFeature[] GetUtilityFeatures([NotNull] this Feature feature)
        {
            // Always returns an array and never null; a non-utility feature gives an empty one.
            if (feature == null) 
                throw new ArgumentNullException(nameof(feature));

            var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
            if (utilityFeatureClass == null)
            {
                return new UtilityFeature[0];
            }
            // An attribute row may give zero, one or several utility features.
            if (feature.FeatureClass.IsAttributeTable)
            {
                return utilityFeatureClass.GetUtilityFeatures(feature);
            }

            UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(feature);
            // The single element can be null if no utility feature matches the geometry feature.
            return new UtilityFeature[] { utilityFeature };
        }
    }
}
