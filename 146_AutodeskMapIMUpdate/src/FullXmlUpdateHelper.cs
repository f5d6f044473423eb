using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Update.DataModels.LRS;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;

using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update
{
  using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
  using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
  /// <summary>
  /// This class contains helper methods that are used for updating an existing TopoBase project with structure information from
  ///   an XML file with and UpdateVersionNode as root object.
  /// </summary>
  internal class FullXmlUpdateHelper : SimpleXmlUpdateHelper
  {
    [NotNull] private readonly DocumentStructure documentStructure;

    [NotNull] private readonly List<KeyValuePair<FeatureClassNode, string>> modelFeatureClassRelations =
      new List<KeyValuePair<FeatureClassNode, string>>();

    [NotNull] private readonly List<KeyValuePair<FeatureClassViewNode, TopicNode>> viewsToCreateLater =
      new List<KeyValuePair<FeatureClassViewNode, TopicNode>>();

    public FullXmlUpdateHelper([NotNull] UpdateVersionNode versionNode, [NotNull] TBConnection connection,
                               [CanBeNull] string captionPrefixFallback,
                               [NotNull] ResourceTranslator dataModelResourceTranslator,
                               [NotNull] CommonNodeHelper commonNodeHelper)
      : base(versionNode, connection, dataModelResourceTranslator, commonNodeHelper)
    {
      if (commonNodeHelper == null) throw new ArgumentNullException("commonNodeHelper");

      CommonNodeHelper = commonNodeHelper;

      // Create DocumentStructure for this connection
      documentStructure = new DocumentStructure();
      documentStructure.Init(connection, captionPrefixFallback, commonNodeHelper);
    }

    #region Properties
    /// <summary>
    /// Gets the TopoBase database connection.
    /// </summary>
    [NotNull]
    protected TBConnection TBConnection
    {
      get { return documentStructure.TBConnection; }
    }

    /// <summary>
    /// Gets the schema info object from this class' TBConnection object.
    /// </summary>
    protected override ISchemaInfo SchemaInfo
    {
      get { return documentStructure.SchemaInfo; }
    }
    #endregion

    #region Overrides
    internal protected override void RunXmlStructureUpdate([NotNull] IStatusDisplay status)
    {
      // One weight per RunUpdateStep call below, in the same order; the weights sum to 29 and are
      // scaled to 100, so UpdateFeatureClasses with weight 7 takes about 24% of the bar.
      var statusSequence = new StatusDisplaySequence(status,
        1.0d,
        3.0d,
        1.0d,
        2.0d,
        1.0d,
        2.0d,
        6.0d,
        7.0d,
        2.0d,
        2.0d,
        1.0d,
        1.0d);
      statusSequence.Maximum = 100;

      // The order matters: domain tables must exist before relations point at them, topics before
      // feature classes are placed in them, feature classes before relations, topologies and
      // utility models reference them, and utility models after topologies because they name a
      // topology.
      RunUpdateStep(UpdateSequences, statusSequence);
      RunUpdateStep(UpdateDomainTables, statusSequence);
      RunUpdateStep(UpdateCommonTableNodes, statusSequence);
      RunUpdateStep(UpdateTables, statusSequence);
      RunUpdateStep(UpdateTopics, statusSequence);
      RunUpdateStep(UpdateCommonClassNodes, statusSequence);
      RunUpdateStep(UpdateFeatureClasses, statusSequence);
      RunUpdateStep(UpdateRelations, statusSequence);
      RunUpdateStep(UpdateTopologies, statusSequence);
      RunUpdateStep(UpdateUtilityModels, statusSequence);
      RunUpdateStep(UpdateIntersections, statusSequence);
      RunUpdateStep(UpdateLrsDefinitions, statusSequence);

      // make sure that the progress bar is at 100%
      statusSequence.Value = statusSequence.Maximum;
    }

    /// <summary>
    /// Caption, description and units are filled only for feature classes; for other tables all out
    /// values stay null or None.
    /// </summary>
    protected override void GetTableAttributeEnhancedValues([NotNull] TableAttributeNode attrNode, [NotNull] Table table,
                                                            out string caption, out string description,
                                                            out MeasuringUnitType unitType, out MeasuringUnit unit)
    {
      caption = null;
      description = null;
      unit = MeasuringUnit.Unknown;
      unitType = MeasuringUnitType.Unknown;

      // The following XML elements are valid only within FeatureClass nodes
      if (!(table is FeatureClass))
      {
        return;
      }

      // A concrete unit wins over a unit type; when a unit is given, unitType stays None.
      if (attrNode.MeasuringUnit.HasValue)
      {
        unit = attrNode.MeasuringUnit.Value;
      }
      else if (attrNode.MeasuringUnitType.HasValue)
      {
        unitType = attrNode.MeasuringUnitType.Value;
      }

      // Add resolves the caption unconditionally, while Amend only changes it when the update file
      // overrides the resource, leaving null to mean "keep the existing value".
      if (attrNode.Operation == StructureOperation.Add)
      {
        caption = attrNode.Caption != null ? GetLocalizedString(attrNode.Caption) : null;
        description = attrNode.Description != null ? GetLocalizedString(attrNode.Description) : null;
      }
      else if (attrNode.Operation == StructureOperation.Update)
      {
        string resolvedValue;

        // only if the caption resource has been overriden in the update file we set the new value for the column
        if (attrNode.Caption != null && TryGetLocalizedString(attrNode.Caption, out resolvedValue))
          caption = resolvedValue;

        // only if the description resource has been overriden in the update file we set the new value for the column
        if (attrNode.Description != null && TryGetLocalizedString(attrNode.Description, out resolvedValue))
          description = resolvedValue;
      }

      // Always trim the caption, trailing spaces are not expected since the application pads the caption passed to it.
      if (!string.IsNullOrEmpty(caption))
      {
        caption = caption.Trim();
      }
    }
    #endregion

    #region Update Nodes
    private void UpdateDomainTables([NotNull] IStatusDisplay status)
    {
      // Sets the maximum of the status bar
      status.Maximum = VersionNode.DomainTables.Count;

      // iterates domain tables
      foreach (var domainTableNode in VersionNode.DomainTables)
      {
        if (status.CancelRequested)
          return;
        UpdateDomainTable(domainTableNode);
        status.PerformStep();
      }
    }

    private void UpdateDomainTable([NotNull] DomainTableNode domainTable)
    {
      switch (domainTable.Operation)
      {
        // Add and Amend both go through AddDomainTable, which is expected to create or update;
        // Amend only calls it when the caption resource is overridden.
        case StructureOperation.Add:
          string domainTableCaption = GetLocalizedString(domainTable.Caption);
          if (!string.IsNullOrEmpty(domainTableCaption))
            domainTableCaption = domainTableCaption.Trim();
          documentStructure.AddDomainTable(domainTable.Name, domainTableCaption);
          break;
        case StructureOperation.Update:
          string caption;
          if (TryGetLocalizedString(domainTable.Caption, out caption))
          {
            if (!string.IsNullOrEmpty(caption))
              caption = caption.Trim();
            documentStructure.AddDomainTable(domainTable.Name, caption);
          }
          break;
        case StructureOperation.Delete:
          documentStructure.DropDomainTable(domainTable.Name);
          // If it is to be dropped we don't need to update the domain entries and we can quit method
          return;
      }

      // Entries are processed even for an Amend that did not change the caption.
      var domainEntryNodes = domainTable.DomainEntries;
      if (domainEntryNodes.Count != 0)
      {        
        // execute all changes to the domain table in a transaction
        using (Transaction transaction = Connection.BeginTransaction())
        {
          foreach (DomainEntryNode domainEntryNode in domainEntryNodes)
          {
            switch (domainEntryNode.Operation)
            {
              case StructureOperation.Delete:
                documentStructure.DeleteDomainEntry(domainTable.Name, domainEntryNode.Id);
                break;
              case StructureOperation.Add:
              case StructureOperation.Update:
                string localizedValue = null;
                string localizedCommentary = null;
                if (domainEntryNode.Operation == StructureOperation.Add)
                {
                  localizedValue = GetLocalizedString(domainEntryNode.Value);
                  localizedCommentary = GetLocalizedString(domainEntryNode.Commentary);
                }
                else if (domainEntryNode.Operation == StructureOperation.Update)
                {
                  // On Amend a missing resource leaves the value or commentary null, which
                  // AddDomainEntry receives as is.
                  TryGetLocalizedString(domainEntryNode.Value, out localizedValue);
                  TryGetLocalizedString(domainEntryNode.Commentary, out localizedCommentary);
                }
                documentStructure.AddDomainEntry(domainTable.Name, domainEntryNode.Id, localizedValue,
                                                 domainEntryNode.ShortValue, domainEntryNode.DateOfCreation,
                                                 domainEntryNode.Designer, localizedCommentary,
                                                 domainEntryNode.Active, domainEntryNode.Priority);

                break;
            }
          }
          transaction.Commit();
        }
      }
    }

    private void UpdateCommonTableNodes([NotNull] IStatusDisplay status)
    {
      // Sets the maximum of the status bar
      status.Maximum = VersionNode.CommonTables.Count;

      // iterates common tables
      foreach (var commonTableNode in VersionNode.CommonTables)
      {
        if (status.CancelRequested)
          return;
        UpdateCommonTableNode(commonTableNode);
        status.PerformStep();
      }
    }

    private void UpdateCommonTableNode([NotNull] CommonTableNode commonTableNode)
    {
      if (string.IsNullOrEmpty(commonTableNode.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(commonTableNode, "Name");
      }

      // get a list of tables having the same name or being inheriting from this common table...
      var implementationTableNames = CommonNodeHelper.GetCommonNodeImplementations(commonTableNode);

      foreach (var implementationTableName in implementationTableNames)
      {
        // iterate over all feature classes being based on this class, update their common attributes
        var table = new DBTable(Connection, implementationTableName);
        if (table.Exists())
          UpdateTableAttributes(commonTableNode.Attributes, table);
      }
    }

    private void UpdateTopics([NotNull] IStatusDisplay status)
    {
      // Sets the maximum of the status bar
      status.Maximum = VersionNode.Topics.Count;

      // iterates topic children
      foreach (var topicNode in VersionNode.Topics)
      {
        if (status.CancelRequested)
          return;
        UpdateTopic(topicNode);
        status.PerformStep();
      }
    }

    private void UpdateTopic([NotNull] TopicNode topic)
    {
      switch (topic.Operation)
      {
        case StructureOperation.Add:
        case StructureOperation.Update:
          string caption;
          if (topic.Operation == StructureOperation.Add)
            caption = GetLocalizedString(topic.Caption);
          else
            TryGetLocalizedString(topic.Caption, out caption); // if it's an update, we also may get a null value
          if (!string.IsNullOrEmpty(caption))
            caption = caption.Trim();
          TopicNode topicNodeParent = topic.Parent as TopicNode;
          if (topicNodeParent != null)
          {
            // The parent topic is looked up by name in the connection, so parent topics must be
            // processed before their children, which the recursion below guarantees.
            Topic parentTopic = documentStructure.TBConnection.Topics[topicNodeParent.Name];
            documentStructure.AddTopic(topic.Name, caption, parentTopic);
          }
          else
          {
            documentStructure.AddTopic(topic.Name, caption);
          }
          break;
        case StructureOperation.Delete:
          documentStructure.DropTopic(topic.Name);
          // If topic will be dropped we don't need to update the childs and we can quit the method
          return;
      }

      // Child topics are handled after their parent was added or amended; a dropped topic returns
      // early so its children are not visited.
      foreach (TopicNode childTopic in topic.Topics)
      {
        UpdateTopic(childTopic);
      }
    }

    private void UpdateCommonClassNodes([NotNull] IStatusDisplay status)
    {
      status.Maximum = VersionNode.CommonClasses.Count;
      foreach (var commonClassNode in VersionNode.CommonClasses)
      {
        if (status.CancelRequested)
          return;
        UpdateCommonClassNode(commonClassNode);
        status.PerformStep();
      }
    }

    private void UpdateCommonClassNode([NotNull] CommonClassNode commonClassNode)
    {
      if (string.IsNullOrEmpty(commonClassNode.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(commonClassNode, "Name");
      }

      // get a list of tables having the same name or being inheriting from this common class...
      var implementationFcNames = CommonNodeHelper.GetCommonNodeImplementations(commonClassNode);

      foreach (var implementationFcName in implementationFcNames)
      {
        // iterate over all feature classes being based on this class, update their common attributes
        FeatureClass implementationFc;
        if (TBConnection.FeatureClasses.TryGet(implementationFcName, out implementationFc))
          UpdateTableAttributes(commonClassNode.Attributes, implementationFc);
      }
    }

    private void UpdateFeatureClasses([NotNull] IStatusDisplay status)
    {
      // Weights: the topic pass dominates (10), the deferred view pass and the model relation pass
      // count 1 each.
      var statusSequence = new StatusDisplaySequence(status, 10.0, 1.0, 1.0);

      statusSequence.NextTask();
      statusSequence.Maximum = VersionNode.Topics.Count;
      foreach (var topicNode in VersionNode.Topics)
      {
        if (status.CancelRequested)
          return;

        UpdateFeatureClassOfTopic(topicNode, status);

        statusSequence.PerformStep();
      }

      // The view pass does not advance the bar per item, so this task jumps in one step when the
      // next task starts.
      statusSequence.NextTask();

      // create all views (the queries of the views might depend on tables and not views - so we need to create
      //   all tables first and create views at the very end).
      for (int i = 0; i < viewsToCreateLater.Count; i++)
      {
        if (status.CancelRequested)
          return;

        var viewInfo = viewsToCreateLater[i];
        UpdateFeatureClass(viewInfo.Key, viewInfo.Value, createViews: true);
      }
      
      statusSequence.NextTask();

      // mark the last feature classes
      statusSequence.Maximum = modelFeatureClassRelations.Count;
      foreach (var modelFeatureClassRelation in modelFeatureClassRelations)
      {
        if (status.CancelRequested)
          return;

        documentStructure.UpdateModelFeatureClass(modelFeatureClassRelation.Key.Name,
                                                  modelFeatureClassRelation.Value);

        statusSequence.PerformStep();
      }
    }

    /// <summary>
    /// Recursive method, used for updating a feature class node, by the FullXmlUpdateHelper.
    /// </summary>
    /// <param name="topic">The topic to update.</param>
    /// <param name="status">The status.</param>
    /// <remarks>Creates feature classes at the BOTTOM and then upwards the tree. Creates views after the tables.</remarks>
    private void UpdateFeatureClassOfTopic([NotNull] TopicNode topic, [NotNull] IStatusDisplay status)
    {
      // Feature classes of a topic are handled before its child topics, depth first.
      foreach (var featureClass in topic.FeatureClasses)
      {
        if (status.CancelRequested)
          return;

        UpdateFeatureClass(featureClass, topic, createViews: false);
      }

      foreach (var childTopic in topic.Topics)
      {
        UpdateFeatureClassOfTopic(childTopic, status);
      }
    }

    /// <summary>
    /// Updates the feature class.
    /// </summary>
    /// <param name="featureClassNode">The feature class node.</param>
    /// <param name="parentTopic">The parent topic.</param>
    /// <param name="createViews">set to TRUE to skip the view update - this then will done later in a separate run, FALSE
    ///   if feature classes AND views should be updated.</param>
    /// <exception cref="Autodesk.Map.IM.Update.IncompleteDefinitionInXmlBasedDataModelException"></exception>
    /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException"></exception>
    private void UpdateFeatureClass([NotNull] FeatureClassNode featureClassNode, [NotNull] TopicNode parentTopic,
                                    bool createViews)
    {
      if (string.IsNullOrEmpty(featureClassNode.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(featureClassNode, "Name");
      }

      if (string.IsNullOrEmpty(parentTopic.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(parentTopic, "Name");
      }

      var isView = featureClassNode is FeatureClassViewNode;

      switch (featureClassNode.Operation)
      {
        case StructureOperation.Add:
        case StructureOperation.Update:
          string caption;
          if (featureClassNode.Operation == StructureOperation.Add)
            caption = GetLocalizedString(featureClassNode.Caption);
          else
            TryGetLocalizedString(featureClassNode.Caption, out caption); // if it's an update, we also may get a null value
          if (!string.IsNullOrEmpty(caption))
            caption = caption.Trim();

          ITable existingTable;
          // XOR is true when exactly one side is a view, so this rejects turning an existing table
          // into a view or an existing view into a table; Amend on a matching kind passes.
          if (SchemaInfo.TryGetTable(featureClassNode.Name, out existingTable) && (isView ^ existingTable.IsView))
          {
            throw new StructureUpdateException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextUnableToConvertTableToViewViceVerca, featureClassNode.Name));
          }
          // In the first pass a view is only queued and no metadata is written for it yet; the
          // second pass calls back with createViews true and runs the full Add or Amend path.
          if (isView && !createViews)
          {
            // We remember all views, will be created at the very end.
            // This is about creating the database views (!) not the Views folder within the Data Definition Tree.
            this.viewsToCreateLater.Add(new KeyValuePair<FeatureClassViewNode, TopicNode>(((FeatureClassViewNode) featureClassNode), parentTopic));
            break;
          }

          // create a database view for this FC, if it's a FeatureClassViewNode
          if (isView)
          {
            string viewDefinitionSql = ((FeatureClassViewNode)featureClassNode).ViewDefinitionSql;
            if (string.IsNullOrEmpty(viewDefinitionSql))
            {
              throw new IncompleteDefinitionInXmlBasedDataModelException(featureClassNode,
                                                                         "Name", featureClassNode.Name,
                                                                         "ViewDefinitionSql");
            }
            // The view is created with the SQL from the node before the metadata entry below,
            // since AddFeatureClass refers to the database object.
            SchemaInfo.CreateView(featureClassNode.Name, viewDefinitionSql, true);
          }

          // get name of parent feature class if this FC is a label feature class
          FeatureClassNode parentFeatureClassNode = featureClassNode.Parent as FeatureClassNode;
          string parentFcName = null;
          if (parentFeatureClassNode != null)
          {
            parentFcName = parentFeatureClassNode.Name;
          }

          // regardless whether we're dealing with a table or a view: create a FC object in metadata
          documentStructure.AddFeatureClass(parentTopic.Name, featureClassNode.Name, caption, featureClassNode.Type,
                                            parentFcName);
          break;
        case StructureOperation.Delete:
            // The drop only happens when the existing class sits in the same topic as the node
            // naming it, so a drop listed under another topic is ignored.
            var existingFc = documentStructure.TBConnection.FeatureClasses[featureClassNode.Name];

            // check if the feature class is in another topic before dropping
            if (existingFc != null && existingFc.ParentTopic != null && string.Equals(existingFc.ParentTopic.Name, parentTopic.Name))
            {
                documentStructure.DropFeatureClass(featureClassNode.Name);

                // only drop a view or table if it is in the FC-Drop list of the update xml
                if (SchemaInfo.TryGetTable(featureClassNode.Name, out var table) && table.IsView)
                {
                    table.Drop(false);
                }
            }
            // If FC will be dropped we don't need to update the attributes and we can quit method
            return;
      }

      // creates any definitions on document and TB tables, but not views
      if (!isView || createViews)
      {
        // get the object created above
        FeatureClass featureClass = documentStructure.TBConnection.FeatureClasses[featureClassNode.Name];
        if (featureClass == null)
        {
          throw new FeatureClassNotExistsException(featureClassNode.Name);
        }

        // update attributes of this feature class, add DD attributes, if not existing in the database
        UpdateTableAttributes(featureClassNode.Attributes, featureClass);
        // Attributes inherited from common classes are applied after the class's own attributes.
        IEnumerable<TableAttributeNode> commonAttrs = CommonNodeHelper.GetCommonAttributes(featureClassNode);
        UpdateTableAttributes(commonAttrs, featureClass);

        // update indexes and unique constraints of this feature class, add any definitions, if not existing in the database
        UpdateIndexesAndUniqueConstraints(featureClassNode.Indexes, featureClass);

        // Update label feature class, first of all update the feature class and then update the name of the label
        // feature class in the parent feature class. The FC name is a resource name string which has been resolved
        // in the FC../LabelFC../Name block above in any case, so we can now go ahead and use the string directly.
        if (featureClassNode.LabelFeatureClass != null)
        {
          // A feature class can hold only one label class; naming a different one
          // (case-insensitive) is an error rather than a silent swap.
          if (featureClass.LabelFeatureClass != null &&
              !string.Equals(featureClass.LabelFeatureClass.Name, featureClassNode.LabelFeatureClass.Name,
                             StringComparison.InvariantCultureIgnoreCase))
          {
            throw new StructureUpdateException(string.Format(Resources.errorFeatureClassAlreadyHasLabelFeatureClass3,
                                                              featureClassNode.LabelFeatureClass.Name,
                                                              featureClass.Name, featureClass.LabelFeatureClass.Name));
          }

          // The label class is updated in the same pass with createViews false, so if the label
          // node is itself a view it is queued for the later view pass rather than created here.
          UpdateFeatureClass(featureClassNode.LabelFeatureClass, parentTopic, createViews: false);

          // Label definitions are not processed when the label class itself is dropped.
          if (featureClassNode.LabelFeatureClass.Operation != StructureOperation.Delete)
          {
            UpdateLabelDefinitions(featureClassNode.LabelFeatureClass);
          }
        }
      }

      // remember model feature classes for updating the feature class model to fc relation lists later on
      modelFeatureClassRelations.Add(new KeyValuePair<FeatureClassNode, string>(featureClassNode,
                                                                                featureClassNode.ModelFeatureClass));

      // update all specialised feature classes of this feature class node
      foreach (FeatureClassNode child in featureClassNode.FeatureClasses)
      {
        UpdateFeatureClass(child, parentTopic, createViews: false);
      }
    }

    /// <summary>
    /// Updates the label definition.
    /// </summary>
    /// <param name="labelFeatureClassNode">The label feature class node.</param>
    /// <exception cref="Autodesk.Map.IM.Update.IncompleteDefinitionInXmlBasedDataModelException"></exception>
    /// <exception cref="LabelDefNotExistsException"></exception>
    private void UpdateLabelDefinitions([NotNull] LabelFeatureClassNode labelFeatureClassNode)
    {
      // iterate over every label-definition
      foreach (var labelDefNode in labelFeatureClassNode.LabelDefinitions)
      {
        string labelName;
        // A name counts as valid only if its resource resolves to a non-empty string.
        bool nameValid = TryGetLocalizedString(labelDefNode.Name, out labelName) && !string.IsNullOrEmpty(labelName);

        if (labelDefNode.Operation == StructureOperation.Add || labelDefNode.Operation == StructureOperation.Update)
        {
          // Add needs a name; Amend without a name is allowed only when the label definition with
          // that Id already exists, and then labelName is passed as null.
          if (!nameValid)
          {
            if (labelDefNode.Operation == StructureOperation.Add)
            {
              throw new IncompleteDefinitionInXmlBasedDataModelException(labelDefNode, "Name");
            }
            if (TBConnection.LabelDefs[labelDefNode.Id] == null)
            {
              // there's a check named IncompleteDefinitionInXmlBasedDataModelException which should catch this above. 
              throw new LabelDefNotExistsException(labelDefNode.Id, labelFeatureClassNode.Name ?? string.Empty);
            }
          }

          LabelDef labelDef = documentStructure.AddLabelDef(labelDefNode.Id, labelFeatureClassNode.Name, labelName,
                                                            labelDefNode.SelectStatement,
                                                            labelDefNode.GeomSelectStatement);
          labelDef.AbsoluteOffsetX = labelDefNode.AbsoluteOffsetX;
          labelDef.AbsoluteOffsetY = labelDefNode.AbsoluteOffsetY;
          labelDef.Active = labelDefNode.Active;
          labelDef.AutoLabel = labelDefNode.AutoLabel;
          labelDef.Example = labelDefNode.Example;
          // The geometry select statement is copied again only when it is empty and the user
          // chooses the position, which clears it on the label definition.
          if (labelDefNode.UserSelectsPosition && string.IsNullOrEmpty(labelDefNode.GeomSelectStatement))
          {
            labelDef.GeomSelectStatement = labelDefNode.GeomSelectStatement;
          }
          labelDef.HorizontalAlignmentEnum = labelDefNode.HorizontalAlignment;
          labelDef.IsRelativeOrientation = labelDefNode.IsRelativeOrientation;
          labelDef.Orientation = labelDefNode.Orientation;
          labelDef.OverwriteLabelTextWithNull = labelDefNode.OverwriteLabelTextWithNull;
          labelDef.PositionAlongObject = labelDefNode.PositionAlongObject;
          labelDef.Prefix = labelDefNode.Prefix;
          labelDef.RelativeOffsetX = labelDefNode.RelativeOffsetX;
          labelDef.RelativeOffsetY = labelDefNode.RelativeOffsetY;
          labelDef.Scale = labelDefNode.Scale;
          labelDef.ScaleSelectStatement = labelDefNode.ScaleSelectStatement;
          labelDef.Suffix = labelDefNode.Suffix;
          labelDef.TextReadable = labelDefNode.TextReadable;
          labelDef.UserSelectsPosition = labelDefNode.UserSelectsPosition;
          labelDef.VerticalAlignmentEnum = labelDefNode.VerticalAlignment;
          // All property assignments above take effect only with this Update call.
          labelDef.Update();
        }
        else if (labelDefNode.Operation == StructureOperation.Delete && labelDefNode.Id > 0)
        {
          documentStructure.DropLabelDef(labelDefNode.Id);
        }
      }
    }

    /// <summary>
    /// Updates the relations.
    /// </summary>
    /// <param name="status">The status.</param>
    private void UpdateRelations([NotNull] IStatusDisplay status)
    {
      // execute progressbar changes
      status.Maximum = Relations.Count;
      
      foreach (RelationNode relationNode in Relations)
      {
        if (status.CancelRequested)
          return;

        // Every relation node belongs to an attribute node; a missing parent means the parsed tree
        // is inconsistent.
        TableAttributeNode parentAttribute = relationNode.Parent;
        if (parentAttribute == null)
          throw new InvalidOperationException(
            "The parent shouldn't be null since the relation is assigned to a parent in the XML file, always.");

        bool parentIsCommonClass = false;

        // determine parent table name: it may be a singular common class, a common class with name pattern, or a feature class...
        var parentXmlObject = parentAttribute.Parent as XmlUpdateNode;
        IEnumerable<string> parentTableNames;
        if (parentXmlObject is FeatureClassNode)
        {
          // these are feature classes to add the relation to
          parentTableNames = new[] {((FeatureClassNode)parentXmlObject).Name};
          if (string.IsNullOrEmpty(parentTableNames.First()))
          {
            throw new IncompleteDefinitionInXmlBasedDataModelException(parentXmlObject, "Name");
          }
        }
        else if (parentXmlObject is TableNode)
        {
          // these are feature classes to add the relation to
          parentTableNames = new[] {((TableNode)parentXmlObject).Name};
          if (string.IsNullOrEmpty(parentTableNames.First()))
          {
            // parent name checked before... parent table might be a common table
            throw new IncompleteDefinitionInXmlBasedDataModelException(parentXmlObject, "Name");
          }
        }
        else if (parentXmlObject is CommonNode)
        {
          parentIsCommonClass = true;
          // get list of feature class names being inherited from this common class
          parentTableNames = CommonNodeHelper.GetCommonNodeImplementations((CommonNode)parentXmlObject);
        }
        else
        {
          throw new NotImplementedException();
        }

        // we don't want to alter the metadata this way, but in the right order down there... but we need a consistent naming here
        string changedAttribute = parentAttribute.Name;

        // determine the foreign table name: may be a common table as well, or a simple table
        string foreignTable = relationNode.ParentTable;
        string foreignColumn = relationNode.ParentColumn;

        if (string.IsNullOrEmpty(changedAttribute))
        {
          throw new IncompleteDefinitionInXmlBasedDataModelException(parentAttribute, "Name");
        }
        if (string.IsNullOrEmpty(foreignTable))
        {
          throw new IncompleteDefinitionInXmlBasedDataModelException(relationNode, "ParentTable");
        }
        if (string.IsNullOrEmpty(foreignColumn))
        {
          throw new IncompleteDefinitionInXmlBasedDataModelException(relationNode, "ParentColumn");
        }

        // check table existence: foreign table may be a common class...
        ITable tmpTable;

        IEnumerable<string> foreignTableNameList;
        // A foreign name that is not a real table is treated as a common node and expanded to
        // those implementations that exist; the flag is also set here, so the self-relation skip
        // below applies.
        if (SchemaInfo.TryGetTable(foreignTable, out tmpTable))
        {
          foreignTableNameList = new[] {foreignTable};
        }
        else
        {
          ITable tmpTableInner;
          parentIsCommonClass = true;
          foreignTableNameList = from tableName in 
                                   CommonNodeHelper.GetCommonNodeImplementations(foreignTable) 
                                 where SchemaInfo.TryGetTable(tableName, out tmpTableInner) select tableName;
        }

        foreach (var foreignTableName in foreignTableNameList)
        {
          foreach (var parentTableName in parentTableNames)
          {
            // check were in the relation's two tables that are to be related are defined as tables
            if (!SchemaInfo.TryGetTable(parentTableName, out tmpTable))
            {
              continue;
            }

            // If our parent table is a common table we need to skip the case when the foreign table name and parent table name are the same.
            if (parentIsCommonClass && string.Equals(parentTableName, foreignTableName, StringComparison.InvariantCultureIgnoreCase))
            {
              // We must continue to avoid doubling relations. Note that we do want the 2nd case - where the operation is to remove a relation. This is executed in
              // the case where a user wants to remove a common relation from a single table but keep it in the others.
              continue;
            }

            // add relation
            if (relationNode.Operation == StructureOperation.Add || relationNode.Operation == StructureOperation.Update)
            {
              // The relation is added only when the parent table already has the attribute;
              // otherwise the pair is skipped silently.
              if (tmpTable.TryGetAttribute(changedAttribute, out _))
              {
                // Feature class targets and plain tables both use AddAttributeRelation; only
                // domain tables go through AddRelationToDomain.
                if (documentStructure.TBConnection.FeatureClasses.Contains(foreignTableName))
                {
                  documentStructure.AddAttributeRelation(parentTableName, changedAttribute, foreignTableName,
                                                         foreignColumn, relationNode.RelationType.ToString(),
                                                         relationNode.SplitMode, relationNode.MergeMode);
                }
                else if (documentStructure.TBConnection.Domains.Contains(foreignTableName))
                {
                  documentStructure.AddRelationToDomain(foreignTableName, foreignColumn, parentTableName,
                                                        changedAttribute);
                }
                else
                {
                  documentStructure.AddAttributeRelation(parentTableName, changedAttribute, foreignTableName,
                                                         foreignColumn, relationNode.RelationType.ToString(),
                                                         relationNode.SplitMode, relationNode.MergeMode);
                }
              }
                // remove relation
            }
            else if (relationNode.Operation == StructureOperation.Delete)
            {
              documentStructure.RemoveRelation(foreignTableName, foreignColumn, parentTableName, changedAttribute);
            }
          }
        }
        // The bar advances once per relation node, not once per table pair.
        status.PerformStep();
      }
    }

    /// <summary>
    /// Adds new topologies, replaces or drops existing ones.
    /// </summary>
    /// <param name="status">The status.</param>
    private void UpdateTopologies([NotNull] IStatusDisplay status)
    {
      StatusDisplaySequence statusSequence = new StatusDisplaySequence(status);
      // Each topology gets an equal share of the 100 steps, and its initialisation reports
      // progress inside that share.
      statusSequence.AddEqualWeighedTasks(VersionNode.Topologies.Count, 1.0d);
      statusSequence.Maximum = 100;
      foreach (TopologyNode topology in VersionNode.Topologies)
      {
        if (status.CancelRequested)
          return;

        // create it or modify it
        UpdateTopology(topology, statusSequence);

        statusSequence.NextTask();
      }

      // make sure status bar is at its maximum
      statusSequence.Value = statusSequence.Maximum;
    }

    /// <summary>
    /// Updates the topology.
    /// </summary>
    /// <param name="topology">The topology.</param>
    /// <param name="status">The status.</param>
    private void UpdateTopology([NotNull] TopologyNode topology, [NotNull] IStatusDisplay status)
    {
      if (topology.Operation == StructureOperation.Add || topology.Operation == StructureOperation.Update)
      {
        // Add and Amend both create the topology and then initialise it, so an amend reruns
        // initialisation on existing data.
        if (topology is AreaTopologyNode)
        {
          UpdateAndInitAreaTopology((AreaTopologyNode)topology, status);
        }
        else if (topology is LogicalTopologyNode)
        {
          UpdateAndInitLogicalTopology((LogicalTopologyNode)topology, status);
        }
        else
        {
          throw new NotImplementedException("Support for topologies of type '" + topology.GetType().FullName + "' is not implemented.");
        }
      }
      else if (topology.Operation == StructureOperation.Delete)
      {
        documentStructure.DropTopology(topology.Name);
      }
    }

    /// <summary>
    /// Updates and initializes the area topology.
    /// </summary>
    /// <param name="areaTopology">The area topology.</param>
    /// <param name="status">The status.</param>
    private void UpdateAndInitAreaTopology([NotNull] AreaTopologyNode areaTopology, [NotNull] IStatusDisplay status)
    {
      string caption;
      if (areaTopology.Operation == StructureOperation.Add)
        caption = GetLocalizedString(areaTopology.Caption);
      else
        TryGetLocalizedString(areaTopology.Caption, out caption); // if it's an update, we also may get a null value

      if (!string.IsNullOrEmpty(caption))
        caption = caption.Trim();

      AreaTopology topology = documentStructure.CreateAreaTopology(
        areaTopology.Name,
        caption,
        areaTopology.LineFeatureClass,
        areaTopology.LineFilterExpression,
        areaTopology.CentroidFeatureClass,
        areaTopology.CentroidFilterExpression,
        areaTopology.ArcLinearize,
        areaTopology.AreaModificationTolerance);

      documentStructure.InitAreaTopology(topology, status);
    }

    /// <summary>
    /// Updates and initializes the logical topology.
    /// </summary>
    /// <param name="logicalTopology">The logical topology.</param>
    /// <param name="status">The status.</param>
    private void UpdateAndInitLogicalTopology([NotNull] LogicalTopologyNode logicalTopology, [NotNull] IStatusDisplay status)
    {
      string caption;
      if (logicalTopology.Operation == StructureOperation.Add)
        caption = GetLocalizedString(logicalTopology.Caption);
      else
        TryGetLocalizedString(logicalTopology.Caption, out caption); // if it's an update, we also may get a null value

      if (!string.IsNullOrEmpty(caption))
        caption = caption.Trim();

      LogicalTopology topology = documentStructure.CreateLogicalTopology(
        logicalTopology.Name,
        caption,
        logicalTopology.DefaultPointSnap,
        logicalTopology.DefaultFlow,
        logicalTopology.FeatureClasses,
        logicalTopology.AllowedConnectionNamesArray);

      documentStructure.InitLogicalTopology(topology, status);
    }

    /// <summary>
    /// Updates the utility models.
    /// </summary>
    /// <param name="status">The status.</param>
    private void UpdateUtilityModels([NotNull] IStatusDisplay status)
    {
      // Utility models do not check for cancellation, so once started they all run.
      status.Maximum = VersionNode.UtilityModels.Count;

      // iterate over all utility models - they are fully defined
      foreach (UtilityModelNode utilityModel in VersionNode.UtilityModels)
      {
        UpdateUtilityModel(utilityModel);

        status.PerformStep();
      }
    }

    /// <summary>
    /// Updates a utility model.
    /// </summary>
    /// <param name="utilityModel">The utility model node holding the utility model information.</param>
    /// <exception cref="StructureUpdateException"></exception>
    private void UpdateUtilityModel([NotNull] UtilityModelNode utilityModel)
    {
      string caption;
      if (utilityModel.Operation == StructureOperation.Add)
        caption = GetLocalizedString(utilityModel.TopologyCaption);
      else
        TryGetLocalizedString(utilityModel.TopologyCaption, out caption); // if it's an update, we also may get a null value

      // Every operation, including Drop, goes through CreateUtility here; the node's operation
      // only decides how the caption is resolved.
      documentStructure.CreateUtility(
        utilityModel.Name,
        utilityModel.LineFcName,
        utilityModel.LineAttrFcNames,
        utilityModel.PointFcName,
        utilityModel.PointAttrFcNames,
        utilityModel.DefaultPointSnap,
        utilityModel.TopologyName,
        caption,
        true);
    }

    /// <summary>
    /// Updates the intersections.
    /// </summary>
    /// <param name="status">The status.</param>
    private void UpdateIntersections([NotNull] IStatusDisplay status)
    {
      status.Maximum = VersionNode.Intersections.Count;
      foreach (var intersection in VersionNode.Intersections)
      {
        if (status.CancelRequested)
          return;
        
        UpdateIntersection(intersection);
        status.PerformStep();
      }
    }

    /// <summary>
    /// Updates an intersection.
    /// </summary>
    /// <param name="intersection">The intersection node holding the intersection information.</param>
    private void UpdateIntersection([NotNull] IntersectionNode intersection)
    {
      if (string.IsNullOrEmpty(intersection.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(intersection, "Name");
      }
      if (string.IsNullOrEmpty(intersection.PrimaryFeatureClassName))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(intersection, "PrimaryFeatureClassName");
      }
      if (string.IsNullOrEmpty(intersection.SecondaryFeatureClassName))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(intersection, "SecondaryFeatureClassName");
      }

      if (intersection.Operation == StructureOperation.Add || intersection.Operation == StructureOperation.Update)
      {
        //check for existence of the associated job states
        StringBuilder invalidJobStates = new StringBuilder();
        // Every unknown job state Id is collected before failing, so one exception lists all of
        // them; e.g. Ids 7 and 9 missing gives "7,9" with a comma list separator.
        foreach (long jobStateId in intersection.ExecuteInJobStates)
        {
          if (TBConnection.JobStates[jobStateId] == null)
          {
            invalidJobStates.Append(jobStateId).Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
          }
        }
        if (invalidJobStates.Length > 0)
        {
          // Removes the separator appended after the last Id.
          invalidJobStates.Length -= CultureInfo.CurrentCulture.TextInfo.ListSeparator.Length;
          throw new StructureUpdateException(String.Format(CultureInfo.CurrentCulture,
            Resources.ExceptionTextIntersectionContainsInvalidJobStateIds, intersection.Name, invalidJobStates));
        }

        //set the caption to the name, if there is no caption defined in the resources
        string caption;
        // Without a caption resource, the name is used as caption, so the caption is never null
        // here.
        if (!TryGetLocalizedString(intersection.Caption, out caption))
        {
          caption = intersection.Name;
        }

        //try to figure out, if we have to update an existing intersection or create a new one
        string intersectionFcCaption;
        if (!TryGetLocalizedString(intersection.IntersectionFeatureClassCaption, out intersectionFcCaption))
        {
          intersectionFcCaption = intersection.IntersectionFeatureClassName;
        }

        // An existing intersection is updated in place; its feature classes and intersection class
        // name are not changed on amend.
        Autodesk.Map.IM.Data.Intersection tbIntersection = TBConnection.Intersections[intersection.Name];
        if (tbIntersection == null)
        {
          //new intersection, just add it to the intersections
          TBConnection.Intersections.Add(
            intersection.Name,
            caption,
            intersection.PrimaryFeatureClassName,
            intersection.SecondaryFeatureClassName,
            intersection.IntersectionFeatureClassName,
            intersectionFcCaption,
            intersection.WhereClausePrimaryFeatureClass,
            intersection.WhereClauseSecondaryFeatureClass,
            intersection.IsAdjustArea,
            intersection.ToleranceAdjustArea,
            intersection.WhereClauseExcludeAdjustment,
            intersection.UseJobIdForPrimaryFeatureClass,
            intersection.UseJobIdForSecondaryFeatureClass,
            intersection.IsStoreGeometry,
            intersection.ExecuteInJobStates,
            intersection.UpdateStatementPrimaryFeatureClass,
            intersection.UpdateStatementSecondaryFeatureClass,
            intersection.BufferSelectionPrimFeatureClass);

          documentStructure.SendUpdateInfoMessage(String.Format(CultureInfo.CurrentCulture, Resources.AddedIntersectionToDB, intersection.Name));
        }
        else
        {
          //try to update the intersection
          tbIntersection.Caption = caption;
          tbIntersection.WhereClausePrimFC = intersection.WhereClausePrimaryFeatureClass;
          tbIntersection.WhereClauseSecFC = intersection.WhereClauseSecondaryFeatureClass;
          tbIntersection.IsAdjustArea = intersection.IsAdjustArea;
          tbIntersection.ToleranceAdjustAreaNominal = intersection.ToleranceAdjustArea;
          tbIntersection.WhereClauseExclude = intersection.WhereClauseExcludeAdjustment;
          tbIntersection.PrimJobID = intersection.UseJobIdForPrimaryFeatureClass;
          tbIntersection.SecJobID = intersection.UseJobIdForSecondaryFeatureClass;
          tbIntersection.IsStoreGeometry = intersection.IsStoreGeometry;
          tbIntersection.JobStates = intersection.ExecuteInJobStates;
          tbIntersection.UpdateStatementPrimFC = intersection.UpdateStatementPrimaryFeatureClass;
          tbIntersection.UpdateStatementSecFC = intersection.UpdateStatementSecondaryFeatureClass;
          tbIntersection.BufferSelectionPrimFC = intersection.BufferSelectionPrimFeatureClass;
          tbIntersection.Update();

          FeatureClass intersectionFC = tbIntersection.IntersectionFeatureClass;
          // The intersection class caption is only written when it resolved to a non-empty value.
          if (intersectionFC != null && !string.IsNullOrEmpty(intersectionFcCaption))
          {
            intersectionFC.Caption = intersectionFcCaption;
            intersectionFC.Update();
          }

          documentStructure.SendUpdateInfoMessage(String.Format(CultureInfo.CurrentCulture, Resources.UpdatedIntersection, intersection.Name));
        }
      }
      else if (intersection.Operation == StructureOperation.Delete)
      {
        documentStructure.DropIntersection(intersection.Name);
      }
    }

    /// <summary>
    /// Updates the lrs definitions.
    /// </summary>
    /// <param name="status">The status.</param>
    private void UpdateLrsDefinitions([NotNull] IStatusDisplay status)
    {
      status.Maximum = VersionNode.LinearReferenceSystems.Count;
      foreach (LinearReferenceSystemNode lrs in VersionNode.LinearReferenceSystems)
      {
        if (status.CancelRequested)
          return;

        UpdateLrsDefinition(lrs);
        status.PerformStep();
      }
    }

    /// <summary>
    /// Updates the lrs definition.
    /// </summary>
    /// <param name="lrs">The lrs.</param>
    /// <exception cref="IncompleteDefinitionInXmlBasedDataModelException"></exception>
    private void UpdateLrsDefinition([NotNull] LinearReferenceSystemNode lrs)
    {
      if (string.IsNullOrEmpty(lrs.Name))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(lrs, "Name");
      }
      if (string.IsNullOrEmpty(lrs.Prefix))
      {
        throw new IncompleteDefinitionInXmlBasedDataModelException(lrs, "Prefix");
      }

      string caption;
      // Without a caption resource the prefix becomes the caption.
      if (!TryGetLocalizedString(lrs.Caption, out caption))
      {
        caption = lrs.Prefix;
      }

      LrsDefinition lrsDefinition;
      LrsFactory lrsFactory = LrsFactory.GetInstance(TBConnection);
      // The prefix, not the name, identifies an existing LRS definition.
      bool exists = lrsFactory.TryGet(lrs.Prefix, out lrsDefinition);

      if (lrs.Operation == StructureOperation.Add || lrs.Operation == StructureOperation.Update)
      {
        if (!exists)
        {
          lrsDefinition = lrsFactory.CreateNew(lrs.Name, lrs.Prefix, lrs.OffsetSystem);
        }
        lrsDefinition.Caption = caption; //we have a caption

        //lrs Assets
        foreach (LrsAssetFeatureClassNode lrsAsset in lrs.AssetFeatureClasses)
        {
          AssetConfiguration assetConfiguration;
          // A failed lookup leaves the configuration null, which the branches below treat as "not
          // assigned yet".
          lrsDefinition.Assets.TryGet(lrsAsset.FeatureClassName, out assetConfiguration);
          if (lrsAsset.Operation == StructureOperation.Add || lrsAsset.Operation == StructureOperation.Update)
          {
            if (assetConfiguration == null)
            {
              FeatureClass featureClass;
              if (!TBConnection.FeatureClasses.TryGet(lrsAsset.FeatureClassName, out featureClass))
              {
                // A missing feature class is reported as an error message and skipped, so the rest
                // of the LRS definition is still saved.
                documentStructure.SendUpdateInfoMessage(UpdateMessageType.Error, string.Format(CultureInfo.CurrentCulture,
                  Resources.ExceptionTextFeatureClassNotFoundForLRSAssetSegment, lrsAsset.FeatureClassName, lrs.Prefix));
                continue; //the feature class was not found, just skip this item
              }
              assetConfiguration = lrsDefinition.Assets.Add(featureClass);
            }
            assetConfiguration.Behavior = lrsAsset.Behavior;
            assetConfiguration.OrientationBehavior = lrsAsset.OrientationBehavior;
            assetConfiguration.LockGeometry = lrsAsset.LockGeometry;
          }
          else if (lrsAsset.Operation == StructureOperation.Delete)
          {
            if (assetConfiguration != null)
            {
              FeatureClass featureClass;
              if (!TBConnection.FeatureClasses.TryGet(lrsAsset.FeatureClassName, out featureClass))
              {
                documentStructure.SendUpdateInfoMessage(UpdateMessageType.Error, string.Format(CultureInfo.CurrentCulture,
                  Resources.ExceptionTextFeatureClassNotFoundForLRSAssetSegment, lrsAsset.FeatureClassName, lrs.Prefix));
                continue; //the feature class was not found, just skip this item
              }
              lrsDefinition.Assets.Remove(featureClass);
            }
          }
          else if (lrsAsset.Operation != StructureOperation.None)
          {
            // Nothing leaves the item unchanged; any other operation aborts the whole update.
            throw new NotSupportedException(string.Format("Operation {0} is not supported", lrsAsset.Operation));
          }
        }

        //lrs segments
        foreach (LrsSegmentFeatureClassNode lrsSegment in lrs.SegmentFeatureClasses)
        {
          SegmentConfiguration segmentConfiguration;
          lrsDefinition.Segments.TryGet(lrsSegment.FeatureClassName, out segmentConfiguration);
          if (lrsSegment.Operation == StructureOperation.Add || lrsSegment.Operation == StructureOperation.Update)
          {
            if (segmentConfiguration == null)
            {
              FeatureClass featureClass;
              if (!TBConnection.FeatureClasses.TryGet(lrsSegment.FeatureClassName, out featureClass))
              {
                documentStructure.SendUpdateInfoMessage(UpdateMessageType.Error, string.Format(CultureInfo.CurrentCulture,
                  Resources.ExceptionTextFeatureClassNotFoundForLRSAssetSegment, lrsSegment.FeatureClassName, lrs.Prefix));
                continue; //the feature class was not found, just skip this item
              }
              // Segments have no settings beyond their assignment, so an existing segment on Amend
              // is left as is.
              segmentConfiguration = lrsDefinition.Segments.Add(featureClass);
            }
          }
          else if (lrsSegment.Operation == StructureOperation.Delete)
          {
            if (segmentConfiguration != null)
            {
              FeatureClass featureClass;
              if (!TBConnection.FeatureClasses.TryGet(lrsSegment.FeatureClassName, out featureClass))
              {
                documentStructure.SendUpdateInfoMessage(UpdateMessageType.Error, string.Format(CultureInfo.CurrentCulture,
                  Resources.ExceptionTextFeatureClassNotFoundForLRSAssetSegment, lrsSegment.FeatureClassName, lrs.Prefix));
                continue; //the feature class was not found, just skip this item
              }
              lrsDefinition.Segments.Remove(featureClass);
            }
          }
          else if (lrsSegment.Operation != StructureOperation.None)
          {
            throw new NotSupportedException(string.Format("Operation {0} is not supported", lrsSegment.Operation));
          }
        }

        // Existing definitions are updated, new ones created, only after all assets and segments
        // were applied to the object.
        if (exists)
        {
          lrsDefinition.Update();
          
          documentStructure.SendUpdateInfoMessage(string.Format(CultureInfo.CurrentCulture, Resources.UpdatedLrsDefinition, lrs.Prefix));
        }
        else
        {
          lrsDefinition.Create();

          documentStructure.SendUpdateInfoMessage(string.Format(CultureInfo.CurrentCulture, Resources.AddedLrsDefintionToDB, lrs.Prefix));
        }

      }
      else if (lrs.Operation == StructureOperation.Delete)
      {
        // Dropping a definition that does not exist is not an error.
        if (exists)
        {
          lrsDefinition.Delete(true); //cascade automatically removes all assigned feature classes, labels and the role
          
          documentStructure.SendUpdateInfoMessage(string.Format(CultureInfo.CurrentCulture, Resources.msgLrsDefinitionRemoved, lrs.Prefix));
        }
      }
      else if (lrs.Operation != StructureOperation.None)
      {
        throw new NotSupportedException(string.Format("Operation {0} is not supported", lrs.Operation));
      }
    }
    
    #endregion
  }
}
