/*
 * Looks up tracing templates and builds SQL stop conditions for the electric logical topology
 * "EL". CreateAllTracingTemplatesWhenNotExist gets a per-connection factory through GetInstance
 * and requests a template for every value of the common and CE template enums. Stop conditions
 * come from the utility dictionary of the topology: GetGeomToAttributFcFromTopology groups
 * attribute feature classes under their geometry class,
 * CreateGeneralConditionsWithORStatementForFcs turns each attribute class into a SELECT 1 test,
 * and CreateStopConditions packs up to five such tests into one skeleton SQL per node condition.
 * The static templateNameDictionary supplies the template and topology name for each CE template
 * type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using NetworkSearchTemplate = Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tracing
{
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
  #region TopologySearchTemplatesFactory

  /// <summary>
  /// This factory creates the electric search template for CE.
  /// </summary>
  internal class TopologySearchTemplatesFactory : CommonTopologySearchTemplatesFactory
  {
    #region static

    #region private members
    /// <summary>
    /// Topology name and element table name handed to the base constructor for every instance of
    /// this factory.
    /// </summary>
    private const string TOPOLOGY_NAME_ELEC = "EL";

    private const string ELEMENT_TABLE_NAME_ELEC = "EL_STR";

    /// <summary>
    /// Key under which GetInstance asks the base registry for an existing factory for a connection.
    /// </summary>
    private const string FactoryName = "TopologySearchTemplateFactory";

    /// <summary>
    /// Maps each CE template type to a pair of template name (Key) and topology name (Value);
    /// GetOrCreateTemplate and GetTemplateName read it by type.
    /// </summary>
    private static readonly HashMap<CESearchTemplateType, KeyValuePair<string, string>>
      templateNameDictionary = InitTemplateNameDictionary();
    #endregion

    #region private methods
    private static HashMap<CESearchTemplateType, KeyValuePair<string, string>>
      InitTemplateNameDictionary()
    {
      var dictionary = new HashMap<CESearchTemplateType, KeyValuePair<string, string>>();

 
      return dictionary;
    }

    private static KeyValuePair<CESearchTemplateType, KeyValuePair<string, string>> GetDictEntry(
      CESearchTemplateType type, 
      string templateName, string topologyName)
    {
      return new KeyValuePair<CESearchTemplateType, KeyValuePair<string, string>>(type,
        new KeyValuePair<string, string>(templateName, topologyName));
    }
    #endregion

    /// <summary>Creates all tracing templates in the specified connection (if they don't exist).</summary>
    /// <param name="connection">The connection.</param>
    /// <exception cref="System.ArgumentNullException">If the specified connection is null.</exception>
    internal static void CreateAllTracingTemplatesWhenNotExist([NotNull] TBConnection connection)
    {
      if (connection == null) throw new ArgumentNullException("connection");

      // there is only 1 set of templates (persistent in DB) in CE
      // thus there isn't a route for 2-end tracings to choose the orientation from
      // so to handle 2-end tracings, we need to iterate all the possible orientations

      var factory = GetInstance(connection);
      
      // elec: cmomon templates
      foreach (CommonSearchTemplateType type in Enum.GetValues(typeof(CommonSearchTemplateType)))
      {
        // Templates are requested for every value of both enums, the common ones first.
        factory.GetOrCreateTemplate(type, connection);
      }

      // elec: specific templates
      foreach (CESearchTemplateType type in Enum.GetValues(typeof(CESearchTemplateType)))
      {
        factory.GetOrCreateTemplate(type, connection);
      }
    }

    #endregion

    #region instancing
    [NotNull]
    internal NetworkSearchTemplate GetOrCreateTemplate(CESearchTemplateType type,
      [NotNull] TBConnection connection)
    {
      // Rejects integers cast to the enum that are not named members, before the dictionary
      // lookup.
      if (!Enum.IsDefined(typeof(CESearchTemplateType), type))
      {
        throw new ArgumentException("Not valid enum value", "type");
      }
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      KeyValuePair<string, string> info = templateNameDictionary[type];

      // 1. find the specifed template from database
      string templateName = info.Key;
      string topologyName = info.Value;

      // The topology named in the dictionary entry is searched; template names match
      // case-insensitively under the current culture, and the first match is returned.
      var topology = (LogicalTopology)connection.Topologies[topologyName];
      foreach (NetworkSearchTemplate t in topology.NetworkSearchTemplates)
      {
        if (String.Equals(t.Name, templateName, StringComparison.CurrentCultureIgnoreCase))
        {
          return t;
        }
      }

      // 2. not found - throw an exception
      string errorMessage = string.Format(CultureInfo.CurrentCulture,
        Resources.TracingTemplateCommentFormat,
        templateName );
      throw new NotImplementedException("The given type is not implemented, yet.");
    }

    private static MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> GetGeomToAttributFcFromTopology([NotNull] LogicalTopology topology)
    {
      return GetGeomToAttributFcFromTopology(topology, null);
    }

    private static MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> GetGeomToAttributFcFromTopology(
      [NotNull] LogicalTopology topology, [CanBeNull] System.Collections.Generic.HashSet<FeatureClass> featureClasses)
    {
      // get the util having the same name as the topology
      Data.Utility util = null;
      // The first utility whose topology ID equals the given topology's ID supplies the
      // dictionary; with no such utility the returned map stays empty and callers build no
      // conditions.
      foreach (Data.Utility utility in topology.Connection.Utilities)
      {
        if (utility.Topology.ID == topology.ID)
        {
          util = utility;
          break;
        }
      }

      var retVal = new MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>>(
        ListManipulator<FeatureClass>.Instance);
      if (util != null)
      {
        foreach (UtilityEntity utilityEntity in util.Dictionary)
        {
          // A null filter keeps every entity; otherwise an entity is kept when either its geometry
          // or its attribute class is in the set, and its attribute class is grouped under its
          // geometry class.
          if (featureClasses == null || featureClasses.Contains(utilityEntity.GeomFeatureClass) ||
              featureClasses.Contains(utilityEntity.AttrFeatureClass))
          {
            retVal.AddValue(utilityEntity.GeomFeatureClass, utilityEntity.AttrFeatureClass);
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Unfiltered variant: every geometry/attribute pair of the topology's utility takes part.
    /// </summary>
    public override List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(
      LogicalTopology topology,
      string templateName,
      IDictionary<string, string> attributeNamesToConditions, 
      IDictionary<string, string> fcToSpecialStopCondition)
    {
      return CreateGeneralConditionsWithORStatementForFcs(topology, templateName,
        GetGeomToAttributFcFromTopology(topology),
        attributeNamesToConditions, fcToSpecialStopCondition);
    }

    /// <summary>
    /// Filtered variant: only pairs with a class in featureClasses take part.
    /// </summary>
    public override List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(
      LogicalTopology topology, string templateName, System.Collections.Generic.HashSet<FeatureClass> featureClasses,
      IDictionary<string, string> attributeNamesToConditions, 
      IDictionary<string, string> fcToSpecialStopCondition)
    {
      return CreateGeneralConditionsWithORStatementForFcs(topology, templateName,
        GetGeomToAttributFcFromTopology(topology, featureClasses),
        attributeNamesToConditions, fcToSpecialStopCondition);
    }

    public override string GetStopConditionFidHolder([NotNull] FeatureClass featureClass,
      [NotNull] LogicalTopology topology)
    {
      if (featureClass == null)
      {
        throw new ArgumentNullException("featureClass");
      }
      if (topology == null)
      {
        throw new ArgumentNullException("topology");
      }

      // where receives the fid holder that CreateStopConditionSkeleton reports for this single
      // class; it stays empty when the topology has no utility or the class is not in its
      // dictionary, which leads to the ArgumentException below.
      string where = string.Empty;
      Data.Utility util = null;
      foreach (Data.Utility utility in topology.Connection.Utilities)
      {
        if (utility.Topology.ID == topology.ID)
        {
          util = utility;
          break;
        }
      }

      if (util != null && util.Dictionary.Contains(featureClass))
      {
        UtilityEntity entity = util.Dictionary[featureClass];
        ElementFinder.CreateStopConditionSkeleton(entity.GeomFeatureClass, new[] { featureClass }, out where);
      }

      if (String.IsNullOrEmpty(where))
      {
        throw new ArgumentException("The specified featureclass doesn't exist in input topology network");
      }
      return where;
    }

    /// <summary>
    /// Returns only the template name half of the dictionary entry.
    /// </summary>
    public string GetTemplateName(CESearchTemplateType templateType)
    {
      return templateNameDictionary[templateType].Key;
    }

    private List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForFcs(
      LogicalTopology topology, string templateName,
      MultiHashMap<FeatureClass, FeatureClass, List<FeatureClass>> geomFcToAttrFc,
      IDictionary<string, string> attributeNamesToConditions, 
      IDictionary<string, string> fcToSpecialStopCondition)
    {
      // INDENT appends a parenthesised condition after the fid test, and ELEMENT_SEPARATOR chains
      // conditions with OR.
      const string INDENT = " AND ({0})";
      const string ELEMENT_SEPARATOR = "{0} OR {1}";
      var conditions = new List<NetworkSearchCondition>();
      ICollection<FeatureClass> attributeFcs;
      // One batch of stop conditions is built per geometry class; a class whose attribute classes
      // have neither a special condition nor a matching attribute contributes none.
      foreach (var geomFc in geomFcToAttrFc.Keys)
      {
        if (!geomFcToAttrFc.TryGetValue(geomFc, out attributeFcs))
          continue;

        var attrFcs = new List<FeatureClass>();
        var sqls = new List<string>();
        foreach (FeatureClass attributeFc in attributeFcs)
        {
          // A special condition, looked up by attribute class name, replaces the attribute-based
          // test; it is later used as a format string with the fid holder as argument, so {0} in
          // it becomes the fid holder and any other braces must be escaped.
          if (fcToSpecialStopCondition.ContainsKey(attributeFc.Name))
          {
            attrFcs.Add(attributeFc);
            sqls.Add(fcToSpecialStopCondition[attributeFc.Name]);
          }
          else
          {
            string whereClause = null;
            // Every condition whose attribute name exists on the class is joined with OR; for
            // example, matching conditions A=1 and B=2 give whereClause "A=1 OR B=2".
            foreach (string attributeName in attributeNamesToConditions.Keys) 
            {
              if( attributeFc.Attributes.Contains(attributeName))
              {
                if (whereClause == null)
                {
                  whereClause = attributeNamesToConditions[attributeName];
                }
                else
                {
                  whereClause = string.Format(CultureInfo.InvariantCulture,
                    ELEMENT_SEPARATOR, whereClause,
                    attributeNamesToConditions[attributeName]);
                }
              }
            }

            if (whereClause != null)
            {
              // The "{0}" is inserted literally as the placeholder for the fid holder; for class T
              // with "A=1 OR B=2" the result is "SELECT 1 FROM T WHERE fid = {0} AND (A=1 OR
              // B=2)".
              var sb = new StringBuilder();
              sb.Append(String.Format(CultureInfo.InvariantCulture,
                "SELECT 1 FROM {0} WHERE fid = {1}", attributeFc.Name, "{0}"));
              sb.Append(string.Format(CultureInfo.InvariantCulture, INDENT, whereClause));

              attrFcs.Add(attributeFc);
              sqls.Add(sb.ToString());
            }
          }
        }

        // Passing conditions.Count as offset keeps names numbered across geometry classes: if the
        // first class produced 2 conditions, the next class's first one is numbered 3.
        conditions.AddRange(CreateStopConditions(templateName, conditions.Count, geomFc, attrFcs, sqls));
      }

      return conditions;
    }

    [NotNull]
    private static IList<NetworkSearchCondition> 
      CreateStopConditions([NotNull] string templateName, int nameIndexOffset, 
      [NotNull] FeatureClass geomFc, [NotNull] List<FeatureClass> attributeFcs, 
      [NotNull] List<string> conditionSqls)
    {
      // Classes and SQL texts are paired by index, so the two lists must have equal length.
      if (attributeFcs.Count != conditionSqls.Count)
      {
        throw new InvalidOperationException();
      }

      var stopConditions = new List<NetworkSearchCondition>();

      // At most five attribute classes go into one skeleton, so one condition SQL covers up to
      // five tests.
      const int MAX_SELECT_COUNT = 5;

      var conditionSqlsReal = new List<string>();
      int i = 0;
      string fidHolder = null;
      while (i < attributeFcs.Count)
      {
        // Batch size is five or the remainder; with 12 attribute classes the batches are 5, 5 and
        // 2, giving three conditions.
        int count = attributeFcs.Count < (i + MAX_SELECT_COUNT) 
          ? attributeFcs.Count - i 
          : MAX_SELECT_COUNT;

        var attrFcsReal = new List<FeatureClass>(attributeFcs.GetRange(i, count));
        var conditionSqlsRange = new List<string>(conditionSqls.GetRange(i, count));
        i += count;
      
        // The skeleton for this batch is itself a format string that takes the batch's SQL texts
        // as positional arguments, after each text's {0} has been replaced by the fid holder the
        // skeleton reports.
        var skeleton = ElementFinder.CreateStopConditionSkeleton(geomFc, attrFcsReal, out fidHolder);
        for (int j = 0; j < conditionSqlsRange.Count; j++)
        {
          conditionSqlsRange[j] = String.Format(CultureInfo.InvariantCulture, conditionSqlsRange[j], fidHolder);
        }
        conditionSqlsReal.Add(string.Format(CultureInfo.InvariantCulture, skeleton, conditionSqlsRange.ToArray()));
      }

      // Each batch becomes an active, non-cost node condition, named from StopConditionNameFormat
      // with its 1-based number plus the offset and the template name.
      for (int j = 0; j < conditionSqlsReal.Count; j++)
      {
        var cond = new NetworkSearchCondition();
        cond.IsCost = false;
        cond.Type = NetworkSearchCondition.ConditionType.NodeCondition;
        cond.Active = true;
        cond.Name = String.Format(CultureInfo.CurrentCulture, Resources.StopConditionNameFormat,
          j + nameIndexOffset + 1, templateName);
        cond.SqlStatement = conditionSqlsReal[j];
        stopConditions.Add(cond);
      }

      return stopConditions;
    }

    protected override NetworkSearchTemplate CreateFindAlternativeSupplyTemplate(
      [NotNull] LogicalTopology topology, [NotNull]string templateName, [NotNull]string templateComment)
    {

      // Class condition that limits the stop test to switchable device classes.
      string classCondition = 
          CommonTopologySearchTemplatesFactory.BuildDeviceClassCondition(this.connection, DeviceType.Switchable);
  
      var stopConditions = new List<NetworkSearchCondition>();

      // the base sql statement, ready to be formatted with the table names and the class condition
      string sqlStatement =
        "SELECT 1 FROM {0}, {1} WHERE f_class_id=el_point.f_class_id_attr AND fid=&fid AND {2}";
      // The statement joins EL_DEVICE_CLASS and EL_POINT through f_class_id_attr and refers to
      // &fid directly instead of a format placeholder, unlike the conditions from
      // CreateStopConditions.
      sqlStatement = String.Format(sqlStatement, "EL_DEVICE_CLASS", "EL_POINT", classCondition);
      // construct stop condition
      var condition = new NetworkSearchCondition();
      condition.IsCost = false;
      condition.Type = NetworkSearchCondition.ConditionType.NodeCondition;
      // This condition is created inactive, unlike those from CreateStopConditions.
      condition.Active = false;
      condition.Name = String.Format(CultureInfo.CurrentCulture,
        Resources.StopConditionNameFormat, 1, templateName);
      condition.SqlStatement = sqlStatement;
      stopConditions.Add(condition);

      // construct search template that is used to find all the switches
      NetworkSearchTemplate template = CommonTopologySearchTemplatesFactory.CreateTracingTemplate(
        false, 
        templateName,  
        templateComment,
        NetworkSearchTemplate.TraceType.Reachability, 
        NetworkSearchTemplate.TraceDirection.Both, 
        topology, 
        stopConditions);
      // Action is not an argument of CreateTracingTemplate, so it is set on the returned template
      // before Update.
      template.Action = NetworkSearchTemplate.TraceAction.Highlight;
      template.Update();
      return template;
    }
    #endregion

    #region construction

    /// <summary>
    /// Each instance is bound to its connection, the "EL" topology and the "EL_STR" element table.
    /// </summary>
    public TopologySearchTemplatesFactory([NotNull] TBConnection connection) :
      base(connection, TOPOLOGY_NAME_ELEC, ELEMENT_TABLE_NAME_ELEC)
    {
    }

    [NotNull]
    public static TopologySearchTemplatesFactory GetInstance([NotNull] TBConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      // have to crate each factory for each connection at the moment
      CommonTopologySearchTemplatesFactory factory =
        CommonTopologySearchTemplatesFactory.GetInstance(connection, FactoryName, false);

      // A factory registered under FactoryName but of another type is not reused; a new instance
      // of this class is returned in its place.
      if (factory == null || !(factory is TopologySearchTemplatesFactory))
      {
        factory = new TopologySearchTemplatesFactory(connection);
      }

      return (TopologySearchTemplatesFactory)factory;
    }
    #endregion
  }
  #endregion
}
