/*
 * Runs a dialog in which the user picks a logical topology, then a start feature, optional
 * intermediate features and an end feature from the map, and checks by shortest-path tracing that
 * they link up. The picks sit in three categories of a feature explorer tree. Toolbar buttons,
 * menu items and the tree's context-menu actions all lead to SelectFeature, which hides the dialog
 * while the map is used and fills a category through AddFeatureToFeatureExplorer. On OK, Validate
 * requires a start and an end and calls FeaturesAreTopologicalConnected, which traces each
 * consecutive pair and collects the path in resultFeatures. Only if that passes is the topology id
 * saved, FeaturesSelected raised and the dialog closed.
 */
namespace Autodesk.Map.IM.Profile
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.Topologies;
    using Autodesk.Map.IM.Data.MetaData;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.LogicalTopology.Tracing;
    using Autodesk.Map.IM.Map;
    using Autodesk.Map.IM.Profile.BackEnd;
    using Autodesk.Map.IM.Profile.Exceptions;
    using Autodesk.Map.IM.Profile.Properties;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Tracing;
    using Autodesk.Map.IM.Tracing.Algorithms;
    using Autodesk.Map.IM.Util.Help;
    using log4net;
    using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
    using Color = System.Drawing.Color;
    using TreeNode = System.Windows.Forms.TreeNode;

    /// <summary>
    /// TopologicalSelectionForm form
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class TopologicalSelectionForm : Form
    {
        /// <summary>
        /// The features selected event.
        /// </summary>
        public event FeaturesSelectedHandler FeaturesSelected;

        /// <summary>
        /// Plugin whose document supplies the map, the settings store and the feature explorer
        /// controller.
        /// </summary>
        private ProfileDocumentPlugin plugin;

        /// <summary>
        /// Connection of the document that is active when the form is built; the topology list is
        /// read from it once, in InitializeTopologyList.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// Backing data for the explorer tree; its category list holds the three categories below,
        /// in the order start, intermediate, end.
        /// </summary>
        private FeatureExplorerData featureExplorerData;
        private Category startFeatureCategory;
        private Category endFeatureCategory;
        private Category intermediateFeaturesCategory;

        /// <summary>
        /// Last feature placed in the start category by AddFeatureToFeatureExplorer, handed to
        /// FeaturesSelected on OK; removing it from the tree does not reset this field.
        /// </summary>
        private Feature startFeature;
        private Feature endFeature;

        /// <summary>
        /// Settings key under which the chosen topology id is read at start-up and written on OK,
        /// so the dialog reopens on the same topology.
        /// </summary>
        private string settingsKey;
        private Dependency settingsDependency;

        /// <summary>
        /// Topology that was selected the last time the combo selection changed; a change away from
        /// it empties every category.
        /// </summary>
        private LogicalTopology lastSelectedTopology;

        /// <summary>
        /// Feature type
        /// </summary>
        private enum FeatureType
        {
            /// <summary>
            /// The names are also used as text: SelectFeature formats the map prompt with
            /// type.ToString(), so renaming a member changes what the user reads.
            /// </summary>
            Start,
            Intermediate,
            End,
        }

        /// <summary>
        /// FeaturesSelected delegate
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">FeaturesSelectedEventArgs</param>
        public delegate void FeaturesSelectedHandler(object sender, FeaturesSelectedEventArgs args);

        /// <summary>
        /// Raises FeaturesSelected only when a handler is attached; with none, OK just saves the
        /// setting and closes.
        /// </summary>
        private void OnFeaturesSelected( FeaturesSelectedEventArgs args)
        {
            if (FeaturesSelected != null)
            {
                FeaturesSelected(this, args);
            }
        }

        /// <summary>
        /// Request type passed in by the caller and handed back unchanged in
        /// FeaturesSelectedEventArgs, so the receiver can tell which request this answer belongs
        /// to.
        /// </summary>
        private ProfileManagerForm.RequestTypeForTopology type;
        
        /// <summary>
        /// Features along the traced path, rebuilt by every call to FeaturesAreTopologicalConnected
        /// and sent with FeaturesSelected.
        /// </summary>
        private FeatureList resultFeatures;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TopologicalSelectionForm"/> class.
        /// </summary>
        /// <param name="plugin">Profile document plugin</param>
        /// <param name="requestType">Request Type</param>
        public TopologicalSelectionForm(ProfileDocumentPlugin plugin, ProfileManagerForm.RequestTypeForTopology requestType)
        {
            this.plugin = plugin;
            // Taken from the active document at construction time, so opening the form needs an
            // active document with a connection.
            this.connection = this.plugin.Application.Documents.Active.Connection;
            this.type = requestType;

            this.startFeature = null;
            this.endFeature = null;

            this.settingsKey = "TopologicalSelectionSelectedTopologyID";
            this.settingsDependency = Dependency.AllUsers;           
            this.lastSelectedTopology = null;

            // Must come first: the buttons, combo, error provider and explorer control used by the
            // following steps are created here.
            this.InitializeComponent();
            this.AssignButtonImages();

            // Passed by ref so the helper can work on the error provider field created by
            // InitializeComponent.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

            this.Icon = Icons.GetWindowIcon(IconNames.TB_PROFILE);

            // initial feature explorer
            this.InitializeFeatureExplorer();
                        
            this.errorProvider.Clear();

            // The combo's change handler is attached only at the end of this call, so the
            // selection made here does not run it.
            InitializeTopologyList();            

            // Created last; no code path reads it before OK, because the combo handler is not yet
            // attached while the constructor runs.
            resultFeatures = new FeatureList();
        }

        /// <summary>
        /// Fills the combo with every logical topology of the connection behind the placeholder
        /// item at index 0, and selects the one saved last time. Example: with topologies A (id 5)
        /// and B (id 7) and a stored "7", B is selected; with nothing stored, the index stays 0 and
        /// is then moved to 1, which is A.
        /// </summary>
        private void InitializeTopologyList()
        {
            // read settings
            long lastSelectedTopologyID = -1;
            // An empty or missing value leaves the id at -1. A non-numeric value makes TryParse
            // set it to 0, which is then compared like any other id.
            string strLastSelectedTopologyID = this.plugin.Document.Settings.ReadString(
                "Autodesk.Map.IM.Profile", this.settingsKey, this.settingsDependency);
            if (!string.IsNullOrEmpty(strLastSelectedTopologyID))
            {
                long.TryParse(strLastSelectedTopologyID, out lastSelectedTopologyID);
            }

            // set default item to <No Topologies>
            this.logicalTopologyComboBox.SelectedIndex = 0;

            // add logical topologies to combo for selection.
            foreach (Topology topology in this.connection.Topologies)
            {
                // Only logical topologies are offered, because the tracing in
                // FeaturesAreTopologicalConnected casts the selection to LogicalTopology.
                if (topology.Type == TopologyType.Logical)
                {
                    this.logicalTopologyComboBox.Items.Add(topology);

                    if (topology.ID == lastSelectedTopologyID)
                    {
                        this.logicalTopologyComboBox.SelectedItem = topology;
                    }
                }
            }

            // logical topologies exist in combo, but no item is set as selected, 
            // select the first logital topology as default.
            if (this.logicalTopologyComboBox.Items.Count > 1 && this.logicalTopologyComboBox.SelectedIndex == 0)
            {
                this.logicalTopologyComboBox.SelectedIndex = 1;
            }

            // Set after the items are added; the topologies are shown by their Name property.
            this.logicalTopologyComboBox.DisplayMember = "Name";            

            // add selection changed event
            this.logicalTopologyComboBox.SelectedIndexChanged += new System.EventHandler(this.LogicalTopologyComboBoxSelectedIndexChanged); 
        }

        /// <summary>
        /// Creates the three categories, hands them to a ProfileFeatureExplorerController and puts
        /// the select-start, select-end and select-intermediate actions at positions 0 to 2 of its
        /// action list, followed by a separator at 3, ahead of the controller's own actions. Each
        /// action has a MenuItemOpening handler that limits it to its own category node.
        /// </summary>
        private void InitializeFeatureExplorer()
        {
            // initial data
            this.featureExplorerData = new FeatureExplorerData();

            this.startFeatureCategory = new Category(Resources.StartFeatureTreeNodeText);
            this.intermediateFeaturesCategory = new Category(Resources.IntermediateFeatureTreeNodeText);
            this.endFeatureCategory = new Category(Resources.EndFeatureTreeNodeText);

            // The order of adding sets the order of the category nodes in the tree.
            this.featureExplorerData.CategoryList.Add(this.startFeatureCategory);
            this.featureExplorerData.CategoryList.Add(this.intermediateFeaturesCategory);
            this.featureExplorerData.CategoryList.Add(this.endFeatureCategory); 

            this.featureExplorerUserControl.Controller = new ProfileFeatureExplorerController(this.plugin.Document, this.featureExplorerData);

            // initial actions
            IList<Action> actions = this.featureExplorerUserControl.Controller.Actions;

            // update actions
            Action selectStartAction = new Action(
                "TB_PROFILE_ACT_SELECT_START_FEATURE",
                IconNames.TB_PROFILE_SELECT_START.ToString(),
                Resources.SelectStartFeatureMenuText,
                Resources.SelectStartFeatureTooltip,
                true,
                true,
                true);
            selectStartAction.VisibleInToolbar = false;
            selectStartAction.MenuItemOpening += new EventHandler<MenuItemCancelEventArgs>(this.SelectStartMenuItemOpening);
            selectStartAction.Execute += new EventHandler<SelectionEventArgs>(this.SelectStartFeatureActionExecuted);
            actions.Insert(0, selectStartAction);

            Action selectEndAction = new Action(
                "TB_PROFILE_ACT_SELECT_END_FEATURE",
                IconNames.TB_PROFILE_SELECT_END.ToString(),
                Resources.SelectEndFeatureMenuText,
                Resources.SelectEndFeatureTooltip,
                true,
                true,
                true);
            selectEndAction.VisibleInToolbar = false;
            selectEndAction.MenuItemOpening += new EventHandler<MenuItemCancelEventArgs>(this.SelectEndActionMenuItemOpening);
            selectEndAction.Execute += new EventHandler<SelectionEventArgs>(this.SelectEndFeatureActionExecuted);
            actions.Insert(1, selectEndAction);

            Action selectIntermediateAction = new Action(
                "TB_PROFILE_ACT_SELECT_INTERMEDIATE_FEATURES",
                IconNames.TB_PROFILE_SELECT_INTERMEDIATE.ToString(),
                Resources.SelectIntermediateFeaturesMenuText,
                Resources.SelectIntermediateFeaturesTooltip,
                true,
                true,
                true);
            selectIntermediateAction.VisibleInToolbar = false;
            selectIntermediateAction.MenuItemOpening += new EventHandler<MenuItemCancelEventArgs>(this.SelectIntermediateActionMenuItemOpening);
            selectIntermediateAction.Execute += new EventHandler<SelectionEventArgs>(this.SelectIntermediateFeaturesActionExecuted);
            actions.Insert(2, selectIntermediateAction);

            // The controller's own remove action keeps its behaviour; this extra handler only
            // refreshes the OK button after a removal.
            Action removeFromTreeAction = this.featureExplorerUserControl.Controller.GetAction(
                "TB_PROFILE_ACT_REMOVE_FROM_TREE");
            removeFromTreeAction.Execute += new EventHandler<SelectionEventArgs>(this.RemoveActionExecuted);
             
            actions.Insert(
                3,
                new ActionSeparator("TB_PROFILE_ACT_SEPARATOR_BEFORE_OPEN_GENERIC"));           

            // initial tree view
            this.featureExplorerData.RootNodeText = Resources.FeaturesTreeNodeText;
            this.featureExplorerData.ShowCategories = true;
            // Empties the freshly created categories before the first InitTree, the same clearing
            // the combo handler does when the topology changes.
            var catEnum = this.featureExplorerData.CategoryList.GetEnumerator();
            catEnum.Reset();
            while (catEnum.MoveNext())
            {
                catEnum.Current.FeatureList.Clear();
            }
            this.featureExplorerUserControl.Controller.InitTree();
        }

        /// <summary>
        /// Cancels the menu item unless the right-clicked tree node is the intermediate category,
        /// so the action appears only on that node. The two handlers below do the same for the end
        /// and start categories.
        /// </summary>
        private void SelectIntermediateActionMenuItemOpening(object sender, MenuItemCancelEventArgs e)
        {
            // The selection is used as a TreeNode and its Tag is compared by reference with the
            // category objects created in InitializeFeatureExplorer.
            TreeNode treeNode = e.Selection as TreeNode;
            Category category = treeNode.Tag as Category;
            if (category == null || category != this.intermediateFeaturesCategory)
            {
                e.Cancel = true;
            }  
        }

        private void SelectEndActionMenuItemOpening(object sender, MenuItemCancelEventArgs e)
        {
            TreeNode treeNode = e.Selection as TreeNode;
            Category category = treeNode.Tag as Category;
            if (category == null || category != this.endFeatureCategory)
            {
                e.Cancel = true;
            }          
        }

        private void SelectStartMenuItemOpening(object sender, MenuItemCancelEventArgs e)
        {
            TreeNode treeNode = e.Selection as TreeNode;
            Category category = treeNode.Tag as Category;
            if (category == null || category != this.startFeatureCategory)
            {
                e.Cancel = true;
            }    
        }

        /// <summary>
        /// The select features.
        /// </summary>
        private void SelectFeature(FeatureType type)
        {
            // Does nothing if the map is not connected; IsConnected is called with true.
            MapLogic mapLogic = this.plugin.Document.Map;
            if (!mapLogic.IsConnected(true))
            {
                return;
            }

            bool featureInSupportedTracingFeatureClass = false;
            Feature selectedFeature = null;
            FeatureList selectedFeatureList = new FeatureList();
            FeatureClass selectedFeatureClass = null;
            int fid = 0;
            int polyItemID = 0;

            // The dialog is hidden while the user works in the map; the finally block shows it
            // again on every way out, including the early returns.
            this.Hide();
            string prompt = string.Format(
                Resources.SelectFeatureMapPrompt,
                type.ToString());
            try
            {
                // Intermediate features are not picked one by one: every feature in the map's
                // current selection that belongs to the supported class is appended, without a
                // prompt. This path does not refresh the OK button.
                if (type == FeatureType.Intermediate)
                {
                    FeatureList selectableFeatures = this.plugin.Document.Map.GetFeatures(false);
                    if (selectableFeatures != null)
                    {
                        foreach (Feature feature in selectableFeatures)
                        {
                            if (feature.FeatureClass == this.SupportedTracingFeatureClass)
                            {
                                this.AddFeatureToFeatureExplorer(
                                    feature, type);
                            }
                        }
                    }
                    return;
                }

                // Start and end picks repeat until a feature of the supported class is chosen. A
                // feature of another class changes the prompt to a re-select message naming the
                // expected class and loops; a failed pick that returns no feature ends the
                // selection.
                while (!featureInSupportedTracingFeatureClass)
                {
                    if (mapLogic.ChooseFeature(
                        prompt, out selectedFeature, out selectedFeatureClass, out fid, out polyItemID))
                    {
                        if (selectedFeature.FeatureClass == this.SupportedTracingFeatureClass)
                        {
                            // Replaces the previous start or end pick, then highlights the new one
                            // in the map.
                            this.AddFeatureToFeatureExplorer(
                                selectedFeature, type);

                            mapLogic.HighlightFeatures(
                                new FeatureList(selectedFeature),
                                MapLogic.HighlightModes.Highlight,
                                false);

                            featureInSupportedTracingFeatureClass = true;

                            // Refreshed here because a start or end pick may be the last thing
                            // needed to enable OK.
                            this.UpdateButtonsStatus();
                        }
                        else
                        {                        
                            prompt = string.Format(
                                Resources.ReSelectTopologicalFeaturePromptMessage,
                                this.SupportedTracingFeatureClass.Caption);
                        }
                    }
                    else if (selectedFeature == null)
                    {
                        return;
                    }
                }
            }
            finally
            {
                this.Show();
            }
        }

        /// <summary>
        /// First base class of the selected topology whose type is LineString; null when no
        /// topology is selected or none of its base classes is a line string. Picks from any other
        /// class are rejected or skipped by SelectFeature.
        /// </summary>
        private FeatureClass SupportedTracingFeatureClass
        {
            get 
            {
                FeatureClass featureClass = null;
                LogicalTopology selectedTopology = this.SelectedTopology;

                if (selectedTopology != null)
                {
                    IList<FeatureClass> baseClasses = this.SelectedTopology.BaseClasses;
                    foreach (FeatureClass tempFC in baseClasses)
                    {
                        if (tempFC.Type == FeatureClassType.LineString)
                        {
                            featureClass = tempFC;
                            break;
                        }
                    }
                }
                return featureClass; 
            }
        }

        private LogicalTopology SelectedTopology
        {
            get
            {
                // Index 0 is the placeholder item, so it reads as no topology.
                if (this.logicalTopologyComboBox.SelectedIndex == 0)
                {
                    return null;
                }
                return this.logicalTopologyComboBox.SelectedItem as LogicalTopology;
            }
        }

        /// <summary>
        /// Start and end categories are cleared before the add, so each holds at most one feature,
        /// and the matching field is updated. Any other type falls through to the intermediate
        /// category, which keeps appending; the same feature picked twice appears twice. Rebuilds
        /// the tree and clears the error icon.
        /// </summary>
        private void AddFeatureToFeatureExplorer(Feature feature, FeatureType type)
        {
            Category category = this.intermediateFeaturesCategory;
            switch (type)
            {
                case FeatureType.Start:
                    this.startFeatureCategory.FeatureList.Clear();
                    category = this.startFeatureCategory;
                    this.startFeature = feature;
                    break;

                case FeatureType.End:
                    this.endFeatureCategory.FeatureList.Clear();
                    category = this.endFeatureCategory;
                    this.endFeature = feature;
                    break;
            }
            category.FeatureList.Add(new FeatureContainer(feature));
            this.featureExplorerUserControl.Controller.InitTree();

            this.errorProvider.Clear();
        }

        /// <summary>
        /// Validates user input.
        /// </summary>
        /// <returns><c>True</c> if all validations are valid, false otherwise.</returns>
        private bool Validate()
        {
            // Returns false and shows the reasons on the explorer's error icon. Tracing is tried
            // only once both a start and an end exist, because FeaturesAreTopologicalConnected
            // reads the first entry of each category without checking.
            bool isValid = true;

            // Clears the message of an earlier attempt before new messages are collected.
            this.errorProvider.SetError(this.featureExplorerUserControl, null);
            
            StringBuilder errorInfo = new StringBuilder();
            // Both messages can be collected, one per line, when neither end has been picked.
            if (this.startFeatureCategory.FeatureList.Count == 0)
            {
                errorInfo.AppendLine(Resources.StartFeatureNotSelectErrorMessage);
            }

            if (this.endFeatureCategory.FeatureList.Count == 0)
            {
                errorInfo.AppendLine(Resources.EndFeatureNotSelectErrorMessage);
            }

            if(errorInfo.Length > 0)
            {
                this.errorProvider.SetError(
                        this.featureExplorerUserControl, errorInfo.ToString());
                isValid = false;
            }
            else
            {
                try
                {
                    // Appends whatever error text the provider currently holds for the explorer
                    // after the not-connected message.
                    if (!this.FeaturesAreTopologicalConnected())
                    {
                        errorInfo.Append(Resources.FeatureNotTopologicalConnectedErrorMessage);
                        errorInfo.Append(this.errorProvider.GetError(this.featureExplorerUserControl));

                        this.errorProvider.SetError(
                            this.featureExplorerUserControl, errorInfo.ToString());
                        isValid = false;
                    }
                }
                catch (ProfileException ex)
                {
                    // Tracing failures other than the invalid start or end item cases reach here
                    // wrapped in a ProfileException; its message follows the not-connected text.
                    errorInfo.Append(Resources.FeatureNotTopologicalConnectedErrorMessage);
                    errorInfo.Append(ex.Message);

                    this.errorProvider.SetError(
                        this.featureExplorerUserControl, errorInfo.ToString());
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// OK is enabled only with a topology, a start and an end; intermediate features are
        /// optional.
        /// </summary>
        private void UpdateButtonsStatus()
        {
            if (this.SelectedTopology != null 
                && this.startFeatureCategory.FeatureList.Count > 0
                && this.endFeatureCategory.FeatureList.Count > 0)
            {
                this.okButton.Enabled = true;
            }
            else
            {
                this.okButton.Enabled = false;
            } 
        }

        /// <summary>
        /// Features are topological connected or not
        /// </summary>
        /// <returns>True or False</returns>
        private bool FeaturesAreTopologicalConnected()
        {
            // Builds the ordered list start, intermediates in the order added, end, and traces the
            // shortest path between each neighbouring pair. Example: start S, intermediates I1 and
            // I2, end E gives four features and three traces, S to I1, I1 to I2 and I2 to E.
            // Returns false at the first pair the tracer rejects as start or end item.
            bool isConnected = true;

            try
            {
                List<Feature> totalFeatures = new List<Feature>();
                
                // get start feature
                var catEnum = this.startFeatureCategory.FeatureList.GetEnumerator();
                catEnum.Reset();
                catEnum.MoveNext();
                totalFeatures.Add(catEnum.Current.Feature);

                // get between features
                catEnum = this.intermediateFeaturesCategory.FeatureList.GetEnumerator();
                catEnum.Reset();
                while (catEnum.MoveNext())
                {
                    totalFeatures.Add(catEnum.Current.Feature);
                }

                // get end feature
                catEnum = this.endFeatureCategory.FeatureList.GetEnumerator();
                catEnum.Reset();
                catEnum.MoveNext();
                totalFeatures.Add(catEnum.Current.Feature);

                // tracing use logical topology tracing
                LogicalTopology topology = this.logicalTopologyComboBox.SelectedItem as LogicalTopology;

                // Direction.Forward and Direction.Backward are combined, so each pair is traced in
                // both directions; the tracer is disposed when the using block ends.
                using (LogicalTracing logicalTracing
                    = new LogicalTracing(
                        topology,
                        TraceType.ShortestPath,
                        Direction.Forward |
                        Direction.Backward,
                        null,
                        null,
                        false,
                        null))
                {
                    // Cleared before tracing, so a new OK press never adds to the path of an
                    // earlier attempt.
                    this.resultFeatures.Clear();
                    TracingResult tracingResult = default(TracingResult);
                    // Runs Count - 1 times, one trace per neighbouring pair; with only a start and
                    // an end that is a single trace.
                    for (int i = 0; i < totalFeatures.Count - 1; i++)
                    {
                        Feature startFeatureOne = totalFeatures[i];
                        Feature startFeatureTwo = totalFeatures[i + 1];

                        try
                        {
                            logicalTracing.Trace(
                                new Feature[] { startFeatureOne },
                                new Feature[] { startFeatureTwo },
                                out tracingResult);
                        }
                        catch (InvalidNumberOfStartItemsException)
                        {
                            // On a rejected pair the loop stops, and resultFeatures keeps only the
                            // segments traced before it.
                            isConnected = false;
                            break;
                        }
                        catch (InvalidNumberOfEndItemsException)
                        {
                            isConnected = false;
                            break;
                        }
                        // Each segment's features are appended in tracing order; nothing here
                        // removes a feature that appears in more than one segment.
                        IEnumerable<Feature> features = logicalTracing.ConvertTracingResult(tracingResult);
                        foreach (Feature feature in features)
                        {
                            this.resultFeatures.Add(feature);
                        }
                    }

                }                
            }
            catch (Exception ex)
            {
                // Everything else is rethrown as a ProfileException carrying only the original
                // message, which Validate turns into an error text.
                throw new ProfileException(ex.Message);
            }

            return isConnected;
        }      

        private void AssignButtonImages()
        {
            // The toolbar button and the menu item for each pick share one image.
            this.selectStartFeatureToolStripButton.Image
                = this.selectStartFeatureToolStripMenuItem.Image
                = IconAsImage.SelectStart;
            this.selectIntermediateFeatureToolStripButton.Image
                = this.selectIntermediateFeatureToolStripMenuItem.Image
                = IconAsImage.SelectIntermediate;
            this.selectEndFeatureToolStripButton.Image
                = this.selectEndFeatureToolStripMenuItem.Image
                = IconAsImage.SelectEnd;
        }

        /// <summary>
        /// Handles the OK button click.
        /// </summary>
        /// <param name="sender">The OK button.</param>
        /// <param name="e">The arguments for the click event.</param>
        private void okButton_Click(object sender, System.EventArgs e)
        {            
            // Validate also rebuilds resultFeatures, so it must run before the event arguments are
            // built.
            if (this.Validate())
            {
                try
                {
                    Topology topology = this.logicalTopologyComboBox.SelectedItem as Topology;
                    // Stores the topology id under settingsKey for the next
                    // InitializeTopologyList. A failure is only logged and does not stop the OK.
                    this.plugin.Document.Settings.Write(
                        "Autodesk.Map.IM.Profile",
                        this.settingsKey,
                        this.settingsDependency,
                        topology.ID.ToString());
                }
                catch (Exception ex)
                {
                    // Send log 
                    ILog log = LogManager.GetLogger(this.GetType());
                    log.Error(Resources.SaveTopologicalSelectionSettingFailedLog);
                    log.Error(ex.StackTrace);
                }

                // Carries the traced path, the two picked end features and the request type given
                // to the constructor.
                FeaturesSelectedEventArgs args = new FeaturesSelectedEventArgs(
                    this.resultFeatures,
                    this.startFeature,
                    this.endFeature,
                    this.type);
                //use the event to invoke
                OnFeaturesSelected(args);

                // Closed only after the event handlers have run.
                this.Close();
            }
        }

        /// <summary>
        /// Menu items, toolbar buttons and the explorer's context actions are separate entry points
        /// that all lead to SelectFeature with the matching type.
        /// </summary>
        private void selectStartFeatureToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.Start);
        }

        private void selectEndFeatureToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.End);
        }

        private void selectIntermediateFeatureToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.Intermediate);
        }

        private void selectStartFeatureToolStripButton_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.Start);
        }

        private void selectEndFeatureToolStripButton_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.End);
        }

        private void selectIntermediateFeatureToolStripButton_Click(object sender, System.EventArgs e)
        {
            this.SelectFeature(FeatureType.Intermediate);
        }

        /// <summary>
        /// Handles the cancel button click.
        /// </summary>
        /// <param name="sender">The cancel button.</param>
        /// <param name="e">The arguments for the click event.</param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closes without saving the topology setting or raising FeaturesSelected.
            this.Close();
        }

        /// <summary>
        /// Handles the help button click.
        /// </summary>
        /// <param name="sender">The help button.</param>
        /// <param name="e">The arguments for the click event.</param>
        private void helpButton_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_TopologicalSelectionForm);
        }     

        /// <summary>
        /// Clears all three categories when the selected topology differs from the previous one,
        /// and enables the explorer and all six select controls only while a topology is selected.
        /// startFeature and endFeature keep their values, but Validate needs the categories
        /// refilled, which sets them again.
        /// </summary>
        private void LogicalTopologyComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtonsStatus();

            LogicalTopology currentSelectedTopology = this.SelectedTopology;
            // Compared by reference with the topology seen at the previous change; reselecting the
            // same item keeps the picks.
            if (currentSelectedTopology != this.lastSelectedTopology)
            {
                var catEnum = this.featureExplorerData.CategoryList.GetEnumerator();
                catEnum.Reset();
                while(catEnum.MoveNext())
                {
                    catEnum.Current.FeatureList.Clear();
                }
                this.featureExplorerUserControl.Controller.InitTree();
            }

            // The placeholder item gives null, so nothing can be picked until a real topology is
            // chosen.
            if (currentSelectedTopology == null)
            {
                this.featureExplorerUserControl.Enabled = false;

                this.selectStartFeatureToolStripButton.Enabled = false;
                this.selectIntermediateFeatureToolStripButton.Enabled = false;
                this.selectEndFeatureToolStripButton.Enabled = false;
                this.selectStartFeatureToolStripMenuItem.Enabled = false;
                this.selectIntermediateFeatureToolStripMenuItem.Enabled = false;
                this.selectEndFeatureToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.featureExplorerUserControl.Enabled = true;

                this.selectStartFeatureToolStripButton.Enabled = true;
                this.selectIntermediateFeatureToolStripButton.Enabled = true;
                this.selectEndFeatureToolStripButton.Enabled = true;
                this.selectStartFeatureToolStripMenuItem.Enabled = true;
                this.selectIntermediateFeatureToolStripMenuItem.Enabled = true;
                this.selectEndFeatureToolStripMenuItem.Enabled = true;
            }

            this.lastSelectedTopology = currentSelectedTopology;
        }

        /// <summary>
        /// Runs after the controller's remove action, so the OK button reflects the emptied
        /// category.
        /// </summary>
        private void RemoveActionExecuted(object sender, SelectionEventArgs e)
        {
            this.UpdateButtonsStatus();
        }

        private void SelectIntermediateFeaturesActionExecuted(object sender, SelectionEventArgs e)
        {
            this.SelectFeature(FeatureType.Intermediate);
        }

        private void SelectEndFeatureActionExecuted(object sender, SelectionEventArgs e)
        {
            this.SelectFeature(FeatureType.End);
        }

        private void SelectStartFeatureActionExecuted(object sender, SelectionEventArgs e)
        {
            this.SelectFeature(FeatureType.Start);
        }

        /// <summary>
        /// Disposes resources, including unmanaged resources, if being disposed explicitly.
        /// </summary>
        /// <param name="disposing">A value indicating whether this method is being called from
        /// the IDispose.Dispose interface method versus the finalizer method.</param>
        protected override void Dispose(bool disposing)
        {
            // The error provider was created with this container, so it is released here too.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip topologicalSelectionMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem topologicalSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectStartFeatureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectEndFeatureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectIntermediateFeatureToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton selectStartFeatureToolStripButton;
        private System.Windows.Forms.ToolStripButton selectEndFeatureToolStripButton;
        private System.Windows.Forms.ToolStripButton selectIntermediateFeatureToolStripButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.GroupBox topologicalSelectionGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the placeholder entry at index 0 followed by the logical topologies added in
        /// InitializeTopologyList.
        /// </summary>
        private System.Windows.Forms.ComboBox logicalTopologyComboBox;
        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorerUserControl;
        /// <summary>
        /// Shows validation messages on the feature explorer control; cleared whenever a feature is
        /// added.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologicalSelectionForm));
            this.topologicalSelectionMenuStrip = new System.Windows.Forms.MenuStrip();
            this.topologicalSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectStartFeatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectIntermediateFeatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectEndFeatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.selectStartFeatureToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.selectIntermediateFeatureToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.selectEndFeatureToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.topologicalSelectionGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.logicalTopologyComboBox = new System.Windows.Forms.ComboBox();
            this.featureExplorerUserControl = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.topologicalSelectionMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.topologicalSelectionGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // topologicalSelectionMenuStrip
            // 
            this.topologicalSelectionMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topologicalSelectionToolStripMenuItem});
            resources.ApplyResources(this.topologicalSelectionMenuStrip, "topologicalSelectionMenuStrip");
            this.topologicalSelectionMenuStrip.Name = "topologicalSelectionMenuStrip";
            // 
            // topologicalSelectionToolStripMenuItem
            // 
            this.topologicalSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectStartFeatureToolStripMenuItem,
            this.selectIntermediateFeatureToolStripMenuItem,
            this.selectEndFeatureToolStripMenuItem});
            this.topologicalSelectionToolStripMenuItem.Name = "topologicalSelectionToolStripMenuItem";
            resources.ApplyResources(this.topologicalSelectionToolStripMenuItem, "topologicalSelectionToolStripMenuItem");
            // 
            // selectStartFeatureToolStripMenuItem
            // 
            this.selectStartFeatureToolStripMenuItem.Name = "selectStartFeatureToolStripMenuItem";
            resources.ApplyResources(this.selectStartFeatureToolStripMenuItem, "selectStartFeatureToolStripMenuItem");
            this.selectStartFeatureToolStripMenuItem.Click += new System.EventHandler(this.selectStartFeatureToolStripMenuItem_Click);
            // 
            // selectIntermediateFeatureToolStripMenuItem
            // 
            this.selectIntermediateFeatureToolStripMenuItem.Name = "selectIntermediateFeatureToolStripMenuItem";
            resources.ApplyResources(this.selectIntermediateFeatureToolStripMenuItem, "selectIntermediateFeatureToolStripMenuItem");
            this.selectIntermediateFeatureToolStripMenuItem.Click += new System.EventHandler(this.selectIntermediateFeatureToolStripMenuItem_Click);
            // 
            // selectEndFeatureToolStripMenuItem
            // 
            this.selectEndFeatureToolStripMenuItem.Name = "selectEndFeatureToolStripMenuItem";
            resources.ApplyResources(this.selectEndFeatureToolStripMenuItem, "selectEndFeatureToolStripMenuItem");
            this.selectEndFeatureToolStripMenuItem.Click += new System.EventHandler(this.selectEndFeatureToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectStartFeatureToolStripButton,
            this.selectIntermediateFeatureToolStripButton,
            this.selectEndFeatureToolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // selectStartFeatureToolStripButton
            // 
            this.selectStartFeatureToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.selectStartFeatureToolStripButton, "selectStartFeatureToolStripButton");
            this.selectStartFeatureToolStripButton.Name = "selectStartFeatureToolStripButton";
            this.selectStartFeatureToolStripButton.Click += new System.EventHandler(this.selectStartFeatureToolStripButton_Click);
            // 
            // selectIntermediateFeatureToolStripButton
            // 
            this.selectIntermediateFeatureToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.selectIntermediateFeatureToolStripButton, "selectIntermediateFeatureToolStripButton");
            this.selectIntermediateFeatureToolStripButton.Name = "selectIntermediateFeatureToolStripButton";
            this.selectIntermediateFeatureToolStripButton.Click += new System.EventHandler(this.selectIntermediateFeatureToolStripButton_Click);
            // 
            // selectEndFeatureToolStripButton
            // 
            this.selectEndFeatureToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.selectEndFeatureToolStripButton, "selectEndFeatureToolStripButton");
            this.selectEndFeatureToolStripButton.Name = "selectEndFeatureToolStripButton";
            this.selectEndFeatureToolStripButton.Click += new System.EventHandler(this.selectEndFeatureToolStripButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.topologicalSelectionGroupBox, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Controls.Add(this.helpButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // topologicalSelectionGroupBox
            // 
            this.topologicalSelectionGroupBox.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.topologicalSelectionGroupBox, "topologicalSelectionGroupBox");
            this.topologicalSelectionGroupBox.Name = "topologicalSelectionGroupBox";
            this.topologicalSelectionGroupBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.logicalTopologyComboBox, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.featureExplorerUserControl, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // logicalTopologyComboBox
            // 
            resources.ApplyResources(this.logicalTopologyComboBox, "logicalTopologyComboBox");
            this.logicalTopologyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.logicalTopologyComboBox.FormattingEnabled = true;
            this.logicalTopologyComboBox.Items.AddRange(new object[] {
            resources.GetString("logicalTopologyComboBox.Items")});
            this.logicalTopologyComboBox.Name = "logicalTopologyComboBox";
            // 
            // featureExplorerUserControl
            // 
            this.featureExplorerUserControl.Controller = null;
            resources.ApplyResources(this.featureExplorerUserControl, "featureExplorerUserControl");
            this.featureExplorerUserControl.Name = "featureExplorerUserControl";
            this.featureExplorerUserControl.ShowZoomOnClickButton = true;            
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.topologicalSelectionMenuStrip);
            this.MainMenuStrip = this.topologicalSelectionMenuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TopologicalSelectionForm";
            this.topologicalSelectionMenuStrip.ResumeLayout(false);
            this.topologicalSelectionMenuStrip.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.topologicalSelectionGroupBox.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// FeaturesSelected event args
        /// </summary>
        public class FeaturesSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// The selected features
            /// </summary>
            public FeatureList SelectedFeatures;

            /// <summary>
            /// The start feature
            /// </summary>
            public Feature StartFeature;

            /// <summary>
            /// The end feature
            /// </summary>
            public Feature EndFeature;

            /// <summary>
            /// The request type
            /// </summary>
            public ProfileManagerForm.RequestTypeForTopology Type;

            /// <summary>
            /// Initializes a new instance of the <see cref="FeaturesSelectedEventArgs"/> class.
            /// </summary>
            /// <param name="selectedFeatures">selected features</param>
            /// <param name="startFeature">start feature</param>
            /// <param name="endFeature">end feature</param>
            /// <param name="requestType">request type</param>
            public FeaturesSelectedEventArgs(
                FeatureList selectedFeatures,
                Feature startFeature,
                Feature endFeature,
                ProfileManagerForm.RequestTypeForTopology requestType)
            {
                // Fields are assigned straight from the arguments; the handler receives the same
                // list object the form built its path in.
                this.SelectedFeatures = selectedFeatures;
                this.StartFeature = startFeature;
                this.EndFeature = endFeature;
                this.Type = requestType;
            }
        }
    }
}
