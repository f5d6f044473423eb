/*
 * Adds a topology checker item to the area and logical topology menus, finds the checker fly-in
 * for the running product once initialization completes, and opens that fly-in for the topology
 * selected in the document tree. It also keeps a registry of LogicalErrorFinder objects that other
 * code reaches through TryGetPlugIn. FindErrorsForLogicalTopology first asks every registered
 * finder which categories to ignore. It then asks each finder which categories it offers per base
 * class and runs each remaining finder, class and category check into one shared result. The
 * finder list is locked on itself during each registry change and while the checks are being
 * planned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using AcMgd = Autodesk.Map.IM.TopologyExplorer;
using AcRes = Autodesk.Map.IM.TopologyExplorer.Properties.Resources;
using Autodesk.Map.IM.TopologyExplorer.Logical;
using Autodesk.Map.IM.Collections;
using System.Globalization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.TopologyExplorer
{
    using Exception = System.Exception;
    using Menu = Autodesk.Map.IM.Forms.Menu;
    using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn, IDisposable
    {
        /// <summary>
        /// Registry of finders. Duplicates are refused by PutLogicalErrorFinder, and all access
        /// locks on the list itself.
        /// </summary>
        List<LogicalErrorFinder> logicalErrorFinders;

        /// <summary>
        /// Only the field for the running product is assigned, in DocumentPlugIn_InitComplete. If
        /// the lookup fails it stays null and ShowTopologyChecker does nothing.
        /// </summary>
        TopologyCheckerFlyIn flyInDesktop;
        TopologyCheckerFlyInWeb flyInWeb;

        /// <summary>
        /// Created with the plug-in so DocumentPlugIn_InitMenus can attach them and
        /// DocumentPlugIn_InitComplete can disable them when no fly-in is found.
        /// </summary>
        public MenuItem miAreaTopology = new MenuItem();
        public MenuItem miLogicalTopology = new MenuItem();

        public DocumentPlugIn()
            : base()
        {
            InitMenus += DocumentPlugIn_InitMenus;
            InitComplete += DocumentPlugIn_InitComplete;

            logicalErrorFinders = new List<LogicalErrorFinder>();
        }

        /// <summary>
        /// The finalizer passes false, so only unmanaged cleanup would run. Dispose(bool) is empty
        /// here.
        /// </summary>
        ~DocumentPlugIn()
        {
            Dispose(false);
        }

        /// <summary>
        /// Compares with == against each entry. Returns false, without adding, when the finder is
        /// already present and true after appending it.
        /// </summary>
        public bool PutLogicalErrorFinder(LogicalErrorFinder finder)
        {
            lock (logicalErrorFinders)
            {
                for (int i = 0; i < logicalErrorFinders.Count; i++)
                {
                    if (finder == logicalErrorFinders[i])
                    {
                        return false;
                    }
                }
                logicalErrorFinders.Add(finder);
            }
            return true;
        }

        /// <summary>
        /// Removes the first entry equal to the finder under the lock. Returns false when none
        /// matches.
        /// </summary>
        public bool RemoveLogicalErrorFinder(LogicalErrorFinder finder)
        {
            lock (logicalErrorFinders)
            {
                for (int i = 0; i < logicalErrorFinders.Count; i++)
                {
                    if (finder == logicalErrorFinders[i])
                    {
                        logicalErrorFinders.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns early with a single category holding a message when the topology is not
        /// initialized or one of its feature classes does not exist. Returns null if the user
        /// cancels through status; otherwise returns the collected findings.
        /// </summary>
        public LogicalTopologyCheckerData FindErrorsForLogicalTopology(LogicalTopology topology, Autodesk.Map.IM.Data.Jobs3.JobPerimeter perimeter, IStatusDisplay status)
        {
            if (!topology.Initialized)
            {
                LogicalTopologyCheckerData data = new LogicalTopologyCheckerData(topology);
                data.CreateOrGetCategory(AcRes.NotInitialized);
                return data;
            }
            foreach (FeatureClass fc in topology.FeatureClasses)
            {
                if (!fc.Exists())
                {
                    LogicalTopologyCheckerData data = new LogicalTopologyCheckerData(topology);
                    string msg;
                    // The message from the privilege check is kept only for a guest user who lacks
                    // Select rights. In every other case it is replaced by the not-found message.
                    if (!fc.Connection.IsGuestUser || fc.IsDatabaseOperationAllowed(PrivilegeType.Select, out msg))
                    {
                        msg = new FeatureClassNotFoundException(fc).Message;
                    }
                    data.CreateOrGetCategory(msg);
                    return data;
                }
            }
            // The plan is built under the lock, but the checks run after it is released, so
            // finders added or removed meanwhile do not change this run.
            List<KeyValuePair<LogicalErrorFinder, KeyValuePair<FeatureClass, string>>> checkList;
            lock (logicalErrorFinders)
            {
                // Maps each feature class to the set of category names that finders ask to skip.
                MultiHashMap<FeatureClass, string, Autodesk.Map.IM.Collections.Generic.HashSet<string>> categoriesToIgnore =
                    new MultiHashMap<FeatureClass, string, Autodesk.Map.IM.Collections.Generic.HashSet<string>>(
                        EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                        ContainerManipulators.HashSetManipulator<string>.Instance,
                        EqualityComparers.StringEqualityComparer.Instance);
                // Every finder fills the ignore map before any categories are collected. A
                // category ignored by one finder is therefore skipped for all finders; if finder A
                // ignores category X on class P, finder B's X check on P is dropped too.
                foreach (LogicalErrorFinder finder in logicalErrorFinders)
                {
                    finder.SetCategoriesToIgnore(topology, perimeter, categoriesToIgnore);
                }
                checkList = new List<KeyValuePair<LogicalErrorFinder, KeyValuePair<FeatureClass, string>>>();
                foreach (LogicalErrorFinder finder in logicalErrorFinders)
                {
                    foreach (FeatureClass fc in topology.BaseClasses)
                    {
                        ICollection<string> categories = finder.GetAvailableCategories(topology, perimeter, fc);
                        // A null result means the finder has nothing to check for this base class.
                        if (categories == null)
                        {
                            continue;
                        }
                        foreach (string category in categories)
                        {
                            if (!categoriesToIgnore.ContainsValue(fc, category))
                            {
                                checkList.Add(new KeyValuePair<LogicalErrorFinder, KeyValuePair<FeatureClass, string>>(finder, new KeyValuePair<FeatureClass, string>(fc, category)));
                            }
                        }
                    }
                }
            }
            // The progress range equals the number of planned checks. For example, 2 finders
            // offering 3 kept categories each on one base class give Maximum 6, with one
            // PerformStep per check.
            if (status != null)
            {
                status.Minimum = 0;
                status.Maximum = checkList.Count;
                status.Value = 0;
            }
            LogicalTopologyCheckerData ret = new LogicalTopologyCheckerData(topology);
            foreach (KeyValuePair<LogicalErrorFinder, KeyValuePair<FeatureClass, string>> item in checkList)
            {
                LogicalErrorFinder finder = item.Key;
                FeatureClass baseClass = item.Value.Key;
                string category = item.Value.Value;
                if (status != null)
                {
                    // Cancellation is polled before each check, and partial results are discarded
                    // by returning null.
                    if (status.CancelRequested)
                    {
                        return null;
                    }
                    status.Status = string.Format(AcRes.LogicalTopologyCheckerStatusTemplate, category, baseClass.Caption);
                }
                // Each finder adds its errors into the same result object.
                finder.FindErrors(topology, perimeter, category, baseClass, ret);
                if (status != null)
                {
                    status.PerformStep();
                }
            }
            return ret;
        }

        /// <summary>
        /// On failure both menu items are disabled and an error is shown: through
        /// Application.MessageBox on the web product and a WinForms MessageBox on the desktop.
        /// </summary>
        void DocumentPlugIn_InitComplete(object sender, EventArgs e)
        {
            // Look up TopologyCheckerFlyIn
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
            {
                if (!TopologyCheckerFlyInWeb.TryGetFlyIn(Document, out flyInWeb))
                {
                    miAreaTopology.Enabled = false;
                    miLogicalTopology.Enabled = false;
                    Application.MessageBox(AcRes.TopologyCheckerFlyInNotFound, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
                    return;
                }
            }
            else
            {
                if (!TopologyCheckerFlyIn.TryGetFlyIn(Document, out flyInDesktop))
                {
                    miAreaTopology.Enabled = false;
                    miLogicalTopology.Enabled = false;
                    MessageBox.Show(AcRes.TopologyCheckerFlyInNotFound, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            // Both menu items share one click handler, which works from the selected tree item
            // rather than from the menu clicked.
            Menu menu = e.Menus.Item(TopologyType.Area);
            menu.MenuItems.Add(miAreaTopology, AcRes.MenuItemTopologyChecker);
            miAreaTopology.Click += new MenuItemClickEventHandler(miTopologyChecker_Click);

            menu = e.Menus.Item(TopologyType.Logical);
            menu.MenuItems.Add(miLogicalTopology, AcRes.MenuItemTopologyChecker);
            miLogicalTopology.Click += new MenuItemClickEventHandler(miTopologyChecker_Click);
        }

        void miTopologyChecker_Click(object sender, MenuItemClickEventArgs e)
        {
            // An admin preview document only gets a message and no checker.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(AcRes.NoRealFunctionForAdminPreview);
                return;
            }
            // Nothing happens when no topology is selected or the selection key is not usable.
            Topology topology = GetSelectedTopology();
            if (topology != null)
            {
                try
                {
                    switch (topology.Type)
                    {
                        case TopologyType.Area:
                        case TopologyType.Logical:
                            ShowTopologyChecker(topology);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    // After a failure the topology list is reset and the topology is looked up
                    // again by ID. If it is gone, renamed or changed type, the meta tables are
                    // reloaded and the original exception is swallowed. Otherwise, or if this
                    // recovery itself throws, the original exception is rethrown.
                    try
                    {
                        long id = topology.ID;
                        string name = topology.Name;
                        TopologyType type = topology.Type;
                        Document.Connection.Topologies.Reset();
                        topology = Document.Connection.Topologies[id];
                        if (topology == null || !topology.Name.Equals(name) || topology.Type != type)
                        {
                            Document.Connection.LoadMetaTables(false);
                            return;
                        }
                    }
                    catch (Exception) { }
                    // A bare throw rethrows the exception caught by the outer handler with its
                    // stack trace intact.
                    throw;
                }
            }
        }

        Topology GetSelectedTopology()
        {
            // The selected tree item's key is read as a topology ID. Any other kind of selection
            // yields null.
            TreeItem item = Document.SelectedTreeItem as TreeItem;
            if (item == null)
            {
                return null;
            }
            try
            {
                // A key that cannot be cast to Int64 raises InvalidCastException, which is caught
                // so the method returns null.
                long id = Convert.ToInt64(item.Key, CultureInfo.CurrentCulture);
                return Document.Connection.Topologies[id];
            }
            catch (InvalidCastException) { }
            return null;
        }

        void ShowTopologyChecker(Topology topology)
        {
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
            {
                if (flyInWeb != null)
                {
                    // The fly-in is shown before the topology is set, so the error search runs in
                    // a visible panel.
                    flyInWeb.ShowFlyIn();
                    flyInWeb.SetTopologyAndFindErrors(topology);
                }
            }
            else
            {
                if (flyInDesktop != null)
                {
                    flyInDesktop.ShowFlyIn();
                    flyInDesktop.SetTopologyAndFindErrors(topology);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Finds the plug-in registered in the document under this type. Returns false with a null
        /// out value when none is registered or its object is not a DocumentPlugIn.
        /// </summary>
        public static bool TryGetPlugIn(Autodesk.Map.IM.Forms.Document document, out DocumentPlugIn plugIn)
        {
            Autodesk.Map.IM.Forms.PlugIn plugInTmp = document.PlugIns.Item(typeof(DocumentPlugIn));
            if (plugInTmp != null)
            {
                plugIn = plugInTmp.PlugInObject as DocumentPlugIn;
                if (plugIn != null)
                {
                    return true;
                }
            }
            plugIn = null;
            return false;
        }
    }
}
