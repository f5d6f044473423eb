using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataChecker.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

using UniversalController=Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController;

namespace Autodesk.Map.IM.DataChecker
{
    /// <summary>
    /// The controller for the data checker.
    /// </summary>
    public class DataCheckerController : UniversalController
    {
        /// <summary>
        /// Gets or sets if a node for the feature class is shown.<br />
        /// Otherwise all features from all feature classes are shown directly under the check node.
        /// </summary>
        /// <value>
        /// <c>true</c> if a node for the feature class is shown;
        /// otherwise, <c>false</c> if all features from all feature classes are shown directly under the check node.
        /// </value>
        public bool ShowFeatureClassNode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCheckerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        /// <param name="rootNodeCaption">The root node caption.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="document"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="control"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="rootNodeCaption"/> is <c>null</c>.
        /// </exception>
        public DataCheckerController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control, [NotNull] string rootNodeCaption)
            : this(document, control, rootNodeCaption, null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCheckerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        /// <param name="rootNodeCaption">The root node caption.</param>
        /// <param name="actionToPerformFirst">The action to perform first (may be <c>null</c>).</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="document"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="control"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="rootNodeCaption"/> is <c>null</c>.
        /// </exception>
        public DataCheckerController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control, [NotNull] string rootNodeCaption, [CanBeNull] GenericDelegate<UniversalController> actionToPerformFirst)
            : base(document, control, actionToPerformFirst)
        {
            // The document and control are validated by the base constructor, which runs before
            // this check.
            if (rootNodeCaption == null) throw new ArgumentNullException("rootNodeCaption");

            // The root node is created once per controller; every check node without a displayed
            // parent check hangs under it.
            RootNode = new CategoryNodeInformation(rootNodeCaption);
            Nodes.Add(RootNode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCheckerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        /// <param name="rootNodeCaption">The root node caption.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="document"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="control"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="rootNodeCaption"/> is <c>null</c>.
        /// </exception>
        public DataCheckerController([NotNull] Document document, [NotNull] WebFeatureExplorerUserControl control, [NotNull] string rootNodeCaption)
            : this(document, control, rootNodeCaption, null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCheckerController" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        /// <param name="rootNodeCaption">The root node caption.</param>
        /// <param name="actionToPerformFirst">The action to perform first (may be <c>null</c>).</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="document"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="control"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="rootNodeCaption"/> is <c>null</c>.
        /// </exception>
        public DataCheckerController([NotNull] Document document, [NotNull] WebFeatureExplorerUserControl control, [NotNull] string rootNodeCaption, [CanBeNull] GenericDelegate<UniversalController> actionToPerformFirst)
            : base(document, control, actionToPerformFirst)
        {
            if (rootNodeCaption == null) throw new ArgumentNullException("rootNodeCaption");

            RootNode = new CategoryNodeInformation(rootNodeCaption);
            Nodes.Add(RootNode);
        }

        /// <summary>
        /// Key for the menu entry "Create Report".
        /// </summary>
        public const string CREATE_REPORT_KEY = "TB_DATA_CHECKER_CREATE_REPORT";

        /// <summary>
        /// A node comparer for the data checker nodes.
        /// </summary>
        private class DataCheckerNodeComparer : IComparer<INodeInformation>
        {
            /// <summary>
            /// The singleton instance
            /// </summary>
            private static DataCheckerNodeComparer singletonInstance;

            /// <summary>
            /// Prevents a default instance of the <see cref="DataCheckerNodeComparer"/> class from being created.
            /// </summary>
            private DataCheckerNodeComparer()
            {}

            /// <summary>
            /// Gets the static singleton instance.
            /// </summary>
            [NotNull]
            internal static DataCheckerNodeComparer Instance
            {
                // Lazy creation is not synchronized; concurrent first access could build two
                // instances, which is harmless because the comparer holds no state.
                get
                {
                    if (singletonInstance == null)
                    {
                        singletonInstance = new DataCheckerNodeComparer();
                    }
                    return singletonInstance;
                }
            }

            /// <summary>
            /// Public comparer interface for sorting and searching.
            /// </summary>
            /// <param name="x">The x.</param>
            /// <param name="y">The y.</param>
            /// <returns>See <see cref="string.Compare(string, string, System.StringComparison)"/>.</returns>
            public int Compare([CanBeNull] INodeInformation x, [CanBeNull] INodeInformation y)
            {
                // A null node sorts before any non-null node, and two nulls compare equal through
                // the reference check.
                if (x == y)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                // Sorting follows the current culture, so node order can differ between user
                // locales.
                return string.Compare(x.Text, y.Text, StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets the node comparer.
        /// </summary>
        public override IComparer<INodeInformation> NodeComparer
        {
            get
            {
                return DataCheckerNodeComparer.Instance;
            }
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        public INodeInformation RootNode
        {
            get;
            private set;
        }

        /// <summary>
        /// The dictionary from data check to node.
        /// </summary>
        private readonly Dictionary<DataCheck, DataCheckNodeInformation> dataCheckToNode = new Dictionary<DataCheck, DataCheckNodeInformation>();

        /// <summary>
        /// The dictionary from data check to results.
        /// </summary>
        private readonly Dictionary<DataCheck, ICollection<DataCheckResult>> dataCheckToResult = new Dictionary<DataCheck, ICollection<DataCheckResult>>();

        /// <summary>
        /// Shows the given data checks in the Feature Explorer (as all having no results).
        /// </summary>
        /// <param name="dataChecks">The data checks.</param>
        public void ShowResults([NotNull] ICollection<DataCheck> dataChecks)
        {
            if (dataChecks == null)
            {
                throw new ArgumentNullException("dataChecks");
            }

            foreach (DataCheck dataCheck in dataChecks)
            {
                ShowResults(dataCheck, new DataCheckResult[] { });
            }
        }

        /// <summary>
        /// Shows the given data checks with their results in the Feature Explorer.
        /// </summary>
        /// <param name="results">The results (dictionary: data check --> results).</param>
        public void ShowResults([NotNull] ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            foreach (KeyValuePair<DataCheck, ICollection<DataCheckResult>> pair in results)
            {
                ShowResults(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Shows the given data check with its results in the Feature Explorer.
        /// </summary>
        /// <param name="dataCheck">The data check.</param>
        /// <param name="results">The results.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dataCheck"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="results"/> is <c>null</c>.
        /// </exception>
        public void ShowResults([NotNull] DataCheck dataCheck, [NotNull] ICollection<DataCheckResult> results)
        {
            if (dataCheck == null)
            {
                throw new ArgumentNullException("dataCheck");
            }

            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            DataCheckNodeInformation node;
            // A check keeps the same node across repeated calls, so showing new results replaces
            // the old ones instead of adding a duplicate node.
            if (!dataCheckToNode.TryGetValue(dataCheck, out node))
            {
                node = new DataCheckNodeInformation(dataCheck);
                dataCheckToNode.Add(dataCheck, node);
                // Shows only the node's own count, not a total including nested child checks.
                node.CountDisplay = CategoryNodeInformation.CountDisplayType.Children;

                DataCheck parent = dataCheck.ParentDataCheck;
                // A child check nests under its parent only if the parent was shown earlier;
                // otherwise it goes to the root and stays there even if the parent is shown later.
                if (parent != null && dataCheckToNode.ContainsKey(parent))
                {
                    DataCheckNodeInformation parentNode = dataCheckToNode[parent];
                    parentNode.GetSubnodes().Add(node);
                }
                else
                {
                    RootNode.GetSubnodes().Add(node);
                }
            }

            // Old result nodes are cleared before new ones are added; this also removes nested
            // child check nodes from the tree, although they stay in the node dictionary and are
            // not re-attached.
            if (node.HasSubnodes)
            {
                IList<INodeInformation> nodes = node.GetSubnodes();
                nodes.Clear();
            }

            AddDataCheckResultNodes(node, results);

            // Remember the result.
            if (dataCheckToResult.ContainsKey(dataCheck))
            {
                dataCheckToResult[dataCheck] = results;
            }
            else
            {
                dataCheckToResult.Add(dataCheck, results);
            }
        }

        /// <summary>
        /// Creates the actions for this controller.
        /// </summary>
        /// <returns>The actions for this controller.</returns>
        public override IList<UniversalAction> CreateActions()
        {
            IList<UniversalAction> actions = base.CreateActions();

            // The report action exists only outside the Web product because it opens a desktop
            // save-file dialog.
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                actions.Add(new UniversalAction(CREATE_REPORT_KEY,
                                                Resources.CreateReport,
                                                Resources.CreateReport,
                                                "TbPrint16Png",
                                                true,
                                                true,
                                                null,
                                                CreateReport));
            }

            // Iterates backward so removing an entry doesn't shift the items still to be visited;
            // every action keyed as delete is dropped from this tree.
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                if (string.Equals(actions[i].Key, "TB_ACT_DELETE"))
                {
                    actions.Remove(actions[i]);
                }
            }

            return actions;
        }

        /// <summary>
        /// Creates and shows the report of the data check results.<br />
        /// The user is asked for the target file.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="action">The action.</param>
        protected void CreateReport([NotNull]UniversalController controller, [NotNull]UniversalAction action)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                // Two filter entries: report files matching *.txt, then all files.
                saveFileDialog.Filter = string.Format("{0}|*.txt|{1}|*.*", Resources.DataCheckerReportFiles, Resources.AllFiles);

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The report covers every check shown so far through this controller, in
                    // dictionary order, not just the most recent run.
                    CreateTextReport(dataCheckToResult, saveFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Creates a text report of the given data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="reportFile">The report file.</param>
        private void CreateTextReport([NotNull]IEnumerable<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> data, [NotNull]string reportFile)
        {
            // Overwrites any existing file at the chosen path.
            using (StreamWriter writer = File.CreateText(reportFile))
            {
                writer.WriteLine(Resources.ReportHeader,
                                 DateTime.Now.ToShortDateString(),
                                 DateTime.Now.ToShortTimeString(),
                                 Document.Connection.Identifier.ShortConnectionString);

                foreach (KeyValuePair<DataCheck, ICollection<DataCheckResult>> pair in data)
                {
                    writer.WriteLine(Resources.ReportCheckHeader,
                                     pair.Key.Name,
                                     pair.Key.Description);

                    // A check with no results is written as a single "---" line instead of a table
                    // header.
                    if (pair.Value.Count <= 0)
                    {
                        writer.WriteLine("---");
                    }
                    else
                    {
                        writer.WriteLine("FID:\tFeature Class:");
                        foreach (DataCheckResult result in pair.Value)
                        {
                            // Each result line is the FID and the feature class caption separated
                            // by a tab, e.g. "42\tPipe".
                            writer.WriteLine(result.FID + "\t" + result.FeatureClass.Caption);
                        }
                    }

                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Adds the data check result nodes for the given data check node.<br />
        /// Depending on the data types of the results utility nodes or normal nodes are added.
        /// </summary>
        /// <param name="dataCheckNode">The data check node.</param>
        /// <param name="results">The results of the data check.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="dataCheckNode"/> is <c>null</c>.<br />
        /// - Or -<br />
        /// <paramref name="results"/> is <c>null</c>.
        /// </exception>
        private void AddDataCheckResultNodes([NotNull] INodeInformation dataCheckNode, [NotNull] IEnumerable<DataCheckResult> results)
        {
            // Division of results per feature class.
            MultiHashMap<FeatureClass, DataCheckResult, List<DataCheckResult>> resultTable =
                new MultiHashMap<FeatureClass, DataCheckResult, List<DataCheckResult>>(
                    EqualityComparer<FeatureClass>.Default,
                    Autodesk.Map.IM.Collections.Generic.ContainerManipulators.CollectingListManipulator<DataCheckResult>.Instance);

            foreach (DataCheckResult result in results)
            {
                resultTable.PutValue(result.FeatureClass, result);
            }

            foreach (KeyValuePair<FeatureClass, ICollection<DataCheckResult>> pair in resultTable)
            {
                FeatureClass featureClass = pair.Key;
                INodeInformation node = dataCheckNode;
                ICollection<DataCheckResult> localResults = pair.Value;
                // A null return means a plain feature class, which gets ordinary feature nodes;
                // otherwise the features are converted to utility features.
                UtilityFeatureClass utilFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);

                if (utilFeatureClass == null)
                {
                    // Without feature class nodes, all results of every class go straight under
                    // the check node.
                    if (ShowFeatureClassNode)
                    {
                        node = new FeatureClassCategoryNodeInformation(featureClass, true)
                                   {
                                       CountDisplay = CategoryNodeInformation.CountDisplayType.Children
                                   };
                        dataCheckNode.GetSubnodes().Add(node);
                    }
                    IList<INodeInformation> data = node.GetSubnodes();

                    foreach (DataCheckResult result in localResults)
                    {
                        // Results that are not of the feature type are shown by feature class and
                        // FID along with their user string.
                        if (result.Type == DataCheckResult.ResultType.Complete)
                        {
                            data.Add(new FeatureNodeInformation(result.Feature));
                        }
                        else
                        {
                            data.Add(new FcFidPairNodeInformation(new FcFidPair(result.FeatureClass, result.FID), result.UserString));
                        }
                    }
                }
                else
                {
                    if (ShowFeatureClassNode)
                    {
                        node = new UtilityFeatureClassNodeInformation(utilFeatureClass, true)
                                   {
                                       CountDisplay = CategoryNodeInformation.CountDisplayType.Children
                                   };
                        dataCheckNode.GetSubnodes().Add(node);
                    }
                    IList<INodeInformation> data = node.GetSubnodes();

                    List<Feature> features = new List<Feature>();

                    List<INodeInformation> others = new List<INodeInformation>();
                    foreach (DataCheckResult result in localResults)
                    {
                        if (result.Type == DataCheckResult.ResultType.Complete)
                        {
                            // Feature results are collected so they can be converted in one call.
                            features.Add(result.Feature);
                        }
                        else
                        {
                            others.Add(new FcFidPairNodeInformation(new FcFidPair(result.FeatureClass, result.FID), result.UserString));
                        }
                    }

                    // Convert features to utility features.
                    ICollection<UtilityFeature> utilityFeatures = utilFeatureClass.GetUtilityFeaturesFromAttrFeatures(features);
                    // Only what the conversion returns is shown, so a feature it does not map
                    // produces no node.
                    foreach (UtilityFeature utilFeature in utilityFeatures)
                    {
                        data.Add(new UtilityFeatureNodeInformation(utilFeature));
                    }

                    // Non-feature entries are added after all utility features within each class.
                    foreach (INodeInformation node2 in others)
                    {
                        data.Add(node2);
                    }
                }
            }
        }
    }
}
