#region Imports

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using Autodesk.Map.IM.Update.Xml.Utils;
using log4net;
using JetBrains.Annotations;
using TopologyNode = Autodesk.Map.IM.Update.Xml.TopologyNode;

#endregion

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    ///   Class providing utility methods for a given <see cref = "TBConnection"/>.
    /// </summary>
    public partial class TBConnectionUtils : ConnectionUtils
    {
        /// <summary>
        ///   Constructor. Initialize a new instance of the <see cref="TBConnectionUtils"/> class.
        /// </summary>
        /// <param name="tbConnection">TopoBase connection.</param>
        [DelegationMethod]
        public TBConnectionUtils([NotNull] TBConnection tbConnection)
            : this(tbConnection, null)
        {
        }

        /// <summary>
        ///   Constructor. Initialize a new instance of the <see cref="TBConnectionUtils"/> class.
        /// </summary>
        /// <param name="tbConnection">TopoBase connection.</param>
        /// <param name="externalLogger">The logger (optional).</param>
        public TBConnectionUtils([NotNull] TBConnection tbConnection, [CanBeNull] ILog externalLogger)
            : base(tbConnection, externalLogger)
        {
            // The base constructor is called first, so this check runs only after the base has
            // received the connection.
            if (null == tbConnection)
            {
                throw new ArgumentNullException("tbConnection");
            }
            this.tbConnection = tbConnection;
        }

        /// <summary>
        ///   Gets the TopoBase connection.
        /// </summary>
        /// <value><c>Not null</c>: TopoBase DB.</value>
        [NotNull]
        public TBConnection TBConnection
        {
            get
            {
                return tbConnection;
            }
        }

        /// <summary>
        ///   Loads the domain tables.
        /// </summary>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: A list of domain table nodes.</returns>
        /// <exception cref="JobCancelledException">The job was cancelled by the user.</exception>
        [NotNull]
        public ObservableCollection<DomainTableNode> LoadDomainTables([CanBeNull] IStatusDisplay status = null)
        {
            // A dummy display lets the loops report progress without null checks when the caller
            // passes no status.
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.Domains.Count;
            var result = new ObservableCollection<DomainTableNode>();
            foreach (Domain domain in TBConnection.Domains)
            {
                result.Add(LoadDomainTable(domain));
                status.PerformStep();
            }
            return result;
        }

        /// <summary>
        /// Loads the domain tables.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <returns><c>Not null</c>: A list of domain table nodes.</returns>
        /// <exception cref="JobCancelledException">The job was cancelled by the user.</exception>
        [DelegationMethod]
        [NotNull]
        public DomainTableNode LoadDomainTable([NotNull] Domain domain)
        {
            return LoadDomainTable(domain, (ICollection<long>) null);
        }

        /// <summary>
        /// Loads a domain table.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="domainEntryIds">The domain entry IDs that should be loaded (<c>may be null</c>).
        /// If domainEntryIds is null all domain entries of the given domain are loaded.</param>
        /// <returns><c>Not null</c>: A domain table node.</returns>
        /// <exception cref="JobCancelledException">The job was cancelled by the user.</exception>
        [NotNull]
        public DomainTableNode LoadDomainTable([NotNull] Domain domain, [CanBeNull] ICollection<long> domainEntryIds)
        {
            if (null == domain)
            {
                throw new ArgumentNullException("domain");
            }

            var result = new DomainTableNode();
            result.Name = domain.Name;
            result.Caption.Text = domain.Caption;
            result.DomainEntries = LoadDomainTableEntries(domain, domainEntryIds);
            ValidateAndTryToFix(result);

            return result;
        }

        /// <summary>
        ///   Loads the topics.
        /// </summary>
        /// <param name="featureClassesToIgnore">
        ///   The feature classes to ignore
        ///   (<c>maybe null</c>).
        /// </param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: Loaded topics.</returns>
        [NotNull]
        [DelegationMethod]
        public ObservableCollection<TopicNode> LoadTopics([CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
                                                          [CanBeNull] IStatusDisplay status = null)
        {
            return LoadTopics(featureClassesToIgnore, false, false, false, false, status);
        }

        /// <summary>
        ///   Loads the topics.
        /// </summary>
        /// <param name="featureClassesToIgnore">
        ///   The feature classes to ignore <c>(maybe null)</c>.
        /// </param>
        /// <param name="loadSystemAttributes">
        ///   if set to <c>true</c> system attributes will be loaded.
        /// </param>
        /// <param name="loadFeatures">if set to <c>true</c> features will be loaded.</param>
        /// <param name="loadGeometry">if set to <c>true</c> geometry will be loaded.</param>
        /// <param name="loadDbNull">if set to <c>true</c> the rows also deliver with a corresponding <c>null</c>-value.</param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: Loaded topics.</returns>
        [NotNull]
        public ObservableCollection<TopicNode> LoadTopics([CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
                                                          bool loadSystemAttributes, bool loadFeatures,
                                                          bool loadGeometry, bool loadDbNull,
                                                          [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.Topics.Count;
            var result = new ObservableCollection<TopicNode>();
            foreach (Topic topic in TBConnection.Topics)
            {
                // Only root topics are added here; child topics are reached recursively through
                // LoadChildTopics, so adding them here would list them twice.
                if (!topic.HasParentTopic)
                {
                    result.Add(LoadTopic(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore));
                }
                // The step is taken for child topics too, because Maximum counts all topics, not
                // just root ones.
                status.PerformStep();
            }
            return result;
        }

        /// <summary>
        ///   Loads the topic with all its feature classes.
        /// </summary>
        /// <param name="topic">Topic to load (<c>not null</c>).</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns><c>Not null</c>: a topic node.</returns>
        /// <exception cref="ArgumentException">
        ///   The method failed to load a reference feature class.
        /// </exception>
        [NotNull]
        [DelegationMethod]
        public TopicNode LoadTopic([NotNull] Topic topic, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            return LoadTopic(topic, false, false, false, false, featureClassesToIgnore);
        }

        /// <summary>
        ///   Loads the topic with all its feature classes.
        /// </summary>
        /// <param name="topic">Topic to load (<c>not null</c>).</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="loadFeatures">If <c>true</c>, load features for features of the table.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns><c>Not null</c>: a topic node.</returns>
        /// <exception cref="ArgumentException">
        ///   The method failed to load a reference feature class.
        /// </exception>
        [NotNull]
        public TopicNode LoadTopic([NotNull] Topic topic, bool loadSystemAttributes, bool loadFeatures,
                                   bool loadGeometry, bool loadDbNull,
                                   [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            if (null == topic)
            {
                throw new ArgumentNullException("topic");
            }

            var result = new TopicNode();
            result.Name = topic.Name;
            result.Caption.Text = topic.Caption;
            result.FeatureClasses = LoadFeatureClasses(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore);
            result.Topics = LoadChildTopics(topic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore);
            ValidateAndTryToFix(result);

            return result;
        }

        /// <summary>
        ///   Loads all feature classes of a topic.
        /// </summary>
        /// <param name="topic">The topic that owns the feature classes to load.</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="loadFeatures">If <c>true</c>, load features for features of the table.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore <c>(maybe null)</c>.
        /// </param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: Feature classes.</returns>
        [NotNull]
        public ObservableCollection<FeatureClassNode> LoadFeatureClasses([NotNull] Topic topic, bool loadSystemAttributes, bool loadFeatures,
                                                                         bool loadGeometry, bool loadDbNull,
                                                                         [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore,
                                                                         [CanBeNull] IStatusDisplay status = null)
        {
            if (null == topic)
            {
                throw new ArgumentNullException("topic");
            }

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = topic.FeatureClasses.Count;
            // A null or empty ignore list both mean "ignore nothing", which also avoids calling
            // Contains on a null collection.
            bool ignoreFCs = (null != featureClassesToIgnore) && (0 != featureClassesToIgnore.Count);
            var result = new ObservableCollection<FeatureClassNode>();
            foreach (FeatureClass fc in topic.FeatureClasses)
            {
                // ignore Label FCs
                // ignore sub FCs
                if ((FeatureClassType.Label == fc.Type) || (null != fc.ParentFeatureClass))
                {
                    // Every skipped class still advances the status so that Value reaches the
                    // Maximum set from topic.FeatureClasses.Count.
                    status.PerformStep();
                    continue;
                }
                if (ignoreFCs && featureClassesToIgnore.Contains(fc))
                {
                    status.PerformStep();
                    continue;
                }
                result.Add(LoadFeatureClass(fc, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore));
                status.PerformStep();
            }

            return result;
        }

        /// <summary>
        ///   Loads a feature class.
        /// </summary>
        /// <param name="fc">Feature class.</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="loadFeatures">If <c>true</c>, load features for features of the table.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns><c>Not null</c>: a feature class node.</returns>
        [NotNull]
        public FeatureClassNode LoadFeatureClass([NotNull] FeatureClass fc, bool loadSystemAttributes, bool loadFeatures,
                                                 bool loadGeometry, bool loadDbNull,
                                                 [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            // An empty FID list, not null, is what suppresses row loading: the overload below
            // treats null as "all features" and an empty collection as "none", so loadFeatures =
            // false maps to an empty list.
            return LoadFeatureClass(fc, loadSystemAttributes, loadFeatures ? null : new List<long>(), loadGeometry, loadDbNull, featureClassesToIgnore);
        }

        /// <summary>
        /// Loads a feature class.
        /// </summary>
        /// <param name="fc">Feature class.</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="fids">FIDs that specify the features that should be loaded. If <c>null</c> all features are loaded.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns><c>Not null</c>: a feature class node.</returns>
        [NotNull]
        public FeatureClassNode LoadFeatureClass([NotNull] FeatureClass fc, bool loadSystemAttributes, [CanBeNull] ICollection<long> fids, 
                                                 bool loadGeometry, bool loadDbNull, 
                                                 [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            if (null == fc)
            {
                throw new ArgumentNullException("fc");
            }

            FeatureClassNode result;
            // A feature class without its own table is handled as a view: its attributes, rows,
            // indexes, label class and model class are not read, only the view SQL and any child
            // classes.
            if (fc.TableDoesNotExist)
            {
                var viewNode = new FeatureClassViewNode();
                ITable table;
                // The return value of TryGetTable is not checked, so the next line relies on the
                // schema info holding a table entry under the feature class name.
                TBConnection.GetSchemaInfo().TryGetTable(fc.Name, out table);
                viewNode.ViewDefinitionSql = table.ViewDefinition;
                result = viewNode;
            }
            else
            {
                if (FeatureClassType.Label == fc.Type)
                {
                    result = new LabelFeatureClassNode();
                }
                else
                {
                    result = new FeatureClassNode();
                }
            }
            result.Name = fc.Name;
            result.Caption.Text = fc.Caption;
            result.Type = fc.Type;
            if (!fc.TableDoesNotExist)
            {
                result.Attributes = LoadTableAttributes(fc, loadSystemAttributes);
                // Null means load every feature and a non-empty list means load those FIDs; an
                // empty list skips the query entirely, so DataRows keeps whatever the node was
                // created with.
                if ((null == fids) || fids.Count > 0)
                {
                    // Geometry is only read when system attributes are loaded as well, so
                    // loadGeometry alone has no effect.
                    result.DataRows = LoadTableData(fc, result.Attributes, loadSystemAttributes && loadGeometry, loadDbNull, fids);
                }
                result.Indexes = LoadIndexes(fc);
                if (null != fc.LabelFeatureClass)
                {
                    // The cast holds because a feature class of type Label always yields a
                    // LabelFeatureClassNode in the branch above; the same fids filter is passed
                    // down to the label class.
                    result.LabelFeatureClass =
                        (LabelFeatureClassNode)
                        LoadFeatureClass(fc.LabelFeatureClass, loadSystemAttributes, fids, loadGeometry, loadDbNull, featureClassesToIgnore);
                }
                if (null != fc.ModelFeatureClass)
                {
                    result.ModelFeatureClass = fc.ModelFeatureClass.Name;
                }
            }
            // Child classes are loaded for views too, since this check sits outside the
            // TableDoesNotExist branch.
            if (fc.ChildFeatureClasses.Count > 0)
            {
                result.FeatureClasses = LoadChildFeatureClasses(fc, loadSystemAttributes, fids, loadGeometry, loadDbNull, featureClassesToIgnore);
            }
            ValidateAndTryToFix(result);

            return result;
        }

        /// <summary>
        /// Loads the child relations for the specified attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>
        /// <c>Not null</c>: A list of relation nodes.
        /// </returns>
        public override ObservableCollection<RelationNode> LoadChildRelations(Data.Attribute attribute)
        {
            if (null == attribute)
            {
                throw new ArgumentNullException("attribute");
            }
            var result = new ObservableCollection<RelationNode>();
            foreach (Relation relation in TBConnection.Relations[attribute.Table.Name, attribute.Name])
            {
                var relationNode = new RelationNode();
                relationNode.ParentTable = relation.ParentTableName;
                relationNode.ParentColumn = relation.ParentColumnName;
                relationNode.Active = relation.Active;
                // Enum.Parse throws if the stored relation type string does not match a
                // RelationTypeEnum member name.
                relationNode.RelationType = (RelationTypeEnum) Enum.Parse(typeof(RelationTypeEnum), relation.RelationType);
                relationNode.SplitMode = relation.SplitMode;
                relationNode.MergeMode = relation.MergeMode;
                ValidateAndTryToFix(relationNode);
                // Duplicates are dropped after validation, so two relations that end up equal once
                // fixed produce one node; whether two nodes are equal depends on RelationNode's
                // equality.
                if (!result.Contains(relationNode))
                {
                    result.Add(relationNode);
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the label definitions and assigns them to the appropriate <see cref="LabelFeatureClassNode"/>.
        /// </summary>
        /// <param name="featureClasses">The feature classes to identify the . <c>Not null</c></param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <exception cref="ArgumentNullException">featureClasses</exception>
        public void LoadLabelDefinitions([NotNull] List<FeatureClassNode> featureClasses, [CanBeNull] IStatusDisplay status = null)
        {
            if (null == featureClasses)
            {
                throw new ArgumentNullException("featureClasses");
            }

            // Caches labelfeatureclasses
            var labelFCHashtable = new HashMap<string, LabelFeatureClassNode>();
            foreach (FeatureClassNode featureClassNode in featureClasses)
            {
                if (null == featureClassNode.LabelFeatureClass)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(featureClassNode.LabelFeatureClass.Name))
                {
                    externalLogger.WarnFormat("The feature class '{0}' contains a label feature class without a name.", featureClassNode.Name);
                    continue;
                }
                // Put returns true when the name was new; a false result means the name was
                // already taken and the first node stays registered, so later definitions attach
                // to that first one.
                if (labelFCHashtable.Put(featureClassNode.LabelFeatureClass.Name, featureClassNode.LabelFeatureClass))
                {
                    continue;
                }
                externalLogger.WarnFormat("The label feature class '{0}' was found on more than one feature class", featureClassNode.LabelFeatureClass.Name);
            }

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.LabelDefs.Count;
            foreach (LabelDef labelDef in TBConnection.LabelDefs)
            {
                // Definitions without a label or label feature class cannot be placed and are
                // skipped with a warning.
                if ((null == labelDef.Label) || (null == labelDef.Label.LabelFeatureClass))
                {
                    externalLogger.WarnFormat("Can't find a label feature class for label definition ID = {0}", labelDef.ID);
                    status.PerformStep();
                    continue;
                }
                var labelDefinitionNode = new LabelDefNode();
                labelDefinitionNode.AbsoluteOffsetX = labelDef.AbsoluteOffsetX;
                labelDefinitionNode.AbsoluteOffsetY = labelDef.AbsoluteOffsetY;
                labelDefinitionNode.Active = labelDef.Active;
                labelDefinitionNode.AutoLabel = labelDef.AutoLabel;
                labelDefinitionNode.Example = labelDef.Example;
                labelDefinitionNode.GeomSelectStatement = labelDef.GeomSelectStatement;
                labelDefinitionNode.HorizontalAlignment = labelDef.HorizontalAlignmentEnum;
                labelDefinitionNode.Id = labelDef.ID;
                labelDefinitionNode.IsRelativeOrientation = labelDef.IsRelativeOrientation;
                labelDefinitionNode.Name = new ResourceElement { Text = labelDef.Name };
                labelDefinitionNode.Orientation = labelDef.Orientation;
                labelDefinitionNode.OverwriteLabelTextWithNull = labelDef.OverwriteLabelTextWithNull;
                labelDefinitionNode.PositionAlongObject = labelDef.PositionAlongObject;
                labelDefinitionNode.Prefix = labelDef.Prefix;
                labelDefinitionNode.RelativeOffsetX = labelDef.RelativeOffsetX;
                labelDefinitionNode.RelativeOffsetY = labelDef.RelativeOffsetY;
                labelDefinitionNode.Scale = labelDef.Scale;
                labelDefinitionNode.ScaleSelectStatement = labelDef.ScaleSelectStatement;
                labelDefinitionNode.SelectStatement = labelDef.SelectStatement;
                labelDefinitionNode.Suffix = labelDef.Suffix;
                labelDefinitionNode.TextReadable = labelDef.TextReadable;
                labelDefinitionNode.UserSelectsPosition = labelDef.UserSelectsPosition;
                labelDefinitionNode.VerticalAlignment = labelDef.VerticalAlignmentEnum;

                string labelFCName = labelDef.Label.LabelFeatureClass.Name;
                LabelFeatureClassNode featureClassNode;
                // A label definition whose label class is not among the given feature classes is
                // skipped, for example when its owner was ignored while loading topics.
                if (!labelFCHashtable.TryGetValue(labelFCName, out featureClassNode))
                {
                    externalLogger.WarnFormat("Can't find a feature class node for feature class '{0}'", labelFCName);
                    status.PerformStep();
                    continue;
                }
                // Validation runs only for definitions that will actually be attached.
                ValidateAndTryToFix(labelDefinitionNode);
                featureClassNode.LabelDefinitions.Add(labelDefinitionNode);
                status.PerformStep();
            }
        }

        /// <summary>
        ///   Loads utility models.
        /// </summary>
        /// <param name="utilityTopologyIds">The utility topology ids <c>(maybe null)</c>.</param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: A list of utility model nodes.</returns>
        [NotNull]
        public ObservableCollection<UtilityModelNode> LoadUtilityModels([CanBeNull] ICollection<long> utilityTopologyIds,
                                                                        [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.Utilities.Count;
            var result = new ObservableCollection<UtilityModelNode>();
            // Here a non-null collection is an output: every topology ID used by a utility is
            // added to it, even for utilities skipped as invalid, so the caller can pass it to
            // LoadTopologies as the IDs to ignore.
            bool findUtilityTopologyIds = (null != utilityTopologyIds);
            foreach (Utility utility in TBConnection.Utilities)
            {
                long topologyID = utility.TopologyID;
                // The Contains check keeps each ID in the collection once.
                if (findUtilityTopologyIds && !utilityTopologyIds.Contains(topologyID))
                {
                    utilityTopologyIds.Add(topologyID);
                }
                // Topology, line class and point class are all dereferenced below, so a utility
                // missing any of them is skipped with a warning instead of failing.
                if ((utility.Topology == null) || (null == utility.LineFeatureClass) || (null == utility.PointFeatureClass))
                {
                    externalLogger.WarnFormat(
                        "The utility model '{0}' contains invalid data (e.g. not existing topology or not existing feature class).",
                        utility.Name);
                    status.PerformStep();
                    continue;
                }
                var utilityModelNode = new UtilityModelNode();

                utilityModelNode.Name = utility.Name;
                utilityModelNode.DefaultPointSnap = utility.Topology.DefaultPointSnap;
                utilityModelNode.LineFcName = utility.LineFeatureClass.Name;
                utilityModelNode.PointFcName = utility.PointFeatureClass.Name;
                utilityModelNode.TopologyName = utility.Topology.Name;
                utilityModelNode.TopologyCaption.Text = utility.Topology.Caption;

                foreach (UtilityEntity utilityEntity in utility.Dictionary)
                {
                    // Only point and line entities are expected in a utility dictionary; any other
                    // geometry type stops the whole load with an exception.
                    if (FeatureClassType.Point == utilityEntity.GeometryType)
                    {
                        utilityModelNode.PointAttrFcNames.Add(utilityEntity.AttrFeatureClass.Name);
                    }
                    else if (FeatureClassType.Line == utilityEntity.GeometryType)
                    {
                        utilityModelNode.LineAttrFcNames.Add(utilityEntity.AttrFeatureClass.Name);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
                ValidateAndTryToFix(utilityModelNode);
                result.Add(utilityModelNode);
                status.PerformStep();
            }

            return result;
        }

        /// <summary>
        /// Loads all topologies, excluding the topologies identified by the given ids.
        /// </summary>
        /// <param name="topologyIdsToIgnore">A list of topology ids for each <see cref="Topology"/> shouldn't be loaded.</param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: Loaded topologies.</returns>
        [NotNull]
        public ObservableCollection<Update.Xml.TopologyNode> LoadTopologies([CanBeNull] ICollection<long> topologyIdsToIgnore,
                                                                            [CanBeNull] IStatusDisplay status = null)
        {
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.Topologies.Count;
            // A null or empty list means every topology is loaded.
            bool ignoreTopologies = (null != topologyIdsToIgnore) && (0 != topologyIdsToIgnore.Count);
            var result = new ObservableCollection<Update.Xml.TopologyNode>();
            foreach (Topology topology in TBConnection.Topologies)
            {
                if (ignoreTopologies && topologyIdsToIgnore.Contains(topology.ID))
                {
                    status.PerformStep();
                    continue;
                }
                if (topology is AreaTopology)
                {
                    AreaTopologyNode areaTopologyNode = GetAreaTopologyNode((AreaTopology) topology);
                    if (null != areaTopologyNode)
                    {
                        result.Add(areaTopologyNode);
                    }
                }
                else if (topology is LogicalTopology)
                {
                    LogicalTopologyNode logicalTopologyNode = GetLogicalTopologyNode((LogicalTopology) topology);
                    if (null != logicalTopologyNode)
                    {
                        result.Add(logicalTopologyNode);
                    }
                }
                else
                {
                    // Only area and logical topologies are handled; any other kind stops the load.
                    throw new NotImplementedException();
                }
                status.PerformStep();
            }
            return result;
        }

        /// <summary>
        /// Returns an Area-Topology-node to the given database-Area-Topology.
        /// </summary>
        /// <param name="areaTopology">The area topology.</param>
        /// <returns>an Area-Topology-node</returns>
        [CanBeNull]
        public static AreaTopologyNode GetAreaTopologyNode([NotNull] AreaTopology areaTopology)
        {
            if (null == areaTopology)
            {
                throw new ArgumentNullException("areaTopology");
            }
            var lrsTopologyNode = new AreaTopologyNode();

            lrsTopologyNode.Name = areaTopology.Name;
            lrsTopologyNode.Caption.Text = areaTopology.Caption;
            lrsTopologyNode.ArcLinearize = areaTopology.ArcLinearize;
            // CentroidClass and LineClass are dereferenced without a check, so both must exist on
            // the area topology.
            lrsTopologyNode.CentroidFeatureClass = areaTopology.CentroidClass.Name;
            lrsTopologyNode.CentroidFilterExpression = areaTopology.CentroidFilterExpression;
            lrsTopologyNode.LineFeatureClass = areaTopology.LineClass.Name;
            lrsTopologyNode.LineFilterExpression = areaTopology.LineFilterExpression;
            ValidateAndTryToFix(lrsTopologyNode);

            return lrsTopologyNode;
        }

        /// <summary>
        /// Returns an Logical-Topology-node to the given database-Logical-Topology.
        /// </summary>
        /// <param name="logicalTopology">The logical topology.</param>
        /// <returns>a Logical-Topology-node</returns>
        [CanBeNull]
        public LogicalTopologyNode GetLogicalTopologyNode([NotNull] LogicalTopology logicalTopology)
        {
            if (null == logicalTopology)
            {
                throw new ArgumentNullException("logicalTopology");
            }
            var logicalTopologyNode = new LogicalTopologyNode();

            logicalTopologyNode.Name = logicalTopology.Name;
            logicalTopologyNode.Caption.Text = logicalTopology.Caption;
            logicalTopologyNode.DefaultFlow = logicalTopology.DefaultFlow;
            logicalTopologyNode.DefaultPointSnap = logicalTopology.DefaultPointSnap;

            logicalTopologyNode.FeatureClasses = new ObservableCollection<string>();
            // Maps every split ID of every base class to its topology definition, so the matrix
            // rows below, which reference split IDs, can be resolved to feature classes.
            var topoSplitIdToDef = new HashMap<long, TopologyDef>();
            foreach (FeatureClass featureClass in logicalTopology.BaseClasses)
            {
                logicalTopologyNode.FeatureClasses.Add(featureClass.Name);

                TopologyDef topoDef = logicalTopology.TopologyDefs[featureClass];
                if (null != topoDef)
                {
                    TopologyFcSplitList topologyFcSplitList = topoDef.TopologyFcSplitList;
                    // A split ID that appears under more than one definition resolves to the last
                    // one put into the map.
                    topologyFcSplitList.ForEach(s => topoSplitIdToDef.Put(s.ID.Value, topoDef));
                }
            }

            logicalTopologyNode.AllowedConnectionNames = new ObservableCollection<Pair<string>>();
            foreach (TopologyMatrix matrix in logicalTopology.TopologyMatrix)
            {
                TopologyDef fromTopoDef;
                TopologyDef toTopoDef;
                // Matrix rows whose from or to split ID is unknown are skipped with a warning
                // rather than producing a half-filled connection.
                if (!topoSplitIdToDef.TryGetValue(matrix.FromId, out fromTopoDef) ||
                    !topoSplitIdToDef.TryGetValue(matrix.ToId, out toTopoDef))
                {
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing '{2}' items. ID = {3}.",
                        "TB_TOPOLOGY_MATRIX", logicalTopology.Name, "TB_TOPOLOGY_FC_SPLIT", matrix.Id);
                    continue;
                }
                FeatureClass fromFeatureClass = TBConnection.FeatureClasses[fromTopoDef.FeatureClassID];
                if (null == fromFeatureClass)
                {
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing feature classes. ID = {2}",
                        "TB_TOPOLOGY_DEF", logicalTopology.Name, fromTopoDef.ID);
                    continue;
                }
                FeatureClass toFeatureClass = TBConnection.FeatureClasses[toTopoDef.FeatureClassID];
                if (null == toFeatureClass)
                {
                    externalLogger.WarnFormat("The table '{0}' of topology '{1}' references not existing feature classes. ID = {2}",
                        "TB_TOPOLOGY_DEF", logicalTopology.Name, toTopoDef.ID);
                    continue;
                }

                // alphabetize connection names:
                Pair<string> allowedConnectionName;
                // The pair is stored with the smaller name first, so A→B and B→A give the same
                // pair; for example "PIPE" and "HYDRANT" both ways become ("HYDRANT", "PIPE").
                // CompareTo uses culture-sensitive ordering.
                if (fromFeatureClass.Name.CompareTo(toFeatureClass.Name) <= 0)
                {
                    allowedConnectionName = new Pair<string>(fromFeatureClass.Name, toFeatureClass.Name);
                }
                else
                {
                    allowedConnectionName = new Pair<string>(toFeatureClass.Name, fromFeatureClass.Name);
                }
                logicalTopologyNode.AllowedConnectionNames.Add(allowedConnectionName);
            }

            ValidateAndTryToFix(logicalTopologyNode);
            return logicalTopologyNode;
        }

        /// <summary>
        /// Loads the intersection definitions.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns><c>Not null</c>: A list of <see cref="IntersectionNode"/>.</returns>
        /// <exception cref="JobCancelledException">The job was cancelled by the user.</exception>
        [NotNull]
        public ObservableCollection<IntersectionNode> LoadIntersections([CanBeNull] IStatusDisplay status)
        {
            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.Intersections.Count;

            var result = new ObservableCollection<IntersectionNode>();

            // When intersections are not to be read, Maximum is set down to the current value so
            // the status shows completion with nothing loaded.
            if (!ReadIntersections)
            {
                status.Maximum = status.Value;
                return result;
            }

            foreach (Intersection intersection in TBConnection.Intersections)
            {
                // Cancelling stops the loop and returns the nodes read so far rather than
                // throwing.
                if (status.CancelRequested)
                {
                    break;
                }

                var node = new IntersectionNode();
                node.Name = intersection.Name;
                node.Caption = new ResourceElement() { Text = intersection.Caption };
                node.IntersectionFeatureClassCaption = new ResourceElement() { Text = intersection.IntersectionFeatureClassCaption };
                node.IntersectionFeatureClassName = intersection.IntersectionFeatureClassName;
                node.PrimaryFeatureClassName = intersection.PrimaryFeatureClassName;
                node.SecondaryFeatureClassName = intersection.SecondaryFeatureClassName;
                node.BufferSelectionPrimFeatureClass = intersection.BufferSelectionPrimFC;
                node.IsAdjustArea = intersection.IsAdjustArea;
                node.IsStoreGeometry = intersection.IsStoreGeometry;
                node.ToleranceAdjustArea = intersection.ToleranceAdjustAreaNominal;
                node.UpdateStatementPrimaryFeatureClass = intersection.UpdateStatementPrimFC;
                node.UpdateStatementSecondaryFeatureClass = intersection.UpdateStatementSecFC;
                if (intersection.JobStates != null)
                {
                    node.ExecuteInJobStates = new ObservableCollection<long>(intersection.JobStates);
                }
                node.UseJobIdForPrimaryFeatureClass = intersection.PrimJobID;
                node.UseJobIdForSecondaryFeatureClass = intersection.SecJobID;
                node.WhereClauseExcludeAdjustment = intersection.WhereClauseExclude;
                node.WhereClausePrimaryFeatureClass = intersection.WhereClausePrimFC;
                node.WhereClauseSecondaryFeatureClass = intersection.WhereClauseSecFC;

                result.Add(node);
            }
            return result;
        }

        /// <summary>
        /// Loads the LRS-definitions defined in the current connected TopoBase-DB.
        /// </summary>
        /// <param name="updateVersionNode">The update version node.</param>
        /// <param name="status">The status reporter (<c>may be null</c>).</param>
        /// <returns><c>Not null</c>: A list of LRS-definitions.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="updateVersionNode"/> is <c>null</c>.</exception>
        [NotNull]
        public ObservableCollection<LinearReferenceSystemNode> LoadLrsDefinitions([NotNull] UpdateVersionNode updateVersionNode, [CanBeNull] IStatusDisplay status = null)
        {
            if (null == updateVersionNode)
            {
                throw new ArgumentNullException("updateVersionNode");
            }
            var result = new ObservableCollection<LinearReferenceSystemNode>();

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.LrsDefinitions.Count;

            TBConnection.LrsDefinitions.ForEach(lrs =>
                                                    {
                                                        result.Add(LoadLrsDefinition(lrs));
                                                        status.PerformStep();
                                                    });
            return result;
        }

        /// <summary>
        /// Loads a LRS-definition.
        /// </summary>
        /// <param name="lrs">The LRS-defintion.</param>
        /// <returns><c>Not null</c>: A structure-node.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="lrs"/> is <c>null</c>.</exception>
        [NotNull]
        private LinearReferenceSystemNode LoadLrsDefinition([NotNull] Lrs lrs)
        {
            if (Object.ReferenceEquals(null, lrs))
            {
                throw new ArgumentNullException("lrs");
            }

            var result = new LinearReferenceSystemNode
                             {
                                 Caption = new ResourceElement{Text = lrs.Caption},
                                 Prefix = lrs.Prefix,
                                 Name = lrs.Name,
                                 OffsetSystem = lrs.OffsetSystem
                             };

            foreach (LrsFeatureClass lrsFeatureClass in lrs.FeatureClasses)
            {
                // Only asset and segment roles can be mapped to nodes; any other role stops the
                // load with NotSupportedException.
                switch (lrsFeatureClass.LrsRole)
                {
                    case Autodesk.Map.IM.Data.Doc.Lrs.Role.Asset:
                        {
                            var lrsAssetFeatureClass = new LrsAssetFeatureClassNode
                                                           {FeatureClassName = lrsFeatureClass.FeatureClass.Name,
                                                               LockGeometry = lrsFeatureClass.LockGeometry, 
                                                               Behavior = lrsFeatureClass.Behavior, OrientationBehavior = lrsFeatureClass.OrientationBehavior};
                            result.AssetFeatureClasses.Add(lrsAssetFeatureClass);
                        }
                        break;
                    case Autodesk.Map.IM.Data.Doc.Lrs.Role.Segment:
                        {

                            var lrsSegmentFeatureClass = new LrsSegmentFeatureClassNode { FeatureClassName = lrsFeatureClass.FeatureClass.Name };
                            result.SegmentFeatureClasses.Add(lrsSegmentFeatureClass);
                        }
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Role {0} not supported",lrsFeatureClass.LrsRole));
                }
            }
            return result;
        }

        /// <summary>
        ///   Extends the data model with the data model of all LRSs found in the current TopoBase connection.
        /// </summary>
        /// <param name="status">The status reporter (may be <c>null</c>).</param>
        /// <param name="versionNode">The version node the lrs details are added to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="versionNode"/> is <c>null</c>.</exception>
        public void AddLrsDefaultSettings([CanBeNull] IStatusDisplay status, [NotNull] UpdateVersionNode versionNode)
        {
            if (Object.ReferenceEquals(null, versionNode))
            {
                throw new ArgumentNullException("versionNode");
            }

            LrsList lrsList = TBConnection.LrsDefinitions;
            // With no LRS definitions nothing is merged and the status is never touched.
            if (0 == lrsList.Count)
            {
                return;
            }

            status = status ?? new DummyStatusDisplay();
            status.Value = 0;
            status.Maximum = TBConnection.LrsDefinitions.Count;

            UpdateVersionNode resultVersionNode = null;
            foreach (Lrs lrs in lrsList)
            {
                // create LrsDataModel that contains only the current LRS definition
                var lrsDataModel = new LrsDataModel(lrs.Name, lrs.Prefix, lrs.Caption, lrs.OffsetSystem);
                // Each LRS gets its own default data model, whose full version is built from its
                // version graph.
                VersionGraph versionGraph = lrsDataModel.GetVersionGraph();
                UpdateVersionNode lrsUpdateVersionNode = versionGraph.GetFullVersion(false, true, false);
                if (Object.ReferenceEquals(null, lrsUpdateVersionNode))
                {
                    // A graph without a full version cannot supply default settings, so this is
                    // treated as an error rather than skipped.
                    throw new NoVersionFoundInVersionGraphException(versionGraph);
                }

                // set owner attribute:
                foreach (var structureNode in ReflectionUtilities.EnumeratePropertiesOfType<StructureNode>(lrsUpdateVersionNode).Where(s=> !(s is UpdateVersionNode)))
                {
                    // Topics and domain tables get the shared owner "LRS", while every other node
                    // is tagged with the prefix of its own LRS, e.g. prefix "RD" gives "LRS:RD".
                    if ((structureNode is TopicNode) || (structureNode is DomainTableNode))
                    {
                        structureNode.Owner = "LRS";
                        continue;
                    }
                    
                    // Every other structure node
                    structureNode.Owner = "LRS:" + lrs.Prefix;
                }

                // merge (append) the current LRS default settings to the end of the already loaded DB (the other LRS definitions)
                if (!Object.ReferenceEquals(null, resultVersionNode))
                {
                    resultVersionNode.MergeWith(lrsUpdateVersionNode);
                }
                else
                {
                    resultVersionNode = lrsUpdateVersionNode;
                }
                status.PerformStep();
            }

            // reset all texts of ResourceTexts (In several case caption is empty but text not)
            ReflectionUtilities.EnumeratePropertiesOfType<ResourceElement>(resultVersionNode).ForEach(re => re.Text = null);

            versionNode.MergeWith(resultVersionNode);
        }

        /// <summary>
        ///   Determines whether an <see cref="IIndex"/> is the TopoBase default index.
        /// </summary>
        /// <param name="table">The <see cref="Table"/></param>
        /// <param name="index">The <see cref="IIndex"/></param>
        /// <returns>
        ///   <c>true</c> if <paramref name="index"/> is the default TopoBase index; otherwinse <c>false</c>.
        /// </returns>
        protected override bool IsTopobaseDefaultIndex(Table table, IIndex index)
        {
            bool topobaseDefaultIndex = false;
            if (table is FeatureClass)
            {
                // For a feature class named "PIPE", the index "PIPE_P" or any index starting with
                // "PIPE_IX" counts as a default index, ignoring case; indexes of other tables
                // never do.
                topobaseDefaultIndex = index.Name.Equals(table.Name + "_P", StringComparison.InvariantCultureIgnoreCase)
                                       || index.Name.StartsWith(table.Name + "_IX", StringComparison.InvariantCultureIgnoreCase);
            }
            return topobaseDefaultIndex;
        }

        /// <summary>
        ///   Loads a child topic with all its feature classes.
        /// </summary>
        /// <param name="topic">Topic to load (<c>not null</c>).</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="loadFeatures">If <c>true</c>, load features for features of the table.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns><c>Not null</c>: a topic node.</returns>
        [NotNull]
        private ObservableCollection<TopicNode> LoadChildTopics([NotNull] Topic topic, bool loadSystemAttributes,
                                                                bool loadFeatures, bool loadGeometry, bool loadDbNull,
                                                                [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            var childTopics = new ObservableCollection<TopicNode>();
            foreach (Topic childTopic in topic.ChildTopics)
            {
                childTopics.Add(LoadTopic(childTopic, loadSystemAttributes, loadFeatures, loadGeometry, loadDbNull, featureClassesToIgnore));
            }
            return childTopics;
        }

        /// <summary>
        /// Loads the child feature classes of a <see cref="FeatureClass"/>.
        /// </summary>
        /// <param name="fc">The <see cref="FeatureClass"/> whose child feature classes should be loaded.</param>
        /// <param name="loadSystemAttributes">If <c>true</c>, load also toosystem attributes.</param>
        /// <param name="fids">FIDs that specify the features that should be loaded. If <c>null</c> all features are loaded.</param>
        /// <param name="loadGeometry">If <c>true</c>, load geometry for features of the table.</param>
        /// <param name="loadDbNull">If <c>true</c>, load <c>null</c>-able values.</param>
        /// <param name="featureClassesToIgnore">
        ///   Feature classes to ignore
        ///   <c>(maybe null)</c>.
        /// </param>
        /// <returns>A list of found child feature classes</returns>
        [NotNull]
        private ObservableCollection<FeatureClassNode> LoadChildFeatureClasses([NotNull] FeatureClass fc, bool loadSystemAttributes,
                                                                               [CanBeNull] ICollection<long> fids, bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<FeatureClass> featureClassesToIgnore)
        {
            bool ignoreFCs = (null != featureClassesToIgnore) && (0 != featureClassesToIgnore.Count);
            var result = new ObservableCollection<FeatureClassNode>();
            foreach (FeatureClass childFC in fc.ChildFeatureClasses)
            {
                //label FCs are handled separately
                if (FeatureClassType.Label == childFC.Type)
                {
                    continue;
                }
                if (ignoreFCs && featureClassesToIgnore.Contains(childFC))
                {
                    continue;
                }
                result.Add(LoadFeatureClass(childFC, loadSystemAttributes, fids, loadGeometry, loadDbNull, featureClassesToIgnore));
            }
            return result;
        }

        /// <summary>
        /// Loads some or all domain table entries of a given <see cref="Domain"/>.
        /// </summary>
        /// <param name="domain">The <see cref="Domain"/> whose <see cref="DomainEntry"/>s should be loaded</param>
        /// <param name="domainEntryIds">The property IDs</param>
        /// <returns>A list of domain table entries</returns>
        [NotNull]
        private static ObservableCollection<DomainEntryNode> LoadDomainTableEntries([NotNull] Domain domain, [CanBeNull] ICollection<long> domainEntryIds)
        {
            // Null loads every entry; an empty collection loads none.
            bool allDomainEntries = (null == domainEntryIds);
            var result = new ObservableCollection<DomainEntryNode>();
            foreach (DomainEntry entry in domain.Entries)
            {
                if (!allDomainEntries && !domainEntryIds.Contains(entry.ID))
                {
                    continue;
                }
                result.Add(LoadDomainTableEntry(entry));
            }
            return result;
        }

        /// <summary>
        /// Loads a domain entry node from a domain entry.
        /// </summary>
        /// <param name="entry">The <see cref="DomainEntry"/>.</param>
        /// <returns>The loaded <see cref="DomainEntryNode"/>.</returns>
        [NotNull]
        private static DomainEntryNode LoadDomainTableEntry([NotNull] DomainEntry entry)
        {
            var result = new DomainEntryNode();
            result.Id = entry.ID;
            result.Active = entry.Active;
            result.Commentary.Text = entry.Commentary;
            result.Designer = entry.Designer;
            result.DateOfCreation = entry.DateOfCreation;
            result.Priority = entry.Priority;
            result.ShortValue = entry.ShortValue;
            result.Value.Text = entry.Value;
            ValidateAndTryToFix(result);
            return result;
        }

        /// <summary>
        /// Loads the table data of a feature class.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="attributes">The table attributes.</param>
        /// <param name="loadGeometry">if set to <c>true</c> [load geometry].</param>
        /// <param name="loadDbNull">if <c>true</c> the rows also deliver with a corresponding <c>null</c>-value.</param>
        /// <param name="rowIds">A collection containing the row ids of the rows that sohuld be returned. Use an empty collection to suppress the retrieval.</param>
        /// <returns><c>Not null</c>: Collection of rows.</returns>
        [NotNull]
        private ObservableCollection<RowNode> LoadTableData([NotNull] FeatureClass featureClass, [NotNull] ObservableCollection<TableAttributeNode> attributes, bool loadGeometry, bool loadDbNull, [CanBeNull] ICollection<long> rowIds)
        {
            var result = new ObservableCollection<RowNode>();
            // A null rowIds reads all features; otherwise only the given IDs are requested.
            FeatureList features = (null == rowIds) ? featureClass.GetFeatures(loadGeometry) : featureClass.GetFeatures(loadGeometry, rowIds);
            foreach (Feature feature in features)
            {
                result.Add(LoadTableDataRow(feature, attributes, loadDbNull));
            }
            return result;
        }
    }
}
