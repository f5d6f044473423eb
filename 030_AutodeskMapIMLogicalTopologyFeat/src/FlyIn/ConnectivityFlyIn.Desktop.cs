/*
 * Shows, in a docked or floating panel, the tree of features connected to one root feature through
 * each logical topology that contains that feature's class. PreLoad subscribes to connection
 * events, builds the image lookup and registers map commands. ShowFlyIn finds the matching
 * topologies and rebuilds the tabs when they differ, with one controller per topology. It then
 * gives every controller the root feature and selects the most recently used topology. The
 * controllers list, the recently-used topology IDs and the optional tab control are shared by all
 * paths. Connection events post their work through BeginInvoke, because Show, Hide and
 * InternalReloadTree throw when called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn {
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    using TabControl = System.Windows.Forms.TabControl;
    using TabPage = System.Windows.Forms.TabPage;
    using Control = System.Windows.Forms.Control;

    public class ConnectivityFlyInDesktop : DocumentFlyIn {
        public ConnectivityFlyInDesktop() {
            InitializeComponent();
            // PreLoad does the setup that needs an available document, and Unload reverses it, so
            // both are wired in the constructor together with Load.
            PreLoad += ConnectivityFlyIn_PreLoad;
            Load += ConnectivityFlyInDesktop_Load;
            Unload += ConnectivityFlyInDesktop_Unload;
            Text = Resources.FlyInNameDesktop;
        }

        /// <summary>
        /// Setup runs only when IsAvailable finds at least one logical topology; otherwise no
        /// events are hooked and acadCommands stays null.
        /// </summary>
        private void ConnectivityFlyIn_PreLoad(Object sender, EventArgs e) {
            if(IsAvailable) {
                // Reading Handle forces the window handle to be created, which the BeginInvoke
                // calls in the connection event handlers need.
                Object handle = Handle;
                Document.Connection.JobSelected += Connection_JobSelected;
                Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;

                imageList = TiffImageListProvider.GetImageList(false);
                imageIndexes = new HashMap<FeatureClassType, Int32>();
                // typesAndImageNames is read as flat pairs: even slots hold the type and odd slots
                // the image name. For example, if no image named "Point" exists,
                // FeatureClassType.Point maps to index 1 rather than being left out.
                for(Int32 i = 0; i < typesAndImageNames.Length; i += 2) {
                    FeatureClassType type = (FeatureClassType)typesAndImageNames[i];
                    String imageName = (String)typesAndImageNames[i + 1];
                    if(!String.IsNullOrEmpty(imageName)) {
                        if(TiffFactory.GetImage(imageName, false, false) != null) {
                            imageIndexes.Add(type, TiffImageListProvider.GetImageIndex(imageName));
                        } else {
                            imageIndexes.Add(type, 1);
                        }
                    }
                }

                // Registered here and unregistered in Unload, so a fly-in that was never available
                // never registers them.
                acadCommands = new FlyInMapCommands(Document);
                acadCommands.RegisterMapCommands();
            }
        }

        private void ConnectivityFlyInDesktop_Load(Object sender, EventArgs e) {
            RefreshForTheme();
            Register();
        }

        private void ConnectivityFlyInDesktop_Unload(Object sender, EventArgs e) {
            // The null check covers the case where PreLoad skipped setup because no logical
            // topology existed.
            if(acadCommands != null) {
                acadCommands.UnRegisterMapCommands();
            }
            Unregister();
        }

        private void btnHelp_Click(Object sender, EventArgs e) {
            Application.ShowHelp(Resources.help_FlyIn);
        }

        /// <summary>
        /// After a job switch the root feature is looked up again by FID in the new job. If it no
        /// longer exists the panel hides; otherwise the trees of the current topologies are
        /// rebuilt. The topology list is gathered here, but the UI work is posted to the UI thread.
        /// </summary>
        private void Connection_JobSelected(Object sender, JobEventArgs e) {
            if(FlyInMode != FlyInMode.Hidden) {
                Feature rootFeature = RootFeature;
                if(rootFeature != null) {
                    FeatureClass featClass = Document.Connection.FeatureClasses[rootFeature.FeatureClass.ID];
                    Feature feature = featClass.GetFeature(rootFeature.FID);
                    if(feature == null) {
                        BeginInvoke(new GenericDelegate(HideFlyIn));
                    } else {
                        List<LogicalTopology> topologies = new List<LogicalTopology>();
                        foreach(FeatureExplorerControllerDesktop controller in controllers) {
                            topologies.Add(controller.Topology);
                        }
                        BeginInvoke(new GenericDelegate(() => InternalReloadTree(topologies)));
                    }
                }
            }
        }

        /// <summary>
        /// Reloaded metadata can change which topologies include the root feature's class. There
        /// are three outcomes: none left hides the panel, a different topology set rebuilds the
        /// tabs through ShowFlyIn, and the same set swaps in the re-fetched feature and reloads.
        /// </summary>
        private void Connection_MetaTablesLoaded(Object sender, EventArgs e) {
            Feature feature = RootFeature;
            if(feature != null) {
                FeatureClass featClass = Document.Connection.FeatureClasses[feature.FeatureClass.ID];
                Feature newRootFeature = featClass.GetFeature(feature.FID);
                List<LogicalTopology> topologies = FindTopologiesFor(feature);
                if(topologies.Count == 0) {
                    BeginInvoke(new GenericDelegate(HideFlyIn));
                } else if(!AreTabsMatching(topologies)) {
                    // A false result from ShowFlyIn means the feature is no longer in any
                    // initialized logical topology, so the panel is hidden.
                    BeginInvoke(new GenericDelegate(() => {
                        if(!ShowFlyIn(newRootFeature)) {
                            HideFlyIn();
                        }
                    }));
                } else {
                    BeginInvoke(new GenericDelegate(() => {
                        foreach(FeatureExplorerControllerDesktop controller in controllers) {
                            // Controllers that have no root feature, such as a cleared
                            // placeholder, are left without one.
                            if(controller.RootFeature != null) {
                                controller.RootFeature = newRootFeature;
                            }
                        }
                        InternalReloadTree(topologies);
                    }));
                }
            }
        }

        private void tabControl_SelectedIndexChanged(Object sender, EventArgs e) {
            Int32 index = tabControl.SelectedIndex;
            // SelectedIndex is -1 when no tab is selected, and controllers can be empty while
            // CreateTabs is tearing pages down.
            if(index == -1 || controllers.Count == 0) {
                return;
            }

            controllers[index].HighlightAll();
            Int64 id = controllers[index].Topology.ID;
            // Moving the selected topology's ID to the head of the recently-used list makes
            // ShowFlyIn pick this tab first the next time.
            foreach(Autodesk.Map.IM.Collections.Generic.LinkedList<Int64>.Node node in usedTopologyIds.Nodes) {
                if(node.Item == id) {
                    node.MoveToHead();
                    break;
                }
            }
        }

        private void Controller_RefreshRequested(Object sender, EventArgs e) {
            Feature feature = RootFeature;
            if(feature != null) {
                if(!ShowFlyIn(feature)) {
                    HideFlyIn();
                }
            }
        }

        /// <summary>
        /// This counts every logical topology, initialized or not, whereas FindTopologiesFor
        /// accepts only initialized ones.
        /// </summary>
        public override Boolean IsAvailable {
            get {
                if(base.IsAvailable) {
                    List<LogicalTopology> topologies = FindTopologies();
                    return topologies.Count > 0;
                }
                return false;
            }
        }

        public override DocumentFlyInCategory Category() {
            return DocumentFlyInCategory.AddOn;
        }

        public override String PictureFile() {
            return "ValidateConnectivity";
        }

        /// <summary>
        /// Leaving the hidden state reuses lastRootFeature when set, re-fetched by FID so a fresh
        /// object is used. Otherwise it prompts the user on the map when selection is possible. A
        /// null feature still reaches ShowFlyIn, which then shows the "no feature selected" tree.
        /// Switching to Hidden goes through HideFlyIn; a switch between visible modes only changes
        /// the mode.
        /// </summary>
        public override FlyInMode FlyInMode {
            get {
                return base.FlyInMode;
            }
            set {
                FlyInMode cur = FlyInMode;
                if(value != cur) {
                    if(cur == FlyInMode.Hidden) {
                        Feature lastFeature = lastRootFeature;
                        // If the map cannot select or is not connected, lastFeature stays null and
                        // the empty tree is shown.
                        if(lastFeature == null) {
                            if(Document.Map.IsValid(MapLogic.Members.SelectFeature)
                                && Document.Map.IsConnected(false)) {
                                if(!SelectFeatureToExplore(out lastFeature)) {
                                    HideFlyIn();
                                    return;
                                }
                            }
                        } else {
                            lastFeature = Document.Connection.FeatureClasses[lastFeature.FeatureClass.ID]
                                .GetFeature(lastFeature.FID);
                        }
                        if(!ShowFlyIn(lastFeature)) {
                            MessageBox.Show(Resources.FeatureNotInLogicalTopology,
                                Resources.ConnectivityExplorer,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            HideFlyIn();
                        }
                    } else if(value == FlyInMode.Hidden) {
                        HideFlyIn();
                    } else {
                        SetFlyInMode(value);
                    }
                }
            }
        }

        /// <summary>
        /// All controllers share one root feature, so the first controller's root stands for the
        /// panel. It is null while hidden or before any tab exists.
        /// </summary>
        public Feature RootFeature {
            get {
                if(FlyInMode == FlyInMode.Hidden || controllers.Count == 0) {
                    return null;
                }
                return controllers[0].RootFeature;
            }
        }

        /// <summary>
        /// Replaces all tabs with one placeholder controller that has no topology. It shows the
        /// selection prompt while the user picks a feature on the map.
        /// </summary>
        public void ShowSelectOne() {
            CreateTabs(new List<LogicalTopology>());
            FeatureExplorerControllerDesktop controller = new FeatureExplorerControllerDesktop(this, null, imageList, imageIndexes);
            FeatureExplorerUserControl userControl = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance
                .IsReactorActive());
            userControl.Controller = controller;
            userControl.Dock = DockStyle.Fill;
            userControl.Name = "fx_Dummy";
            pnlFill.Controls.Add(userControl);
            controllers.Add(controller);
            controller.InitTree(Resources.SelectFeatureExploreConnectivity);
            // Makes the panel visible again: from hidden it restores the last visible mode, and in
            // window mode it keeps the window on top.
            switch(FlyInMode) {
                case FlyInMode.Hidden:
                    SetFlyInMode(LastFlyInMode == FlyInMode.Window
                            ? FlyInMode.Window : FlyInMode.FlyIn);
                    break;
                case FlyInMode.Window:
                    AllwaysOnTop = true;
                    break;
            }
        }

        /// <summary>
        /// Same placeholder as ShowSelectOne, but the tree is initialized without a prompt text.
        /// </summary>
        public void ShowNoFeatureSelected() {
            CreateTabs(new List<LogicalTopology>());
            FeatureExplorerControllerDesktop controller = new FeatureExplorerControllerDesktop(this, null, imageList, imageIndexes);
            FeatureExplorerUserControl userControl = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance
                .IsReactorActive());
            userControl.Controller = controller;
            userControl.Dock = DockStyle.Fill;
            userControl.Name = "fx_Dummy";
            pnlFill.Controls.Add(userControl);
            controllers.Add(controller);
            controller.InitTree();
            switch(FlyInMode) {
                case FlyInMode.Hidden:
                    SetFlyInMode(LastFlyInMode == FlyInMode.Window
                            ? FlyInMode.Window : FlyInMode.FlyIn);
                    break;
                case FlyInMode.Window:
                    AllwaysOnTop = true;
                    break;
            }
        }

        /// <summary>
        /// Must run on the UI thread. Returns false only when the feature's class belongs to no
        /// initialized logical topology; a null feature shows the empty state and counts as
        /// success.
        /// </summary>
        public Boolean ShowFlyIn(Feature feature) {
            if(InvokeRequired) {
                throw new InvalidOperationException();
            }
            if(feature == null) {
                ShowNoFeatureSelected();
                return true;
            }
            List<LogicalTopology> topologies = FindTopologiesFor(feature);
            if(topologies.Count == 0) {
                return false;
            }
            // Tabs are rebuilt only when the topology IDs differ in count or order from the
            // current controllers.
            if(!AreTabsMatching(topologies)) {
                CreateTabs(topologies);
            }
            foreach(FeatureExplorerControllerDesktop controller in controllers) {
                controller.RootFeature = feature;
                controller.InitTree();
            }
            // Select the topology that was used last
            Int32 index;
            if(tabControl == null) {
                index = 0;
            } else {
                index = -1;
                // The recently-used list is walked from its head, and the first ID that has a
                // controller wins. For example, with the list [7, 3] and tabs for topologies [3,
                // 5], ID 7 finds nothing, and ID 3 matches tab 0.
                foreach(Int64 id in usedTopologyIds) {
                    for(Int32 i = 0; i < controllers.Count; ++i) {
                        if(controllers[i].Topology.ID == id) {
                            index = i;
                            break;
                        }
                    }
                    if(index >= 0) {
                        tabControl.SelectedIndex = index;
                        break;
                    }
                }
            }
            switch(FlyInMode) {
                case FlyInMode.Hidden:
                    SetFlyInMode(LastFlyInMode == FlyInMode.Window
                            ? FlyInMode.Window : FlyInMode.FlyIn);
                    break;
                case FlyInMode.Window:
                    AllwaysOnTop = true;
                    break;
            }
            // If no recently-used ID matched, the highlight falls back to whichever tab is
            // currently selected, or to 0 when there is no tab control.
            if(index < 0) {
                index = tabControl == null ? 0 : tabControl.SelectedIndex;
            }
            // Here the feature is non-null and at least one topology matched, so controllers holds
            // at least one entry.
            controllers[index].HighlightAll();
            return true;
        }

        /// <summary>
        /// Always false while hidden, even though controllers may still hold trees.
        /// </summary>
        public Boolean IsInTree(Feature feature) {
            if(FlyInMode != FlyInMode.Hidden) {
                foreach(FeatureExplorerControllerDesktop controller in controllers) {
                    if(controller.IsInTree(feature)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Coalesces bursts of reload requests. Each call raises the counter, and each posted
        /// callback lowers it, so only the callback that brings it to zero reloads. For example,
        /// three quick calls give the counts 2, 1 and 0, so only the third reloads, with the third
        /// call's topologies.
        /// </summary>
        public void ReloadTree(ICollection<LogicalTopology> topologies) {
            Interlocked.Increment(ref pendingReloads);
            BeginInvoke(new GenericDelegate(() => {
                if(Interlocked.Decrement(ref pendingReloads) == 0) {
                    InternalReloadTree(topologies);
                }
            }));
        }

        public void HideFlyIn() {
            if(InvokeRequired) {
                throw new InvalidOperationException();
            }
            if(FlyInMode != FlyInMode.Hidden) {
                SetFlyInMode(FlyInMode.Hidden);
            }
        }

        /// <summary>
        /// Returns false when the map is not connected or the prompt is cancelled. The placeholder
        /// is shown first so the panel displays the prompt text while the user selects.
        /// </summary>
        public Boolean SelectFeatureToExplore(out Feature selected) {
            if(!Document.Map.IsConnected(true)) {
                selected = null;
                return false;
            }
            ShowSelectOne();
            MapPromptFeatureResult result = Document.Map
                .SelectFeature(Resources.SelectFeatureExploreConnectivity);
            if(result.Status == MapPromptStatus.Cancel) {
                selected = null;
                return false;
            }
            selected = result.Feature;
            return true;
        }

        /// <summary>
        /// Only trees whose topology ID is in the given collection are reinitialized. Placeholder
        /// controllers have no topology and are skipped. Nothing happens while hidden.
        /// </summary>
        private void InternalReloadTree(ICollection<LogicalTopology> topologies) {
            if(InvokeRequired) {
                throw new InvalidOperationException();
            }
            if(FlyInMode != FlyInMode.Hidden) {
                Autodesk.Map.IM.Collections.Generic.HashSet<Int64> ids = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>(topologies.Count);
                foreach(LogicalTopology topology in topologies) {
                    ids.Put(topology.ID);
                }
                foreach(FeatureExplorerControllerDesktop controller in controllers) {
                    if(controller.Topology != null
                        && ids.Contains(controller.Topology.ID)) {
                        controller.InitTree();
                    }
                }
            }
        }

        /// <summary>
        /// The base mode is set first, so later reads of FlyInMode in this method return the new
        /// value.
        /// </summary>
        private void SetFlyInMode(FlyInMode value) {
            base.FlyInMode = value;
            switch(value) {
                case FlyInMode.FlyIn:
                    if(FlyInMode == FlyInMode.Window) {
                        pnlTop.Visible = true;
                    }
                    break;
                case FlyInMode.Window:
                    if(FlyInMode == FlyInMode.FlyIn) {
                        Parent.Text = lblTitle.Text;
                        pnlTop.Visible = false;
                    }
                    AllwaysOnTop = true;
                    break;
                case FlyInMode.Hidden:
                    lastRootFeature = RootFeature;
                    // Going hidden detaches the root feature from every controller that has one
                    // and resets its tree.
                    foreach(FeatureExplorerControllerDesktop controller in controllers) {
                        if(controller.RootFeature != null) {
                            controller.RootFeature = null;
                            controller.InitTree();
                        }
                    }
                    break;
            }
        }

        private List<LogicalTopology> FindTopologies() {
            List<LogicalTopology> found = new List<LogicalTopology>();
            foreach(Topology topo in Document.Connection.Topologies) {
                if(topo.Type == TopologyType.Logical) {
                    found.Add((LogicalTopology)topo);
                }
            }
            return found;
        }

        /// <summary>
        /// The result keeps the order of the connection's topology collection, and AreTabsMatching
        /// compares in that order. A topology counts once, even if several of its base classes
        /// match.
        /// </summary>
        private List<LogicalTopology> FindTopologiesFor(Feature feature) {
            List<LogicalTopology> list = new List<LogicalTopology>();
            foreach(Topology topo in Document.Connection.Topologies) {
                if(topo.Type == TopologyType.Logical) {
                    if(topo.Initialized) {
                        LogicalTopology logicalTopo = (LogicalTopology)topo;
                        foreach(FeatureClass featClass in logicalTopo.BaseClasses) {
                            if(featClass.ID == feature.FeatureClass.ID) {
                                list.Add(logicalTopo);
                                break;
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The comparison is by ID and position. For example, tabs [3, 5] against topologies [5, 3]
        /// do not match, which forces a rebuild. A controller without a topology, such as the
        /// placeholder, never matches.
        /// </summary>
        private Boolean AreTabsMatching(List<LogicalTopology> topologies) {
            if(topologies.Count != controllers.Count) {
                return false;
            }
            for(Int32 i = 0; i < topologies.Count; ++i) {
                LogicalTopology controllerTopo = controllers[i].Topology;
                if(controllerTopo == null
                    || topologies[i].ID != controllerTopo.ID) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Detaches the root features and clears the controllers, then disposes every existing tab
        /// page together with its controls.
        /// </summary>
        private void CreateTabs(List<LogicalTopology> topologies) {
            foreach(FeatureExplorerControllerDesktop controller in controllers) {
                controller.RootFeature = null;
            }
            controllers.Clear();
            if(tabControl != null) {
                for(Int32 i = tabControl.TabPages.Count - 1; i >= 0; --i) {
                    TabPage tabPage = tabControl.TabPages[i];
                    tabControl.TabPages.RemoveAt(i);
                    foreach(Control control in tabPage.Controls) {
                        control.Dispose();
                    }
                    tabPage.Dispose();
                }
                // The tab control is kept only when two or more topologies will be shown; zero or
                // one topology is hosted directly in pnlFill.
                if(topologies.Count < 2) {
                    pnlFill.Controls.Remove(tabControl);
                    tabControl.Dispose();
                    tabControl = null;
                }
            } else {
                // Without a tab control, pnlFill holds at most the single explorer or the
                // placeholder. The loop stops right after removing it because the collection being
                // enumerated has changed.
                foreach(Control control in pnlFill.Controls) {
                    FeatureExplorerUserControl dummyFex = control as FeatureExplorerUserControl;
                    if(dummyFex != null) {
                        pnlFill.Controls.Remove(dummyFex);
                        dummyFex.Dispose();
                        break;
                    }
                }
                // A tab control is created only for two or more topologies; otherwise tabControl
                // stays null.
                if(topologies.Count > 1) {
                    tabControl = new TabControl();
                    tabControl.Dock = DockStyle.Fill;
                    tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
                    pnlFill.Controls.Add(tabControl);
                }
            }
            foreach(LogicalTopology topo in topologies) {
                FeatureExplorerControllerDesktop controller = new FeatureExplorerControllerDesktop(this, topo, imageList, imageIndexes);
                controller.RefreshRequested += Controller_RefreshRequested;
                FeatureExplorerUserControl userControl = new FeatureExplorerUserControl(AcMapThemeSingleton<AcMapThemeReactor>.Instance
                    .IsReactorActive());
                userControl.Controller = controller;
                userControl.Dock = DockStyle.Fill;
                userControl.Name = "fex_" + topo.Name;
                userControl.ShowZoomOnClickButton = true;
                // New topology IDs are appended at the tail of the recently-used list, so they
                // rank below any topology the user has already selected. IDs already present keep
                // their position.
                Boolean contains = false;
                foreach(Int64 id in usedTopologyIds) {
                    if(id == topo.ID) {
                        contains = true;
                        break;
                    }
                }
                if(!contains) {
                    usedTopologyIds.Add(topo.ID);
                }
                // The page order follows the topologies list, so a controller's index always
                // equals its tab index.
                if(topologies.Count > 1) {
                    TabPage tabPage = new TabPage(topo.Caption);
                    tabControl.TabPages.Add(tabPage);
                    tabPage.Controls.Add(userControl);
                } else {
                    pnlFill.Controls.Add(userControl);
                }
                controllers.Add(controller);
            }
        }

        /// <summary>
        /// The null-conditional guards against btnHelp not existing yet when the theme refresh
        /// runs.
        /// </summary>
        protected override void RefreshForTheme() {
            AcMapThemeHelper.RefreshForTheme(this);
            btnHelp?.SetThemeColor();
        }

        protected override void Dispose(Boolean disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectivityFlyInDesktop));
            this.btnHelp = new AcMapThemedButton();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlFill = new System.Windows.Forms.Panel();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // pnlFill
            // 
            resources.ApplyResources(this.pnlFill, "pnlFill");
            this.pnlFill.Name = "pnlFill";
            // 
            // ConnectivityFlyInDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlFill);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.FlyInHeight = 208;
            this.Name = "ConnectivityFlyInDesktop";
            this.pnlBottom.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Attributes

        /// <summary>
        /// Flat pairs of feature class type and image name, read in steps of two by the PreLoad
        /// handler.
        /// </summary>
        private static readonly Object[] typesAndImageNames = {
            FeatureClassType.Attribute, "Attribute",
            FeatureClassType.Centroid, "Centroid",
            FeatureClassType.Collection, "Collection",
            FeatureClassType.CompoundLineString, "CompoundLineString",
            FeatureClassType.CompoundPolygon, "CompoundPolygon",
            FeatureClassType.Dimension, "Dimension",
            FeatureClassType.Label, "Label",
            FeatureClassType.LineString, "LineString",
            FeatureClassType.Point, "Point",
            FeatureClassType.Polygon, "Polygon",
        };

        /// <summary>
        /// Holds one controller per shown topology, with list index equal to tab index, or a single
        /// placeholder with a null topology.
        /// </summary>
        private readonly List<FeatureExplorerControllerDesktop> controllers
            = new List<FeatureExplorerControllerDesktop>();
        /// <summary>
        /// Recently used topology IDs, with the most recent at the head. It survives CreateTabs and
        /// decides which tab ShowFlyIn selects.
        /// </summary>
        private readonly Autodesk.Map.IM.Collections.Generic.LinkedList<Int64> usedTopologyIds = new Autodesk.Map.IM.Collections.Generic.LinkedList<Int64>();

        /// <summary>
        /// Null unless two or more topologies are currently shown.
        /// </summary>
        private TabControl tabControl;

        private HashMap<FeatureClassType, Int32> imageIndexes;
        private ImageList imageList;

        /// <summary>
        /// Read when the panel leaves the hidden state, so it can reopen on the same feature,
        /// re-fetched by FID.
        /// </summary>
        private Feature lastRootFeature;
        /// <summary>
        /// The number of ReloadTree callbacks that are still queued. It is changed only through
        /// Interlocked because ReloadTree may be called from other threads.
        /// </summary>
        private Int32 pendingReloads;
        private FlyInMapCommands acadCommands;

        #endregion

        private System.ComponentModel.IContainer components;

        #region Controls

        private AcMapThemedButton btnHelp;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlFill;

        #endregion
    }
}
