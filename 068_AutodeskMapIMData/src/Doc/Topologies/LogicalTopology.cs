/*
 * Models a logical topology on top of the shared Topology storage. The constructor fixes the type
 * attribute to the logical type. Feature-type definitions supply the defining classes, and
 * connectivity-type definitions supply the support classes. Connection checks turn each feature
 * into a split entry, using the value of its definition's split attribute, and then look that pair
 * up in the topology matrix. GetAllowedTopologySplitFc walks the matrix the other way, collecting
 * every split paired with a given one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Localization;

using Attribute=Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    public class LogicalTopology : Topology
    {
        #region enums


        /// <summary>
        /// Both equals Forward | Backward (1 | 2 = 3), so callers can test a single direction with
        /// a bitwise AND.
        /// </summary>
        [Flags]
        public enum Flow
        {
            [LRKeyDescription("None")]
            None = 0,
            [LRKeyDescription("LogicalTopologyFlowForward")]
            Forward = 1,
            [LRKeyDescription("LogicalTopologyFlowBackward")]
            Backward = 2,
            [LRKeyDescription("LogicalTopologyFlowBoth")]
            Both = 3
        }
        #endregion

        #region ctor
        public LogicalTopology(TBConnection connection)
            : base(connection)
        {
            // Every instance carries the logical type character in its type attribute from the
            // moment it is created.
            SetReadOnlyValue(ATTR_TYPE, GetCharacter(TopologyType.Logical));
        }
        #endregion

        #region public methods

        public IList<FeatureClass> BaseClasses
        {
            get
            {
                // A new list is built on each read, in TopologyDefs order, and connectivity
                // definitions are left out.
                List<FeatureClass> bases = new List<FeatureClass>();
                foreach (TopologyDef def in TopologyDefs)
                {
                    if (def.DefType == TopologyDef.DefTypeEnum.Feature)
                        bases.Add(Connection.FeatureClasses[def.FeatureClassID]);
                }
                return bases;
            }
        }

        public FeatureClass ConnectivityClass
        {
            get
            {
                ICollection<TopologyDef> connectivities = GetTopologyDefs(TopologyDef.DefTypeEnum.Connectivity);
                // Zero connectivity definitions and two or more both throw, so callers can rely on
                // exactly one class.
                if (connectivities.Count != 1)
                    throw new InvalidTopologyDefinitionException();
                TopologyDef connectivity = null;
                // ICollection has no indexer, so the loop only takes the first element and stops.
                foreach (TopologyDef def in connectivities)
                {
                    connectivity = def;
                    break;
                }
                return Connection.FeatureClasses[connectivity.FeatureClassID];
            }
        }

        public override IList<FeatureClass> DefiningFeatureClasses
        {
            get
            {
                return BaseClasses;
            }
        }

        public override IList<FeatureClass> SupportFeatureClasses
        {
            get
            {
                // Unlike ConnectivityClass, this returns an empty list when no connectivity
                // definition exists, and it does not throw when there are several.
                List<FeatureClass> supports = new List<FeatureClass>();
                foreach (TopologyDef def in GetTopologyDefs(TopologyDef.DefTypeEnum.Connectivity))
                {
                    supports.Add(Connection.FeatureClasses[def.FeatureClassID]);
                }
                return supports;
            }
        }

        [AttributeValidationRule("TB_TOPOLOGY", "DEFAULT_FLOW")]
        public Flow DefaultFlow
        {
            get
            {
                // When the attribute holds no value, Forward is reported.
                return GetValueType<Flow>(ATTR_DEFAULT_FLOW, Flow.Forward);
            }
            set
            {
                this[ATTR_DEFAULT_FLOW] = value;
            }
        }
        [UnderlyingLayerValidationRule(typeof(Topology), "PointSnap")]
        public double DefaultPointSnap
        {
            get
            {
                // Reads and writes the inherited PointSnap directly; only the validation attribute
                // differs.
                return base.PointSnap;
            }
            set
            {
                base.PointSnap = value;
            }
        }

        #region public methods
        public ICollection<TopologyFcSplit> GetAllowedTopologySplitFc(TopologyFcSplit splitFcFrom)
        {
            List<TopologyFcSplit> topologySplitFcList = new List<TopologyFcSplit>();

            // A split with no ID yields an empty list.
            if (splitFcFrom.ID != null)
            {
                long splitFcId = splitFcFrom.ID.Value;
                // Each matrix entry touching the split adds the split at its other end. With
                // entries A→B and B→A, asking for A adds B twice, because duplicates are not
                // removed. A self-pair A→A matches FromId first and adds A itself.
                foreach (TopologyMatrix topologyMatrix in TopologyMatrix)
                {
                    TopologyFcSplit topologyFcSplit = null;
                    try
                    {
                        if (topologyMatrix.FromId == splitFcId)
                        {
                            topologyFcSplit = GetTopologyFcSplit(topologyMatrix.ToId);
                        }
                        else if (topologyMatrix.ToId == splitFcId)
                        {
                            topologyFcSplit = GetTopologyFcSplit(topologyMatrix.FromId);
                        }
                    }
                    catch (ArgumentOutOfRangeException) { }
                    if (topologyFcSplit != null)
                    {
                        topologySplitFcList.Add(topologyFcSplit);
                    }
                }
            }

            return topologySplitFcList;
        }


        private TopologyFcSplit GetTopologyFcSplit(long id)
        {
            for (int def = 0; def < TopologyDefs.Count; def++)
            {
                // A null result moves the search on to the next definition, so the first
                // definition holding the ID wins.
                TopologyFcSplit result = TopologyDefs[def].TopologyFcSplitList[id];

                if (result != null)
                {
                    return result;
                }
            }
            // Thrown only after every definition has been tried; the caller catches it.
            throw new ArgumentOutOfRangeException("split");
        }
        public bool IsConnectionAllowed(Feature from, Feature to)
        {
            // A feature whose class has no definition makes the method return false.
            TopologyDef fromDef = TopologyDefs[from.FeatureClass];
            TopologyDef toDef = TopologyDefs[to.FeatureClass];

            if (fromDef != null && toDef != null)
            {
                string fromValue = null;
                // If the definition has no split attribute, or the feature lacks that attribute,
                // the lookup key stays null.
                if (!string.IsNullOrEmpty(fromDef.SplitAttributeName))
                {
                    Attribute attribute = from.Attributes[fromDef.SplitAttributeName];
                    if (attribute != null)
                        fromValue = TopologyFcSplit.GetValueAsString(attribute);
                }

                string toValue = null;
                if (!string.IsNullOrEmpty(toDef.SplitAttributeName))
                {
                    Attribute attribute = to.Attributes[toDef.SplitAttributeName];
                    if (attribute != null)
                        toValue = TopologyFcSplit.GetValueAsString(attribute);
                }

                TopologyFcSplit fromTopoSplit = fromDef.TopologyFcSplitList[fromValue];
                TopologyFcSplit toTopoSplit = toDef.TopologyFcSplitList[toValue];
                // An unresolved split, or one without an ID, on either side gives false. Only
                // splits that have IDs reach the matrix check.
                if ((fromTopoSplit != null) && (fromTopoSplit.ID != null))
                {
                    if ((toTopoSplit != null) && (toTopoSplit.ID != null))
                    {
                        return IsConnectionAllowed(fromTopoSplit, toTopoSplit);
                    }
                }
            }
            return false;
        }

        public bool IsConnectionAllowed(TopologyFcSplit from, TopologyFcSplit to)
        {
            // ID.Value throws if either split has no ID. The argument order is kept as from, to
            // when looking up the matrix entry.
            return TopologyMatrix.FindIdOfEntry(from.ID.Value, to.ID.Value) != null;
        }
        #endregion

        #endregion

        /// <summary>
        /// Helper class to translate strings in localized resource.
        /// </summary>
        [Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead", true)]
        public static class FlowTranslation
        {
            /// <summary>
            /// Only Forward, Backward and Both get entries; None has no translation.
            /// </summary>
            private static Dictionary<Flow, string> InitDictionary()
            {
                Dictionary<Flow, string> translateDictionary = new Dictionary<Flow, string>();

                translateDictionary.Add(Flow.Forward, Resources.LogicalTopologyFlowForward);
                translateDictionary.Add(Flow.Backward, Resources.LogicalTopologyFlowBackward);
                translateDictionary.Add(Flow.Both, Resources.LogicalTopologyFlowBoth);

                return translateDictionary;
            }

            /// <summary>
            /// helper dictionary for translate strings
            /// </summary>
            private static Dictionary<Flow, string> _translateDictionary = InitDictionary();

            /// <summary>
            /// A localized string for the flow description
            /// </summary>
            /// <param name="flow">the flow</param>
            /// <exception cref="InvalidEnumArgumentException"><paramref name="flow"/> must be an element of the <see cref="Flow"/> enumeration.</exception>
            /// <returns>The localized translation of the flow</returns>
            public static string GetLocalizedString(Flow flow)
            {
                // IsDefined rejects values that are not declared, such as 4. Combinations from 0
                // to 3 are all declared, so they pass this check.
                if (!Enum.IsDefined(typeof(Flow), flow))
                    throw new InvalidEnumArgumentException("flow", (int)flow, typeof(Flow));

                // None passes the check above, but it has no dictionary entry.
                return _translateDictionary[flow];
            }
        }
    }
}
