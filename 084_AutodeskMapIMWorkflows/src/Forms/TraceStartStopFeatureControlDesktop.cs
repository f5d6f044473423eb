/*
 * Lets the user pick a trace's start feature, optional stop features and an optional end feature
 * on the map, and shows them in a list backed by TraceStartStopFeatureData. The Load handler reads
 * settings, builds the UI and only then subscribes to DataChanged, which rebuilds the list from
 * the data object on every change. Each pick button queues a map pick, repeats it until the data's
 * validator accepts the feature or the user cancels, rejects features already used in another
 * role, and writes the result into the data object. Remove, highlight and zoom act on the features
 * stored in the Tag of each selected list item. An expandable panel hosts the stop-condition
 * control and resizes this control when it collapses or expands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Desktop user control for trace start-stop features.
    /// </summary>
    public partial class TraceStartStopFeatureControlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Icon keys for IconAsImage.GetIconAsImage. The first three are also added to the list
        /// view image list in this order, so they become image indices 0, 1 and 2 in
        /// Data_DataChanged.
        /// </summary>
        private const string SELECT_START_FEATURE = "SelectStartFeature";
        private const string SELECT_STOP_FEATURE = "SelectStopFeature";
        private const string SELECT_END_FEATURE = "SelectEnd";
        private const string DELETE = "DeleteFeature";
        private const string HIGHLIGHT_FEATURE = "HighlightFeature";
        private const string ZOOM_IN_SELECTED = "ZoomInSelected";
        private const string EXPAND_IMG = "Expand";
        private const string COLLAPSE_IMG = "Collapse";

        /// <summary>
        /// The same object passed to the base constructor, kept typed so the start, stop and end
        /// members can be read directly.
        /// </summary>
        private readonly TraceStartStopFeatureData data;

        /// <summary>
        /// The part of the panel's height, in pixels, that stays on the control when it collapses.
        /// With a 130-pixel panel and a 400-pixel control, collapsing leaves 400 - (130 - 30) = 300
        /// and expanding restores 400.
        /// </summary>
        private int expandablePanelOffset = 30;
        /// <summary>
        /// Saved in BeforeCollapse and written back in BeforeExpand. It stays 0 until the first
        /// collapse.
        /// </summary>
        private int expandablePanelOriginalHeight;

        /// <summary>
        /// Constructs a TraceStartStopFeatureControlDesktop element
        /// </summary>
        /// <param name="data">The workflow data for the user control.</param>
        public TraceStartStopFeatureControlDesktop(TraceStartStopFeatureData data)
            : base(data)
        {
            InitializeComponent();
            this.data = data;
        }

        /// <summary>
        /// Settings are read before InitializeUI, which reads AssembleStopConditionData.
        /// DataChanged is subscribed last, so the list stays empty until the first change after
        /// load.
        /// </summary>
        private void FindConnectedControlDesktop_Load(object sender, EventArgs e)
        {
            WorkflowContainer.Closed += WorkflowContainer_Closed;
            data.RetrieveSettings();
            InitializeUI();
            data.DataChanged += Data_DataChanged;
        }

        private void WorkflowContainer_Closed(object sender, EventArgs e)
        {
            // Stops later data changes from updating a control whose container has closed.
            data.DataChanged -= Data_DataChanged;
        }

        /// <summary>
        /// The parameter hides the field: only the argument is checked for null, and every read
        /// after that goes through this.data. The list is cleared and refilled in the order start,
        /// stops, end.
        /// </summary>
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            if (data == null)
            {
                return;
            }
            // Stop is re-enabled below only when a start feature exists and stop features are
            // allowed. End follows EndFeatureRequired.
            btnStopFeature.Enabled = false;
            btnEndFeature.Enabled = this.data.EndFeatureRequired;
            lvStartStopFeatures.Items.Clear();
            if (this.data.StartFeature != null)
            {
                Feature newFeature = this.data.StartFeature;
                string newFeatureText = newFeature.GetStringForUser();
                ListViewItem newItem = new ListViewItem(newFeatureText, 0);
                newItem.Tag = newFeature;
                lvStartStopFeatures.Items.Add(newItem);
                btnStopFeature.Enabled = this.data.StopFeaturesAllowed;
            }
            if (this.data.GetStopFeatures().Count > 0)
            {
                foreach (Feature newFeature in this.data.GetStopFeatures())
                {
                    string newFeatureText = newFeature.GetStringForUser();
                    ListViewItem newItem = new ListViewItem(newFeatureText, 1);
                    newItem.Tag = newFeature;
                    lvStartStopFeatures.Items.Add(newItem);
                }
            }

            if (this.data.EndFeature != null)
            {
                Feature newFeature = this.data.EndFeature;
                string newFeatureText = newFeature.GetStringForUser();
                ListViewItem newItem = new ListViewItem(newFeatureText, 2);
                newItem.Tag = newFeature;
                lvStartStopFeatures.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Toggling Expanded fires BeforeCollapse or BeforeExpand, which resize the control.
        /// </summary>
        private void lblExpandablePanelTitle_Click(object sender, EventArgs e)
        {
            expandablePanelStopCondition.Expanded = !expandablePanelStopCondition.Expanded;
        }

        /// <summary>
        /// The height must be saved before the control shrinks, because BeforeExpand needs it to
        /// grow back by the same amount.
        /// </summary>
        private void expandablePanelStopCondition_BeforeCollapse(object sender, CancelEventArgs e)
        {
            expandablePanelOriginalHeight = expandablePanelStopCondition.Height;
            ClientSize = new Size(Width, Height - (expandablePanelOriginalHeight - expandablePanelOffset));
        }

        private void expandablePanelStopCondition_BeforeExpand(object sender, CancelEventArgs e)
        {
            // The panel height is restored first, so the growth below matches the earlier shrink.
            expandablePanelStopCondition.Height = expandablePanelOriginalHeight;
            ClientSize = new Size(Width, Height + (expandablePanelOriginalHeight - expandablePanelOffset));
        }
        private void btnStartFeature_Click(object sender, EventArgs e)
        {
            // BeginInvoke queues the pick on the UI thread, so it runs after this click handler
            // has returned.
            BeginInvoke(new GenericDelegate(() =>
               {
                   Feature startFeature = SelectStartFeature();
                   if (startFeature == null)
                   {
                       return;
                   }
                   // A feature already used as the end (matched by id) or as a stop is ignored
                   // without a message. The stop check uses List.Contains, that is Feature's own
                   // Equals and not the id comparer.
                   if (FeatureIdEqualityComparer.Instance.Equals(data.EndFeature, startFeature))     // Foolproof validation
                   {
                       return;
                   }
                   if (data.GetStopFeatures().Contains(startFeature))
                   {
                       return;
                   }
                   // The setter raises DataChanged only when the id differs from the current start
                   // feature.
                   data.StartFeature = startFeature;
               }));
        }
        private void btnStopFeature_Click(object sender, EventArgs e)
        {
            BeginInvoke(new GenericDelegate(() =>
               {
                   Feature stopFeature = SelectStopFeature();
                   if (stopFeature == null)
                   {
                       return;
                   }
                   // A stop feature may not also be the start or end feature. AddStopFeature also
                   // ignores a feature that is already in any role.
                   if (FeatureIdEqualityComparer.Instance.Equals(data.StartFeature, stopFeature))     // Foolproof validation
                   {
                       return;
                   }
                   if (FeatureIdEqualityComparer.Instance.Equals(data.EndFeature, stopFeature))     // Foolproof validation
                   {
                       return;
                   }
                   data.AddStopFeature(stopFeature);
               }));
        }

        private void btnEndFeature_Click(object sender, EventArgs e)
        {
            BeginInvoke(new GenericDelegate(() =>
            {
                Feature endFeature = SelectEndFeature();
                if (endFeature == null)
                {
                    return;
                }
                // The end feature may not also be the start feature or one of the stop features.
                if (FeatureIdEqualityComparer.Instance.Equals(data.StartFeature, endFeature))     // Foolproof validation
                {
                    return;
                }
                if (data.GetStopFeatures().Contains(endFeature))
                {
                    return;
                }
                data.EndFeature = endFeature;
            }));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvStartStopFeatures.SelectedItems.Count == 0)
            {
                return;
            }
            // Each RemoveFeature call raises DataChanged, and that handler clears and refills this
            // list.
            foreach (ListViewItem lvItem in lvStartStopFeatures.SelectedItems)
            {
                data.RemoveFeature((Feature)lvItem.Tag);
            }
        }

        private void btnHighlight_Click(object sender, EventArgs e)
        {
            // Returns quietly if IsConnected(true) reports no connected map.
            if (!Document.Map.IsConnected(true))
            {
                return;
            }
            FeatureList features = new FeatureList();
            foreach (ListViewItem lvItem in lvStartStopFeatures.SelectedItems)
            {
                features.Add((Feature)lvItem.Tag);
            }
            if (features.Count > 0)
            {
                // Existing highlights are cleared first, so only the selected features stay
                // highlighted.
                Document.Map.UnhighlightFeatures();
                Document.Map.HighlightFeatures(features, MapLogic.HighlightModes.Highlight, false);
            }
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            if (!Document.Map.IsConnected(true))
            {
                return;
            }
            FeatureList features = new FeatureList();
            foreach (ListViewItem lvItem in lvStartStopFeatures.SelectedItems)
            {
                features.Add((Feature)lvItem.Tag);
            }
            if (features.Count > 0)
            {
                // Same call as btnHighlight but with true as the last argument, followed straight
                // away by clearing the highlight.
                Document.Map.HighlightFeatures(features, MapLogic.HighlightModes.Highlight, true);
                Document.Map.UnhighlightFeatures();
            }
        }
        private void InitializeUI()
        {
            // Both buttons stay disabled until the first DataChanged, which enables them from the
            // data.
            btnStopFeature.Enabled = false;
            btnEndFeature.Enabled = false;
            btnStartFeature.Image = IconAsImage.GetIconAsImage(SELECT_START_FEATURE);
            btnStopFeature.Image = IconAsImage.GetIconAsImage(SELECT_STOP_FEATURE);
            btnEndFeature.Image = IconAsImage.GetIconAsImage(SELECT_END_FEATURE);
            btnRemove.Image = IconAsImage.GetIconAsImage(DELETE);
            btnHighlight.Image = IconAsImage.GetIconAsImage(HIGHLIGHT_FEATURE);
            btnZoom.Image = IconAsImage.GetIconAsImage(ZOOM_IN_SELECTED);
            // The image order must match the indices 0, 1 and 2 used for start, stop and end items
            // in Data_DataChanged.
            ImageList imgList = new ImageList();
            imgList.Images.Add(IconAsImage.GetIconAsImage(SELECT_START_FEATURE));
            imgList.Images.Add(IconAsImage.GetIconAsImage(SELECT_STOP_FEATURE));
            imgList.Images.Add(IconAsImage.GetIconAsImage(SELECT_END_FEATURE));
            lvStartStopFeatures.SmallImageList = imgList;
            lvStartStopFeatures.LargeImageList = imgList;
            // The stop-condition control is hosted only when condition data exists. Otherwise the
            // panel is collapsed and hidden.
            if (data.AssembleStopConditionData != null)
            {
                AssembleStopConditionControlDesktop assembleStopConditionControlDesktop =
                    new AssembleStopConditionControlDesktop(data.AssembleStopConditionData);
                assembleStopConditionControlDesktop.Dock = DockStyle.Fill;
                expandablePanelStopCondition.PanelContent.Controls.Add(assembleStopConditionControlDesktop);
            }
            else
            {
                expandablePanelStopCondition.Expanded = false;
                expandablePanelStopCondition.Visible = false;
            }

            expandablePanelStopCondition.ExpandImage = IconAsImage.GetIconAsImage(EXPAND_IMG);
            expandablePanelStopCondition.CollapseImage = IconAsImage.GetIconAsImage(COLLAPSE_IMG);
        }

        /// <summary>
        /// newFeatureClass is null only before the first pick, so the message box appears only on
        /// later passes. It shows the message from the validator's last rejection and then prompts
        /// again. A cancelled pick returns null, and the caller then does nothing.
        /// </summary>
        private Feature SelectStartFeature()
        {
            Feature newFeature;
            FeatureClass newFeatureClass = null;
            string validationMessage = null;
            int newId;
            int newClassId;
            do
            {
                if (newFeatureClass != null)
                {
                    WorkflowSupport.ShowMessageBox(validationMessage, MessageBoxIcon.Information);
                }
                if (!Document.Map.ChooseFeature(Resources.SelectStartFeature, out newFeature, out newFeatureClass, out newId, out newClassId))
                {
                    return null;
                }
            }
            while (!data.IsValidStartFeature(newFeature, out validationMessage));   // Ensures valid feature or cancel process
            return newFeature;
        }

        /// <summary>
        /// Same pick-and-validate loop as SelectStartFeature, but with the stop-feature prompt and
        /// validator.
        /// </summary>
        private Feature SelectStopFeature()
        {
            Feature newFeature;
            FeatureClass newFeatureClass = null;
            string validationMessage = null;
            int newId;
            int newClassId;
            do
            {
                if (newFeatureClass != null)
                {
                    WorkflowSupport.ShowMessageBox(validationMessage, MessageBoxIcon.Information);
                }
                if (!Document.Map.ChooseFeature(Resources.SelectStopFeature, out newFeature, out newFeatureClass, out newId, out newClassId))
                {
                    return null;
                }
            }
            while (!data.IsValidStopFeature(newFeature, out validationMessage));    // Ensures valid feature or cancel process
            return newFeature;
        }

        /// <summary>
        /// Same loop, with the end-feature prompt and validator.
        /// </summary>
        private Feature SelectEndFeature()
        {
            Feature newFeature;
            FeatureClass newFeatureClass = null;
            string validationMessage = null;
            int newId;
            int newClassId;
            do
            {
                if (newFeatureClass != null)
                {
                    WorkflowSupport.ShowMessageBox(validationMessage, MessageBoxIcon.Information);
                }
                if (!Document.Map.ChooseFeature(Resources.SelectEndFeature, out newFeature, out newFeatureClass, out newId, out newClassId))
                {
                    return null;
                }
            }
            while (!data.IsValidEndFeature(newFeature, out validationMessage));     // Ensures valid feature or cancel process
            return newFeature;
        }
    }
}
