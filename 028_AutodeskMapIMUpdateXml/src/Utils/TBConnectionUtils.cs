using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using static Autodesk.Map.IM.Data.DAL.Extensions;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Provides some TopoBase database specific utilities.
    /// </summary>
    public partial class TBConnectionUtils : ConnectionUtils
    {
        private TBConnection tbConnection;

        /// <summary>
        /// Initializes a new instance of the <see cref="TBConnectionUtils"/> class.
        /// </summary>
        /// <param name="tbConnection">The connection to the TopoBase database which should
        /// be investigated by this instance of <see cref="TBConnectionUtils"/> .</param>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="tbConnection"/> is a null reference.</exception>
        [DelegationMethod]
        public TBConnectionUtils([NotNull] TBConnection tbConnection)
            : this(tbConnection, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TBConnectionUtils"/> class.
        /// </summary>
        /// <param name="tbConnection">The connection to the TB database which should
        /// be investigated by this instance of <see cref="TBConnectionUtils"/> .</param>
        /// <param name="externalLogger">The external <see cref="ILog"/> instance.</param>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="tbConnection"/> is a null reference.</exception>
        public TBConnectionUtils([NotNull] TBConnection tbConnection, [CanBeNull] ILog externalLogger)
            : base(tbConnection, externalLogger)
        {
            // The base constructor runs before this check, so it receives the argument before it
            // is checked for null here.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            this.tbConnection = tbConnection;
        }

        /// <summary>
        /// Gets the investigated <see cref="TBConnection"/>.
        /// </summary>
        /// <value>The <see cref="TBConnection"/> which was specified in the constructor.</value>
        [NotNull]
        public TBConnection TBConnection { get { return tbConnection; } }

        /// <summary>
        /// Loads the <see cref="TBConnection"/>'s domain tables.
        /// </summary>
        /// <param name="status">The status display.</param>
        /// <returns>An <see cref="ObservableCollection{T}"/> of all domain tables.</returns>
        [NotNull]
        public ObservableCollection<DomainTableNode> LoadDomainTables([CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.Domains.Count;

            var domainTables = new ObservableCollection<DomainTableNode>();

            foreach (var domain in TBConnection.Domains)
            {
                domainTables.Add(LoadDomainTable(domain));
                status.PerformStep();
            }
            return domainTables;
        }

        /// <summary>
        /// Loads the specified TopoBase domain table.
        /// </summary>
        /// <param name="domain">The TopoBase domain table.</param>
        /// <returns>The root domain table node.</returns>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="domain"/> is a null reference.</exception>
        [NotNull, DelegationMethod]
        public DomainTableNode LoadDomainTable([NotNull] Domain domain)
        {
            return LoadDomainTable(domain, null);
        }

        /// <summary>
        /// Loads the specified <see cref="Domain"/>.
        /// </summary>
        /// <param name="domain">The domain to load.</param>
        /// <param name="domainEntryIds">IDs of entries to load or
        /// <c>null</c> if all entries should be loaded.</param>
        /// <returns>The domain node containing the specified domain.</returns>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="domain"/> is a null reference.</exception>
        [NotNull]
        public DomainTableNode LoadDomainTable([NotNull] Domain domain, [CanBeNull] ICollection<long> domainEntryIds)
        {
            if (domain == null)
            {
                throw new ArgumentNullException("domain");
            }
            var topicNode = new DomainTableNode { Name = domain.Name };
            topicNode.Caption.Text = domain.Caption;
            topicNode.DomainEntries = LoadDomainTableEntries(domain, domainEntryIds);

            ValidateAndTryToFix(topicNode);
            return topicNode;
        }

        /// <summary>
        /// Loads the topic structure.
        /// </summary>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <param name="status">The status display.</param>
        /// <returns>The load structure.</returns>
        [NotNull, DelegationMethod]
        public ObservableCollection<TopicNode> LoadTopics([CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
            [CanBeNull] IStatusDisplay status = null)
        {
            return LoadTopics(featureClassesToIgnore, false, false, false, false, status);
        }
        /// <summary>
        /// Loads the topic structure.
        /// </summary>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <param name="loadSystemAttributes">if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadFeatures">if set to <c>true</c> features will be loaded. </param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded. </param>
        /// <param name="loadDbNull">if set to <c>true</c> loads also attributes which are not in
        /// a normal database state. <c>false</c> if <c>null</c>
        /// values should be ignored.</param>
        /// <param name="status">The status display.</param>
        /// <returns>The load structure.</returns>
        [NotNull]
        public ObservableCollection<TopicNode> LoadTopics([CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
            bool loadSystemAttributes, bool loadFeatures, bool loadGeometry, bool loadDbNull, [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.Topics.Count;

            var topics = new ObservableCollection<TopicNode>();

            foreach (var topic in TBConnection.Topics)
            {
                // Only root topics are added here; child topics are reached through LoadTopic's
                // recursion, so adding them here would place them twice in the tree.
                if (!topic.HasParentTopic)
                {
                    topics.Add(LoadTopic(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull,
                        featureClassesToIgnore));
                }
                status.PerformStep();
            }
            return topics;
        }
        /// <summary>
        /// Loads the specified <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">The <see cref="Topic"/> to load.</param>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <returns>The topic node which contains the specified topic and its "child" data.</returns>
        [NotNull]
        public TopicNode LoadTopic([NotNull] Topic topic, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            return LoadTopic(topic, false, false, false, false, featureClassesToIgnore);
        }
        /// <summary>
        /// Loads the specified <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">The <see cref="Topic"/> to load.</param>
        /// <param name="loadSystemAttributes">if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadFeatures">if set to <c>true</c> features will be loaded. </param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded. </param>
        /// <param name="loadDbNull">if set to <c>true</c> loads also attributes which are not in
        /// a normal database state. Otherwise <c>false</c> if <c>null</c>
        /// values should be ignored.</param>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <returns>The topic node which contains the specified topic and its "child" data.</returns>
        [NotNull]
        public TopicNode LoadTopic([NotNull] Topic topic, bool loadSystemAttributes, bool loadFeatures,
            bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }

            var topicNode = new TopicNode { Name = topic.Name };
            topicNode.Caption.Text = topic.Caption;
            topicNode.FeatureClasses = LoadFeatureClasses(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore);
            topicNode.Topics = LoadChildTopics(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore);

            ValidateAndTryToFix(topicNode);
            return topicNode;
        }

        /// <summary>
        /// Loads the <see cref="FeatureClass"/>es of the specified <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">The <see cref="Topic"/> whose <see cref="FeatureClass"/>es should be loaded.</param>
        /// <param name="loadSystemAttributes">if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadFeatures">if set to <c>true</c> features will be loaded. </param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded. </param>
        /// <param name="loadDbNull">if set to <c>true</c> loads also attributes which are not in
        /// a normal database state. Otherwise <c>false</c> if <c>null</c>
        /// values should be ignored.</param>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <param name="status">The status display.</param>
        /// <returns>The load feature classes.</returns>
        [NotNull]
        public ObservableCollection<FeatureClassNode> LoadFeatureClasses(
            [NotNull] Topic topic, bool loadSystemAttributes, bool loadFeatures, bool loadGeometry,
            bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
            [CanBeNull] IStatusDisplay status = null)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = topic.FeatureClasses.Count;

            // An empty ignore list is treated like null, so Contains is never called on it.
            var hasFeatureClassesToIgnore = featureClassesToIgnore != null && featureClassesToIgnore.Count != 0;

            var featureClassList = new ObservableCollection<FeatureClassNode>();
            foreach (var fc in topic.FeatureClasses)
            {
                // Label feature classes are loaded with their owner and child feature classes with
                // their parent, so loading them here too would add them twice; the step is still
                // counted so the progress reaches its maximum.
                if (fc.Type == FeatureClassType.Label || fc.ParentFeatureClass != null)
                {
                    // in both cases the FeatureClass should have been loaded already
                    status.PerformStep();
                    continue;
                }
                if (hasFeatureClassesToIgnore && featureClassesToIgnore.Contains(fc))
                {
                    status.PerformStep();
                    continue;
                }

                featureClassList.Add(LoadFeatureClass(fc, loadSystemAttributes,
                    loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore));
                status.PerformStep();
            }
            return featureClassList;
        }

        /// <summary>
        /// Loads the specified <see cref="FeatureClass"/>.
        /// </summary>
        /// <param name="fc">The <see cref="FeatureClass"/> to load.</param>
        /// <param name="loadSystemAttributes">if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadFeatures">if set to <c>true</c> features will be loaded. </param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded. </param>
        /// <param name="loadDbNull">if set to <c>true</c> loads also attributes which are not in
        /// a normal database state. Otherwise <c>false</c> if <c>null</c>
        /// values should be ignored.</param>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <returns>The <see cref="FeatureClassNode"/> representing <paramref name="fc"/>.</returns>
        [NotNull]
        public FeatureClassNode LoadFeatureClass(
            [NotNull] FeatureClass fc, bool loadSystemAttributes,
            bool loadFeatures, bool loadGeometry, bool loadDbNull,
            [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            // Passing an empty FID list rather than null makes the overload skip loading any rows,
            // because null means "load all features" there.
            return LoadFeatureClass(
                fc, loadSystemAttributes, loadFeatures ? null : new List<long>(),
                loadGeometry, loadDbNull, featureClassesToIgnore);
        }
        /// <summary>
        /// Loads the specified <see cref="FeatureClass"/>.
        /// </summary>
        /// <param name="fc">The <see cref="FeatureClass"/> to load.</param>
        /// <param name="loadSystemAttributes">if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded. </param>
        /// <param name="loadDbNull">if set to <c>true</c> loads also attributes which are not in
        /// a normal database state. Otherwise <c>false</c> if <c>null</c>
        /// values should be ignored.</param>
        /// <param name="featureClassesToIgnore">An instance of <see cref="ICollection{T}"/> containing the
        /// feature classes which should be ignored or <c>null</c> if no feature class should be ignored.</param>
        /// <param name="fids">The FIDs of features to load or <c>null</c> if all features should be loaded.</param>
        /// <returns>The <see cref="FeatureClassNode"/> representing <paramref name="fc"/>.</returns>
        [NotNull]
        public FeatureClassNode LoadFeatureClass(
            [NotNull] FeatureClass fc, bool loadSystemAttributes, [CanBeNull] ICollection<long> fids,
            bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            FeatureClassNode featureClassNode;
            // A feature class without its own table is loaded as a view node carrying the view's
            // SQL definition; attributes, rows, indexes, label and model feature classes are
            // skipped for it, but child feature classes are still loaded below.
            if (fc.TableDoesNotExist)
            {
                var featureClassViewNode = new FeatureClassViewNode();
                ITable table;
                // The result of TryGetTable is not checked, so this step relies on the schema info
                // holding a table for every feature class flagged as having no table.
                TBConnection.GetSchemaInfo().TryGetTable(fc.Name, out table);
                featureClassViewNode.ViewDefinitionSql = table.ViewDefinition;
                featureClassNode = featureClassViewNode;
            }
            else if (fc.Type == FeatureClassType.Label)
            {
                featureClassNode = new LabelFeatureClassNode();
            }
            else
            {
                featureClassNode = new FeatureClassNode();
            }
            featureClassNode.Name = fc.Name;
            featureClassNode.Caption.Text = fc.Caption;
            featureClassNode.Type = fc.Type;

            if (!fc.TableDoesNotExist)
            {
                featureClassNode.Attributes = LoadTableAttributes(fc, loadSystemAttributes);

                // Rows are read only when fids is null (all rows) or holds at least one ID; an
                // empty list skips the query entirely and DataRows is left unset.
                var loadAnyFeatures = fids == null || (fids.Count > 0);

                if (loadAnyFeatures)
                {
                    featureClassNode.DataRows = LoadTableData(fc, featureClassNode.Attributes,
                        loadSystemAttributes && loadGeometry, loadDbNull, fids);
                }

                featureClassNode.Indexes = LoadIndexes(fc);

                if (fc.LabelFeatureClass != null)
                {
                    // The label feature class is loaded through the same method with the same FID
                    // filter, and the cast holds because a Label-typed class without a missing
                    // table always yields a LabelFeatureClassNode.
                    featureClassNode.LabelFeatureClass = (LabelFeatureClassNode)LoadFeatureClass(fc.LabelFeatureClass,
                        loadSystemAttributes, fids, loadGeometry, loadDbNull, featureClassesToIgnore);
                }
                if (fc.ModelFeatureClass != null)
                {
                    featureClassNode.ModelFeatureClass = fc.ModelFeatureClass.Name;
                }
            }
            // Children are loaded recursively with the same FID filter and ignore list, so the
            // ignore list applies at every depth of the tree.
            if (fc.ChildFeatureClasses.Count > 0)
            {
                featureClassNode.FeatureClasses = LoadChildFeatureClasses(fc, loadSystemAttributes, fids,
                    loadGeometry, loadDbNull, featureClassesToIgnore);
            }
            ValidateAndTryToFix(featureClassNode);

            return featureClassNode;
        }

        /// <summary>
        /// Loads the child relations.
        /// </summary>
        /// <param name="attribute">The <see cref="TB_ATTRIBUTE"/>.</param>
        /// <returns>The <see cref="RelationNode"/>s of <paramref name="attribute"/>.</returns>
        public override ObservableCollection<RelationNode> LoadChildRelations(Data.Attribute attribute)
        {
            if (null == attribute)
            {
                throw new ArgumentNullException("attribute");
            }

            var childRelations = new ObservableCollection<RelationNode>();

            foreach (var rel in TBConnection.Relations[attribute.Table.Name, attribute.Name])
            {
                var childRelationNode = new RelationNode
                {
                    ParentTable = rel.ParentTableName,
                    ParentColumn = rel.ParentColumnName,
                    Active = rel.Active,
                    RelationType =
                        (RelationTypeEnum)Enum.Parse(typeof(RelationTypeEnum), rel.RelationType),
                    SplitMode = rel.SplitMode,
                    MergeMode = rel.MergeMode
                };
                ValidateAndTryToFix(childRelationNode);
                // Duplicate relations are dropped using RelationNode equality, so several database
                // rows describing the same relation give a single node.
                if (!childRelations.Contains(childRelationNode))
                {
                    childRelations.Add(childRelationNode);
                }
            }

            return childRelations;
        }

        /// <summary>
        /// Loads the label definitions into the passed <see cref="FeatureClassNode"/>s.
        /// </summary>
        /// <param name="featureClasses">The feature classes.</param>
        /// <param name="status">The status display.</param>
        public void LoadLabelDefinitions(
            [NotNull] List<FeatureClassNode> featureClasses, [CanBeNull] IStatusDisplay status = null)
        {
            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }
            // Label definitions are attached through this name map; a label feature class with an
            // empty name cannot be looked up and is skipped with a warning.
            var labelFeatureClassesMap = new HashMap<string, LabelFeatureClassNode>();
            foreach (var featureClass in featureClasses)
            {
                if (featureClass.LabelFeatureClass != null)
                {
                    if (string.IsNullOrEmpty(featureClass.LabelFeatureClass.Name))
                    {
                        externalLogger.WarnFormat("The feature class '{0}' contains a label feature class without a name.", featureClass.Name);
                        continue;
                    }
                    // When two feature classes share a label feature class name, only a warning is
                    // logged and the name keeps mapping to a single node.
                    if (!labelFeatureClassesMap.Put(featureClass.LabelFeatureClass.Name, featureClass.LabelFeatureClass))
                    {
                        externalLogger.WarnFormat("The label feature class '{0}' was found on more than one feature class", featureClass.LabelFeatureClass.Name);
                    }
                }
            }

            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.LabelDefs.Count;

            foreach (var labelDef in TBConnection.LabelDefs)
            {
                // A definition whose label or label feature class is missing cannot be placed
                // anywhere, so it is skipped but still counted toward progress.
                if (labelDef.Label == null || labelDef.Label.LabelFeatureClass == null)
                {
                    externalLogger.WarnFormat("Can't find a label feature class for label definition ID = {0}", labelDef.ID);
                    status.PerformStep();
                    continue;
                }
                var labelDefNode = new LabelDefNode
                {
                    AbsoluteOffsetX = labelDef.AbsoluteOffsetX,
                    AbsoluteOffsetY = labelDef.AbsoluteOffsetY,
                    Active = labelDef.Active,
                    AutoLabel = labelDef.AutoLabel,
                    Example = labelDef.Example,
                    GeomSelectStatement = labelDef.GeomSelectStatement,
                    HorizontalAlignment = labelDef.HorizontalAlignmentEnum,
                    Id = labelDef.ID,
                    IsRelativeOrientation = labelDef.IsRelativeOrientation,
                    Name = new ResourceElement{ Text = labelDef.Name},
                    Orientation = labelDef.Orientation,
                    OverwriteLabelTextWithNull = labelDef.OverwriteLabelTextWithNull,
                    PositionAlongObject = labelDef.PositionAlongObject,
                    Prefix = labelDef.Prefix,
                    RelativeOffsetX = labelDef.RelativeOffsetX,
                    RelativeOffsetY = labelDef.RelativeOffsetY,
                    Scale = labelDef.Scale,
                    ScaleSelectStatement = labelDef.ScaleSelectStatement,
                    SelectStatement = labelDef.SelectStatement,
                    Suffix = labelDef.Suffix,
                    TextReadable = labelDef.TextReadable,
                    UserSelectsPosition = labelDef.UserSelectsPosition,
                    VerticalAlignment = labelDef.VerticalAlignmentEnum
                };
                var labelFeatureClassName = labelDef.Label.LabelFeatureClass.Name;
                LabelFeatureClassNode labelFeatureClass;
                // Definitions whose label feature class was not among the passed nodes, for
                // example because it was ignored while loading, are logged and dropped.
                if (!labelFeatureClassesMap.TryGetValue(labelFeatureClassName, out labelFeatureClass))
                {
                    externalLogger.WarnFormat("Can't find a feature class node for feature class '{0}'", labelFeatureClassName);
                }
                else
                {
                    ValidateAndTryToFix(labelDefNode);
                    labelFeatureClass.LabelDefinitions.Add(labelDefNode);
                }
                status.PerformStep();
            }
        }
        /// <summary>
        /// Loads the utility model definition.
        /// </summary>
        /// <param name="utilityTopologyIds">A list in which the IDs of the <see cref="Topology"/>s should be
        /// stored or <c>null</c> if the IDs are not needed.</param>
        /// <param name="status">The status display.</param>
        /// <returns>A collection of <see cref="TopicNode"/>s containing the utility model
        /// definition.</returns>
        [NotNull]
        public ObservableCollection<UtilityModelNode> LoadUtilityModels(
            [CanBeNull] ICollection<long> utilityTopologyIds, [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.Utilities.Count;

            // A null list means topology IDs are not wanted; when a list is given, each utility's
            // topology ID is added once, even for utilities skipped below as invalid.
            var loadTopologyIds = utilityTopologyIds != null;
            var utilities = new ObservableCollection<UtilityModelNode>();
            foreach (var un in TBConnection.Utilities)
            {
                var topologyId = un.TopologyID;
                if (loadTopologyIds && !utilityTopologyIds.Contains(topologyId))
                {
                    utilityTopologyIds.Add(topologyId);
                }
                // A utility missing its topology or its line or point feature class is logged and
                // skipped rather than failing the whole load.
                if (un.Topology == null || un.LineFeatureClass == null || un.PointFeatureClass == null)
                {
                    externalLogger.WarnFormat("The utility model '{0}' contains invalid data (e.g. not existing topology or not existing feature class).", un.Name);
                    status.PerformStep();
                    continue;
                }
                var utilityModelNode = new UtilityModelNode
                                       {
                                           Name = un.Name,
                                           DefaultPointSnap = un.Topology.DefaultPointSnap,
                                           LineFcName = un.LineFeatureClass.Name,
                                           PointFcName = un.PointFeatureClass.Name,
                                           TopologyName = un.Topology.Name
                                       };
                utilityModelNode.TopologyCaption.Text = un.Topology.Caption;

                foreach (var ue in un.Dictionary)
                {
                    if (ue.GeometryType == FeatureClassType.Point)
                    {
                        utilityModelNode.PointAttrFcNames.Add(ue.AttrFeatureClass.Name);
                    }
                    else if (ue.GeometryType == FeatureClassType.LineString)
                    {
                        utilityModelNode.LineAttrFcNames.Add(ue.AttrFeatureClass.Name);
                    }
                    else
                    {
                        // Dictionary entries must be point or line typed; any other geometry type
                        // aborts the load.
                        throw new NotImplementedException();
                    }
                }
                ValidateAndTryToFix(utilityModelNode);

                utilities.Add(utilityModelNode);
                status.PerformStep();
            }
            return utilities;
        }
        /// <summary>
        /// Loads the topologies.
        /// </summary>
        /// <param name="topologyIdsToIgnore">A <see cref="ICollection{T}"/> of
        /// topology IDs which should be ignored or <c>null</c> if all topologies
        /// should be loaded.</param>
        /// <param name="status">The status display.</param>
        /// <returns>An <see cref="ObservableCollection{T}"/> of <see cref="TopologyNode"/>s.</returns>
        [NotNull]
        public ObservableCollection<TopologyNode> LoadTopologies([CanBeNull] ICollection<long> topologyIdsToIgnore,
            [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.Topologies.Count;

            var hasIdsToIgnore = topologyIdsToIgnore != null && topologyIdsToIgnore.Count != 0;

            var topologies = new ObservableCollection<TopologyNode>();

            foreach (var topology in TBConnection.Topologies)
            {
                // An empty ignore list is treated like null, so no topology is skipped.
                if (hasIdsToIgnore && topologyIdsToIgnore.Contains(topology.ID))
                {
                    status.PerformStep();
                    continue;
                }
                if (topology is AreaTopology)
                {
                    var areaTopologyNode = GetAreaTopologyNode((AreaTopology)topology);
                    if (areaTopologyNode != null)
                    {
                        topologies.Add(areaTopologyNode);
                    }
                }
                else if (topology is LogicalTopology)
                {
                    var logicalTopologyNode = GetLogicalTopologyNode((LogicalTopology)topology);
                    if (logicalTopologyNode != null)
                    {
                        topologies.Add(logicalTopologyNode);
                    }
                }
                else
                {
                    // Only area and logical topologies are supported; any other topology type
                    // aborts the load.
                    throw new NotImplementedException();
                }
                status.PerformStep();
            }
            return topologies;
        }

        /// <summary>
        /// Gets an <see cref="AreaTopologyNode"/> filled with the
        /// data of the specified <paramref name="areaTopology"/>.
        /// </summary>
        /// <param name="areaTopology">The area topology.</param>
        /// <returns>An <see cref="AreaTopologyNode"/> or a null reference.</returns>
        [CanBeNull]
        public static AreaTopologyNode GetAreaTopologyNode([NotNull] AreaTopology areaTopology)
        {
            if (areaTopology == null)
            {
                throw new ArgumentNullException("areaTopology");
            }
            var topologyNode = new AreaTopologyNode
                               {
                                   Name = areaTopology.Name,
                                   ArcLinearize = areaTopology.ArcLinearize,
                                   CentroidFeatureClass = areaTopology.CentroidClass.Name,
                                   CentroidFilterExpression = areaTopology.CentroidFilterExpression,
                                   LineFeatureClass = areaTopology.LineClass.Name,
                                   LineFilterExpression = areaTopology.LineFilterExpression
                               };
            topologyNode.Caption.Text = areaTopology.Caption;

            ValidateAndTryToFix(topologyNode);
            return topologyNode;
        }
        /// <summary>
        /// Gets an <see cref="LogicalTopologyNode"/> filled with the
        /// data of the specified <paramref name="logicalTopology"/>.
        /// </summary>
        /// <param name="logicalTopology">The logistical topology.</param>
        /// <returns>An <see cref="LogicalTopologyNode"/> or a null reference.</returns>
        [CanBeNull]
        public LogicalTopologyNode GetLogicalTopologyNode([NotNull] LogicalTopology logicalTopology)
        {
            if (logicalTopology == null)
            {
                throw new ArgumentNullException("logicalTopology");
            }

            var topologyNode = new LogicalTopologyNode {
                Name = logicalTopology.Name,
                DefaultFlow = logicalTopology.DefaultFlow,
                DefaultPointSnap = logicalTopology.DefaultPointSnap
            };
            topologyNode.Caption.Text = logicalTopology.Caption;

            topologyNode.FeatureClasses = new System.Collections.ObjectModel.ObservableCollection<string>();
            // Maps each split ID to the topology definition that owns it, so matrix entries, which
            // reference split IDs, can be resolved to feature classes. Put is called for every
            // split, so a split ID shared by two definitions ends up mapped to the later one.
            var topoSplitIdToDef = new HashMap<long, TopologyDef>();
            foreach (var fc in logicalTopology.BaseClasses)
            {
                topologyNode.FeatureClasses.Add(fc.Name);
                var topoDef = logicalTopology.TopologyDefs[fc];
                if (topoDef != null)
                {
                    topoDef.TopologyFcSplitList.ForEach(s => topoSplitIdToDef.Put(s.ID.Value, topoDef));
                }
            }

            topologyNode.AllowedConnectionNames = new System.Collections.ObjectModel.ObservableCollection<Pair<string>>();
            foreach (var topoMatrix in logicalTopology.TopologyMatrix)
            {
                TopologyDef fromDef, toDef;
                // Both ends of a matrix entry must resolve to a known split; an entry with either
                // end missing is logged and left out of the allowed connections, while the rest of
                // the topology is still loaded.
                if (!topoSplitIdToDef.TryGetValue(topoMatrix.FromId, out fromDef) || !topoSplitIdToDef.TryGetValue(topoMatrix.ToId, out toDef))
                {
                    // Access an element of TB_TOPOLOGY_MATRIX which is not existing at TB_TOPOLOGY_FC_SPLIT.
                    // This topology has to be excluded from the UPX.
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing '{2}' items. ID = {3}.", "TB_TOPOLOGY_MATRIX", logicalTopology.Name, "TB_TOPOLOGY_FC_SPLIT", topoMatrix.Id);
                    continue;
                }
                // The from and to feature classes are checked separately so the warning names the
                // definition ID whose feature class could not be found.
                var fromFc = TBConnection.FeatureClasses[fromDef.FeatureClassID];
                if (fromFc == null)
                {
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing feature classes. ID = {2}", "TB_TOPOLOGY_DEF", logicalTopology.Name, fromDef.ID);
                    continue;
                }
                var toFc = TBConnection.FeatureClasses[toDef.FeatureClassID];
                if (toFc == null)
                {
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing feature classes. ID = {2}", "TB_TOPOLOGY_DEF", logicalTopology.Name, toDef.ID);
                    continue;
                }
                Pair<string> connectionMatrix;
                // The pair is always stored with the ordinally smaller name first, so a connection
                // from "B" to "A" and one from "A" to "B" both become ("A", "B") and compare
                // equal.
                if (string.Compare(fromFc.Name, toFc.Name, StringComparison.Ordinal) <= 0)
                {
                    connectionMatrix = new Pair<string>(fromFc.Name, toFc.Name);
                }
                else
                {
                    connectionMatrix = new Pair<string>(toFc.Name, fromFc.Name);
                }

                topologyNode.AllowedConnectionNames.Add(connectionMatrix);
            }

            ValidateAndTryToFix(topologyNode);
            return topologyNode;
        }

        /// <summary>
        /// Loads the intersections of the <see cref="TBConnection"/>.
        /// </summary>
        /// <param name="status">The status display.</param>
        /// <returns>The <see cref="IntersectionNode"/>s of the <see cref="TBConnection"/>.</returns>
        [NotNull]
        public ObservableCollection<IntersectionNode> LoadIntersections([CanBeNull] IStatusDisplay status)
        {
            status = status ?? new DummyStatusDisplay();

            status.Value = 0;
            status.Maximum = TBConnection.Intersections.Count;

            var intersections = new ObservableCollection<IntersectionNode>();

            // When intersections are not to be read, the maximum is set to the current value so
            // the status display shows completion, and an empty collection is returned.
            if (!ReadIntersections)
            {
                status.Maximum = status.Value;
                return intersections;
            }

            foreach (var intersection in TBConnection.Intersections)
            {
                // A cancel request ends the loop early, and the intersections read so far are
                // still returned.
                if (status.CancelRequested)
                {
                    break;
                }
                var intersectionNode = new IntersectionNode
                                       {
                                           Name = intersection.Name,
                                           Caption = new ResourceElement { Text = intersection.Caption },
                                           IntersectionFeatureClassCaption =
                                               new ResourceElement
                                               { Text = intersection.IntersectionFeatureClassCaption },
                                           IntersectionFeatureClassName = intersection.IntersectionFeatureClassName,
                                           PrimaryFeatureClassName = intersection.PrimaryFeatureClassName,
                                           SecondaryFeatureClassName = intersection.SecondaryFeatureClassName,
                                           BufferSelectionPrimFeatureClass = intersection.BufferSelectionPrimFC,
                                           IsAdjustArea = intersection.IsAdjustArea,
                                           IsStoreGeometry = intersection.IsStoreGeometry,
                                           ToleranceAdjustArea = intersection.ToleranceAdjustAreaNominal,
                                           UpdateStatementPrimaryFeatureClass = intersection.UpdateStatementPrimFC,
                                           UpdateStatementSecondaryFeatureClass = intersection.UpdateStatementSecFC
                                       };
                // ExecuteInJobStates is set only when job states exist, so it keeps its default
                // otherwise.
                if (intersection.JobStates != null)
                {
                    intersectionNode.ExecuteInJobStates = new System.Collections.ObjectModel.ObservableCollection<long>(intersection.JobStates);
                }
                intersectionNode.UseJobIdForPrimaryFeatureClass = intersection.PrimJobID;
                intersectionNode.UseJobIdForSecondaryFeatureClass = intersection.SecJobID;
                intersectionNode.WhereClauseExcludeAdjustment = intersection.WhereClauseExclude;
                intersectionNode.WhereClausePrimaryFeatureClass = intersection.WhereClausePrimFC;
                intersectionNode.WhereClauseSecondaryFeatureClass = intersection.WhereClauseSecFC;
                intersections.Add(intersectionNode);
            }

            return intersections;
        }

        /// <summary>
        /// Loads the LRS definition of an update version node.
        /// </summary>
        /// <param name="updateVersionNode">The update version node.</param>
        /// <param name="status">The status display.</param>
        /// <returns>A <see cref="ObservableCollection{LinearReferenceSystemNode}"/> containing the LRSs.</returns>
        [NotNull]
        public ObservableCollection<LinearReferenceSystemNode> LoadLrsDefinitions(
            [NotNull] UpdateVersionNode updateVersionNode, [CanBeNull] IStatusDisplay status = null)
        {
            if (updateVersionNode == null)
            {
                throw new ArgumentNullException("updateVersionNode");
            }

            var result = new ObservableCollection<LinearReferenceSystemNode>();

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.LrsDefinitions.Count;

            TBConnection.LrsDefinitions.ForEach(delegate(Lrs lrs)
            {
                result.Add(LoadLrsDefinition(lrs));
                status.PerformStep();
            });

            return result;
        }

        /// <summary>
        /// Loads the LRS definition of the specified <see cref="Lrs"/> object.
        /// </summary>
        /// <param name="lrs">The LRS.</param>
        /// <returns>A new <see cref="LinearReferenceSystemNode"/> object instance containing the LRS.</returns>
        [NotNull]
        private LinearReferenceSystemNode LoadLrsDefinition([NotNull] Lrs lrs)
        {
            if (lrs == null)
            {
                throw new ArgumentNullException("lrs");
            }

            var lrsNode = new LinearReferenceSystemNode
            {
                Caption = new ResourceElement { Text = lrs.Caption },
                Prefix = lrs.Prefix,
                Name = lrs.Name,
                OffsetSystem = lrs.OffsetSystem
            };

            foreach (var featureClass in lrs.FeatureClasses)
            {
                switch (featureClass.LrsRole)
                {
                    case Role.Asset:
                        var assetFeatureClassNode = new LrsAssetFeatureClassNode
                        {
                            FeatureClassName = featureClass.FeatureClass.Name,
                            LockGeometry = featureClass.LockGeometry,
                            Behavior = featureClass.Behavior,
                            OrientationBehavior = featureClass.OrientationBehavior
                        };
                        lrsNode.AssetFeatureClasses.Add(assetFeatureClassNode);
                        break;

                    case Role.Segment:
                        var segmentFeatureClassNode = new LrsSegmentFeatureClassNode
                        {
                            FeatureClassName = featureClass.FeatureClass.Name
                        };
                        lrsNode.SegmentFeatureClasses.Add(segmentFeatureClassNode);
                        break;

                    default:
                        // Only asset and segment roles are supported; any other role aborts
                        // loading the LRS.
                        throw new NotSupportedException(String.Format("Role {0} not supported", featureClass.LrsRole));
                }
            }
            return lrsNode;
        }

        /// <summary>
        /// Adds default settings for Lrs'.
        /// </summary>
        /// <param name="status">The status display.</param>
        /// <param name="versionNode">The version node where the data have to be merged in.</param>
        public void AddLrsDefaultSettings([CanBeNull] IStatusDisplay status,
            [NotNull] UpdateVersionNode versionNode)
        {
            if (versionNode == null)
            {
                throw new ArgumentNullException("versionNode");
            }
            var definitions = TBConnection.LrsDefinitions;
            // With no LRS definitions nothing is merged, which also keeps newUpdateVersionNode
            // from being used while still null below.
            if (definitions.Count == 0)
            {
                return;
            }
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.LrsDefinitions.Count;

            UpdateVersionNode newUpdateVersionNode = null;
            foreach (var lrs in definitions)
            {
                var lrsDataModel = new LrsDataModel(lrs.Name, lrs.Prefix, lrs.Caption, lrs.OffsetSystem);
                var vg = lrsDataModel.GetVersionGraph();
                // Each LRS builds its full data model version from its own version graph; without
                // one the load stops, since there would be nothing to merge.
                var uvn = vg.GetFullVersion(false, true);
                if (uvn == null)
                {
                    throw new NoVersionFoundInVersionGraphException(vg);
                }
                // Set owner for each node.
                uvn.EnumeratePropertiesOfType<StructureNode>().
                    Where(s => !(s is UpdateVersionNode)).
                    ForEach(delegate(StructureNode s)
                    {
                        // Topics and domain tables are always owned by database. All other structure nodes are owned by the
                        // LRS to which they belong.
                        s.Owner = s is TopicNode || s is DomainTableNode ? "LRS" : string.Format("LRS:{0}", lrs.Prefix);
                    });

                // The first LRS version becomes the accumulator and every later one is merged into
                // it, so all LRSs end up in one version node before it joins versionNode.
                if (newUpdateVersionNode != null)
                {
                    newUpdateVersionNode.MergeWith(uvn);
                }
                else
                {
                    newUpdateVersionNode = uvn;
                }
                status.PerformStep();
            }
            // Every resource text is cleared before merging, so the default settings add no
            // caption or other texts to the target version.
            newUpdateVersionNode.EnumeratePropertiesOfType<ResourceElement>().
                ForEach(re => re.Text = null);
            versionNode.MergeWith(newUpdateVersionNode);
        }

        /// <inheritdoc />
        protected override bool IsTopobaseDefaultIndex(Data.Table table, IIndex index)
        {
            // A feature class index counts as a default index when it is named "<table>_P" or
            // starts with "<table>_IX", compared case-insensitively; for table "PIPE", "pipe_p"
            // and "PIPE_IX_GEOM" both match, while non-feature-class tables never match.
            return table is FeatureClass
                           && (// the primary key ALL tables have a _P
                               index.Name.Equals(string.Format(CultureInfo.InvariantCulture, "{0}_P", table.Name), StringComparison.InvariantCultureIgnoreCase) ||
                               index.Name.StartsWith(string.Format(CultureInfo.InvariantCulture, "{0}_IX", table.Name), StringComparison.InvariantCultureIgnoreCase));
        }

        [NotNull]
        private ObservableCollection<TopicNode> LoadChildTopics([NotNull] Topic topic,
            bool loadSystemAttributes,
            bool loadFeatures, bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            var childTopics = new ObservableCollection<TopicNode>();
            foreach (var childTopic in topic.ChildTopics)
            {
                childTopics.Add(LoadTopic(childTopic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore));
            }
            return childTopics;
        }
        [NotNull]
        private ObservableCollection<FeatureClassNode> LoadChildFeatureClasses([NotNull] FeatureClass fc,
            bool loadSystemAttributes,
            [CanBeNull] ICollection<long> fids, bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            var hasFeatureClassesToIgnore = featureClassesToIgnore != null && featureClassesToIgnore.Count != 0;

            var childFCs = new ObservableCollection<FeatureClassNode>();

            foreach (var childFC in fc.ChildFeatureClasses)
            {
                // Label children are loaded with the feature class they label, so skipping them
                // here keeps each one from being added twice.
                if (childFC.Type == FeatureClassType.Label)
                {
                    // already loaded
                    continue;
                }
                if (hasFeatureClassesToIgnore && featureClassesToIgnore.Contains(childFC))
                {
                    continue;
                }

                childFCs.Add(LoadFeatureClass(childFC, loadSystemAttributes, fids,
                    loadGeometry, loadDbNull, featureClassesToIgnore));
            }
            return childFCs;
        }

        [NotNull]
        private static ObservableCollection<DomainEntryNode> LoadDomainTableEntries([NotNull] Domain domain, [CanBeNull] ICollection<long> domainEntryIds)
        {
            var loadAll = domainEntryIds == null;

            var entryNodes = new ObservableCollection<DomainEntryNode>();
            foreach (DomainEntry entry in domain.Entries)
            {
                // A null ID list loads every entry; otherwise entries whose IDs are not in the
                // list are left out, and an empty list gives a table with no entries.
                if (loadAll || domainEntryIds.Contains(entry.ID))
                {
                    entryNodes.Add(LoadDomainTableEntry(entry));
                }
            }
            return entryNodes;
        }

        [NotNull]
        private static DomainEntryNode LoadDomainTableEntry([NotNull] DomainEntry entry)
        {
            var domainEntryNode = new DomainEntryNode();
            domainEntryNode.Id = entry.ID;
            domainEntryNode.Active = entry.Active;
            domainEntryNode.Commentary.Text = entry.Commentary;
            domainEntryNode.Designer = entry.Designer;
            domainEntryNode.DateOfCreation = entry.DateOfCreation;
            domainEntryNode.Priority = entry.Priority;
            domainEntryNode.ShortValue = entry.ShortValue;
            domainEntryNode.Value.Text = entry.Value;

            ValidateAndTryToFix(domainEntryNode);

            return domainEntryNode;
        }

        [NotNull]
        private ObservableCollection<RowNode> LoadTableData([NotNull] FeatureClass featureClass,
                                                            [NotNull] System.Collections.ObjectModel.ObservableCollection<TableAttributeNode> attributes, bool loadGeometry, bool loadDbNull,
                                                            [CanBeNull] ICollection<long> rowIds)
        {
            var rows = new ObservableCollection<RowNode>();

            // A null ID list reads every feature; otherwise only the features with the given IDs
            // are read.
            var features = rowIds == null
                               ? featureClass.GetFeatures(loadGeometry)
                               : featureClass.GetFeatures(loadGeometry, rowIds);

            foreach (var feature in features)
            {
                rows.Add(LoadTableDataRow(feature, attributes, loadDbNull));
            }

            return rows;
        }
    }
}
