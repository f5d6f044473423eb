using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.Modules.Water.Tracing
{
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

  /// <summary>
  /// This factory creates tracing templates (NetworkSearchTemplates) that will be cached in the open diagram.
  /// </summary>
  internal static class TopologySearchTemplatesFactory
  {
    #region Private Fields
    /// <summary> Template for network searching and tracing conditions.</summary>
    private const string ConditionTemplate = "SELECT 1 FROM {0} WHERE fid = {1}";

    /// <summary>The valve's <see cref="ValveStateId"/> column.</summary>
    private const string ValveStateAttribute = "ID_VALVE_STATE";

    /// <summary>
    /// Dictionary containing the unique name for each enum type, as well as the name of the logical topology that will be used by the template.
    /// Note: The template names have to have unique names.
    /// </summary>
    private static readonly HashMap<SearchTemplateType, KeyValuePair<string, string>> templateNameDictionary = InitTemplateNameDictionary();

    private static TBConnection connection;
    private static LogicalTopology logicalTopology;
    private static List<NetworkSearchCondition> stopConditions = null;

    #endregion

    #region Initialisers
    private static HashMap<SearchTemplateType, KeyValuePair<string, string>> InitTemplateNameDictionary()
    {
      HashMap<SearchTemplateType, KeyValuePair<string, string>> templateNameDictionary = new HashMap<SearchTemplateType, KeyValuePair<string, string>>();
      templateNameDictionary.Add(GetDictEntry(SearchTemplateType.FindConnected, Resources.SearchTemplateNameFindConnected, "WA"));
      templateNameDictionary.Add(GetDictEntry(SearchTemplateType.FindShortestPath, Resources.SearchTemplateNameFindShortestPath, "WA"));

      return templateNameDictionary;
    }

    /// <summary>
    /// Helper method to create a new dictionary entry.
    /// </summary>
    /// <param name="type">Template type.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="topologyName">Name of the logical topology that is used.</param>
    private static KeyValuePair<SearchTemplateType, KeyValuePair<string, string>> GetDictEntry(SearchTemplateType type, string templateName, string topologyName)
    {
      return new KeyValuePair<SearchTemplateType, KeyValuePair<string, string>>(type, new KeyValuePair<string, string>(templateName, topologyName));
    }
    #endregion

    #region Private Properties
    /// <summary>
    /// Open Diagram.
    /// </summary>
    private static TBConnection TBConnection
    {
      get { return connection; }
    }

    /// <summary>
    /// Logical Topology.
    /// </summary>
    private static LogicalTopology LogicalTopology
    {
      get { return logicalTopology; }
    }

    /// <summary>
    /// List of the network stop conditions.
    /// </summary>
    private static List<NetworkSearchCondition> StopConditions
    {
      get { return stopConditions; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// This method returns a topology search template that matches the given type.
    /// If the open diagram contains already a fitting template, this will be returned.
    /// Otherwise, a new template will be created in the open diagram.
    /// </summary>
    /// <param name="type">Type of the topology search template.</param>
    /// <param name="tbConnection">Diagram used connection</param>
    /// <returns>NetworkSearchTemplate</returns>
    internal static NetworkSearchTemplate GetOrCreateTemplate(SearchTemplateType type, TBConnection tbConnection)
    {
      if (!Enum.IsDefined(typeof(SearchTemplateType), type))
        throw new ArgumentException("Not valid enum value.", "type");
      if (tbConnection == null)
        throw new ArgumentNullException("tbConnection");

      KeyValuePair<string, string> templateName = templateNameDictionary[type];
      string templateTitle = templateName.Key;

      // These static fields are overwritten on every call and read by the helpers below, so calls
      // on different connections must not overlap.
      connection = tbConnection;
      logicalTopology = (LogicalTopology)TBConnection.Topologies[templateName.Value];
      if (logicalTopology == null)
        throw new InvalidOperationException("The WA topology is not found.");

      // An existing template with this name is returned as is, without checking or refreshing its
      // stop conditions.
      NetworkSearchTemplate template = FindNetworkSearchTemplate(templateTitle);
      if (template != null)
        return template;

      string comment = string.Format(CultureInfo.CurrentCulture, Resources.TracingTemplateCommentFormat, templateTitle);

      // Stop conditions are only built when the template does not exist yet, because building them
      // may read and add to the topology's conditions.
      stopConditions = GetStopConditions(tbConnection);
      if (stopConditions == null || stopConditions.Count == 0)
        throw new InvalidOperationException("The list of network stop conditions is null or empty.");

      switch (type)
      {
        case SearchTemplateType.FindConnected:
          return CreateFindConnectedTemplate(templateTitle, comment);
        case SearchTemplateType.FindShortestPath:
          return CreateFindShortestPathTemplate(templateTitle, comment);
        default:
          throw new NotImplementedException("The given network search template type is not implemented, yet.");
      }
    }

    private static NetworkSearchTemplate CreateFindConnectedTemplate(string templateName, string templateComment)
    {
      NetworkSearchTemplate template = CreateTracingTemplate(templateName, templateComment, NetworkSearchTemplate.TraceType.Reachability, NetworkSearchTemplate.TraceDirection.Both);

      return template;
    }

    private static NetworkSearchTemplate CreateFindShortestPathTemplate(string templateName, string templateComment)
    {
      NetworkSearchTemplate template = CreateTracingTemplate(templateName, templateComment, NetworkSearchTemplate.TraceType.ShortestPath, NetworkSearchTemplate.TraceDirection.Both);

      return template;
    }

    private static string BuildValveStateIdCondition(Connection connection, params ValveStateId[] possibleStopStates)
    {
      long[] possibleStopStateIds = new long[possibleStopStates.Length];
      for (int i = 0; i < possibleStopStateIds.Length; i++)
      {
        possibleStopStateIds[i] = (int)possibleStopStates[i];
      }
      ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
      return sqlBuilder.BuildInCondition(ValveStateAttribute, Data.Provider.DbDataType.Int32, possibleStopStateIds, connection.GetSchemaInfo().GetLazyAttribute("WA_VALVE", ValveStateAttribute));
    }

    private static string BuildDispositionStateIdCondition(Connection connection, params DispositionStateId[] possibleStopStates)
    {
      long[] possibleStopStateIds = new long[possibleStopStates.Length];
      for (int i = 0; i < possibleStopStateIds.Length; i++)
      {
        possibleStopStateIds[i] = (int)possibleStopStates[i];
      }
      ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
      return sqlBuilder.BuildInCondition("ID_DISPOSITION_STATE", Data.Provider.DbDataType.Int32, possibleStopStateIds, connection.GetSchemaInfo().GetLazyAttribute("WA_VALVE", "ID_DISPOSITION_STATE"));
    }

    /// <summary>
    /// Helper method to search for a network search template with a given template name.
    /// </summary>
    /// <param name="templateName">Name of the search template.</param>
    /// <returns>NetworkSearchTemplate</returns>
    private static NetworkSearchTemplate FindNetworkSearchTemplate(string templateName)
    {
      NetworkSearchTemplate searchTemplate = null;
      foreach (NetworkSearchTemplate item in LogicalTopology.NetworkSearchTemplates)
      {
        // Matching ignores case and follows the current culture, so a template renamed only in
        // case is still found.
        if (String.Equals(item.Name, templateName, StringComparison.CurrentCultureIgnoreCase))
        {
          searchTemplate = item;
          break;
        }
      }
      return searchTemplate;
    }

    private static List<NetworkSearchCondition> GetStopConditions(Connection connection)
    {
      List<NetworkSearchCondition> stopConditions = new List<NetworkSearchCondition>();

      // Closed valves
      Dictionary<string, string> stopConditionsPerValveState = new Dictionary<string, string>();
      stopConditionsPerValveState.Add("WA_VALVE", BuildValveStateIdCondition(connection, ValveStateId.Closed));
      stopConditions.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(Resources.StopConditionNameStopAtValve, null, stopConditionsPerValveState));

      // Disposition State
      Dictionary<string, string> stopConditionsDispPerAttributeName = new Dictionary<string, string>();
      stopConditionsDispPerAttributeName.Add("ID_DISPOSITION_STATE", 
        BuildDispositionStateIdCondition(connection, 
        DispositionStateId.IncompleteOrUnfinished, DispositionStateId.AbandonedInPlace, DispositionStateId.Buried, DispositionStateId.PermanentlyRetired));
      stopConditions.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(Resources.StopConditionNameDispositionState, stopConditionsDispPerAttributeName));

      // Exceptions
      Dictionary<string, string> stopConditionsPerSpecialFc = new Dictionary<string, string>();
      // "1=1" always matches, so any reservoir or pump found by the fid filter stops the trace.
      stopConditionsPerSpecialFc.Add("WA_RESERVOIR", "1=1");
      stopConditionsPerSpecialFc.Add("WA_PUMP", "1=1");
      // Null is passed for the attribute map so only the special classes above produce conditions
      // in this group.
      stopConditions.AddRange(CreateGeneralConditionsWithORStatementForAllFcs(Resources.StopConditionNameStopAtReservoirPump, null, stopConditionsPerSpecialFc));

      return stopConditions;
    }

    /// <summary>
    /// Foreach feature class with geometry that is part of the topology, a CDO will be created that cancels the tracing operation 
    /// if any values of the fields in the second attribute fc in the dictionary value equals any value of the given attribute name.
    /// </summary>
    /// <param name="stopConditionName">General name of the stop conditions.</param>
    /// <param name="attributeNamesToConditions">Dictionary, which has the attribute name for attributes sharing the exact same stop condition per key and a list of all attribute fc names that fit.</param>
    private static List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(string stopConditionName, IDictionary<string, string> attributeNamesToConditions)
    {
      return CreateGeneralConditionsWithORStatementForAllFcs(stopConditionName, attributeNamesToConditions, new Dictionary<string, string>());
    }

    /// <summary>
    /// Foreach feature class with geometry that is part of the topology, a CDO will be created that cancels the tracing operation 
    /// if any values of the fields in one of the attribute fc's in the second dictionary equals any value of the given attribute name, or if the current geometry fc is equal to the key value of the third dictionary if its values is equal to the given keys name.
    /// </summary>
    /// <param name="stopConditionName">General name of the stop conditions.</param>
    /// <param name="attributeNamesToConditions">Dictionary, which has the attribute name for attributes sharing the exact same stop condition per key and a list of all attribute fc names that fit to this condition.</param>
    private static List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(string stopConditionName, IDictionary<string, string> attributeNamesToConditions, IDictionary<string, string> fcToSpecialStopCondition)
    {
      List<NetworkSearchCondition> conditions = new List<NetworkSearchCondition>();
      MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> geomClassToAttributeFcs = GetGeomToAttributFcFromTopology();
      ICollection<FeatureClass> featureClasses;
      foreach (FeatureClass fc in geomClassToAttributeFcs.Keys)
      {
        if (geomClassToAttributeFcs.TryGetValue(fc, out featureClasses))
        {
          List<FeatureClass> usedAttributeFcs = new List<FeatureClass>();
          List<string> conditions4Sqls = new List<string>();

          foreach (FeatureClass attributeFc in featureClasses)
          {
            string stopConditionSql = null;

            // Special stop condition
            if (fcToSpecialStopCondition.ContainsKey(attributeFc.Name))
            {
              stopConditionSql = fcToSpecialStopCondition[attributeFc.Name];
            }
            // General stop condition (over all fc's)
            else if ((stopConditionSql == null) && (attributeNamesToConditions != null) && (attributeNamesToConditions.Count > 0))
            {
              foreach (string attributeName in attributeNamesToConditions.Keys)
              {
                if (attributeFc.Attributes.Contains(attributeName))
                {
                  // Several matching attributes are joined with OR, so any one of them being in a
                  // stop value stops the trace.
                  if (stopConditionSql == null)
                    stopConditionSql = attributeNamesToConditions[attributeName];
                  else
                    stopConditionSql = string.Format(CultureInfo.InvariantCulture, "{0} OR {1}", stopConditionSql, attributeNamesToConditions[attributeName]);
                }
              }
            }

            // Build SQL
            if (stopConditionSql != null)
            {
              StringBuilder sb = new StringBuilder();
              // The fid placeholder is filled with a literal "{0}" so a later Format call in
              // CreateStopConditions can substitute the link id from the skeleton.
              sb.Append(string.Format(CultureInfo.InvariantCulture, ConditionTemplate, attributeFc.Name, "{0}"));
              // The stop SQL is wrapped in parentheses so an OR chain of several attribute
              // conditions stays bound to the fid filter.
              sb.Append(string.Format(CultureInfo.InvariantCulture, " AND ({0})", stopConditionSql));
              usedAttributeFcs.Add(attributeFc);
              conditions4Sqls.Add(sb.ToString());
            }
          }

          if ((usedAttributeFcs.Count > 0) && (conditions4Sqls.Count > 0))
          {
            // conditions.Count is passed as the name offset so numbering continues across geometry
            // classes within one stop condition group.
            conditions.AddRange(CreateStopConditions(stopConditionName, conditions.Count, fc, usedAttributeFcs, conditions4Sqls));
          }
        }
      }
      return conditions;
    }

    private static MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> GetGeomToAttributFcFromTopology()
    {
      Utility utility = null;
      // The first utility bound to this topology is used; with none, the map is empty and no
      // conditions are built, which GetOrCreateTemplate then rejects.
      foreach (Utility item in LogicalTopology.Connection.Utilities)
      {
        if (item.Topology.ID == LogicalTopology.ID)
        {
          utility = item;
          break;
        }
      }

      MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> geomClassToAttributeFcs = new MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>>(ListManipulator<FeatureClass>.Instance);
      if (utility != null)
      {
        foreach (UtilityEntity utilityEntity in utility.Dictionary)
        {
          // One geometry class can map to several attribute classes, and each of them gets its own
          // condition SQL.
          geomClassToAttributeFcs.AddValue(utilityEntity.GeomFeatureClass, utilityEntity.AttrFeatureClass);
        }
      }
      return geomClassToAttributeFcs;
    }

    /// <summary>
    /// Creates a traicing template with the required topology network search conditions.
    /// </summary>
    /// <param name="templateName">Tracing name</param>
    /// <param name="templateComment">Comment for the tracing</param>
    /// <param name="tracingType">Type of the trace operaion, i.e. find connected</param>
    /// <param name="traceDirection">The direction for propagating, i.e. both directions</param>
    /// <returns>NetworkSearchTemplate</returns>
    internal static NetworkSearchTemplate CreateTracingTemplate(string templateName, string templateComment, NetworkSearchTemplate.TraceType tracingType,
      NetworkSearchTemplate.TraceDirection traceDirection)
    {
      NetworkSearchTemplate tracingtemplate = new NetworkSearchTemplate()
      {
        Name = templateName,
        Comment = templateComment,
        Type = tracingType,
        Direction = traceDirection,
        Active = true
      };
      foreach (NetworkSearchCondition condition in StopConditions)
      {
        // Shared stop conditions are added to the topology only once, though every new template
        // references all of them.
        if (!LogicalTopology.NetworkSearchConditions.Contains(condition))
        {
          LogicalTopology.NetworkSearchConditions.Add(condition);
        }
        tracingtemplate.Conditions.Add(new NetworkSearchTemplateCondition(condition));
      }
      LogicalTopology.NetworkSearchTemplates.Add(tracingtemplate);
      return tracingtemplate;
    }

    /// <summary>
    /// Creates a list of stop conditions.
    /// </summary>
    /// <param name="nameIndexOffset">Name index offset for the stop condition names.</param>
    /// <param name="geomFc">Feature class (geometry).</param>
    /// <param name="attributeFcs">List of attribute feature classes.</param>
    /// <param name="conditionSqls">SQL to check whether there is a stop condition.</param>
    private static IList<NetworkSearchCondition> CreateStopConditions(string stopConditionName, int nameIndexOffset, FeatureClass geomFc, List<FeatureClass> attributeFcs, List<string> conditionSqls)
    {
      // The two lists are read by index in parallel, so a length mismatch would pair SQL with the
      // wrong attribute class.
      if (attributeFcs.Count != conditionSqls.Count)
      {
        throw new InvalidOperationException("The number of items in the collection of attributes with stop conditions and the number of stop condition sql's is not equal.");
      }

      List<NetworkSearchCondition> condition = new List<NetworkSearchCondition>();

      List<string> sqlsToUse = new List<string>();
      int j = 0;
      while (j < attributeFcs.Count)
      {
        // Attribute classes are grouped in chunks of at most five per skeleton, so seven classes
        // give two conditions: one with five and one with two.
        int maxCount = ((attributeFcs.Count < (j + 5))) ? (attributeFcs.Count - j) : 5;
        List<FeatureClass> attributeFcsToUse = new List<FeatureClass>(attributeFcs.GetRange(j, maxCount));
        List<string> conditionSqlToUse = new List<string>(conditionSqls.GetRange(j, maxCount));
        j += maxCount;

        // building chain
        string linkSqlId;
        string function = ElementFinder.CreateStopConditionSkeleton(geomFc, attributeFcsToUse, out linkSqlId);
        for (int i = 0; i < conditionSqlToUse.Count; i++)
        {
          // Each condition still holds the "{0}" placeholder left by ConditionTemplate; it is
          // replaced here with the link id of this chunk's skeleton.
          conditionSqlToUse[i] = string.Format(CultureInfo.InvariantCulture, conditionSqlToUse[i], linkSqlId);
        }
        // The skeleton is itself a format string whose placeholders take the chunk's condition
        // SQLs in order, so the arrays must line up index for index.
        sqlsToUse.Add(string.Format(CultureInfo.InvariantCulture, function, conditionSqlToUse.ToArray()));
      }

      for (int i = 0; i < sqlsToUse.Count; i++)
      {
        // Search for CDO that might already exist within the diagram.
        NetworkSearchCondition cdoStopCondition = null;
        // Names are numbered from nameIndexOffset + 1, so conditions of the same group built for
        // several geometry classes get distinct, stable names and can be found again on a later
        // run.
        string stopConditionNameAndIndex = string.Format(CultureInfo.CurrentCulture, Resources.StopConditionNameFormat, stopConditionName, (i + nameIndexOffset + 1));
        foreach (NetworkSearchCondition existingCondition in LogicalTopology.NetworkSearchConditions)
        {
          // An existing condition with the same name is reused and its SQL is left as it is, even
          // if the newly built SQL differs.
          if (existingCondition.Name == stopConditionNameAndIndex)
          {
            cdoStopCondition = existingCondition;
            break;
          }
        }

        // Create new CDO if not already existing
        if (cdoStopCondition == null)
        {
          cdoStopCondition = new NetworkSearchCondition()
          {
            IsCost = false,
            Type = NetworkSearchCondition.ConditionType.NodeCondition,
            Active = true,
            Name = stopConditionNameAndIndex,
            SqlStatement = sqlsToUse[i]
          };
        }

        condition.Add(cdoStopCondition);
      }

      return condition;
    }
    #endregion
  }
}
