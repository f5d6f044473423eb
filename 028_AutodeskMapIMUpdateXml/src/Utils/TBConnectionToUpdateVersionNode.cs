/*
 * Reverse-engineers the schema of a TBConnection into a new UpdateVersionNode.
 * GetUpdateVersionNode runs ten weighted progress steps in a fixed order: topics, domain tables,
 * labels, utility models, topologies, tables, sequences, intersections, LRS and resources. Each
 * step delegates to a TBConnectionUtils helper that is created lazily with index and sequence
 * reading on. The topology support feature classes and the utility topology ids are kept in
 * instance sets. These sets are cleared at the start of each run and shared between steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;
using log4net;
using IMCollections = Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Builds an <see cref="UpdateVersionNode"/> from the schema of a <see cref="Autodesk.Map.IM.Data.TBConnection"/>.
    /// </summary>
    public partial class TBConnectionToUpdateVersionNode : ConnectionToUpdateVersionNode
    {
        private static readonly Lazy<ILog> logger;
        private IMCollections.HashSet<FeatureClass> topologySupportFeatureClasses;
        private IMCollections.HashSet<long> utilityTopologyIds;

        private TBConnection tbConnection;
        private TBConnectionUtils tbConnectionUtils;

        static TBConnectionToUpdateVersionNode()
        {
            // The logger is created on the first access to Value, which happens when the
            // TBConnectionUtils helper is built.
            logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TBConnectionToUpdateVersionNode"/> class.
        /// </summary>
        /// <param name="connection">The connection whose schema will be read.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        public TBConnectionToUpdateVersionNode([NotNull] TBConnection connection)
            : base(connection)
        {
            topologySupportFeatureClasses = new IMCollections.HashSet<FeatureClass>();
            utilityTopologyIds = new IMCollections.HashSet<long>();

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            tbConnection = connection;
        }

        /// <summary>
        /// Gets the connection whose schema is read.
        /// </summary>
        [NotNull]
        public TBConnection TBConnection
        {
            get { return tbConnection; }
        }

        /// <inheritdoc/>
        protected override ConnectionUtils ConnectionUtils
        {
            // The base class reaches the schema helper through this property, so it receives the
            // same TB-specific instance.
            get { return TBConnectionUtils; }
        }

        /// <summary>
        /// Gets the helper that reads the schema elements, including indexes and sequences.
        /// </summary>
        [NotNull]
        protected virtual TBConnectionUtils TBConnectionUtils
        {
            get
            {
                // The helper is built once per instance and reused by every later run.
                if (tbConnectionUtils == null)
                {
                    tbConnectionUtils = new TBConnectionUtils(TBConnection, logger.Value)
                    {
                        ReadIndexes = true,
                        ReadSequences = true
                    };
                }

                return tbConnectionUtils;
            }
        }

        /// <inheritdoc/>
        public override UpdateVersionNode GetUpdateVersionNode(IStatusDisplay status = null)
        {
            // A missing status display is replaced by a DummyStatusDisplay, so the progress calls
            // below need no null checks.
            status = status ?? new DummyStatusDisplay();

            // There are ten weights, one for each NextTask call below and in the same order. The
            // sixth weight belongs to the tables step and the tenth to the resources step. When
            // table data is loaded, these two rise from 71 and 12 to 450 and 83. The total then
            // grows from 324 to 774, and the tables step goes from about a fifth of the work to
            // more than half.
            int[] taskWeights =
            {
                200, 18, 11, 1, 8,
                LoadTableData ? 450 : 71,
                1, 1, 1,
                LoadTableData ? 83 : 12
            };
            StatusDisplaySequence progress = new StatusDisplaySequence(status, taskWeights) { Minimum = 0, Maximum = 100 };

            UpdateVersionNode versionNode = new UpdateVersionNode();
            versionNode.Description.Text = string.Format(
                CultureInfo.CurrentCulture,
                Resources.DefaultVersionDescriptionOfReverseEngineeredSchema,
                ((Autodesk.Map.IM.Data.Provider.Connection)TBConnection).Identifier.SafeConnectionString);

            // The sets are instance fields, so clearing them keeps a second run on the same object
            // from reusing results of the first.
            topologySupportFeatureClasses.Clear();
            utilityTopologyIds.Clear();

            // Support feature classes are collected from every topology before topics are loaded,
            // because LoadTopics receives this set.
            foreach (Topology topology in tbConnection.Topologies)
            {
                foreach (FeatureClass featureClass in topology.SupportFeatureClasses)
                {
                    topologySupportFeatureClasses.Put(featureClass);
                }
            }

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingTopicsAndFeatureClasses;
            versionNode.Topics = TBConnectionUtils.LoadTopics(topologySupportFeatureClasses, progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingDomainTables;
            versionNode.DomainTables = TBConnectionUtils.LoadDomainTables(progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingLabelDefinitions;
            // Label definitions are attached to the feature class nodes that the topics step
            // created, so this step must follow it.
            TBConnectionUtils.LoadLabelDefinitions(versionNode.GetAllFeatureClassNodes(), progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingUtilityModels;
            // The same utilityTopologyIds set is handed first to the utility models step and then
            // to the topologies step, so these two must keep this order.
            versionNode.UtilityModels = TBConnectionUtils.LoadUtilityModels(utilityTopologyIds, progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingTopologies;
            versionNode.Topologies = TBConnectionUtils.LoadTopologies(utilityTopologyIds, progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingTables;
            // The names of feature classes, domain tables and support feature classes are compared
            // ignoring case, so "ABC" and "abc" are one entry when they are passed to
            // LoadAllTables.
            HashSet<string> knownTableNames = new HashSet<string>(
                versionNode.GetAllFeatureClassNodes().Select(node => node.Name),
                StringComparer.OrdinalIgnoreCase);
            knownTableNames.UnionWith(versionNode.DomainTables.Select(node => node.Name));
            knownTableNames.UnionWith(topologySupportFeatureClasses.Select(featureClass => featureClass.Name));
            versionNode.Tables = LoadAllTables(knownTableNames, progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingSequences;
            versionNode.Sequences = TBConnectionUtils.LoadSequences(progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingIntersections;
            versionNode.Intersections = TBConnectionUtils.LoadIntersections(progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextLoadingLrsDefinitions;
            // The LRS default settings are added to the version node before the LRS definitions
            // are loaded, and both calls receive that node.
            TBConnectionUtils.AddLrsDefaultSettings(progress, versionNode);
            versionNode.LinearReferenceSystems = TBConnectionUtils.LoadLrsDefinitions(versionNode, progress);

            progress.NextTask();
            progress.Status = Resources.ProgressTextUpdatingResources;
            // Automatic update is switched on before resource element keys are updated.
            versionNode.AutomaticUpdateEnabled = true;
            UpdateResourceElementKeys(versionNode, progress);

            // Progress is forced to its maximum of 100 at the end, however far the individual
            // tasks reported.
            progress.Value = progress.Maximum;
            return versionNode;
        }
    }
}
