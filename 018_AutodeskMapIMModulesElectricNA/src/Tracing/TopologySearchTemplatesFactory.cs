/*
 * Finds or builds the NA electric module's network search templates, ComputeLoad and LoadTransfer,
 * on the "Electric" logical topology, and overrides how the find-alternative-supply template is
 * built. A static map, filled once when the class is initialized, ties each NA template type to a
 * resource template name and a topology name. GetOrCreateTemplate reads that map, returns an
 * existing template with a matching name, and otherwise builds node stop conditions and passes
 * them to the base CreateTracingTemplate. Stop conditions are built in two passes:
 * CreateGeneralConditionsWithORStatementForAllFcs writes one SQL per feature class with a {0} slot
 * for the fid, and CreateStopConditions merges those SQLs five at a time into LogicalTracing
 * skeletons. GetInstance supplies the factory that CreateAllTracingTemplatesWhenNotExist uses to
 * walk both the common and the NA template types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using JetBrains.Annotations;
using Autodesk.Map.IM.LogicalTopology.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tracing
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Factory to create and get the template instances for the Network Analyzer
    /// </summary>
    internal class TopologySearchTemplatesFactory : CommonTopologySearchTemplatesFactory
    {
        /// <summary>
        /// A dictionary containing all names of tracing commands.
        /// The keys are template types, the first value of the dicts value is a templates name and the second one is a
        /// topology name
        /// </summary>
        private static readonly HashMap<NASearchTemplateType, KeyValuePair<string, string>> templateNameDictionary = InitTemplateNameDictionary();

        /// <summary>
        /// The "Electric" name passed here is the same topology name that the template map stores
        /// for both NA template types.
        /// </summary>
        public TopologySearchTemplatesFactory([NotNull] TBConnection connection)
                : base(connection, "Electric", "Structural")
        {
        }

        /// <summary>
        /// Runs once, through the static field initializer. Both entries point at the "Electric"
        /// topology, so both NA templates are looked up and created there.
        /// </summary>
        [NotNull]
        private static HashMap<NASearchTemplateType, KeyValuePair<string, string>> InitTemplateNameDictionary()
        {
            var templateNameDictionary = new HashMap<NASearchTemplateType, KeyValuePair<string, string>>();
            templateNameDictionary.Add(GetDictEntry(NASearchTemplateType.ComputeLoad, Resources.SearchTemplateNameComputeLoad, "Electric"));
            templateNameDictionary.Add(GetDictEntry(NASearchTemplateType.LoadTransfer, Resources.SearchTemplateNameLoadTransfer, "Electric"));
            return templateNameDictionary;
        }

        /// <summary>
        /// The inner pair keeps the template name as Key and the topology name as Value.
        /// GetOrCreateTemplate and GetTemplateName read them back in that order.
        /// </summary>
        private static KeyValuePair<NASearchTemplateType, KeyValuePair<string, string>> GetDictEntry(NASearchTemplateType type,
                                                                                                     [NotNull] string templateName,
                                                                                                     [NotNull] string topologyName)
        {
            return new KeyValuePair<NASearchTemplateType, KeyValuePair<string, string>>(type, new KeyValuePair<string, string>(templateName, topologyName));
        }

        /// <summary>
        /// This method creates all tracing templates if they don't exist
        /// </summary>
        /// <param name="connection">active connection</param>
        /// <exception cref="ArgumentNullException">Parameter connection is null</exception>
        internal static void CreateAllTracingTemplatesWhenNotExist([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The common template types are handled first, through the base class's overload for
            // CommonSearchTemplateType. The NA types follow, through the overload in this class.
            var templateFactory = GetInstance(connection);
            foreach (CommonSearchTemplateType type in Enum.GetValues(typeof(CommonSearchTemplateType)))
            {
                templateFactory.GetOrCreateTemplate(type, connection);
            }
            foreach (NASearchTemplateType type in Enum.GetValues(typeof(NASearchTemplateType)))
            {
                templateFactory.GetOrCreateTemplate(type, connection);
            }
        }

        /// <summary>
        /// Gets or creates the given templates of the electric module and returns it.
        /// </summary>
        /// <param name="type"><see cref="NASearchTemplateType"/> of the template that will be gotten or created</param>
        /// <param name="tbConnection">Connection to be worked with</param>
        /// <returns>Template of the given type</returns>
        /// <exception cref="ArgumentException">The type parameter is not valid</exception>
        /// <exception cref="ArgumentNullException">tbConnection is null</exception>
        /// <exception cref="NotImplementedException">This method is not implemented for the given <see cref="NASearchTemplateType"/></exception>
        [NotNull]
        public NetworkSearchTemplate GetOrCreateTemplate(NASearchTemplateType type, [NotNull] TBConnection tbConnection)
        {
            // Rejects integers cast to NASearchTemplateType that are not declared members, so they
            // never reach the dictionary lookup. The type is checked before the connection, so an
            // undefined type with a null connection raises ArgumentException.
            if (!Enum.IsDefined(typeof(NASearchTemplateType), type))
            {
                throw new ArgumentException("Not valid enum value", "type");
            }
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            var dictEntry = templateNameDictionary[type];
            string templateName = dictEntry.Key;

            // The topology is chosen by the name stored in the map, not by the template type
            // itself.
            var logicalTopology = (LogicalTopology)tbConnection.Topologies[dictEntry.Value];
            foreach (NetworkSearchTemplate networkSearchTemplate in (IEnumerable)logicalTopology.NetworkSearchTemplates)
            {
                // The comparison is case-insensitive in the current culture, so an existing
                // template whose name differs only in case is returned instead of a duplicate
                // being created. If several templates match, the first one in the enumeration
                // wins.
                if (string.Equals(networkSearchTemplate.Name, templateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return networkSearchTemplate;
                }
            }
            // The resource format receives the template name as its only argument.
            string templateComment = string.Format(CultureInfo.CurrentCulture, Resources.TracingTemplateCommentFormat, templateName);
            // The default branch is reached only by a defined NASearchTemplateType member that has
            // no creation method below.
            switch (type)
            {
                case NASearchTemplateType.ComputeLoad:
                    return CreateComputeLoadTemplate(logicalTopology, templateName, templateComment);
                case NASearchTemplateType.LoadTransfer:
                    return CreateLoadTransfer(logicalTopology, templateName, templateComment);
                default:
                    throw new NotImplementedException("The given type is not implemented, yet.");
            }
        }

        [NotNull]
        private NetworkSearchTemplate CreateComputeLoadTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
        {
            // The ID_STATE condition comes from the STOP_STATES list, so the trace stops at
            // features in one of those states. This method and CreateLoadTransfer differ only in
            // trace direction: Forward here, Both there.
            var attributeNamesToConditions = new Dictionary<string, string>();
            attributeNamesToConditions.Add("ID_STATE", CommonTopologySearchTemplatesFactory.BuildIdStateCondition(connection, ElectricFeature.STOP_STATES));
            // Calls the three-argument overload, which takes only the attribute-to-condition map.
            List<NetworkSearchCondition> stopConditionList = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, attributeNamesToConditions);
            var template = CommonTopologySearchTemplatesFactory.CreateTracingTemplate(false, templateName, templateComment,
                                                                                      NetworkSearchTemplate.TraceType.Reachability, NetworkSearchTemplate.TraceDirection.Forward,
                                                                                      topology, stopConditionList);
            return template;
        }

        [NotNull]
        private NetworkSearchTemplate CreateLoadTransfer([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
        {
            var attributeNamesToConditions = new Dictionary<string, string>();
            attributeNamesToConditions.Add("ID_STATE", CommonTopologySearchTemplatesFactory.BuildIdStateCondition(connection, ElectricFeature.STOP_STATES));
            List<NetworkSearchCondition> stopConditionList = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, attributeNamesToConditions);
            var template = CommonTopologySearchTemplatesFactory.CreateTracingTemplate(false, templateName, templateComment,
                                                                                      NetworkSearchTemplate.TraceType.Reachability, NetworkSearchTemplate.TraceDirection.Both,
                                                                                      topology, stopConditionList);
            return template;
        }

        [NotNull]
        protected override NetworkSearchTemplate CreateFindAlternativeSupplyTemplate([NotNull] LogicalTopology topology,
                                                                                     [NotNull] string templateName, [NotNull] string templateComment)
        {
            // Builds a single node condition that matches devices whose class satisfies the Feeder
            // device-class condition. Unlike the conditions from CreateStopConditions, it is
            // created with Active set to false and always carries the number 1 in its name.
            string oppositeDeviceClassCondition =
                BuildDeviceClassCondition(connection, DeviceType.Feeder);
            var stopConditionList = new List<NetworkSearchCondition>();

            // "&f_class_id" is not a format slot, so it passes through string.Format unchanged and
            // stays in the stored SQL. For example, with condition C the result is "SELECT 1 FROM
            // EL_DEVICE_CLASS WHERE f_class_id=&f_class_id and C".
            string conditionTemplate = "SELECT 1 FROM {0} WHERE f_class_id=&f_class_id and {1}";
            string andOppositeDeviceClassCondition = string.Format(conditionTemplate, "EL_DEVICE_CLASS", oppositeDeviceClassCondition);
            var stopConditionOppositeDevice = new NetworkSearchCondition();
            stopConditionOppositeDevice.IsCost = false;
            stopConditionOppositeDevice.Type = NetworkSearchCondition.ConditionType.NodeCondition;
            stopConditionOppositeDevice.Active = false;
            stopConditionOppositeDevice.Name = string.Format(CultureInfo.CurrentCulture, Resources.StopConditionNameFormat, 1, templateName);
            stopConditionOppositeDevice.SqlStatement = andOppositeDeviceClassCondition;
            stopConditionList.Add(stopConditionOppositeDevice);

            NetworkSearchTemplate template = TopologySearchTemplatesFactory.CreateTracingTemplate(false, templateName, templateComment,
                                                                                                  NetworkSearchTemplate.TraceType.Reachability,
                                                                                                  NetworkSearchTemplate.TraceDirection.Both,
                                                                                                  topology, stopConditionList);
            // Action is changed after CreateTracingTemplate returns, and Update is then called on
            // that template so the Highlight action is applied to it.
            template.Action = NetworkSearchTemplate.TraceAction.Highlight;
            template.Update();
            return template;
        }

        [NotNull]
        public static TopologySearchTemplatesFactory GetInstance([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The `is` test is already false for null. Any result that is missing or of another
            // type leads to a new factory being built for this connection.
            var templates = GetInstance(connection, "TopologySearchTemplateFactory", false);
            return templates != null && templates is TopologySearchTemplatesFactory ?
                (TopologySearchTemplatesFactory)templates : new TopologySearchTemplatesFactory(connection);
        }

        [NotNull]
        public override List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs([NotNull] LogicalTopology topology, [NotNull] string templateName,
                                                                                                     [CanBeNull] System.Collections.Generic.HashSet<FeatureClass> featureClasses, [NotNull] IDictionary<string, string> attributeNamesToConditions,
                                                                                                     [NotNull] IDictionary<string, string> fcToSpecialStopCondition)
        {
            // The stop condition is wrapped in parentheses, so a chain such as "A OR B" binds as a
            // whole after the AND on fid.
            const string andOrCondition = " AND ({0})";
            const string orCondition = "{0} OR {1}";

            var ret = new List<NetworkSearchCondition>();
            var stopConditionFeatureClasses = new List<FeatureClass>();
            var stopConditions = new List<string>();

            // Feature classes are handled in the order of topology.BaseClasses. A class named in
            // fcToSpecialStopCondition takes its special SQL as is, without the SELECT wrapper, so
            // that SQL must survive the later string.Format in CreateStopConditions. For example,
            // a literal brace would raise a FormatException there.
            foreach (FeatureClass fc in topology.BaseClasses)
            {
                if (featureClasses != null && !featureClasses.Contains(fc)) // Not part of wanted featureclasses
                {
                    continue;
                }
                if (fcToSpecialStopCondition.ContainsKey(fc.Name))
                {
                    stopConditionFeatureClasses.Add(fc);
                    stopConditions.Add(fcToSpecialStopCondition[fc.Name]);
                    continue;
                }
                string stopCondition = null;
                // ORs together the conditions of every listed attribute that the class actually
                // has, in the key order of the dictionary. For example, if a class has both
                // ID_STATE (condition A) and a second listed attribute (condition B), the result
                // is "A OR B". A class with neither attribute is skipped.
                foreach (var condition in attributeNamesToConditions.Keys)
                {
                    if (!fc.Attributes.Contains(condition))
                    {
                        continue;
                    }
                    if (stopCondition == null)
                    {
                        stopCondition = attributeNamesToConditions[condition];
                    }
                    else
                    {
                        stopCondition = string.Format(CultureInfo.InvariantCulture,
                                                      orCondition, stopCondition, attributeNamesToConditions[condition]);
                    }
                }
                if (stopCondition == null)
                {
                    continue;
                }

                // Construct entire condition sql
                var sqlStopCondition = new System.Text.StringBuilder();
                // "{0}" is inserted as text, so the SQL becomes "SELECT 1 FROM FC WHERE fid = {0}
                // AND (A OR B)". CreateStopConditions later replaces that slot with the fid
                // placeholder.
                sqlStopCondition.Append(string.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0} WHERE fid = {1}",
                                                      fc.Name, "{0}"));
                sqlStopCondition.Append(string.Format(CultureInfo.InvariantCulture, andOrCondition, stopCondition));
                stopConditionFeatureClasses.Add(fc);
                stopConditions.Add(sqlStopCondition.ToString());
            }

            // ret is never filled, so the offset is 0 and the condition names are numbered from 1.
            return CreateStopConditions(templateName, ret.Count, stopConditionFeatureClasses, stopConditions);
        }

        [NotNull]
        public override List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs([NotNull] LogicalTopology topology, [NotNull] string templateName,
                                                                                                     [NotNull] IDictionary<string, string> attributeNamesToConditions,
                                                                                                     [NotNull] IDictionary<string, string> fcToSpecialStopCondition)
        {
            // Passing null for featureClasses means every base class of the topology is
            // considered.
            return CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, null, attributeNamesToConditions, fcToSpecialStopCondition);
        }

        /// <summary>
        /// Returns only the placeholder that CreateStopConditionSkeleton writes to its out
        /// parameter for this single feature class.
        /// </summary>
        public override string GetStopConditionFidHolder([NotNull] FeatureClass featureClass, [NotNull] LogicalTopology topology)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            string stopCondition;
            Autodesk.Map.IM.LogicalTopology.Tracing.LogicalTracing.CreateStopConditionSkeleton(featureClass, out stopCondition);
            return stopCondition;
        }

        public string GetTemplateName(NASearchTemplateType templateType)
        {
            return templateNameDictionary[templateType].Key;
        }

        [NotNull]
        private static List<NetworkSearchCondition> CreateStopConditions(string templateName, int nameIndexOffset, List<FeatureClass> fcs, List<string> conditionSqls)
        {
            // The two lists are parallel: entry i of conditionSqls belongs to entry i of fcs. A
            // length mismatch would misalign the SQL and its class inside the skeletons.
            if (fcs.Count != conditionSqls.Count)
            {
                throw new InvalidOperationException();
            }

            var ret = new List<NetworkSearchCondition>();

            int limit = 5; // limit because LogicalTrace crashes when more feature classes are stored in one condition
            var conditionSkeletons = new List<string>();
            string fidPlaceholder = null;
            for (int index = 0; index < fcs.Count;)
            {
                // Takes the smaller of limit and the number of classes left. For example, 12
                // classes give chunks of 5, 5 and 2, which become three conditions. An empty fcs
                // list gives no chunks and an empty result.
                int count = fcs.Count < index + limit ? fcs.Count - index : limit;
                var range = new List<FeatureClass>(fcs.GetRange(index, count));
                var conditionRange = new List<string>(conditionSqls.GetRange(index, count));
                index += count;

                // Each chunk gets its own skeleton and fidPlaceholder from LogicalTracing. That
                // one placeholder is put into the {0} slot of every SQL in the chunk.
                string conditionSkeleton = Autodesk.Map.IM.LogicalTopology.Tracing.LogicalTracing.CreateStopConditionSkeleton(range, out fidPlaceholder);
                // Set fid placeholder, e.g. generate for each fc a cond. in form fc.fid = &fidFor<featureclassname>
                for (int i = 0; i < conditionRange.Count; i++)
                {
                    conditionRange[i] = string.Format(CultureInfo.InvariantCulture, conditionRange[i], fidPlaceholder);
                }
                // The chunk's SQLs fill the skeleton's format slots by position. string.Format
                // raises a FormatException if the skeleton refers to a slot index at or beyond the
                // chunk's count.
                conditionSkeletons.Add(string.Format(CultureInfo.InvariantCulture, conditionSkeleton, conditionRange.ToArray()));
            }

            for (int index = 0; index < conditionSkeletons.Count; index++)
            {
                var stopCondition = new NetworkSearchCondition();
                stopCondition.IsCost = false;
                stopCondition.Type = NetworkSearchCondition.ConditionType.NodeCondition;
                // The conditions built here start active, whereas the find-alternative-supply
                // condition starts inactive.
                stopCondition.Active = true;
                // The number is 1-based and shifted by nameIndexOffset. For example, with an
                // offset of 0, the third chunk's condition is named with 3.
                stopCondition.Name = string.Format(CultureInfo.CurrentCulture,
                                                   Resources.StopConditionNameFormat,
                                                   index + nameIndexOffset + 1,
                                                   templateName);
                stopCondition.SqlStatement = conditionSkeletons[index];
                ret.Add(stopCondition);
            }
            return ret;
        }
    }
}
