namespace Autodesk.Map.IM.Schematics.Core
{
    using FcType = Autodesk.Map.IM.Data.FeatureClassType;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.Topologies;

    /// <summary>
    /// Class for validating Topology and FeatureClasses, whether they are
    /// being valid for schematicing or not.
    /// </summary>
    internal static class TopologyValidator
    {
        /// <summary>
        /// Validates whether a Topology is valid for schematicing or not.
        /// </summary>
        /// <param name="topology">The topology to validate.</param>
        /// <returns></returns>
        internal static bool IsTopologyValid(LogicalTopology topology)
        {
            // Find FeatureClasses being valid...
            // ...by checking all the LineClasses defined in each FC Split, and
            // find the FC the LineClass splits with...
            foreach (FeatureClass definingFC in topology.DefiningFeatureClasses)
            {
                // Here we MUST only allow point based or line based FCs!
                if (!IsPoint(definingFC) && !IsLine(definingFC))
                {
                    // Any defining feature class that is neither point based nor line based makes
                    // the whole topology invalid, however its splits look.
                    return false;
                }

                TopologyDef definingTopoDef = topology.TopologyDefs[definingFC];
                var fcSplits = definingTopoDef.TopologyFcSplitList;

                foreach (TopologyFcSplit fcSplit in fcSplits)
                {
                    // A FC may have multiple splittings of various types!!!
                    foreach (TopologyFcSplit FcSplit in topology.GetAllowedTopologySplitFc(fcSplit))
                    {
                        // The split definition is resolved back to its feature class so the
                        // geometry types of both sides can be compared.
                        TopologyDef splittingTopoDef = topology.TopologyDefs[FcSplit.TopoDefID];
                        FeatureClass splittingFC = topology.Connection.FeatureClasses[splittingTopoDef.FeatureClassID];
                        // Some combinations are invalid:
                        // Neither Poi--*--Poi nor Line--*--Line...
                        if (!IsConnectionValid(definingFC, splittingFC))
                        {
                            // The first invalid pairing ends validation; later splits are never
                            // checked.
                            return false;
                        }
                    }
                }
            }

            // A topology with no defining feature classes is reported as valid.
            return true;
        }

        /// <summary>
        /// Validates if a connection between two FCs is valid for schematicing.
        /// </summary>
        /// <param name="fc1"></param>
        /// <param name="fc2"></param>
        /// <returns></returns>
        internal static bool IsConnectionValid(FeatureClass fc1, FeatureClass fc2)
        {
            // Some combinations are invalid:
            // Neither PoI --*-- PoI nor Line --*-- Line...
            if (IsPoint(fc1) && IsPoint(fc2))
            {
                return false;
            }
            // Pairs that mix a point class with a line class pass, and so does any pair involving
            // a class that is neither.
            if (IsLine(fc1) && IsLine(fc2))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks, whether this FC type is Point-based, i.e. PointFC, TextFC,
        /// PoIFC, or VertexFC.
        /// </summary>
        /// <param name="fc">A FeatureClass.</param>
        /// <returns>
        /// <c>true</c> if FC is point based, otherwise <c>false</c>.
        /// </returns>
        internal static bool IsPoint(FeatureClass fc)
        {
            switch (fc.Type)
            {
                // Point and text (label) classes count as point based for schematics; this
                // version has no separate point-of-interest or vertex class type.
                case FcType.Point:
                case FcType.Label:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks, whether this FC is line based.
        /// </summary>
        /// <param name="fc">The FC.</param>
        /// <returns>
        /// <c>true</c> if FC is line based, otherwise <c>false</c>.
        /// </returns>
        internal static bool IsLine(FeatureClass fc)
        {
            switch (fc.Type)
            {
                // Only LineString counts as line based; every other type falls to the default.
                case FcType.LineString:
                    return true;

                default:
                    return false;
            }
        }
    }
}
