using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Class to create an <see cref="UpdateVersionNode"/> from a TBitem database.
    /// Tables are also loaded in this class
    /// <remarks>
    /// Caution loading of the tables and getting the complete update definition may take a few minutes.
    /// </remarks>
    /// </summary>
    public partial class TBConnectionToUpdateVersionNode : ConnectionToUpdateVersionNode
    {
        private static readonly Lazy<ILog> logger;

        /// <summary>
        /// The logger is created lazily so that log4net is only asked for it on first use, not when
        /// the type is first touched.
        /// </summary>
        static TBConnectionToUpdateVersionNode()
        {
            logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod()
                                                                         .DeclaringType));
        }

        /// <summary>
        /// The topology support feature classes. Support feature classes of topologies are read to
        /// to inject these feature classes into the version node
        /// </summary>
        private HashSet<FeatureClass> topologySupportFeatureClasses;

        /// <summary>
        /// The utility topology ids read from the default controllers network definition.
        /// This is relevant for utility FDO/FSK provider
        /// </summary>
        private HashSet<long> utilityTopologyIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="TBConnectionToUpdateVersionNode"/> class.
        /// </summary>
        /// <param name="connection">The connection to read the data model from as an update definition</param>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="connection"/> is <c>null</c></exception>
        public TBConnectionToUpdateVersionNode([NotNull] TBConnection connection)
            : base(connection)
        {
            // Both sets are created before the null check, so they exist even if the base
            // constructor already accepted the connection.
            topologySupportFeatureClasses = new HashSet<FeatureClass>();
            utilityTopologyIds = new HashSet<long>();

            // The base constructor runs before this check, so a null connection reaches the base
            // first; this throw still keeps tbConnection from ever being null here.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            tbConnection = connection;
        }

        /// <summary>
        /// Gets the TBitem connection which reads the data model to create a update xml version node from
        /// </summary>
        [NotNull]
        public TBConnection TBConnection
        {
            get
            {
                return tbConnection;
            }
        }

        /// <summary>
        /// Gets the connection utils object to use
        /// </summary>
        protected override ConnectionUtils ConnectionUtils
        {
            get
            {
                return this.TBConnectionUtils;
            }
        }

        /// <summary>
        /// Gets the TBitem connection utils object which loads stuff from a TBConnection
        /// </summary>
        [NotNull]
        protected virtual TBConnectionUtils TBConnectionUtils
        {
            get
            {
                if (tbConnectionUtils == null)
                {
                    // Indexes and sequences are read because the tables and sequence steps below
                    // put them into the version node.
                    tbConnectionUtils = new TBConnectionUtils(TBConnection, logger.Value) {ReadIndexes = true, ReadSequences = true};
                }
                return tbConnectionUtils;
            }
        }

        #region Implementation of ConnectionToUpdateVersionNode

        /// <summary>
        /// Gets the update content from database by creating an update xml
        /// <remarks>
        /// Tables are loaded, too.
        /// </remarks>
        /// </summary>
        /// <param name="status">The status display to show progress</param>
        /// <returns>The result may be <c>null</c></returns>
        public override UpdateVersionNode GetUpdateVersionNode(IStatusDisplay status = null)
        {
            IStatusDisplay statusDisplay = status ?? new DummyStatusDisplay();
            // Each number after the status display is one task's share of the bar, in the order of
            // the NextTask calls below. Table loading takes 450 and resources 83 when table data
            // is loaded, otherwise 71 and 12, so the bar keeps pace with the slow steps.
            StatusDisplaySequence displaySequence =
                new StatusDisplaySequence(statusDisplay, 200, 18, 11, 1, 8, LoadTableData ? 450 : 71, 1, 1, 1,
                                          LoadTableData ? 83 : 12)
                    {
                        Minimum = 0,
                        Maximum = 100
                    };

            UpdateVersionNode versionNode = new UpdateVersionNode();
            versionNode.Description.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.DefaultVersionDescriptionOfReverseEngineeredSchema, TBConnection.Identifier.SafeConnectionString);
            
            // Both sets are cleared so a second call on the same instance does not keep classes or
            // ids from an earlier run.
            topologySupportFeatureClasses.Clear();
            utilityTopologyIds.Clear();

            // Support feature classes of all topologies are gathered first, because LoadTopics and
            // the table name filter below both need them.
            foreach (Topology topology in tbConnection.Topologies)
            {
                foreach (FeatureClass featureClass in topology.SupportFeatureClasses)
                {
                    topologySupportFeatureClasses.Put(featureClass);
                }
            }

            // Load topics
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingTopicsAndFeatureClasses;
            versionNode.Topics = TBConnectionUtils.LoadTopics(topologySupportFeatureClasses, displaySequence);


            // Load domain tables
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingDomainTables;
            versionNode.DomainTables = TBConnectionUtils.LoadDomainTables(displaySequence);

            // Load label definitions after topics for checking property connection
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingLabelDefinitions;
            TBConnectionUtils.LoadLabelDefinitions(versionNode.GetAllFeatureClassNodes(), displaySequence);

            // Load utility models
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingUtilityModels;
            // Utility models run before topologies and share utilityTopologyIds with them, so keep
            // this order.
            versionNode.UtilityModels = TBConnectionUtils.LoadUtilityModels(utilityTopologyIds, displaySequence);

            // Load topologies
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingTopologies;
            versionNode.Topologies = TBConnectionUtils.LoadTopologies(utilityTopologyIds, displaySequence);

            // Load tables
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingTables;

            // The set collects every name already covered as a feature class, domain table or
            // topology support class, ignoring case, so LoadAllTables can tell those apart from
            // plain tables.
            System.Collections.Generic.HashSet<string> nodeNames = new System.Collections.Generic.HashSet<string>(versionNode.GetAllFeatureClassNodes()
                                                                       .Select(node => node.Name), StringComparer.OrdinalIgnoreCase);
            nodeNames.UnionWith(versionNode.DomainTables.Select(node => node.Name));
            nodeNames.UnionWith(topologySupportFeatureClasses.Select(node => node.Name));
            versionNode.Tables = LoadAllTables(nodeNames, displaySequence);

            // Read sequences after tables to inject default sequences
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingSequences;
            versionNode.Sequences = TBConnectionUtils.LoadSequences(displaySequence);

            // Load intersections
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingIntersections;
            versionNode.Intersections = TBConnectionUtils.LoadIntersections(displaySequence);

            // Load linear referencing systems
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextLoadingLrsDefinitions;
            // Default LRS settings are added to the node before the LRS definitions are loaded
            // from it.
            TBConnectionUtils.AddLrsDefaultSettings(displaySequence, versionNode);
            versionNode.LinearReferenceSystems = TBConnectionUtils.LoadLrsDefinitions(versionNode, displaySequence);

            // We analyze the content of the xml file fresh generated from the connection to set the needed the resources
            displaySequence.NextTask();
            displaySequence.Status = Properties.Resources.ProgressTextUpdatingResources;
            // Automatic update is turned on before resource keys are updated, once the node is
            // fully built.
            versionNode.AutomaticUpdateEnabled = true;
            UpdateResourceElementKeys(versionNode, displaySequence);

            // Give an "appreciation to the user"
            displaySequence.Value = displaySequence.Maximum;

            return versionNode;
        }

        #endregion
    }
}
