using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using UnorderedPair = Autodesk.Map.IM.Collections.Generic.UnorderedPair<Autodesk.Map.IM.Data.FeatureClass>;

namespace Autodesk.Map.IM.Utilities
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Entry point for Maintainance inside the Utility IndustryModel
    /// </summary>
    public static class Maintainance
    {
        #region Logical Topology Support

        /// <summary>
        /// Creates a snapping topology for utilities. <paramref name="topologyName"/> may be
        /// <c>null</c>, the topology name might be determined automatically in this case.
        /// The substation fc is NOT collapsible. So please make sure, point and line feature class
        /// in the utility topology are really point/line feature classes.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="topologyName">The desired name of the topology</param>
        /// <param name="defaultPointSnap">The default point snap in meter.</param>
        /// <param name="defaultFlow">The default direction of flow.</param>
        /// <param name="pointFeatureClass">The point feature class.</param>
        /// <param name="lineFeatureClass">The line feature class.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">If connection or fcs are null</exception>
        public static LogicalTopology CreateLogicalTopologyForUtility([NotNull] TBConnection connection, string topologyName, double defaultPointSnap,
                                                                      LogicalTopology.Flow defaultFlow, [NotNull] FeatureClass pointFeatureClass,
                                                                      [NotNull] FeatureClass lineFeatureClass)
        {
            // Passes a null caption so the caption is determined automatically, the same as
            // calling the caption overload with null.
            return CreateLogicalTopologyForUtility(connection, topologyName, null, defaultPointSnap, defaultFlow, pointFeatureClass, lineFeatureClass);
        }

        /// <summary>
        /// Creates a snapping topology for utilities. <paramref name="topologyName"/> may be
        /// <c>null</c>, the topology name might be determined automatically in this case.
        /// The substation fc is NOT collapsible. So please make sure, point and line feature class
        /// in the utility topology are really point/line feature classes.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="topologyName">The desired name of the topology</param>
        /// <param name="topologyCaption">The desired caption of the topology (may be null for auto naming)</param>
        /// <param name="defaultPointSnap">The default point snap in meter.</param>
        /// <param name="defaultFlow">The default direction of flow.</param>
        /// <param name="pointFeatureClass">The point feature class.</param>
        /// <param name="lineFeatureClass">The line feature class.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">If connection or fcs are null</exception>
        public static LogicalTopology CreateLogicalTopologyForUtility([NotNull] TBConnection connection, string topologyName, string topologyCaption, double defaultPointSnap,
                                                                      LogicalTopology.Flow defaultFlow, [NotNull] FeatureClass pointFeatureClass,
                                                                      [NotNull] FeatureClass lineFeatureClass)
        {
            // check for null
            if (pointFeatureClass == null)
            {
                // Point and line classes are checked here, but the connection is not, so a null
                // connection reaches the topology maintenance object unchecked.
                throw new ArgumentNullException("pointFeatureClass");
            }
            if (lineFeatureClass == null)
            {
                throw new ArgumentNullException("lineFeatureClass");
            }
            // Only a true point class and a true line class may form the pair, because the
            // topology style used for utilities cannot collapse other class types.
            if (pointFeatureClass.Type != FeatureClassType.Point)
            {
                // The message of this exception carries the offending type, so a caller can tell
                // which of the two classes was rejected.
                throw new InvalidFeatureClassTypeException(pointFeatureClass.Type);
            }
            if (lineFeatureClass.Type != FeatureClassType.LineString)
            {
                throw new InvalidFeatureClassTypeException(lineFeatureClass.Type);
            }

            // make connectable pair
            var connectablePair = new List<UnorderedPair> { new UnorderedPair(pointFeatureClass, lineFeatureClass) };

            // The fully qualified name is needed because this static class is also called
            // Maintainance and would otherwise shadow the topology maintenance type.
            var topologyMaintainance = new Autodesk.Map.IM.LogicalTopology.Maintainance(connection);

            // Both classes are passed twice, once as the member classes of the topology and once
            // inside the connectable pair, and the two lists must agree.
            return topologyMaintainance.CreateTopology(
                topologyName, topologyCaption, defaultPointSnap, defaultFlow,
                new[]
                    {
                        pointFeatureClass, lineFeatureClass
                    },
                    connectablePair);
        }

        #endregion Logical Topology Support

        /// <summary>
        /// Wrapper method to check logical topology for compatibility to utility model (FC existance)
        /// </summary>
        /// <param name="topology">Topology to check</param>
        /// <param name="pointFc">FC that needs to be featured in the topology</param>
        /// <param name="lineFc">FC that needs to be featured in the topology</param>
        /// <returns><c>True</c> if compatible, <c>false</c> otherwise</returns>
        public static bool IsTopologyUtilityCompatible([NotNull] LogicalTopology topology, [CanBeNull] FeatureClass pointFc, [CanBeNull] FeatureClass lineFc)
        {
            // This is a thin wrapper, so null feature classes and a null topology get whatever
            // handling the utility model check gives them.
            return Data.Utility.IsCompatibleTopology(topology, pointFc, lineFc);
        }

        #region Utility Creation

        /// <summary>
        /// Creates an utility in the given connection with the given name, using the given topology
        /// and the given point and line feature classes.
        /// </summary>
        /// <param name="connection">The TransactionBasedConnection to be used</param>
        /// <param name="utilityName">The name used for the utility.</param>
        /// <param name="topologyName">The name of the logical topology to use.</param>
        /// <param name="defaultPointSnap">The default point snap in meter.</param>
        /// <param name="defaultFlow">The default direction of flow.</param>
        /// <param name="pointFeatureClass">The point feature class.</param>
        /// <param name="lineFeatureClass">The line feature class.</param>
        /// <returns>
        /// The newly created Utility object.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.UtilityNameExistsException"><paramref name="utilityName"/> is already present in <paramref name="connection"/>.</exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.LogicalTopologyException"><paramref name="topologyName"/> already exists in <paramref name="connection"/> or is incompatible with the topology style used for utilities.</exception>
        [CanBeNull]
        public static Data.Utility CreateUtility([NotNull] TBConnection connection, string utilityName, string topologyName, double defaultPointSnap, LogicalTopology.Flow defaultFlow, FeatureClass pointFeatureClass, FeatureClass lineFeatureClass)
        {
            // Passes a null caption so the caption is determined automatically, as in the topology
            // overloads.
            return CreateUtility(connection, utilityName, topologyName, null, defaultPointSnap, defaultFlow, pointFeatureClass, lineFeatureClass);
        }

        /// <summary>
        /// Creates an utility in the given connection with the given name, using the given topology
        /// and the given point and line feature classes.
        /// </summary>
        /// <param name="connection">The TransactionBasedConnection to be used</param>
        /// <param name="utilityName">The name used for the utility.</param>
        /// <param name="topologyName">The name of the logical topology to use.</param>
        /// <param name="topologyCaption">The desired caption of the topology (may be null for auto naming)</param>
        /// <param name="defaultPointSnap">The default point snap in meter.</param>
        /// <param name="defaultFlow">The default direction of flow.</param>
        /// <param name="pointFeatureClass">The point feature class.</param>
        /// <param name="lineFeatureClass">The line feature class.</param>
        /// <returns>
        /// The newly created Utility object.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.UtilityNameExistsException"><paramref name="utilityName"/> is already present in <paramref name="connection"/>.</exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.LogicalTopologyException"><paramref name="topologyName"/> already exists in <paramref name="connection"/> or is incompatible with the topology style used for utilities.</exception>
        [CanBeNull]
        public static Data.Utility CreateUtility([NotNull] TBConnection connection, [NotNull] string utilityName, string topologyName, string topologyCaption, double defaultPointSnap, LogicalTopology.Flow defaultFlow, [NotNull] FeatureClass pointFeatureClass, [NotNull] FeatureClass lineFeatureClass)
        {
            // The connection is checked here because the topology call that follows does not check
            // it itself.
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            // The topology is created and stored before the utility is added. If adding the
            // utility then fails, for example because the name exists, the new topology is not
            // removed by this method.
            LogicalTopology logicalTopology = CreateLogicalTopologyForUtility(connection, topologyName, topologyCaption, defaultPointSnap, defaultFlow,
                                                                              pointFeatureClass, lineFeatureClass);

            // The topology overload repeats the compatibility check. A topology built a moment ago
            // from the same two classes is expected to pass it.
            return CreateUtility(connection, utilityName, logicalTopology, pointFeatureClass, lineFeatureClass);
        }

        /// <summary>
        /// Creates an utility in the given connection with the given name, using the given
        /// <paramref name="topology"/> and the given point and line feature classes.
        /// </summary>
        /// <param name="connection">The TransactionBasedConnection to be used</param>
        /// <param name="utilityName">The name used for the utility.</param>
        /// <param name="topology">The topology to use.</param>
        /// <param name="pointFeatureClass">The point feature class.</param>
        /// <param name="lineFeatureClass">The line feature class.</param>
        /// <returns>
        /// The newly created Utility object.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.InvalidUtilityTopologyException"><paramref name="topology"/> is not compatible with the utility model.</exception>
        /// <exception cref="T:Autodesk.Map.IM.Data.UtilityNameExistsException"><paramref name="utilityName"/> is already present in <paramref name="connection"/>.</exception>
        [CanBeNull]
        public static Data.Utility CreateUtility([NotNull] TBConnection connection, [NotNull] string utilityName, [NotNull] LogicalTopology topology, [NotNull] FeatureClass pointFeatureClass, [NotNull] FeatureClass lineFeatureClass)
        {
            // The connection is checked first, so a null connection fails before any topology or
            // feature class work is done.
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            // calls further checks so run it first
            if (!IsTopologyUtilityCompatible(topology, pointFeatureClass, lineFeatureClass)) {
                // Any incompatibility ends as this one exception type, and the specific reason
                // found by the check is not passed on.
                throw new InvalidUtilityTopologyException();
            }

            // No utility is added unless the topology check has passed, so an incompatible
            // topology leaves the connection unchanged.
            return connection.Utilities.Add(utilityName, pointFeatureClass, lineFeatureClass, topology);
        }

        #endregion Utility Creation
    }
}
