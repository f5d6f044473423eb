using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
  /// <summary>
  /// When accessing this singleton for an Electric Distribution project two topologies, the Electric Fundamental Topology and the Electric Distribution Topology, must exist.<para/>
  /// 
  /// Since Fundamental is able to handle structural topologies and SDK devs forgot about this, contrary to the 
  /// Map IM SDK documentation, two topologies are needed to handle all preset tracing templates.
  /// 
  /// If there is a GIS Data Model for Electric Distribution project or some special thing is needed, a topology search templates factory can be derived from this class.<para/>
  /// 
  /// Why a singleton? Design of topology manager, templates and conditions is stupid: to access or instantiate a template a topology must exist-then a template is added, but for the template a connection
  /// is needed, thus a connection too-then the condition is added to the connection, but to find a condition of a connection you need te name of the condition. Long story short:
  /// we need a name for each template type and condition type, and a way to get the names of already able to instantiate condition types independent of the connection. That's the reason templates and
  /// conditions are definitively dependent on their corresponding logical topology. Formerly templates were stored in the topology manager where they didn't belong and
  /// their names weren't hard-coded and were instantiated dependent on the SDK-customer by code. We don't want this for verified tracing, am I clear enough about this <para/>
  /// <para/>
  /// The preset templates are:<para/>
  /// #Find Open Devices#<para/>
  /// #Find All Connected#<para/>
  /// #Reconfigure Circuit Flow#<para/>
  /// #Reconfigure Phase#<para/>
  /// #Find Fed Devices#<para/>
  /// #Find Feeders# <para/>
  /// #Find Alternative Supply#<para/>
  /// </summary>
  public abstract class CommonTopologySearchTemplatesFactory
  {
    /// <summary>
    /// Max. length for the end node condition, used for find alternative supply
    /// </summary>
    protected const int MAX_STOP_CONDITION_LENGTH = 2000;
    /// <summary>
    /// The condition template
    /// </summary>
    protected const string CONDITION_TEMPLATE = "SELECT 1 FROM {0} WHERE fid = {1}";
    /// <summary>
    /// The connection
    /// </summary>
    protected readonly TBConnection connection;
    /// <summary>
    /// The name of the electric topology
    /// </summary>
    protected readonly string electricTopologyName;
    /// <summary>
    /// The name of the structural topology
    /// </summary>
    protected readonly string structuralTopologyName;

    /// <summary>
    /// Dictionary containing all entries for our tracing CommonSearchTemplateType
    /// </summary>
    private readonly HashMap<CommonSearchTemplateType, KeyValuePair<string, string>> templateNameDictionary;

    /// <summary>
    /// Unique key for singleton. Not nice to hardcode topology name but it is not the real topology, for which we never have a hardcoded name.
    /// </summary>
    public const string UNIQUE_NAME = "TopologySearchTemplateFactory";

    /// <summary>
    /// Creates the general conditions with or statement for all fcs with attribute names to conditions.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="attributeNamesToConditions">The attribute names to conditions.></param>
    /// <param name="fcToSpecialStopCondition">The fc to special stop condition.</param>
    /// <returns></returns>
    [NotNull]
    public abstract List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] IDictionary<string, string> attributeNamesToConditions, [NotNull] IDictionary<string, string> fcToSpecialStopCondition);

    /// <summary>
    /// Creates the general conditions with or statement for all fcs with attribute names to conditions.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="featureClasses">The fcs</param>
    /// <param name="attributeNamesToConditions">The attribute names to conditions.</param>
    /// <param name="fcToSpecialStopCondition">The fc to special stop condition.</param>
    /// <returns></returns>
    [NotNull]
    public abstract List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] System.Collections.Generic.HashSet<FeatureClass> featureClasses, [NotNull] IDictionary<string, string> attributeNamesToConditions, [NotNull] IDictionary<string, string> fcToSpecialStopCondition);
    /// <summary>
    /// Gets the stop condition fid holder.
    /// </summary>
    /// <param name="featureClass">The feature class.</param>
    /// <param name="topology">The topology.</param>
    /// <returns></returns>
    public abstract string GetStopConditionFidHolder([NotNull] FeatureClass featureClass, [NotNull] LogicalTopology topology);

    /// <summary>
    /// Creates the find alternative supply template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    protected abstract NetworkSearchTemplate CreateFindAlternativeSupplyTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment);

    #region ctor
    /// <summary>
    /// Initializes a new instance of the <see cref="CommonTopologySearchTemplatesFactory" /> class.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <exception cref="System.ArgumentNullException">connection</exception>
    protected CommonTopologySearchTemplatesFactory(
      [NotNull] TBConnection connection,
      [NotNull] string electricTopologyName,
      [NotNull] string structuralTopologyName)
    {
      if (connection == null)
      {
        throw new ArgumentNullException(nameof(connection));
      }
      if (electricTopologyName == null)
      {
        throw new ArgumentNullException(nameof(electricTopologyName));
      }
      if (structuralTopologyName == null)
      {
        throw new ArgumentNullException(nameof(structuralTopologyName));
      }
      this.connection = connection;
      this.electricTopologyName = electricTopologyName; 
      this.structuralTopologyName = structuralTopologyName;
      // The name map is built before registration, so a factory found through GetInstance can
      // already resolve template names and topologies.
      this.templateNameDictionary = InitTemplateNameDictionary();
      // Registers this instance under UNIQUE_NAME in the connection's user tags; any factory
      // created earlier for the same connection is replaced, so the last constructed factory wins,
      // including a derived one.
      AddInstance(connection, this);
    }

    /// <summary>
    /// Method to initialise the template name dictionary
    /// </summary>
    /// <returns>The dictionary containing all entries for our tracing CommonSearchTemplateType</returns>
    [NotNull]
    private HashMap<CommonSearchTemplateType, KeyValuePair<string, string>>  InitTemplateNameDictionary()
    {
      HashMap<CommonSearchTemplateType, KeyValuePair<string, string>> dict = new HashMap<CommonSearchTemplateType, KeyValuePair<string, string>>();
      // Every defined CommonSearchTemplateType gets an entry here; a type left out would pass the
      // Enum.IsDefined check in GetOrCreateTemplate and then fail on the dictionary lookup.
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindOpenDevices, Resources.SearchTemplateNameFindOpenDevices, this.electricTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindAllConnectedElectric, Resources.SearchTemplateNameFindAllConnectedElectric, this.electricTopologyName));
      // Only the structural all-connected template lives in the structural topology; all other
      // presets are looked up and created in the electric topology.
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindAllConnectedStructural, Resources.SearchTemplateNameFindAllConnectedStructural, this.structuralTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.ReconfigureCircuitAndFlow, Resources.SearchTemplateNameReconfigureCircuitAndFlow, this.electricTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.ReconfigurePhase, Resources.SearchTemplateNameReconfigurePhase, this.electricTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindFedDevices, Resources.SearchTemplateNameFindFedDevices, this.electricTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindFeeders, Resources.SearchTemplateNameFindFeeders, this.electricTopologyName));
      dict.Add(GetDictEntry(CommonSearchTemplateType.FindAlternativeSupply, Resources.SearchTemplateNameFindAlternativeSupply, this.electricTopologyName));

      return dict;
    }

    /// <summary>
    /// Builds one map entry: the key is the template type, the value pairs the localized template
    /// name (Key) with the name of the topology that holds it (Value).
    /// </summary>
    private static KeyValuePair<CommonSearchTemplateType, KeyValuePair<string, string>> GetDictEntry(
      CommonSearchTemplateType type, [NotNull] string templateName, [NotNull] string topologyName)
    {
      return new KeyValuePair<CommonSearchTemplateType, KeyValuePair<string, string>>(type, new KeyValuePair<string, string>(templateName, topologyName));
    }

    #endregion

    /// <summary>
    /// Returns the preset network search template according to CommonSearchTemplateType.
    /// </summary>
    /// <param name="type"></param>
    ///<param name="tbConnection"></param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException">Not valid enum value</exception>
    [NotNull]
    public virtual NetworkSearchTemplate GetOrCreateTemplate(CommonSearchTemplateType type, [NotNull] TBConnection tbConnection)
    {
      // Rejects casted integers that are not enum members before they reach the name lookup or the
      // switch.
      if (!Enum.IsDefined(typeof(CommonSearchTemplateType), type))
      {
        throw new ArgumentException(@"Not valid enum value", nameof(type));
      }
      if (tbConnection == null)
      {
        throw new ArgumentNullException(nameof(tbConnection));
      }
      // Key is the template name, Value is the name of the topology the template belongs to.
      var dictEntry = templateNameDictionary[type];
      string templateName = dictEntry.Key;

      // The cast assumes the named topology exists on this connection and is a logical topology;
      // Topologies.Get on an unknown name is not handled here.
      LogicalTopology topology =(LogicalTopology) tbConnection.Topologies.Get(dictEntry.Value);
      // An existing template with the same name is reused, so each preset is created at most once
      // per topology. The match ignores case under the current culture, so a template that differs
      // only in case also counts as a match.
      foreach (NetworkSearchTemplate existingTemplate in (MetaDataList<NetworkSearchTemplate>)((Autodesk.Map.IM.Data.Doc.Topologies.Topology)topology).NetworkSearchTemplates)
      {
        if (string.Equals(existingTemplate.Name, templateName, StringComparison.CurrentCultureIgnoreCase))
        {
          return existingTemplate;
        }
      }

      // The comment is only computed when a new template has to be created.
      var templateComment = string.Format(CultureInfo.CurrentCulture, Resources.TracingTemplateCommentFormat, templateName);

      switch (type)
      {
        case CommonSearchTemplateType.FindOpenDevices:
          return CreateFindOpenDevicesTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.FindAllConnectedElectric:
          return CreateFindAllConnectedElectricTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.FindAllConnectedStructural:
          return CreateFindAllConnectedStructuralTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.ReconfigureCircuitAndFlow:
          return CreateReconfigureCircuitAndFlowTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.ReconfigurePhase:
          return CreateReconfigurePhase(topology, templateName, templateComment);
        case CommonSearchTemplateType.FindFedDevices:
          return CreateFindFedDevicesTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.FindFeeders:
          return CreateFindFeedersTemplate(topology, templateName, templateComment);
        case CommonSearchTemplateType.FindAlternativeSupply:
          return CreateFindAlternativeSupplyTemplate(topology, templateName, templateComment);
        default:
          // Reached only by a member that is defined in the enum but has no case here; adding a
          // new template type needs both a map entry and a case.
          throw new NotImplementedException("The given type is not implemented, yet.");
      }
    }

    /// <summary>
    /// Method to access template name for given TracingTemplateType
    /// </summary>
    /// <param name="templateType">Template type for which template name is desired one</param>
    /// <returns>String containing the name the template type must have</returns>
    public string GetTemplateName(CommonSearchTemplateType templateType)
    {
      // Throws for a type that has no entry in the name map; no enum validation happens here.
      return templateNameDictionary[templateType].Key;
    }

    /// <summary>
    /// Builds the ID_STATE part of a where clause. example ` ID_STATE IN (0, 1) `.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="possibleStopStates">The possible stop states.</param>
    /// <returns></returns>
    [NotNull]
    public static string BuildIdStateCondition([NotNull] Connection connection,
                                               params API.State[] possibleStopStates)
    {
      // Each stop state becomes one value of the IN list; for example two states become ` ID_STATE
      // IN (a, b) ` with their integer values. An empty params array yields an empty value list,
      // and the returned text then depends on BuildInCondition.
      var conditions = new long[possibleStopStates.Length];

      for (var i = 0; i < conditions.Length; i++)
      {
        conditions[i] = (int)possibleStopStates[i];
      }

      // The SQL builder is taken from the connection's provider, so the generated syntax follows
      // the database in use. The attribute type is taken from EL_CONDUCTOR even when the condition
      // is applied to other feature classes.
      return Factory.GetInstance(connection).CreateSqlBuilder(connection).BuildInCondition("ID_STATE", DbDataType.Int32, conditions, connection.GetSchemaInfo().GetLazyAttribute("EL_CONDUCTOR", "ID_STATE"));
    }

    /// <summary>
    /// Builds the ID_DEVICE_CLASS part of a where clause. example ` ID_DEVICE_TYPE IN (0, 1) `.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="possibleDeviceTypes">The possible device types</param>
    /// <returns></returns>
    [NotNull]
    public static string BuildDeviceClassCondition([NotNull] Connection connection,
                                               params API.DeviceType[] possibleDeviceTypes)
    {
      var conditions = new long[possibleDeviceTypes.Length];

      for (var i = 0; i < conditions.Length; i++)
      {
        // Each device type is stored as its long value; an empty params array gives an empty value
        // list, as in BuildIdStateCondition.
        conditions[i] = (long)possibleDeviceTypes[i];
      }

      // Note that the column in the condition is ID_DEVICE_TYPE, read from EL_DEVICE_CLASS.
      return Factory.GetInstance(connection).CreateSqlBuilder(connection).BuildInCondition("ID_DEVICE_TYPE", DbDataType.Int32, conditions, connection.GetSchemaInfo().GetLazyAttribute("EL_DEVICE_CLASS", "ID_DEVICE_TYPE"));
    }

    ///  <summary>
    /// Creates the general conditions with or statement for all fcs with attribute names to conditions.
    ///  </summary>
    /// <para/>
    /// "Find Fed Devices" "Find All Connected" "Find Open Devices" and "Find Feeders" and "Reconfigure Circuit Flow" all stop at
    /// EL_CONDUCTOR where ID_STATE is one of the stop states<para/>
    /// It's all the same for all templates for the rest: FCs, additional conditions and the ability to move supply:
    /// only the task and the direction is different and Find Alternative Supply stops at other supply sources,
    /// <para>"Find All Connected Structural" traces the structural network downwards.</para>
    /// 
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="attributeNamesToConditions">The attribute names to conditions, which are fix. key is attriubute's name, value is an sql statement</param>
    /// <remarks>
    /// The CommonTopologySearchTemplatesFactory is instantiated as a singleton
    /// via its ctor. GetOrCreateTemplate and all other templates and the General Conditions are instantiated through here, which delegates to
    /// <see cref="CreateGeneralConditionsWithORStatementForAllFcs(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology,string,System.Collections.Generic.IDictionary{string,string},System.Collections.Generic.IDictionary{string,string})" />.
    /// <see cref="NetworkSearchCondition" /> have no ctor and method GetOrCreate and we want to avoid modifications in topology, therefor I have to do sth. like
    /// ((MetaDataList&lt;NetworkSearchCondition&gt;) ((Topology) topology).NetworkSearchConditions).Add(c);
    /// </remarks>
    /// <returns></returns>
    [NotNull]
    public virtual List<NetworkSearchCondition> CreateGeneralConditionsWithORStatementForAllFcs(
        [NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] IDictionary<string,string> attributeNamesToConditions)
    {
      // Same as the four-argument overload with no feature-class-specific stop conditions.
      return CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, attributeNamesToConditions, new Dictionary<string, string>());
    }

    /// <summary>
    /// Creates the find all connected electric template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private NetworkSearchTemplate CreateFindAllConnectedElectricTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      // All electric presets except alternative supply share this fixed condition, so tracing
      // stops at features whose ID_STATE is one of the stop states.
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions);
      // Bidirectional and active: the result is every member reachable in both directions up to
      // the stop states.
      var template = CreateTracingTemplate(active: true, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Both,
                                            topology: topology, conditions: generalConditions);

      return template;
    }

    /// <summary>
    /// Creates the find all connected structural template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private static NetworkSearchTemplate CreateFindAllConnectedStructuralTemplate(
      [NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      // No conditions at all, so the structural trace runs downstream without stopping at any
      // state.
      var template = CreateTracingTemplate(
        active: true,
        templateName: templateName, templateComment: templateComment,
        tracingType: NetworkSearchTemplate.TraceType.Reachability,
        traceDirection: NetworkSearchTemplate.TraceDirection.Forward,
        topology: topology,
        conditions: new List<NetworkSearchCondition>());

      return template;
    }

    /// <summary>
    /// Creates the find open devices template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private NetworkSearchTemplate CreateFindOpenDevicesTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions);
      // Created inactive; its action is set after creation, so Update must follow to persist it.
      var template = CreateTracingTemplate( active: false, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Forward,
                                            topology: topology , conditions: generalConditions);
      // The result of this trace is selected rather than only reported.
      template.Action = NetworkSearchTemplate.TraceAction.Highlight;
      // Update is needed because Action is changed after the template was created.
      template.Update();
      return template;
    }

    /// <summary>
    /// Creates the reconfigure circuit flow template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    protected NetworkSearchTemplate CreateReconfigureCircuitAndFlowTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var fcToSpecialStopCondition = new Dictionary<string, string>();
      //we want to stop at transformers whose output circuit differs from their circuit to change it's output circuit.
      FeatureClass transformerFC = connection.FeatureClasses.Get("EL_TRANSFORMER");
      string stopConditionFidHolder = GetStopConditionFidHolder(transformerFC, topology);
      // Builds "<fid holder> AND (FID_CIRCUIT IS NOT NULL AND FID_OUTPUT_CIRCUIT IS NOT NULL AND
      // FID_CIRCUIT != FID_OUTPUT_CIRCUIT)". Placeholder {1} is used twice, so both columns are
      // null-checked and then compared; a transformer with either value null never matches this
      // condition.
      var specialStopCondition = string.Format("{0} AND ({1} IS NOT NULL AND {2} IS NOT NULL AND {1} != {2})", stopConditionFidHolder, "FID_CIRCUIT", "FID_OUTPUT_CIRCUIT");
      // The result is "SELECT 1 FROM EL_TRANSFORMER WHERE fid = <special stop condition>", so the
      // fid holder text has to supply the value compared with fid, followed by the AND clause.
      var endNodeCondition = string.Format(CONDITION_TEMPLATE, "EL_TRANSFORMER", specialStopCondition);
      // The special condition is keyed by feature class name and only applies to EL_TRANSFORMER;
      // the other classes get only the fixed ID_STATE condition.
      fcToSpecialStopCondition.Add("EL_TRANSFORMER", endNodeCondition);
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions, fcToSpecialStopCondition);
      var template = CreateTracingTemplate(active: false, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Forward,
                                            topology: topology, conditions: generalConditions);
      return template;
    }

    /// <summary>
    /// Creates the reconfigure phase.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private NetworkSearchTemplate CreateReconfigurePhase([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions);
      // Phase reconfiguration uses the same stop states as circuit reconfiguration but traces in
      // both directions and has no transformer stop.
      var template = CreateTracingTemplate(active: false, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Both,
                                            topology: topology, conditions: generalConditions);
      return template;
    }

    /// <summary>
    /// Creates the find fed devices template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private NetworkSearchTemplate CreateFindFedDevicesTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions);
      var template = CreateTracingTemplate(active: false, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Forward,
                                            topology: topology, conditions: generalConditions);
      return template;
    }

    /// <summary>
    /// Creates the find feeders template.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="templateName">Name of the template.</param>
    /// <param name="templateComment">The template comment.</param>
    /// <returns></returns>
    [NotNull]
    private NetworkSearchTemplate CreateFindFeedersTemplate([NotNull] LogicalTopology topology, [NotNull] string templateName, [NotNull] string templateComment)
    {
      var fixedConditions = new Dictionary<string, string>();
      fixedConditions.Add("ID_STATE", BuildIdStateCondition(this.connection, Electric.Common.API.ElectricFeature.STOP_STATES));
      var generalConditions = CreateGeneralConditionsWithORStatementForAllFcs(topology, templateName, fixedConditions);
      // Upstream from the start point, so the trace runs toward the supply and stops at the stop
      // states.
      var template = CreateTracingTemplate(active: false, templateName: templateName, templateComment: templateComment,
                                            tracingType: NetworkSearchTemplate.TraceType.Reachability,
                                            traceDirection: NetworkSearchTemplate.TraceDirection.Backward,
                                            topology: topology, conditions: generalConditions);
      // As with find open devices, the action is set after creation and needs the following
      // Update.
      template.Action = NetworkSearchTemplate.TraceAction.Highlight;
      template.Update();
      return template;
    }

    /// <summary>
    /// Creates the tracing template.
    /// </summary>
    /// <param name="active">
    ///   if set to <c>true</c> [is active].
    /// </param>
    /// <param name="templateName">
    ///   Name of the template.
    /// </param>
    /// <param name="templateComment">
    ///   The template comment.
    /// </param>
    /// <param name="tracingType">
    ///   Type of the tracing.
    /// </param>
    /// <param name="traceDirection">
    ///   The trace direction.
    /// </param>
    /// <param name="topology">
    ///   The topology.
    /// </param>
    /// <param name="conditions">
    ///   The conditions.
    /// </param>
    /// <returns>
    /// </returns>
    [NotNull]
    protected static NetworkSearchTemplate CreateTracingTemplate(bool active, [NotNull] string templateName, [NotNull] string templateComment,
                                                                 [NotNull] NetworkSearchTemplate.TraceType tracingType,
                                                                 [NotNull] NetworkSearchTemplate.TraceDirection traceDirection,
                                                                 [NotNull] LogicalTopology topology,
                                                                 [NotNull] ICollection<NetworkSearchCondition> conditions)
    {
      var template = new NetworkSearchTemplate();
      template.Name = templateName;
      template.Comment = templateComment;
      template.Type = tracingType;
      template.Direction = traceDirection;
      // Inactive templates still keep their result channels; only the selection through them is
      // blocked.
      template.Active = active; //not active template means, all result channels present but not accessible for selecting
      
      // Each condition is registered in the topology's condition list and wrapped for the
      // template, in that order, so the template only ever refers to conditions the topology also
      // holds. An empty collection gives a template with no conditions.
      foreach (var condition in conditions)
      {
        condition.Active = true; //we don't want deactivated conditions in verified tracing, but resultchannels will be selectable!
        //add directly to the underlying lists to avoid side effects on the topology
        ((MetaDataList<NetworkSearchCondition>)((Autodesk.Map.IM.Data.Doc.Topologies.Topology)topology).NetworkSearchConditions).Add(condition);

        // One template condition per topology condition; the template does not share the condition
        // object directly.
        var templateCondition = new NetworkSearchTemplateCondition(condition);
        ((MetaDataList<NetworkSearchTemplateCondition>)template.Conditions).Add(templateCondition);
      }
      ((MetaDataList<NetworkSearchTemplate>)((Autodesk.Map.IM.Data.Doc.Topologies.Topology)topology).NetworkSearchTemplates).Add(template);
      return template;
    }

    #region static Methods
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="uniqueName">Name of the unique.</param>
    /// <returns></returns>
    [CanBeNull]
    public static CommonTopologySearchTemplatesFactory GetInstance([NotNull] TBConnection connection, [NotNull] string uniqueName)
    {
      // Throws TopologySearchTemplatesFactoryNotFoundException when no factory is registered, so
      // despite CanBeNull this overload never returns null for a missing factory.
      return GetInstance(connection, uniqueName, true);
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="uniqueName">Name of the unique.</param>
    /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
    /// <returns></returns>
    /// <exception cref="TopologySearchTemplatesFactoryNotFoundException">
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// </exception>
    [CanBeNull]
    public static CommonTopologySearchTemplatesFactory GetInstance([NotNull] TBConnection connection, [NotNull] string uniqueName, bool throwException)
    {
      // An empty name is rejected the same way as null, with ArgumentNullException.
      if (string.IsNullOrEmpty(uniqueName))
      {
        throw new ArgumentNullException(nameof(uniqueName));
      }
      if (connection == null)
      {
        throw new ArgumentNullException(nameof(connection));
      }
      // The lookup uses the name passed in, while registration always uses UNIQUE_NAME; any other
      // name only finds a factory if one was stored under it elsewhere.
      if (!ContainsInstance(connection, uniqueName))
      {
        if (throwException)
        {
          throw new TopologySearchTemplatesFactoryNotFoundException(string.Format("CommonTopologySearchTemplatesFactory with the unique name \"{0}\" is not registered.", uniqueName));
        }
        // Null is returned only when throwException is false and no factory is registered.
        return null;
      }
      var userTagKey = new UserTagKey(typeof(CommonTopologySearchTemplatesFactory), uniqueName);
      CommonTopologySearchTemplatesFactory instance;

      //user tags of connection are unique for such a name, so you are allowed to do sth like below. If pointer is null this indicates connection has no such user tag.
      if (connection.UserTags.TryGetValue(userTagKey, out instance))
      {
        return instance;
      }

      // Reached when the key exists but TryGetValue does not produce a factory of this type.
      throw new InvalidOperationException(string.Format("CommonTopologySearchTemplatesFactory \"{0}\" was never instantiated", uniqueName));
    }

    /// <summary>
    /// Determines whether instance is containig the specified instance.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="uniqueName">Name of the unique.</param>
    /// <returns>
    ///   <c>true</c> if [contains instance] [the specified instance]; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">uniqueName</exception>
    public static bool ContainsInstance([NotNull] TBConnection connection, [NotNull] string uniqueName)
    {
      // Connection is not checked here; a null connection fails when UserTags is accessed.
      if (string.IsNullOrEmpty(uniqueName))
      {
        throw new ArgumentNullException(nameof(uniqueName));
      }

      var userTagKey = new UserTagKey(typeof(CommonTopologySearchTemplatesFactory), uniqueName);
      return connection.UserTags.ContainsKey(userTagKey);
    }

    /// <summary>
    /// Adds the instance.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="topologySearchTemplatesFactory">The instance.</param>
    /// <exception cref="System.ArgumentNullException">instance</exception>
    /// <exception cref="Autodesk.Map.IM.Modules.Electric.Common.Tracing.TopologySearchTemplatesFactoryNotFoundException">The unique name for the topology search templates factory "" is null or empty</exception>
    private static void AddInstance([NotNull] TBConnection connection, [NotNull] CommonTopologySearchTemplatesFactory topologySearchTemplatesFactory)
    {
      if (topologySearchTemplatesFactory == null)
      {
        throw new ArgumentNullException(nameof(topologySearchTemplatesFactory));
      }
      // UNIQUE_NAME is a non-empty constant, so this branch is never taken as the code stands.
      if (string.IsNullOrEmpty(UNIQUE_NAME))
      {
        throw new TopologySearchTemplatesFactoryNotFoundException(string.Format("The unique name for the topology search templates factory \"{0}\" is null or empty", topologySearchTemplatesFactory.GetType().FullName));
      }
      var userTagKey = new UserTagKey(typeof(CommonTopologySearchTemplatesFactory), UNIQUE_NAME);

      //remove if already exists
      if (connection.UserTags.ContainsKey(userTagKey))
      {
        connection.UserTags.Remove(userTagKey);
      }
      connection.UserTags.Add(userTagKey, topologySearchTemplatesFactory, false);
    }
    #endregion
  }
}
