namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Utilities;

    using StopConditionDataWeb = Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition.StopConditionWeb;
    using StopConditionData = Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition.StopConditionData;
    using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;

    /// <summary>
    /// Provides a UI for the tracing feature selection.
    /// </summary>
    public partial class TracingFeatureSelectionWeb : UserControl, ITracingContainerControl
    {
        /// <summary>
        /// Provides the web compatibility gif File names
        /// </summary>
        private const string WEBEXTENSION = ".gif";

        /// <summary>
        /// The abstract tracing data
        /// </summary>
        private AbstractTracingData abstractTracingData;

        /// <summary>
        /// Provides the SelectToolStrip
        /// </summary>
        private ToolStrip selectToolStrip;

        /// <summary>
        /// Provides the FunctionToolStrip
        /// </summary>
        private ToolStrip functionToolStrip;

        /// <summary>
        /// The ToolButton for Begin Trace
        /// </summary>
        private ToolStripButton selectStartToolButton;

        /// <summary>
        /// The ToolButton for Stop
        /// </summary>
        private ToolStripButton selectStopToolButton;

        /// <summary>
        /// The ToolButton for End Trace
        /// </summary>
        private ToolStripButton selectEndToolButton;

        /// <summary>
        /// The ToolButton for Remove
        /// </summary>
        private ToolStripButton removeToolButton;

        /// <summary>
        /// The ToolButton for Highlight
        /// </summary>
        private ToolStripButton highlightToolButton;

        /// <summary>
        /// The ToolButton for Zoom
        /// </summary>
        private ToolStripButton zoomToolButton;

        /// <summary>
        /// The StopCondition Web Control
        /// </summary>
        private StopConditionDataWeb stopConditionWeb;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingFeatureSelectionWeb"/> class.
        /// </summary>
        public TracingFeatureSelectionWeb()
        {
            // InitializeComponent only builds the group box, list box and stop condition panel;
            // the tool strips are built later in InitializeUI, once Data is assigned, so the
            // buttons stay null until then.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the tracing feature selection data.
        /// </summary>
        private TracingFeatureSelectionData TracingFeatureSelectionData
        {
            get
            {
                // Null when Data is unset or is some other AbstractTracingData subtype; every
                // handler below dereferences this without a check except the property-changed
                // handler.
                return this.Data as TracingFeatureSelectionData;
            }
        }

        /// <summary>
        /// Gets the temporary stop condition data.
        /// </summary>
        private StopConditionData TemporaryStopConditionData
        {
            get
            {
                // Null unless StopConditionData holds a StopConditionData instance, and in that
                // case the stop condition editor is never added.
                return this.StopConditionData as StopConditionData;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the map condition is fulfilled.
        /// </summary>
        private bool IsMapConditionFulFilled
        {
            get
            {
                // The true argument is passed through unchanged; the handlers that read this
                // property return quietly when it is false instead of throwing.
                if (this.TracingFeatureSelectionData.Document.Map.IsConnected(true))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the data of this control.
        /// </summary>
        public AbstractTracingData Data
        {
            get
            {
                return this.abstractTracingData;
            }

            set
            {
                // Unhook the old data first so a replaced data object no longer refreshes this
                // control.
                if (this.abstractTracingData != null)
                {
                    this.abstractTracingData.PropertyChanged
                        -= this.AbstractTracingData_PropertyChanged;
                }

                this.abstractTracingData = value;

                // Assigning null only detaches; it does not clear the list box or remove the tool
                // strips already built.
                if (this.abstractTracingData != null)
                {
                    this.abstractTracingData.PropertyChanged
                        += this.AbstractTracingData_PropertyChanged;

                    // Initialize UI.
                    this.InitializeUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tracing stop condition data.
        /// </summary>
        public AbstractTracingData StopConditionData
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        public string ID 
        {
            get; set;
        }

        /// <summary>
        /// Gets a value indicating whether the tracing control is visible.
        /// </summary>
        public bool IsTracingControlVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tracing control is enabled.
        /// </summary>
        public bool IsTracingControlEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Abstract tracing data data property changed event handler
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores change events from data that is not a TracingFeatureSelectionData.
            if (this.TracingFeatureSelectionData == null)
            {
                return;
            }

            // Reload list box.
            this.selectStopToolButton.Enabled = this.TracingFeatureSelectionData.StopFeaturesAllowed;
            this.selectEndToolButton.Enabled = this.TracingFeatureSelectionData.EndFeaturesAllowed;

            // The list is rebuilt in full on every change, always in start, stop, end order, so
            // removal and adding never edit items in place.
            this.lbStartStopFeatures.Items.Clear();

            if (this.TracingFeatureSelectionData.StartFeatures.Count > 0)
            {
                this.AddFeaturesToListView(
                    this.TracingFeatureSelectionData.StartFeatures,
                    Autodesk.Map.IM.Forms.UserControls.Properties.Resources.TRWebNodeStartFeature);
            }

            if (this.TracingFeatureSelectionData.StopFeatures.Count > 0)
            {
                this.AddFeaturesToListView(
                    this.TracingFeatureSelectionData.StopFeatures,
                    Autodesk.Map.IM.Forms.UserControls.Properties.Resources.TRWebNodeStopFeature);
            }

            if (this.TracingFeatureSelectionData.EndFeatures.Count > 0)
            {
                this.AddFeaturesToListView(
                    this.TracingFeatureSelectionData.EndFeatures,
                    Autodesk.Map.IM.Forms.UserControls.Properties.Resources.TRWebNodeEndFeature);
            }

            // Initialize editor control visibility.
            this.AddOrRemoveStopConditionEditor();
        }

        /// <summary>
        /// Select Start Feature
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnStartFeature_Click(object sender, EventArgs e)
        {
            // The actual picking happens in the interaction callback and not directly in the
            // click.
            this.Application.Interaction(this.SelectStartFeatureInteraction);
        }

        /// <summary>
        /// Handles user interaction while selecting start feature.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="Autodesk.Map.IM.Forms.Events.InteractionEventArgs"/> that contains the event data.</param>
        private void SelectStartFeatureInteraction(object sender, InteractionEventArgs e)
        {
            ICollection<Feature> features = this.SelectStartFeatures();

            // This also checks for an empty collection, unlike the stop and end callbacks; an
            // empty stop or end list is still passed to the data.
            if (features == null || features.Count == 0)
            {
                return;
            }

            this.TracingFeatureSelectionData.AddStartFeatures(features);
        }

        /// <summary>
        /// Select stop feature
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnStopFeature_Click(object sender, EventArgs e)
        {
            this.Application.Interaction(this.SelectStopFeatureInteraction);
        }

        /// <summary>
        /// Handles user interaction while selecting stop feature.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="Autodesk.Map.IM.Forms.Events.InteractionEventArgs"/> that contains the event data.</param>
        private void SelectStopFeatureInteraction(object sender, InteractionEventArgs e)
        {
            ICollection<Feature> features = this.SelectStopFeatures();
            if (features == null)
            {
                return;
            }

            this.TracingFeatureSelectionData.AddStopFeatures(features);
        }

        /// <summary>
        /// Select end feature
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnEndFeature_Click(object sender, EventArgs e)
        {
            this.Application.Interaction(this.SelectEndFeatureInteraction);
        }

        /// <summary>
        /// Handles user interaction while selecting end feature.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="Autodesk.Map.IM.Forms.Events.InteractionEventArgs"/> that contains the event data.</param>
        private void SelectEndFeatureInteraction(object sender, InteractionEventArgs e)
        {
            ICollection<Feature> features = this.SelectEndFeatures();
            if (features == null)
            {
                return;
            }

            this.TracingFeatureSelectionData.AddEndFeatures(features);
        }

        /// <summary>
        /// Remove an item from start-stop-end feature list
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnRemove_Click(object sender, EventArgs e)
        {

            // The list's three selection indicators are all checked, and any one of them being
            // unset stops the removal.
            if (this.lbStartStopFeatures.Items.SelectedIndex == -1 || string.IsNullOrEmpty(this.lbStartStopFeatures.Items.SelectedKey) ||
                this.lbStartStopFeatures.Items.SelectedItems.Count == 0)
            {
                return;
            }

            // RemoveFeature may raise PropertyChanged, which rebuilds this list while it is being
            // enumerated.
            foreach (object item in this.lbStartStopFeatures.Items.SelectedItems)
            {
                KeyValueItem keyValueItem = item as KeyValueItem;

                if (keyValueItem != null)
                {
                    // An item whose Tag is not a Feature passes null to RemoveFeature.
                    this.TracingFeatureSelectionData.RemoveFeature(
                        keyValueItem.Tag as Feature);
                }
            }
        }

        /// <summary>
        /// Highlight selected feature.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnHighlight_Click(object sender, EventArgs e)
        {
            // A missing document or map throws, while a disconnected map returns silently.
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }

            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new Autodesk.Map.IM.Map.MapException("The map is not found.");
            }

            if (!this.IsMapConditionFulFilled)
            {
                return;
            }

            if (this.lbStartStopFeatures.Items.SelectedIndex == -1 || this.lbStartStopFeatures.Items.Count == 0)
            {
                return;
            }

            List<Feature> list = new List<Feature>();
            foreach (object item in this.lbStartStopFeatures.Items.SelectedItems)
            {
                if (item is KeyValueItem)
                {
                    // Items whose Tag is not a Feature add a null entry to the list passed to
                    // HighlightFeatures.
                    list.Add(((KeyValueItem)(item)).Tag as Feature);
                }
            }

            FeatureList features = new FeatureList(list.ToArray());

            this.TracingFeatureSelectionData.Document.Map.HighlightFeatures(
                features,
                Autodesk.Map.IM.Map.MapLogic.HighlightModes.Set,
                false);
        }

        /// <summary>
        /// Zoom to selected feature.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        private void btnZoom_Click(object sender, EventArgs e)
        {
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }

            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new Autodesk.Map.IM.Map.MapException("The map is not found.");
            }

            if (!this.IsMapConditionFulFilled)
            {
                return;
            }

            if (this.lbStartStopFeatures.Items.SelectedIndex == -1 || this.lbStartStopFeatures.Items.Count == 0)
            {
                return;
            }

            List<Feature> list = new List<Feature>();
            foreach (object item in this.lbStartStopFeatures.Items.SelectedItems)
            {
                if (item is KeyValueItem)
                {
                    list.Add(((KeyValueItem)(item)).Tag as Feature);
                }
            }

            FeatureList features = new FeatureList(list.ToArray());

            // Highlighting with true presumably moves the view, and unhighlighting right after
            // leaves the zoom without the highlight.
            this.TracingFeatureSelectionData.Document.Map.HighlightFeatures(
                features,
                Autodesk.Map.IM.Map.MapLogic.HighlightModes.Set,
                true);

            this.TracingFeatureSelectionData.Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Initializes UI.
        /// </summary>
        private void InitializeUI()
        {
            #region Select Tool Strip
            // Add first tool strip bar.
            this.selectToolStrip = new ToolStrip();
            // Both strips are the same size and sit on the same row, at x 14 and x 220 inside the
            // group box.
            this.selectToolStrip.Size = new Size(76, 20);
            this.selectToolStrip.Location = new Point(14, 120);
            this.groupStartStopFeatures.Controls.Add(this.selectToolStrip);

            // Add toolbox button on tool strip.
            this.selectStartToolButton = new ToolStripButton();
            // Icons are named image files with the .gif suffix rather than embedded images.
            this.selectStartToolButton.Icon = "SelectStartFeature" + WEBEXTENSION;
            this.selectStartToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.selectStartToolButton.Clicked += new EventHandler<EventArgs>(this.btnStartFeature_Click);
            this.selectStartToolButton.TooltipText = Properties.Resources.TRSelectStartFeatureTooltip;
            this.selectToolStrip.Items.Add(this.selectStartToolButton);

            // Add button to add toolbox items.
            this.selectStopToolButton = new ToolStripButton();
            this.selectStopToolButton.Icon = "SelectStopFeature" + WEBEXTENSION;
            this.selectStopToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.selectStopToolButton.Clicked += new EventHandler<EventArgs>(this.btnStopFeature_Click);
            this.selectStopToolButton.TooltipText = Properties.Resources.TRSelectStopFeatureTooltip;
            this.selectToolStrip.Items.Add(this.selectStopToolButton);

            // Add button to add toolbox items.
            this.selectEndToolButton = new ToolStripButton();
            this.selectEndToolButton.Icon = "SelectEnd" + WEBEXTENSION;
            this.selectEndToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.selectEndToolButton.Clicked += new EventHandler<EventArgs>(this.btnEndFeature_Click);
            this.selectEndToolButton.TooltipText = Properties.Resources.TRSelectEndFeatureTooltip;
            this.selectToolStrip.Items.Add(this.selectEndToolButton); 
            #endregion

            #region Function Tool Strip
            
            // Add second tool strip bar.
            this.functionToolStrip = new ToolStrip();
            this.functionToolStrip.Size = new Size(76, 20);
            this.functionToolStrip.Location = new Point(220, 120);
            this.groupStartStopFeatures.Controls.Add(this.functionToolStrip);

            // Add delete toolbox button on tool strip.
            this.removeToolButton = new ToolStripButton();
            this.removeToolButton.Icon = "DeleteFeature" + WEBEXTENSION;
            this.removeToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removeToolButton.Clicked += new EventHandler<EventArgs>(this.btnRemove_Click);
            this.removeToolButton.TooltipText = Properties.Resources.TRRemoveTooltip;
            this.functionToolStrip.Items.Add(this.removeToolButton);

            // Add toolbox button on tool strip.
            this.highlightToolButton = new ToolStripButton();
            this.highlightToolButton.Icon = "HighlightFeature" + WEBEXTENSION;
            this.highlightToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.highlightToolButton.Clicked += new EventHandler<EventArgs>(this.btnHighlight_Click);
            this.highlightToolButton.TooltipText = Properties.Resources.TRHighlightTooltip;
            this.functionToolStrip.Items.Add(this.highlightToolButton);

            // Add toolbox button on tool strip.
            this.zoomToolButton = new ToolStripButton();
            this.zoomToolButton.Icon = "ZoomInSelected" + WEBEXTENSION;
            this.zoomToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.zoomToolButton.Clicked += new EventHandler<EventArgs>(this.btnZoom_Click);
            this.zoomToolButton.TooltipText = Properties.Resources.TRZoomTooltip;
            this.functionToolStrip.Items.Add(this.zoomToolButton);
            #endregion

            // Initialize editor control visibility.
            this.AddOrRemoveStopConditionEditor();
        }

        /// <summary>
        /// Removes or adds the stop condition editor depending on the visibility.
        /// </summary>
        private void AddOrRemoveStopConditionEditor()
        {
            // The editor is created only once and then reused, and it is shown only when
            // visibility is requested and temporary stop condition data exists.
            if (this.TracingFeatureSelectionData.StopConditionEditorVisible && this.TemporaryStopConditionData != null)
            {
                if (this.stopConditionWeb == null)
                {
                    this.stopConditionWeb = new StopConditionDataWeb();

                    // Add stop condition editor.
                    this.stopConditionWeb.Data = this.TemporaryStopConditionData;
                    this.stopConditionWeb.Location = new Point(0, 0);

                    this.panelStopConditionEditor.Controls.Add(this.stopConditionWeb);
                }
            }
            else
            {
                // The panel's Visible flag guards this shrink so it happens only once; after that
                // the panel is hidden, and later calls do not shrink it again.
                if (this.panelStopConditionEditor.Visible && this.stopConditionWeb != null)
                {
                    if (this.TemporaryStopConditionData != null)
                    {
                        // Reset stop condition.
                        this.TemporaryStopConditionData.RemoveAllStopCondition();
                    }


                    // The group and the control both shrink by the panel height, for example 300
                    // and 120 become 180, so the layout closes the gap the panel leaves.
                    this.groupStartStopFeatures.Height -= this.panelStopConditionEditor.Height;
                    this.Height -= this.panelStopConditionEditor.Height;

                    // Remove stop condition editor.
                    this.panelStopConditionEditor.Controls.Remove(this.stopConditionWeb);
                    this.panelStopConditionEditor.Visible = false;
                }
            }
        }

        /// <summary>
        /// Add start stop features to listview
        /// </summary>
        /// <param name="features">FeatureCollection</param>
        /// <param name="text">text String</param>
        private void AddFeaturesToListView(IEnumerable<Feature> features, string text)
        {
            if (features == null)
            {
                return;
            }

            foreach (Feature feature in features)
            {
                string featureName = feature.GetStringForUser();

                // Get attribute feature name.
                UtilityFeatureClass utilityFeatureClass =
                    UtilityFeatureClassFactory.GetInstance(feature);

                if (utilityFeatureClass != null)
                {
                    UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(feature);

                    if (utilityFeature != null && utilityFeature.AttrFeature != null)
                    {
                        // The attribute feature's name replaces the plain feature name whenever a
                        // utility attribute feature exists.
                        featureName = utilityFeature.AttrFeature.GetStringForUser();
                    }
                }

                // Initialize item.
                string key = string.Format(CultureInfo.CurrentCulture, text, featureName);
                // The display text is used as both the key and the value, so two features with the
                // same display name get the same key.
                KeyValueItem item = new KeyValueItem(key, key);

                item.Tag = feature;
                this.lbStartStopFeatures.Items.Add(item);
                // Select, move to the bottom, then deselect, so each new item ends up last and
                // nothing stays selected.
                this.lbStartStopFeatures.Items.SelectedItem = item;
                this.lbStartStopFeatures.Items.MoveToBottom();
                this.lbStartStopFeatures.Items.SelectedItem = null;
            }
        }

        /// <summary>
        /// Select start features
        /// </summary>
        /// <returns>returns the features</returns>
        private ICollection<Feature> SelectStartFeatures()
        {
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }

            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new Autodesk.Map.IM.Map.MapException("The map is not found.");
            }

            if (!this.IsMapConditionFulFilled)
            {
                return null;
            }
            Feature feature;
            FeatureClass featureClass;

            string message;
            int index, count;
            List<Feature> featureList = new List<Feature>();
            // The user is asked again until a pick yields at least one new feature or
            // ChooseFeature returns false, for example when cancelled, which returns null.
            while (this.TracingFeatureSelectionData.Document.Map.ChooseFeature(
                       Properties.Resources.TRSelectStartFeature,
                       out feature,
                       out featureClass,
                       out index,
                       out count))
            {
                ICollection<Feature> matchingFeaturesFromMutatingFeatures;
                // ValidateStartFeature may replace the picked feature by reference and return
                // extra features matched from mutating features.
                if (this.TracingFeatureSelectionData.ValidateStartFeature(
                        ref feature,
                        out message,
                        out matchingFeaturesFromMutatingFeatures))
                {
                    // A feature already listed as stop or end is skipped, so one feature never
                    // holds two roles through this path.
                    if (feature != null && this.IsNotStopOrEndFeature(feature))
                    {
                        featureList.Add(feature);
                    }

                    if (matchingFeaturesFromMutatingFeatures != null)
                    {
                        foreach (var matchedFeature in matchingFeaturesFromMutatingFeatures)
                        {
                            if (this.IsNotStopOrEndFeature(matchedFeature))
                            {
                                featureList.Add(matchedFeature);
                            }
                        }
                    }

                    if (featureList.Count > 0)
                    {
                        return featureList;
                    }

                    // The pick was valid, but every feature was already used in another role.
                    this.DisplayMessageToUser(Properties.Resources.TRSelectAnotherStartFeature);
                }
                else if (featureClass != null)
                {
                    // Display error message to user.
                    this.DisplayMessageToUser(message);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a value indicating whether the feature is not stop or end feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>A value indicating whether the feature is not stop or end feature.</returns>
        private bool IsNotStopOrEndFeature(Feature feature)
        {
            // List membership decides the answer, so feature equality is what defines a duplicate.
            return !this.TracingFeatureSelectionData.StopFeatures.Contains(feature)
                && !this.TracingFeatureSelectionData.EndFeatures.Contains(feature);
        }

        /// <summary>
        /// Select stop features
        /// </summary>
        /// <returns>returns the features</returns>
        private ICollection<Feature> SelectStopFeatures()
        {
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }

            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new Autodesk.Map.IM.Map.MapException("The map is not found.");
            }

            if (!this.IsMapConditionFulFilled)
            {
                return null;
            }

            Feature feature;
            FeatureClass featureClass;
            string message;
            int index, count;
            List<Feature> featureList = new List<Feature>();
            while (this.TracingFeatureSelectionData.Document.Map.ChooseFeature(
                       Properties.Resources.TRSelectStopFeature,
                       out feature,
                       out featureClass,
                       out index,
                       out count))
            {
                ICollection<Feature> matchingFeaturesFromMutatingFeatures;
                if (this.TracingFeatureSelectionData.ValidateStopFeature(
                        ref feature,
                        out message,
                        out matchingFeaturesFromMutatingFeatures))
                {
                    if (feature != null && this.IsNotStartOrEndFeature(feature))
                    {
                        featureList.Add(feature);
                    }

                    if (matchingFeaturesFromMutatingFeatures != null)
                    {
                        foreach (var matchedFeature in matchingFeaturesFromMutatingFeatures)
                        {
                            if (this.IsNotStartOrEndFeature(matchedFeature))
                            {
                                featureList.Add(matchedFeature);
                            }
                        }
                    }

                    if (featureList.Count > 0)
                    {
                        return featureList;
                    }

                    this.DisplayMessageToUser(Properties.Resources.TRSelectAnotherStopFeature);
                }
                else if (featureClass != null)
                {
                    // Display error message to user.
                    this.DisplayMessageToUser(message);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a value indicating whether the feature is not start or end feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>A value indicating whether the feature is not start or end feature.</returns>
        private bool IsNotStartOrEndFeature(Feature feature)
        {
            return !this.TracingFeatureSelectionData.StartFeatures.Contains(feature)
                && !this.TracingFeatureSelectionData.EndFeatures.Contains(feature);
        }

        /// <summary>
        /// Select end features
        /// </summary>
        /// <returns>returns the features</returns>
        private ICollection<Feature> SelectEndFeatures()
        {
            if (this.TracingFeatureSelectionData.Document == null)
            {
                throw new ArgumentException("The document is not found.");
            }

            if (this.TracingFeatureSelectionData.Document.Map == null)
            {
                throw new Autodesk.Map.IM.Map.MapException("The map is not found.");
            }

            if (!this.IsMapConditionFulFilled)
            {
                return null;
            }
            Feature feature;
            FeatureClass featureClass;
            string message;
            int index, count;
            List<Feature> featureList = new List<Feature>();
            while (this.TracingFeatureSelectionData.Document.Map.ChooseFeature(
                       Properties.Resources.TRSelectEndFeature,
                       out feature,
                       out featureClass,
                       out index,
                       out count))
            {
                ICollection<Feature> matchingFeaturesFromMutatingFeatures;
                if (this.TracingFeatureSelectionData.ValidateEndFeature(
                        ref feature,
                        out message,
                        out matchingFeaturesFromMutatingFeatures))
                {
                    if (feature != null && this.IsNotStartOrStopFeature(feature))
                    {
                        featureList.Add(feature);
                    }

                    if (matchingFeaturesFromMutatingFeatures != null)
                    {
                        foreach (var matchedFeature in matchingFeaturesFromMutatingFeatures)
                        {
                            if (this.IsNotStartOrStopFeature(matchedFeature))
                            {
                                featureList.Add(matchedFeature);
                            }
                        }
                    }

                    if (featureList.Count > 0)
                    {
                        return featureList;
                    }

                    this.DisplayMessageToUser(Properties.Resources.TRSelectAnotherEndFeature);
                }
                else if (featureClass != null)
                {
                    // Display error message to user.
                    this.DisplayMessageToUser(message);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a value indicating whether the feature is not start or stop feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>A value indicating whether the feature is not start or stop feature.</returns>
        private bool IsNotStartOrStopFeature(Feature feature)
        {
            return !this.TracingFeatureSelectionData.StartFeatures.Contains(feature)
                && !this.TracingFeatureSelectionData.StopFeatures.Contains(feature);
        }

        /// <summary>
        /// Displays the message to user.
        /// </summary>
        /// <param name="message">The message.</param>
        private void DisplayMessageToUser(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            // Empty messages are skipped, so a validation failure with no text shows nothing.
            this.TracingFeatureSelectionData.Document.ApplicationObject.MessageBox(message);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
