using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.WasteWater.Tracing
{
    /// <summary>
    /// Factory class responsible for creating the templates/conditions for all trace operations.
    /// </summary>
    internal static class TopologySearchTemplatesFactory
    {
        #region Fields

        /// <summary>
        /// Condition template .
        /// </summary>
        private const string ConditionTemplate = "SELECT 1 FROM {0} WHERE fid = {1}";

        /// <summary>
        /// The connection used for the last requested template.
        /// </summary>
        private static TBConnection connection;

        /// <summary>
        /// The topology used for the last requested template.
        /// </summary>
        private static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology;

        /// <summary>
        /// The stop conditions used for creating templates.
        /// </summary>
        private static List<NetworkSearchCondition> stopConditions;

        /// <summary>
        /// Dictionary to lookup for template identifiers.
        /// </summary>
        private static readonly HashMap<SearchTemplateType, KeyValuePair<string, string>> templateNameDictionary =
            InitTemplateNameDictionary();
        #endregion

        #region properties

        /// <summary>
        /// Gets the TBConnection object.
        /// </summary>
        private static TBConnection TBConnection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the LogicalTopology object.
        /// </summary>
        private static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology LogicalTopology
        {
            get { return logicalTopology; }
        }

        /// <summary>
        /// Gets the list of stop conditions.
        /// </summary>
        private static List<NetworkSearchCondition> StopConditions
        {
            get { return stopConditions; }
        }

        #endregion

        #region Initalizers

        /// <summary>
        /// Initialize the templateNameDictionary. For each template type the resource id for the template name 
        /// and the topology name are stored. Based on this identifer the factory searches the topology 
        /// or creates a new template.
        /// </summary>
        /// <returns>
        /// Dictionary of template name and topology name.
        /// </returns>
        private static HashMap<SearchTemplateType, KeyValuePair<string, string>> InitTemplateNameDictionary()
        {
            HashMap<SearchTemplateType, KeyValuePair<string, string>> dictionary = 
                new HashMap<SearchTemplateType, KeyValuePair<string, string>>();

            dictionary.Add(GetDictEntry(SearchTemplateType.FindConnected, 
                Resources.SearchTemplateNameFindConnected, "WW"));

            dictionary.Add(GetDictEntry(SearchTemplateType.CycleDetection, 
                Resources.SearchTemplateNameCycleDetection, "WW"));
            return dictionary;
        }

        /// <summary>
        /// Creates one entry of the templateNameDictionary.
        /// </summary>
        /// <param name="type">
        /// The search template type.
        /// </param>
        /// <param name="templateName">
        /// The name of the template.
        /// </param>
        /// <param name="topologyName">
        /// The topology name used by the template.
        /// </param>
        /// <returns>
        /// Dictionary entry.
        /// </returns>
        private static KeyValuePair<SearchTemplateType, KeyValuePair<string, string>> GetDictEntry(SearchTemplateType 
            type, string templateName, string topologyName)
        {
            return new KeyValuePair<SearchTemplateType, KeyValuePair<string, string>>(
                type, new KeyValuePair<string, string>(templateName, topologyName));
        }

        #endregion

        /// <summary>
        /// Gets or creates a template based on the given enum value.
        /// </summary>
        /// <param name="type">
        /// The template type.
        /// </param>
        /// <param name="tbConnection">
        /// The connection where the topology is that should be used for tracing.
        /// </param>
        /// <returns>
        /// The network template used for tracing.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The TBConnection object is null.
        /// </exception>
        /// <exception cref="NotImplementedException">
        /// There is not (yet) an implementation for the requested template type.
        /// </exception>
        internal static NetworkSearchTemplate GetOrCreateTemplate(SearchTemplateType type, TBConnection tbConnection)
        {
            // Values cast from integers that are not defined in the enum are rejected before the
            // dictionary lookup.
            if (!Enum.IsDefined(typeof(SearchTemplateType), type))
            {
                throw new ArgumentException("Not valid enum value.", "type");
            }
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            KeyValuePair<string, string> templateSettingKey = templateNameDictionary[type];
            string templateName = templateSettingKey.Key;

            // These are static fields shared by the helper methods, so calls from several threads
            // could overwrite each other's connection and topology.
            connection = tbConnection;
            logicalTopology = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)TBConnection.Topologies[templateSettingKey.Value];
            if (LogicalTopology == null)
            {
                throw new InvalidOperationException("The WW topology is not found.");
            }

            // An existing template is returned before any stop conditions are built, so changes to
            // the conditions do not affect templates already stored.
            NetworkSearchTemplate template = FindNetworkSearchTemplate(templateName);
            if (template != null)
            {
                return template;
            }

            string templateComment = string.Format(CultureInfo.CurrentCulture,
                Resources.TracingTemplateCommentFormat, templateName);

            stopConditions = GetStopConditions(tbConnection);
            // A template with no stop conditions is refused. This happens when the topology has no
            // attribute class that matches any rule.
            if (StopConditions == null || StopConditions.Count == 0)
            {
                throw new InvalidOperationException("The list of network stop conditions is null or empty.");
            }
            switch (type)
            {
                case SearchTemplateType.FindConnected:
                    return CreateFindConnectedTemplate(templateName, templateComment);
                case SearchTemplateType.CycleDetection:
                    return CreateCycleDetectionTemplate(templateName, templateComment);
                default:
                    throw new NotImplementedException("The given network search template type is not implemented, yet.");
            }
        }

        /// <summary>
        /// Creates the WasteWater specific find connected template. 
        /// </summary>
        /// <param name="templateName">
        /// Name of the template.
        /// </param>
        /// <param name="templateComment">
        /// Comment for the template.
        /// </param>
        /// <returns>
        /// The Network serach template for the FindConnected Trace.
        /// </returns>
        private static NetworkSearchTemplate CreateFindConnectedTemplate(string templateName, string templateComment)
        {
            NetworkSearchTemplate template = CreateTracingTemplate(templateName, templateComment,
                NetworkSearchTemplate.TraceType.Reachability,
                NetworkSearchTemplate.TraceDirection.Forward);
            return template;
        }

        /// <summary>
        /// Creates the WasteWater specific cycel detection template. 
        /// </summary>
        /// <param name="templateName">
        /// Name of the template.
        /// </param>
        /// <param name="templateComment">
        /// Comment for the template.
        /// </param>
        /// <returns>
        /// The Network serach template for the Cycle Trace.
        /// </returns>
        private static NetworkSearchTemplate CreateCycleDetectionTemplate(string templateName, string templateComment)
        {
            NetworkSearchTemplate template = CreateTracingTemplate(templateName, templateComment,
                NetworkSearchTemplate.TraceType.CycleDetection,
                NetworkSearchTemplate.TraceDirection.Forward);
            return template;
        }

        /// <summary>
        /// Builds a query condition looking for all elements with a dispositon state id that equals given 
        /// possible stop states
        /// </summary>
        /// <param name="connection">
        /// the connection used to know which sql dialect should be used.
        /// </param>
        /// <param name="possibleStopStates">
        /// The disposition states that should be included in the condition.
        /// </param>
        /// <returns>
        /// The condition attribute in WHERE clause.
        /// </returns>
        private static string BuildDispositionStateIdCondition(Connection connection, 
            params DispositionStateId[] possibleStopStates)
        {
            long[] intVals = new long[possibleStopStates.Length];

            for (int i = 0; i < intVals.Length; i++)
            {
                // The enum values are stored as long because the IN condition is built as Int64.
                intVals[i] = (int)possibleStopStates[i];
            }
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            ISchemaInfo schemaInfo = connection.GetSchemaInfo();

            // The lazy attribute comes from WW_VALVE whichever class the condition is later
            // applied to. The condition text only names the column.
            return sqlBuilder.BuildInCondition("ID_DISPOSITION_STATE", DbDataType.Int64, intVals,
                schemaInfo.GetLazyAttribute("WW_VALVE", "ID_DISPOSITION_STATE"));
        }

        /// <summary>
        /// Builds a query condition looking for all elements with a discharge type id that equals given 
        /// possible stop states
        /// </summary>
        /// <param name="connection">
        /// the connection used to know which sql dialect should be used.
        /// </param>
        /// <param name="possibleStopStates">
        /// The discharge types that should be included in the condition.
        /// </param>
        /// <returns>
        /// The condition attribute in WHERE clause.
        /// </returns>
        private static string BuildDischargeIdCondition(Connection connection,
            params DischargeType[] possibleStopStates)
        {
            long[] intVals = new long[possibleStopStates.Length];

            for (int i = 0; i < intVals.Length; i++)
            {
                intVals[i] = (int)possibleStopStates[i];
            }
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            ISchemaInfo schemaInfo = connection.GetSchemaInfo();

            return sqlBuilder.BuildInCondition("ID_DISCHARGE_TYPE", DbDataType.Int64, intVals,
                schemaInfo.GetLazyAttribute("WW_DISCHARGE", "ID_DISCHARGE_TYPE"));
        }

        /// <summary>
        /// Looks for a search template in the topology with a specified name.
        /// </summary>
        /// <param name="templateName">
        /// The name of the template.
        /// </param>
        /// <returns>the found NetworkSearchTemplate with the given name or null.</returns>
        private static NetworkSearchTemplate FindNetworkSearchTemplate(string templateName)
        {
            NetworkSearchTemplate foundTemplate = null;

            foreach (NetworkSearchTemplate template in LogicalTopology.NetworkSearchTemplates)
            {
                // The name match ignores case under the current culture, so templates whose names
                // differ only in case count as the same.
                if (string.Equals(template.Name, templateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    foundTemplate = template;
                    break;
                }
            }
            return foundTemplate;
        }

        /// <summary>  
        /// Gets a list of predefined sql strings as network stop conditions.
        /// </summary>
        /// <param name="connection">
        /// Connection where the given topology's logical connection resides.
        /// </param>
        /// <returns>The list of stop conditions.</returns>
        private static List<NetworkSearchCondition> GetStopConditions(Connection connection)
        {
            List<NetworkSearchCondition> retValue = new List<NetworkSearchCondition>();

            Dictionary<string, string> attributNameToConditionMapForGeneralStopCondition =
                new Dictionary<string, string>();

            // This holds for every attribute class that has ID_DISPOSITION_STATE, so retired,
            // blocked, closed and similar assets end the trace.
            attributNameToConditionMapForGeneralStopCondition.Add("ID_DISPOSITION_STATE",
                BuildDispositionStateIdCondition(connection, DispositionStateId.AbandonedInPlace,
                    DispositionStateId.Blocked, DispositionStateId.Buried, DispositionStateId.IncompleteOrUnfinished, 
                    DispositionStateId.PermanentlyRetired, DispositionStateId.Close));

            retValue.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(
                Properties.Resources.StopConditionNameDispositionState, 
                attributNameToConditionMapForGeneralStopCondition));

            Dictionary<string, string> fcToSpecialStopCondition = new Dictionary<string, string>();

            // "1=1" makes every element of these classes a stop, whatever its attributes.
            fcToSpecialStopCondition.Add("WW_TREATMENT_PLANT", "1=1");
            fcToSpecialStopCondition.Add("WW_PUMP", "1=1");

            retValue.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(
                Properties.Resources.StopConditionNameStopAtTreatmentPlantPump, 
                null,
                fcToSpecialStopCondition));

            Dictionary<string, string> attributNameToConditionMapForGeneralDischarge =
                new Dictionary<string, string>();

            // The key here is a feature class name, not an attribute name, because this map is
            // passed as the special-per-class map. So only WW_DISCHARGE rows with an Overflow type
            // stop the trace.
            attributNameToConditionMapForGeneralDischarge.Add("WW_DISCHARGE",
                BuildDischargeIdCondition(connection, DischargeType.Overflow));

            retValue.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(
                Properties.Resources.StopConditionNameDischarge,
                null,
                attributNameToConditionMapForGeneralDischarge));

            return retValue;
        }

        /// <summary>
        /// Creates the general stop conditions with an OR statement based on the topology.
        /// </summary>
        /// <param name="stopConditionName">
        /// The stop condition name.
        /// </param>
        /// <param name="attributeNamesToConditions">
        /// The attribute names to conditions.
        /// </param>
        /// <returns>
        /// The created network search conditions.
        /// </returns>
        private static List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(
            string stopConditionName,
            IDictionary<string, string> attributeNamesToConditions)
        {
            return CreateGeneralConditionsWithORStatementForAllFcs(stopConditionName, attributeNamesToConditions,
                new Dictionary<string, string>());
        }

        /// <summary>
        /// Creates the general conditions with an OR statement for all fcs.
        /// </summary>
        /// <param name="stopConditionName">
        /// Name of the stop condition.
        /// </param>
        /// <param name="attributeNamesToConditions">
        /// The attribute names to conditions.
        /// </param>
        /// <param name="fcToSpecialStopCondition">
        /// The fc to special stop condition.
        /// </param>
        /// <returns>
        /// The list of network search conditions.
        /// </returns>
        private static List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(
            string stopConditionName,
            IDictionary<string, string> attributeNamesToConditions,
            IDictionary<string, string> fcToSpecialStopCondition)
        {
            List<NetworkSearchCondition> retValue = new List<NetworkSearchCondition>();
            MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> geomToAttributFc =
                GetGeomToAttributFcFromTopology();
            foreach (FeatureClass geomFc in geomToAttributFc.Keys)
            {
                ICollection<FeatureClass> attributeFcs = null;
                if (geomToAttributFc.TryGetValue(geomFc, out attributeFcs))
                {
                    List<FeatureClass> foundFcsForWhichStopConditionApplies = new List<FeatureClass>();
                    List<string> foundSubconditionsForWhichStopConditionApplies = new List<string>();

                    foreach (FeatureClass attributerFc in attributeFcs)
                    {
                        string subCondition = null;

                        // A special condition for this class name takes precedence, and the
                        // attribute conditions are then not applied to it.
                        if (fcToSpecialStopCondition.ContainsKey(attributerFc.Name))
                        {
                            subCondition = fcToSpecialStopCondition[attributerFc.Name];
                        }
                        else if (attributeNamesToConditions != null && attributeNamesToConditions.Count > 0)
                        {
                            foreach (string attributeName in attributeNamesToConditions.Keys)
                            {
                                // Only the attributes this class actually has are ORed together. A
                                // class with none of them gets no stop condition.
                                if (attributerFc.Attributes.Contains(attributeName))
                                {
                                    if (subCondition == null)
                                    {
                                        subCondition = attributeNamesToConditions[attributeName];
                                    }
                                    else
                                    {
                                        subCondition =
                                            string.Format(CultureInfo.InvariantCulture, "{0} OR {1}", subCondition,
                                                attributeNamesToConditions[attributeName]);
                                    }
                                }
                            }
                        }

                        if (subCondition != null)
                        {
                            System.Text.StringBuilder conditionBuilder = new System.Text.StringBuilder();
                            // The fid value is left as the literal "{0}", which is filled with the
                            // geometry parameter later in CreateStopConditions.
                            conditionBuilder.Append(string.Format(CultureInfo.InvariantCulture, ConditionTemplate,
                                attributerFc.Name, "{0}"));

                            conditionBuilder.Append(string.Format(CultureInfo.InvariantCulture, " AND ({0})",
                                subCondition));

                            foundFcsForWhichStopConditionApplies.Add(attributerFc);
                            foundSubconditionsForWhichStopConditionApplies.Add(conditionBuilder.ToString());
                        }
                    }
                        
                    if (foundFcsForWhichStopConditionApplies.Count > 0 && 
                        foundSubconditionsForWhichStopConditionApplies.Count > 0)
                    {
                        // retValue.Count is passed as the name offset so that numbering continues
                        // across geometry classes within one call. It starts again at zero for
                        // each stop-condition kind.
                        retValue.AddRange(
                            CreateStopConditions(stopConditionName, retValue.Count, geomFc,
                                foundFcsForWhichStopConditionApplies, foundSubconditionsForWhichStopConditionApplies));
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Gets the geom to attribut fc from topology.
        /// </summary>
        /// <returns>
        /// The multi hash map containing the the geom and attribute fc as key pairs.
        /// </returns>
        private static MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> GetGeomToAttributFcFromTopology()
        {
            Utility topoUtility = null;
            // If no utility refers to this topology, the map is empty and no stop conditions are
            // produced.
            foreach (Utility utility in LogicalTopology.Connection.Utilities)
            {
                if (utility.Topology.ID == LogicalTopology.ID)
                {
                    topoUtility = utility;
                    break;
                }
            }

            MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> retValue = new MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>>(
                ContainerManipulators.ListManipulator<FeatureClass>.Instance);

            if (topoUtility != null)
            {
                foreach (UtilityEntity entity in topoUtility.Dictionary)
                {
                    retValue.AddValue(entity.GeomFeatureClass, entity.AttrFeatureClass);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Inner method for creating a generic tracing template.
        /// </summary>
        /// <param name="templateName">
        /// Name of the template.
        /// </param>
        /// <param name="templateComment">
        /// The template comment.
        /// </param>
        /// <param name="tracingType">
        /// Type of the tracing.
        /// </param>
        /// <param name="traceDirection">
        /// The trace direction.
        /// </param>
        /// <returns>
        /// The created NetworkSEarchTemplate.
        /// </returns>
        internal static NetworkSearchTemplate CreateTracingTemplate(string templateName, string templateComment,
            NetworkSearchTemplate.TraceType tracingType, NetworkSearchTemplate.TraceDirection traceDirection)
        {
            NetworkSearchTemplate retValue = new NetworkSearchTemplate
                                                 {
                                                     Name = templateName,
                                                     Comment = templateComment,
                                                     Type = tracingType,
                                                     Direction = traceDirection,
                                                     Active = true
                                                 };

            foreach (NetworkSearchCondition condition in StopConditions)
            {
                // Conditions are added to the topology only when not already present, because
                // reused conditions may already be there. Every condition is still linked to the
                // new template.
                if (!LogicalTopology.NetworkSearchConditions.Contains(condition))
                {
                    LogicalTopology.NetworkSearchConditions.Add(condition);
                }

                retValue.Conditions.Add(new NetworkSearchTemplateCondition(condition));
            }

            // The template is added to the topology, so a later call finds it by name instead of
            // building it again.
            LogicalTopology.NetworkSearchTemplates.Add(retValue);
            return retValue;
        }

        /// <summary>
        /// Creates stop conditions based on a feature class to which the network is associated with 
        /// feature, bases and statuses.
        /// </summary>
        /// <param name="stopConditionName">
        /// The base name of the stop condition.
        /// </param>
        /// <param name="nameIndexOffset">
        /// Number of previously created stop conditions for a given base name.
        /// </param>
        /// <param name="geomFc">
        /// The feature class holding the geometry.
        /// </param>
        /// <param name="attributeFcs">
        /// the attribute feature classes which are associated with the geometry feature class as network elements.
        /// </param>
        /// <param name="conditionSqls">
        /// The sql conditions to build the cost statement.
        /// </param>
        /// <returns>
        /// The list of network conditions.
        /// </returns>
        private static IList<NetworkSearchCondition> CreateStopConditions(string stopConditionName, int nameIndexOffset,
            FeatureClass geomFc, List<FeatureClass> attributeFcs, List<string> conditionSqls)
        {
            // The two lists are paired by index, so the batching below needs them to be the same
            // length.
            if (attributeFcs.Count != conditionSqls.Count)
            {
                throw new InvalidOperationException(
                    "The number of items in the collection of attributes with stop conditions and the " +
                    "number of stop condition sql's is not equal.");
            }

            IList<NetworkSearchCondition> retValue = new List<NetworkSearchCondition>();
            List<string> sqlConditions = new List<string>();
            string geomParameter = null;
            int i = 0;
            while (i < attributeFcs.Count)
            {
                // Attribute classes are handled in batches of at most five per SQL statement. With
                // 12 classes the batches are 5, 5 and 2, giving three conditions.
                int numOfFcs = attributeFcs.Count < i + 5 ? attributeFcs.Count - i : 5;
                List<FeatureClass> fcsForTrace =
                    new List<FeatureClass>(attributeFcs.GetRange(i, numOfFcs));
                List<string> conditionsForTrace = new List<string>(conditionSqls.GetRange(i, numOfFcs));
                i += numOfFcs;

                // The skeleton builder sets geomParameter for each batch of this geometry class.
                string unformatedStopCondition = ElementFinder.CreateStopConditionSkeleton(geomFc,
                    fcsForTrace, out geomParameter);

                //parametrize with geometry
                for (int j = 0; j < conditionsForTrace.Count; j++)
                {
                    // Each condition still holds the literal "{0}" left by the fid placeholder, so
                    // this puts the geometry parameter name in as the fid value. With "WW_PUMP"
                    // the condition becomes "SELECT 1 FROM WW_PUMP WHERE fid = <geomParameter> AND
                    // (1=1)".
                    conditionsForTrace[j] = string.Format(CultureInfo.InvariantCulture, conditionsForTrace[j], geomParameter);
                }
                    
                // The skeleton's placeholders are filled by position from the batch's conditions,
                // so the conditions must stay in the same order as fcsForTrace.
                sqlConditions.Add(string.Format(CultureInfo.InvariantCulture, unformatedStopCondition,
                    conditionsForTrace.ToArray()));
            }

            for (int k = 0; k < sqlConditions.Count; k++)
            {
                NetworkSearchCondition networkSearchCondition = null;

                // Names are numbered from nameIndexOffset + 1 so that several geometry classes
                // under one base name get distinct numbers. For example, an offset of 2 and three
                // batches give the numbers 3, 4 and 5.
                string stopConditionNameFormated = string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.StopConditionNameFormat, stopConditionName, k + nameIndexOffset + 1);

                // An existing condition with the same name is reused as it stands, and the newly
                // built SQL is thrown away. Changed SQL therefore only takes effect for names not
                // yet in the topology.
                foreach (NetworkSearchCondition condition in LogicalTopology.NetworkSearchConditions)
                {
                    if (condition.Name == stopConditionNameFormated)
                    {
                        networkSearchCondition = condition;
                        break;
                    }
                }

                if (networkSearchCondition == null)
                {
                    networkSearchCondition = new NetworkSearchCondition
                    {
                        IsCost = false,
                        Type = NetworkSearchCondition.ConditionType.NodeCondition,
                        Active = true,
                        Name = stopConditionNameFormated,
                        SqlStatement = sqlConditions[k]
                    };
                }
                retValue.Add(networkSearchCondition);
            }

            return retValue;
        }
    }
}
