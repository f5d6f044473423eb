/*
 * Lets the user choose how a cross-section template is maintained: from scratch, from an existing
 * template (optionally with segments picked on the map that use it), or by redefining an existing
 * template. Radio button clicks store the option in the shared MaintainOptionData and call
 * UpdateControls, which enables the matching controls and resets the selected model and segments.
 * Button, combo box and tool strip handlers run their work through Application.Interaction. Those
 * handlers compare the picked segments' FID_TEMPLATE with the selected model and keep
 * contextData.SelectedSegments and the grid rows in step. Handlers on the EL_SEGMENT feature
 * class, attached on Load and detached when the workflow container closes, drop listed segments
 * that are deleted or whose template changes. In redefine mode the control also records whether
 * the template is in use and whether any segment using it is invalid.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.GridView.Matrix;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.ImageResources.Web;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Web workflow page whose results are left in the MaintainOptionData it was built with, not
    /// returned from any method.
    /// </summary>
    internal class MaintainOptionCtrlWeb : WorkflowUserControlWeb
    {
        /// <summary>
        /// Shared workflow data, the same instance handed to the base constructor; this control
        /// writes UserOption, SelectedModel, SelectedSegments, HasInvalidSegment and
        /// IsTemplateBeingUsed into it.
        /// </summary>
        private MaintainOptionData contextData;

        //COMBOBOX_TAG's value should be identified in case of the combobox selection changed. 
        //refer to comboBoxModel_SelectedIndexChanged & modelComboBox_Interaction
        private const int COMBOBOX_TAG_FROMEXISTING = 1;
        /// <summary>
        /// These values are stored in each model combo box's Tag by InitControls;
        /// modelComboBox_Interaction unboxes the Tag as int, so both combos must carry an int
        /// there.
        /// </summary>
        private const int COMBOBOX_TAG_REDEFINE = 2;

        /// <summary>
        /// Disposed in Dispose only when not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxMain;
        private RadioButton radioButtonFromScratch;
        private RadioButton radioButtonFromExisting;
        private RadioButton radioButtonRedefine;
        private Autodesk.Map.IM.Forms.Label labelFromScratch;
        private Autodesk.Map.IM.Forms.Label labelFromExisting;
        private Autodesk.Map.IM.Forms.Label labelRedefine;
        private Autodesk.Map.IM.Forms.Label labelWarnMessage;
        private Autodesk.Map.IM.Forms.Label labelWarnIcon;
        private GroupBox groupBoxSelectSegments;
        private Button buttonChooseFromExisting;
        private ComboBox comboBoxModelFromExisting;
        private ComboBox comboBoxModelRedefine;
        /// <summary>
        /// One FeaturePropertyItem row per entry in contextData.SelectedSegments; every add and
        /// remove path updates both together.
        /// </summary>
        private TBGridViewWeb listViewSegments;
        /// <summary>
        /// Holds the remove, highlight and zoom buttons, which act on the grid's selected rows; it
        /// is enabled only while a row is selected and the grid is not empty.
        /// </summary>
        private ToolStrip toolStripRight;
        private ToolStripButton toolStripButtonZoom;
        private ToolStripButton toolStripButtonHighlight;
        private ToolStripButton toolStripButtonRemove;
        /// <summary>
        /// Holds the select-from-map button; it is enabled only in the FromExisting option once a
        /// model is known.
        /// </summary>
        private ToolStrip toolStripLeft;
        private ToolStripButton toolStripButtonSelect;

        public MaintainOptionCtrlWeb(MaintainOptionData workflowData)
            : base(workflowData)
        {
            // Must run before InitControls, which sets icons, tags and items on the controls
            // created here.
            InitializeComponent();

            // Assigned before InitControls because UpdateControls and InitComboboxItems read
            // UserOption and Models from it.
            contextData = workflowData;

            InitControls();

            // Feature-class events are attached on Load rather than here, and are paired with the
            // detach in WorkflowContainer_Closed.
            Load += new EventHandler(MaintainOptionCtrlWeb_Load);
        }

        #region event handler
        /// <summary>
        /// This method will be called In 2 conditions:
        /// 1. select from combobox 
        /// 2. select a model while adding segment at map.
        /// </summary>
        private void modelComboBox_Interaction(object sender, InteractionEventArgs e)
        {
            // e.Data carries the combo box passed as sender by comboBoxModel_SelectedIndexChanged;
            // a SelectedIndex of -1, as set when a pick is rejected, makes the handler do nothing.
            ComboBox modelComboBox = e.Data as ComboBox;
            if (modelComboBox != null && modelComboBox.Items.SelectedIndex != -1)
            {
                Feature selectedModel = modelComboBox.Items.SelectedTag as Feature;
                if (selectedModel != null)
                {
                    // Segments gathered earlier were matched against the previous model's
                    // template, so a new model discards them.
                    contextData.SelectedModel = selectedModel;
                    contextData.SelectedSegments.Clear();

                    // The grid is cleared only while it is enabled; when disabled, UpdateControls
                    // has already emptied it.
                    if (listViewSegments.Enabled)
                    {
                        listViewSegments.Items.Clear();
                        //when model is changed, the listview should be cleared too
                        // do not need to setfeature list
                    }

                    //only when the option is from existing, the toolStripLeft will be enabled
                    toolStripLeft.Enabled = contextData.UserOption == MaintainOptionData.OptionType.FromExisting;
                }

                // The invalid-segment flag is reset on every selection and is recomputed only for
                // the redefine combo when its template is in use.
                contextData.HasInvalidSegment = false;
                // if check invalid segments for template only when the template is being used in the redefine's combobox. 
                if ((COMBOBOX_TAG_REDEFINE == (int)modelComboBox.Tag) && DetermineTemplateBeingUsed())
                {
                    // Runs after DetermineTemplateBeingUsed has shown the warning label, so the
                    // first invalid segment's message can replace its text.
                    CheckSegmentsValidity();
                }
            }
        }

        private void comboBoxModel_SelectedIndexChanged(object sender, ComboBoxEventArgs e)
        {
            // Passes the combo box itself as the interaction data so one handler can serve both
            // combos and tell them apart by Tag.
            Application.Interaction(new InteractionEventHandler(modelComboBox_Interaction), sender);
        }

        private void buttonChooseFromExisting_Click(object sender, EventArgs e)
        {
            // In the FromExisting option the picked segments decide which model the combo should
            // show.
            Application.Interaction(new InteractionEventHandler(ChooseSegmentFeature_Interaction));
        }

        /// <summary>
        /// Lets the user pick segments; if they all share one template, the FromExisting combo is
        /// kept when its model matches, otherwise the first item with that FID_TEMPLATE is
        /// selected, and new segments are appended. Example: the combo shows a model with
        /// FID_TEMPLATE 7 and the picked segments use 9; the list is cleared, the item with
        /// template 9 is selected, and the segments are added.
        /// </summary>
        private void ChooseSegmentFeature_Interaction(object sender, InteractionEventArgs e)
        {
            // choose segments
            FeatureItemCollection<ISegment> selectedSegments = ChooseSegments();

            // A cancelled or empty pick leaves the model, list and tool strips unchanged.
            if (selectedSegments.Count > 0)
            {
                // determine if segments share same template
                long templateJunctionFid;
                // On success templateJunctionFid holds the one template the picked segments share.
                if (TemplateHelper.IsSegmentsShareSameTemplate(selectedSegments.GetFeatures(), out templateJunctionFid))
                {
                    bool shouldChangeModel = true;
                    // determine if the model is corresponding to selected segments.
                    Feature selectedModel = comboBoxModelFromExisting.Items.SelectedTag as Feature;
                    if (selectedModel != null)
                    {
                        contextData.SelectedModel = selectedModel;

                        Attribute templateAttribute = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                        // Segments already listed belong to the old model, so a mismatch empties
                        // both the data list and the grid before the new ones are added.
                        if (templateAttribute.ValueLong != templateJunctionFid) // selected model is not corresponding to selected segments.
                        {
                            // these two roows are bound.
                            // so do not set the reference.
                            contextData.SelectedSegments.Clear();
                            listViewSegments.Items.Clear();
                        }

                        // if selected segments share the same template as selected model
                        if (templateAttribute.ValueLong == templateJunctionFid)
                        {
                            // The combo already matches, so the new segments are merged into the
                            // existing list.
                            shouldChangeModel = false;
                        }
                    }

                    if (shouldChangeModel) // move selection to matched model
                    {
                        // set the selected event to be null.
                        this.comboBoxModelFromExisting.SelectionChanged -= new ComboBoxEventHandler(this.comboBoxModel_SelectedIndexChanged);

                        // The first item whose FID_TEMPLATE matches wins; if none matches,
                        // SelectedModel keeps whatever was set above and the segments are still
                        // added.
                        foreach (KeyValueItem keyValue in comboBoxModelFromExisting.Items)
                        {
                            Feature feature = keyValue.Tag as Feature;
                            if (feature != null)
                            {
                                Attribute templateAttribute = feature.Attributes.Get("FID_TEMPLATE");
                                if (templateAttribute.ValueLong == templateJunctionFid)
                                {
                                    comboBoxModelFromExisting.Items.SelectedItem = keyValue;
                                    // the model Combobox is managed by server.
                                    comboBoxModelFromExisting.ManagedByServer = true;
                                    contextData.SelectedModel = feature;
                                    break;
                                }
                            }
                        } 
                        
                        // Re-attach exactly once to balance the detach above; otherwise combo
                        // changes would stop updating the model.
                        this.comboBoxModelFromExisting.SelectionChanged += new ComboBoxEventHandler(this.comboBoxModel_SelectedIndexChanged);
                    }

                    //Add selected segments into the list view
                    foreach (ISegment segment in selectedSegments)
                    {
                        // Matching by FID skips segments already listed, so picking the same
                        // segment twice yields one row.
                        if (!contextData.SelectedSegments.Contains(segment.FID))
                        {
                            contextData.SelectedSegments.Add(segment.Feature);
                            AddSegmentIntoListView(segment);
                        }
                    }

                    if (!toolStripLeft.Enabled)
                    {
                        // A successful pick makes the select-from-map button usable for adding
                        // more segments.
                        toolStripLeft.Enabled = true;
                    }
                }
                // if template is not shared among segments
                else
                {
                    // show warning message.
                    ElectricHelper helper = ElectricHelper.GetInstance(contextData.Document.Connection) as ElectricHelper;
                    // Segments with mixed templates fit no single model, so the combo selection,
                    // model, segment list and grid are all reset and map selection is disabled.
                    helper.ShowMessageToUser(Resources.WarnMessage_SelectedSegmentsShouldShareSameTemplate, false);
                    // If this raises the selection event, modelComboBox_Interaction ignores it
                    // because the index is -1.
                    comboBoxModelFromExisting.Items.SelectedIndex = -1;
                    contextData.SelectedModel = null;

                    contextData.SelectedSegments.Clear();
                    listViewSegments.Items.Clear();
                    if (toolStripLeft.Enabled)
                    {
                        toolStripLeft.Enabled = false;
                    }
                }
            }
        }


        private void toolStripButtonHighlight_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(toolstripHighlight_Interaction));
        }

        private void toolstripHighlight_Interaction(object sender, InteractionEventArgs e)
        {
            // A HashSet collects each segment once; rows that are not feature rows, or whose
            // feature does not resolve to a segment, are skipped.
            HashSet<IGeometryFeatureItem> highlightedSegments = new HashSet<IGeometryFeatureItem>();
            foreach (DynamicPropertyItem item in listViewSegments.SelectedItems)
            {
                FeaturePropertyItem fpItem = item as FeaturePropertyItem;
                if (fpItem != null)
                {
                    ISegment segment = Segment.Get(fpItem.Feature);
                    if (segment != null)
                    {
                        highlightedSegments.Add(segment as IGeometryFeatureItem);
                    }
                }
            }

            contextData.EletricHelper.HighlightFeatures(highlightedSegments, true);
        }

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(toolStripRemove_Interaction));
        }

        /// <summary>
        /// After confirmation, removes every selected row from the grid and its feature from
        /// SelectedSegments; declining changes nothing.
        /// </summary>
        private void toolStripRemove_Interaction(object sender, InteractionEventArgs e)
        {
            ElectricHelper helper = ElectricHelper.GetInstance(contextData.Document.Connection) as ElectricHelper;
            if (helper.ShowConfirmMessageBox(Resources.WarnMessage_RemoveSelectedSegmentConfirmation))
            {
                // Rows are gathered first and removed in a second pass, so the grid's collections
                // are not changed while SelectedItems is being enumerated.
                List<DynamicPropertyItem> segmentItems = new List<DynamicPropertyItem>();
                foreach (DynamicPropertyItem item in listViewSegments.SelectedItems)
                {
                    FeaturePropertyItem fpItem = item as FeaturePropertyItem;
                    if (fpItem != null)
                    {
                        contextData.SelectedSegments.Remove(fpItem.Feature);
                    }

                    // Rows without a feature are still removed from the grid, though they have
                    // nothing to remove from SelectedSegments.
                    segmentItems.Add(item);
                }

                foreach (var item in segmentItems)
                {
                    listViewSegments.Items.Remove(item);
                }

                // With no rows left there is nothing for remove, highlight or zoom to act on.
                if (listViewSegments.Items.Count == 0)
                {
                    toolStripRight.Enabled = false;
                }

                this.WorkflowContainer.Refresh();
            }
        }

        /// <summary>
        /// Keeps at most one selected item in the grid, so the right tool strip always acts on the
        /// most recently selected row; deselecting disables that tool strip.
        /// </summary>
        private void listViewSegments_RowSelected(object sender, Autodesk.Map.IM.Forms.UserControls.GridView.Matrix.Matrix.RowSelectedEventArgs e)
        {
            if (e.Row.Selected)
            {
                //Need to clear selected items first!
                listViewSegments.SelectedItems.Clear();
                // Replacing rather than adding means highlight, zoom and remove act on this row
                // alone.
                listViewSegments.SelectedItems.Add(e.Row.DataBoundItem as DynamicPropertyItem);
                toolStripRight.Enabled = true;
                toolStripRight.ManagedByServer = true; // so when disable toolstrip, server will receive the message.
            }
            else
            {
                toolStripRight.Enabled = false;
                toolStripRight.ManagedByServer = true; // so when disable toolstrip, server will receive the message.
            }
        }

        private void toolStripButtonZoom_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(toolStripZoom_Interaction));
        }

        private void toolStripZoom_Interaction(object sender, InteractionEventArgs e)
        {
            // Collects the segments of the selected rows in the same way as
            // toolstripHighlight_Interaction and hands them to
            // contextData.EletricHelper.HighlightFeatures.
            HashSet<IGeometryFeatureItem> zoomedSegments = new HashSet<IGeometryFeatureItem>();
            foreach (DynamicPropertyItem item in listViewSegments.SelectedItems)
            {
                FeaturePropertyItem fpItem = item as FeaturePropertyItem;
                if (fpItem != null)
                {
                    ISegment segment = Segment.Get(fpItem.Feature);
                    if (segment != null)
                    {
                        zoomedSegments.Add(segment as IGeometryFeatureItem);
                    }
                }
            }

            contextData.EletricHelper.HighlightFeatures(zoomedSegments, true);
        }

        private void toolStripButtonSelect_Click(object sender, EventArgs e)
        {
            Application.Interaction(new InteractionEventHandler(SelectFromMap_Interaction));
        }

        /// <summary>
        /// Adds picked segments only when they share a template equal to the FromExisting combo's
        /// model; unlike ChooseSegmentFeature_Interaction it never changes the model. Example: a
        /// model with FID_TEMPLATE 7 and picked segments on 7 adds the new rows; segments on 9 show
        /// a warning naming the combo's value; mixed templates show the shared-template warning.
        /// </summary>
        private void SelectFromMap_Interaction(object sender, InteractionEventArgs e)
        {
            if (contextData.SelectedModel != null)
            {
                FeatureItemCollection<ISegment> fiSegments = ChooseSegments();

                if (fiSegments.Count > 0)
                {
                    // determine if segments share same template
                    long templateJunctionFid;
                    if (TemplateHelper.IsSegmentsShareSameTemplate(fiSegments.GetFeatures(), out templateJunctionFid))
                    {
                        // SelectedModel is refreshed from the combo so it follows what the user
                        // currently sees.
                        Feature model = comboBoxModelFromExisting.Items.SelectedTag as Feature;
                        // With no combo selection the picked segments are dropped without a
                        // message.
                        if (model != null)
                        {
                            // determine if the model is corresponding to selected segments.
                            contextData.SelectedModel = model;
                            Attribute templateAttribute = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                            if (templateAttribute.ValueLong == templateJunctionFid)//model corresponding with segments
                            {
                                foreach (ISegment segment in fiSegments)
                                {
                                    if (!contextData.SelectedSegments.Contains(segment.FID))
                                    {
                                        contextData.SelectedSegments.Add(segment.Feature);
                                        AddSegmentIntoListView(segment);
                                    }
                                }
                            }
                            else //model doesn't corresponding with segments
                            {
                                ElectricHelper helper = ElectricHelper.GetInstance(contextData.Document.Connection) as ElectricHelper;
                                helper.ShowMessageToUser(String.Format(Resources.WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel,
                                                                              comboBoxModelFromExisting.SelectedValue), false);
                                return;
                            }
                        }
                    }
                    // if template is not shared among segments
                    else
                    {
                        ElectricHelper helper = ElectricHelper.GetInstance(contextData.Document.Connection) as ElectricHelper;
                        helper.ShowMessageToUser(Resources.WarnMessage_SelectedSegmentsShouldShareSameTemplate, false);
                    }
                }
            }
        }

        private void radioButton_Click(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Only the button that ends up checked acts; its Tag holds the OptionType set in
            // InitControls, which the cast relies on.
            if (radioButton.Checked)
            {
                contextData.UserOption = (MaintainOptionData.OptionType)radioButton.Tag;
                // UpdateControls resets the model and segment list, so switching options discards
                // earlier picks.
                UpdateControls(contextData.UserOption);
            }
        }

        private void segmentFc_Updated(object sender, Autodesk.Map.IM.Events.FeatureEventArgs e)
        {
            // Membership is tested with the feature here and with the FID in segmentFc_Deleted.
            if (contextData.SelectedSegments.Contains(e.Feature))
            {
                Feature selectedModel = contextData.SelectedModel;
                if (selectedModel == null)
                {
                    return;
                }

                Attribute modelTemplateAttribute = selectedModel.Attributes.Get("FID_TEMPLATE");
                Attribute featureTemplateAttribute = e.Feature.Attributes.Get("FID_TEMPLATE");

                // A listed segment that now uses a different template than the selected model no
                // longer belongs in the list.
                if (modelTemplateAttribute.ValueLong != featureTemplateAttribute.ValueLong)
                {
                    RemoveSegmentFromListViewAndContextData(e.FID);
                }
            }
        }

        private void segmentFc_Deleted(object sender, Autodesk.Map.IM.Events.FidEventArgs e)
        {
            //remove from the selected segments
            if (contextData.SelectedSegments.Contains(e.FID))
            {
                // A deleted segment can no longer be applied to, so it is removed from both the
                // grid and the data.
                RemoveSegmentFromListViewAndContextData(e.FID);
            }
        }

        private void MaintainOptionCtrlWeb_Load(object sender, EventArgs e)
        {
            // Closing the container undoes the subscriptions made below, so the feature class
            // holds no handlers into this control after the workflow ends.
            this.WorkflowContainer.Closed += WorkflowContainer_Closed;

            FeatureClass segementFc = contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            // Watches all EL_SEGMENT deletes and updates; the handlers act only on segments that
            // are in SelectedSegments.
            segementFc.Deleted += new Autodesk.Map.IM.Events.FidEventHandler(segmentFc_Deleted);
            segementFc.Updated += new Autodesk.Map.IM.Events.FeatureEventHandler(segmentFc_Updated);
        }

        private void WorkflowContainer_Closed(object sender, EventArgs e)
        {
            FeatureClass segementFc = contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            // A new delegate for the same method on the same instance compares equal, so these
            // removals detach the handlers added on Load.
            segementFc.Deleted -= new Autodesk.Map.IM.Events.FidEventHandler(segmentFc_Deleted);
            segementFc.Updated -= new Autodesk.Map.IM.Events.FeatureEventHandler(segmentFc_Updated);

            // The handler removes itself so closing twice does not run the detach again.
            this.WorkflowContainer.Closed -= WorkflowContainer_Closed;
        }

        #endregion
        /// <summary>
        /// Common handoff from all workflows. Initialize controls
        /// </summary>
        private void InitControls()
        {
            //Only after all controls are initialized, update the controls content
            this.toolStripButtonSelect.Icon = ImageNames.New_Select24.ToString();
            // Icon names are the ImageNames enum values turned into strings.
            this.toolStripButtonRemove.Icon = ImageNames.C24_Delete.ToString();
            this.toolStripButtonHighlight.Icon = ImageNames.Highlight_Realizations.ToString();
            this.toolStripButtonZoom.Icon = ImageNames.ZoomToFeature.ToString();

            // These tags are read back and cast to OptionType by radioButton_Click.
            radioButtonFromScratch.Tag = MaintainOptionData.OptionType.FromScratch;
            radioButtonFromExisting.Tag = MaintainOptionData.OptionType.FromExisting;
            radioButtonRedefine.Tag = MaintainOptionData.OptionType.Redefine;
            //The tag should be identified in handling comboBoxSelectionChanged event.  
            comboBoxModelRedefine.Tag = COMBOBOX_TAG_REDEFINE;
            comboBoxModelFromExisting.Tag = COMBOBOX_TAG_FROMEXISTING;

            // Both combos are filled from contextData.Models before UpdateControls reads their
            // selection.
            InitComboboxItems(comboBoxModelFromExisting);
            InitComboboxItems(comboBoxModelRedefine);
            InitGridViewColumns(listViewSegments);
            // Applies the option already stored in contextData to the freshly built controls.
            UpdateControls(contextData.UserOption);
        }

        private void InitGridViewColumns(TBGridViewWeb gridView)
        {
            var moduleFeatureClassSegment = WorkflowSupport.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            // A sample item wrapping an EL_SEGMENT feature built with FID -1 tells the grid which
            // item type it shows, without a real row.
            FeaturePropertyItem fpItem = new Autodesk.Map.IM.Forms.UserControls.DataBinding.FeaturePropertyItem(new Autodesk.Map.IM.Data.Feature(moduleFeatureClassSegment, -1L));
            gridView.SupportedDynamicPropertyItems = new DynamicPropertyItem[] { fpItem };

            // The order here becomes the display order: PlaceHolder 0, FID 1, FID_TEMPLATE 2.
            string[] visibleColumn = { "PlaceHolder", "FID", "FID_TEMPLATE" };

            gridView.Document = WorkflowSupport.Document;

            //set all the columns invisible by default; only the specified columns can be visible afterwards. (#130643) 
            int index = 0;
            // Everything starts hidden except image columns, which stay visible.
            foreach (ITBGridColumn column in gridView.Columns)
            {
                column.Visible = false;

                if (column is MatrixImageColumn)
                {
                    column.Visible = true;
                }
            }

            foreach (string columnName in visibleColumn)
            {
                // A missing name is skipped without using an index, so later columns close up;
                // without PlaceHolder, FID gets 0 and FID_TEMPLATE gets 1.
                ITBGridColumn column = gridView.Columns[columnName];
                if (column != null)
                {
                    column.DisplayIndex = index++;
                    column.Visible = true;

                    if (column.Name.Equals("FID_TEMPLATE"))
                    {
                        column.Caption = Resources.WorkflowMaintainWebGridViewCaptionSegmentModel;  //"Template";
                    }
                }
            }

            // Applies the visibility, order and caption changes made above.
            gridView.ResetColumns();
        }

        /// <summary>
        /// Add all avaible templates in db into Combobox
        /// </summary>
        /// <param name="target">Combobox</param>
        private void InitComboboxItems(ComboBox target)
        {
            // Cleared first so a repeat call does not duplicate items.
            target.Items.Clear();
            foreach (Feature feature in contextData.Models)
            {
                AddComboBoxItem(feature, target);
            }
        }

        /// <summary>
        /// Append a template into Combobox
        /// </summary>
        /// <param name="feature">template to be added</param>
        /// <param name="target">Combobox</param>
        private void AddComboBoxItem(Feature feature, ComboBox target)
        {
            if (feature != null && target != null)
            {
                // Items are keyed by the FID as text, so a duplicate FID in Models keeps only the
                // first; null features or targets are ignored.
                if (target.Items.ContainsKey(feature.FID.ToString()))
                {
                    return;
                }
                // The Feature is stored as the item's Tag, which SelectedTag returns in the
                // selection handlers.
                target.Items.Add(feature.FID.ToString(), MaintainOptionData.GetFeatureName(feature), feature);
            }
        }

        /// <summary>
        /// Update every controls according the current selected option
        /// </summary>
        /// <param name="option">Selected option</param>
        private void UpdateControls(MaintainOptionData.OptionType option)
        {
            //Combo box for selecting templates from exising sample
            comboBoxModelFromExisting.Enabled = option == MaintainOptionData.OptionType.FromExisting;
            //Button for atlas select
            buttonChooseFromExisting.Enabled = option == MaintainOptionData.OptionType.FromExisting;
            //Groupbox for listview which contains selected segments
            groupBoxSelectSegments.Enabled = option == MaintainOptionData.OptionType.FromExisting;

            // Any earlier row selection is meaningless after an option change, so the row tools
            // start disabled.
            toolStripRight.Enabled = false;
            //Combo box for selecting template to be redefined
            comboBoxModelRedefine.Enabled = option == MaintainOptionData.OptionType.Redefine;

            //Warning message for redefine combobox
            labelWarnMessage.Visible = false;
            labelWarnIcon.Visible = false;

            // The group is disabled for every option except FromExisting, and its rows are
            // discarded then.
            if (false == groupBoxSelectSegments.Enabled)
            {
                listViewSegments.Items.Clear();
            }

            // Model and segments are reset and then rebuilt from the enabled combo, which keeps
            // its previous selection across option changes.
            contextData.SelectedModel = null;
            contextData.SelectedSegments.Clear();

            contextData.HasInvalidSegment = false;

            if (comboBoxModelFromExisting.Enabled)
            {
                // The model comes from whatever the FromExisting combo still shows; null if
                // nothing is selected.
                contextData.SelectedModel = GetSelectedModelFromComboBox(comboBoxModelFromExisting);
            }
            else if (comboBoxModelRedefine.Enabled)
            {
                contextData.SelectedModel = GetSelectedModelFromComboBox(comboBoxModelRedefine);
                // Redefine runs the usage check first; only an in-use template gets the validity
                // check, matching modelComboBox_Interaction.
                if (DetermineTemplateBeingUsed())
                {
                    CheckSegmentsValidity();
                }
            }

            // Map selection needs both the FromExisting option and a model to compare segment
            // templates against.
            toolStripLeft.Enabled = ((option == MaintainOptionData.OptionType.FromExisting) && (contextData.SelectedModel != null));
        }

        /// <summary>
        /// Get the selected model from given Combobox
        /// </summary>
        /// <param name="target">Combobox</param>
        /// <returns>Model selected</returns>
        private Feature GetSelectedModelFromComboBox(ComboBox target)
        {
            Feature template = null;
            // Returns null when nothing is selected or the tag is not a Feature.
            if (target.Items.SelectedItem != null)
            {
                template = target.Items.SelectedTag as Feature;
            }

            return template;
        }

        /// <summary>
        /// Determine whether the selected template is being used by EL_SEGMENT
        /// </summary>
        /// <returns>true if the template is being used</returns>
        private bool DetermineTemplateBeingUsed()
        {
            // Without a model nothing is queried and false is returned, leaving
            // IsTemplateBeingUsed unchanged.
            if (contextData.SelectedModel != null)
            {
                Attribute templateAttribute = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                // The answer is kept in the shared data, where a null result means the query gave
                // no answer.
                contextData.IsTemplateBeingUsed = TemplateHelper.IsTemplateBeingUsedByAnySegments(contextData.Document.Connection, templateAttribute.ValueLong);
                // A null answer returns false and leaves the warning label and icon as they were.
                if (contextData.IsTemplateBeingUsed != null)
                {
                    labelWarnMessage.Text = string.Format(Resources.WarnMessage_TemplateHasBeenUsed, comboBoxModelRedefine.SelectedValue);
                    // Label and icon are shown only when the template is in use and hidden when it
                    // is not.
                    labelWarnMessage.Visible = labelWarnIcon.Visible = (bool)contextData.IsTemplateBeingUsed;

                    return (bool)contextData.IsTemplateBeingUsed;
                }
            }

            return false;
        }

        /// <summary>
        /// Check validation of all segments using the given template
        /// If any segments are invalid, the warning message should be shown prior to finish the proper commit.
        /// </summary>
        private void CheckSegmentsValidity()
        {
            // Checks each segment that uses the model's template, stopping at the first invalid
            // one. Example: segment 101 valid and 102 invalid sets the flag, writes 102 and its
            // message into the label and highlights 102; later segments are not checked.
            if (contextData.SelectedModel != null)
            {
                Attribute templateAttribute = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                ICollection<ISegment> currentSegments = TemplateHelper.GetSegmentsByTemplate(contextData.Document.Connection, templateAttribute.ValueLong);
                if (currentSegments != null)
                {
                    string msg;
                    bool isInvalid = false;
                    foreach (ISegment segment in currentSegments)
                    {
                        if (!segment.IsValid(true, out msg))
                        {
                            isInvalid = true;

                            // Callers run this only after DetermineTemplateBeingUsed returned
                            // true, which has already made the warning label visible.
                            labelWarnMessage.Text = string.Format(Resources.errorMsg_InvalidSegment, segment.FID, msg);
                            contextData.EletricHelper.HighlightFeatures(new FeatureList(((IGeometryFeatureItem)segment).GeomFeature), true);
                            break;
                        }
                    }
                    // When the query returns null the flag is left unchanged; both callers reset
                    // it to false beforehand.
                    contextData.HasInvalidSegment = isInvalid;
                }
            }
        }

        /// <summary>
        /// Let user select segments.
        /// </summary>
        /// <returns>a feature item collection of expring segment</returns>
        private FeatureItemCollection<ISegment> ChooseSegments()
        {
            // get map prompt service
            FeatureItemCollection<ISegment> segments = new FeatureItemCollection<ISegment>(contextData.Document.Connection);
            // The map prompt is limited to EL_SEGMENT and given no extra filter.
            FeatureClass segmentClass = contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            List<FeatureClass> queryFeatureClass = new List<FeatureClass> { segmentClass };

            MapPromptFeatureListResult results = contextData.EletricHelper.SelectFeaturesFromMap(queryFeatureClass, null, Resources.SelectSegment);

            // A cancelled or empty prompt returns an empty collection, which every caller treats
            // as doing nothing.
            if (results.Status == MapPromptStatus.Okay && results.FeatureList.Count > 0)
            {
                foreach (Feature item in results.FeatureList)
                {
                    // Features that do not resolve to a segment are skipped.
                    ISegment segment = Segment.Get(item);
                    if (segment != null)
                    {
                        segments.Add(segment);
                    }
                }
            }

            return segments;
        }

        /// <summary>
        /// Add segment into List View
        /// </summary>
        /// <param name="segment"></param>
        private void AddSegmentIntoListView(ISegment segment)
        {
            if (segment != null)
            {
                // The row wraps the segment's own Feature, so
                // RemoveSegmentFromListViewAndContextData can find it by FID.
                FeaturePropertyItem segmentItem = new FeaturePropertyItem(segment.Feature);

                //set segment image
                var elSegmentFunction = ElectricExplorerFunctions.GetInstance(segment.FeatureClass.Connection) as ElectricExplorerFunctions;
                // The segment image is applied before the row is added to the grid.
                elSegmentFunction.FeatureImageApply_Segment(segmentItem);

                //Add into user interface
                listViewSegments.Items.Add(segmentItem);
                listViewSegments.ManagedByServer = true;
                
            }
        }

        private void RemoveSegmentFromListViewAndContextData(long segmentFid)
        {
            FeaturePropertyItem fp = null;
            // Stops at the first row with the FID, removing its feature from the data there; the
            // row itself leaves the grid after the loop so the collection is not changed
            // mid-enumeration.
            foreach (FeaturePropertyItem item in listViewSegments.Items)
            {
                Feature feature = item.Feature;

                if (feature != null && feature.FID == segmentFid)
                {
                    fp = item;
                    contextData.SelectedSegments.Remove(feature);
                    break;
                }
            }
            if (fp != null)
            {
                listViewSegments.Items.Remove(fp);

                // An empty grid leaves nothing for the row tools to act on.
                if (listViewSegments.Items.Count == 0)
                {
                    toolStripRight.Enabled = false;
                }

                WorkflowContainer.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; From scratch starts checked, all three radio buttons share
        /// radioButton_Click, and both model combos share comboBoxModel_SelectedIndexChanged, told
        /// apart by the Tag set in InitControls.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxMain = new GroupBox();
            this.radioButtonFromScratch = new RadioButton();
            this.radioButtonFromExisting = new RadioButton();
            this.radioButtonRedefine = new RadioButton();
            this.labelFromScratch = new Autodesk.Map.IM.Forms.Label();
            this.labelFromExisting = new Autodesk.Map.IM.Forms.Label();
            this.labelRedefine = new Autodesk.Map.IM.Forms.Label();
            this.labelWarnMessage = new Autodesk.Map.IM.Forms.Label();
            this.labelWarnIcon = new Autodesk.Map.IM.Forms.Label();
            this.groupBoxSelectSegments = new GroupBox();
            this.listViewSegments = new TBGridViewWeb();
            this.buttonChooseFromExisting = new Button();
            this.toolStripRight = new ToolStrip();
            this.toolStripButtonZoom = new ToolStripButton();
            this.toolStripButtonHighlight = new ToolStripButton();
            this.toolStripButtonRemove = new ToolStripButton();
            this.toolStripLeft = new ToolStrip();
            this.toolStripButtonSelect = new ToolStripButton();
            this.comboBoxModelFromExisting = new ComboBox();
            this.comboBoxModelRedefine = new ComboBox();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.radioButtonFromScratch);
            this.groupBoxMain.Controls.Add(this.radioButtonFromExisting);
            this.groupBoxMain.Controls.Add(this.comboBoxModelFromExisting);
            this.groupBoxMain.Controls.Add(this.radioButtonRedefine);
            this.groupBoxMain.Controls.Add(this.comboBoxModelRedefine);
            this.groupBoxMain.Controls.Add(this.labelFromScratch);
            this.groupBoxMain.Controls.Add(this.labelFromExisting);
            this.groupBoxMain.Controls.Add(this.labelRedefine);
            this.groupBoxMain.Controls.Add(this.groupBoxSelectSegments);
            this.groupBoxMain.Controls.Add(this.buttonChooseFromExisting);
            this.groupBoxMain.Controls.Add(this.labelWarnIcon);
            this.groupBoxMain.Controls.Add(this.labelWarnMessage);
            this.groupBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxMain.Location = new Point(0, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(270, 450);
            this.groupBoxMain.Text = "Options";
            // 
            // radioButtonFromScratch
            // 
            this.radioButtonFromScratch.Location = new Point(16, 10);
            this.radioButtonFromScratch.Name = "radioButtonFromScratch";
            this.radioButtonFromScratch.Size = new System.Drawing.Size(130, 24);
            this.radioButtonFromScratch.Text = "From scratch";
            this.radioButtonFromScratch.ManagedByServer = true;
            this.radioButtonFromScratch.Checked = true;
            this.radioButtonFromScratch.AllowClickEvent = true;
            this.radioButtonFromScratch.Click += new EventHandler(this.radioButton_Click);
            // 
            // radioButtonFromExisting
            // 
            this.radioButtonFromExisting.Location = new Point(16, 56);
            this.radioButtonFromExisting.Name = "radioButtonFromExisting";
            this.radioButtonFromExisting.Size = new System.Drawing.Size(135, 24);
            this.radioButtonFromExisting.Text = "From existing template";
            this.radioButtonFromExisting.AllowClickEvent = true;
            this.radioButtonFromExisting.Click += new EventHandler(this.radioButton_Click);
            // 
            // radioButtonRedefine
            // 
            this.radioButtonRedefine.Location = new Point(16, 310);
            this.radioButtonRedefine.Name = "radioButtonRedefine";
            this.radioButtonRedefine.Size = new System.Drawing.Size(150, 24);
            this.radioButtonRedefine.Text = "Redefine existing template";
            this.radioButtonRedefine.AllowClickEvent = true;
            this.radioButtonRedefine.Click += new EventHandler(this.radioButton_Click);
            // 
            // labelFromScratch
            // 
            this.labelFromScratch.Location = new Point(20, 36);
            this.labelFromScratch.Name = "labelFromScratch";
            this.labelFromScratch.Size = new System.Drawing.Size(240, 25);
            this.labelFromScratch.Text = "Create a new cross section template from scratch";
            // 
            // labelFromExisting
            // 
            this.labelFromExisting.Location = new Point(20, 82);
            this.labelFromExisting.Name = "labelFromExisting";
            this.labelFromExisting.Size = new System.Drawing.Size(240, 120);
            this.labelFromExisting.Text = "Create a new cross section template from an existing template. You can also apply the modified template to selected segments that are using the template.";
            // 
            // labelRedefine
            // 
            this.labelRedefine.Location = new Point(20, 336);
            this.labelRedefine.Name = "labelRedefine";
            this.labelRedefine.Size = new System.Drawing.Size(240, 40);
            this.labelRedefine.Text = "Redefine an existing template. The existing one will be overwritten.";
            // 
            // labelWarnMessage
            // 
            this.labelWarnMessage.Location = new Point(20, 380);
            this.labelWarnMessage.Name = "labelWarnMessage";
            this.labelWarnMessage.Size = new System.Drawing.Size(240, 60);
            this.labelWarnMessage.Text = "Template is being used. You can just add child features or modify decoration features.";
            // 
            // labelWarnIcon
            // 
            this.labelWarnIcon.Location = new Point(6, 384);
            this.labelWarnIcon.Name = "labelWarnIcon";
            this.labelWarnIcon.Size = new System.Drawing.Size(18, 18);
            // 
            // toolStripRight
            // 
            this.toolStripRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.toolStripRight.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripRight.Items.Add(this.toolStripButtonRemove);
            this.toolStripRight.Items.Add(this.toolStripButtonHighlight);
            this.toolStripRight.Items.Add(this.toolStripButtonZoom);
            this.toolStripRight.Location = new Point(160, 135);
            this.toolStripRight.Name = "toolStripRight";
            this.toolStripRight.Size = new System.Drawing.Size(80, 25);
            this.toolStripRight.TabIndex = 2;
            this.toolStripRight.Text = "toolStrip1";
            // 
            // toolStripButtonZoom
            // 
            this.toolStripButtonZoom.DisplayStyle = default(ToolStripItemDisplayStyle);
            this.toolStripButtonZoom.TooltipText = "Zoom to selected segment";
            this.toolStripButtonZoom.Clicked += new EventHandler<EventArgs>(this.toolStripButtonZoom_Click);
            // 
            // toolStripButtonHighlight
            // 
            this.toolStripButtonHighlight.DisplayStyle = default(ToolStripItemDisplayStyle);
            this.toolStripButtonHighlight.TooltipText = "Highlight selected segment";
            this.toolStripButtonHighlight.Clicked += new EventHandler<EventArgs>(this.toolStripButtonHighlight_Click);
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = default(ToolStripItemDisplayStyle);
            this.toolStripButtonRemove.TooltipText = "Remove selected segment";
            this.toolStripButtonRemove.Clicked += new EventHandler<EventArgs>(this.toolStripButtonRemove_Click);
            // 
            // toolStripLeft
            // 
            this.toolStripLeft.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.toolStripLeft.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripLeft.Items.Add(this.toolStripButtonSelect);
            this.toolStripLeft.Location = new Point(4, 135);
            this.toolStripLeft.Name = "toolStripLeft";
            this.toolStripLeft.Size = new System.Drawing.Size(26, 25);
            this.toolStripLeft.TabIndex = 1;
            this.toolStripLeft.Text = "toolStrip1";
            // 
            // toolStripButtonSelect
            // 
            this.toolStripButtonHighlight.DisplayStyle = default(ToolStripItemDisplayStyle);
            this.toolStripButtonZoom.Width = 23;
            this.toolStripButtonSelect.TooltipText = "Select segment from map";
            this.toolStripButtonSelect.Clicked += new EventHandler<EventArgs>(this.toolStripButtonSelect_Click);
            // 
            // listViewSegments
            // 
            this.listViewSegments.Location = new Point(0, 10);
            this.listViewSegments.Name = "listViewSegments";
            this.listViewSegments.Size = new System.Drawing.Size(236, 120);
            this.listViewSegments.Text = "listViewSegments";
            this.listViewSegments.RowSelected += new EventHandler<Matrix.RowSelectedEventArgs>(this.listViewSegments_RowSelected);
            this.listViewSegments.Items.AllowEdit = false;
            this.listViewSegments.Items.AllowNew = false;
            this.listViewSegments.Items.AllowRemove = true;
            // 
            // groupBoxSelectSegments
            // 
            this.groupBoxSelectSegments.Controls.Add(this.toolStripRight);
            this.groupBoxSelectSegments.Controls.Add(this.toolStripLeft);
            this.groupBoxSelectSegments.Controls.Add(this.listViewSegments);
            this.groupBoxSelectSegments.Location = new Point(24, 140);
            this.groupBoxSelectSegments.Name = "groupBoxSelectSegments";
            this.groupBoxSelectSegments.Size = new System.Drawing.Size(240, 150);
            this.groupBoxSelectSegments.Text = "Select Segments";
            // 
            // buttonChooseFromExisting
            // 
            this.buttonChooseFromExisting.Location = new Point(220, 58);
            this.buttonChooseFromExisting.Name = "buttonChooseFromExisting";
            this.buttonChooseFromExisting.Size = new System.Drawing.Size(46, 22);
            this.buttonChooseFromExisting.Text = "Choose";
            this.buttonChooseFromExisting.Click += new EventHandler(this.buttonChooseFromExisting_Click);
            // 
            // comboBoxModelFromExisting
            // 
            this.comboBoxModelFromExisting.Location = new Point(160, 58);
            this.comboBoxModelFromExisting.Name = "comboBoxModelFromExisting";
            this.comboBoxModelFromExisting.Size = new System.Drawing.Size(60, 22);
            this.comboBoxModelFromExisting.AllowSelectionChangedEvent = true;
            this.comboBoxModelFromExisting.SelectionChanged += new ComboBoxEventHandler(this.comboBoxModel_SelectedIndexChanged);
            // 
            // comboBoxModelRedefine
            // 
            this.comboBoxModelRedefine.Location = new Point(185, 310);
            this.comboBoxModelRedefine.Name = "comboBoxModelRedefine";
            this.comboBoxModelRedefine.Size = new System.Drawing.Size(60, 22);
            this.comboBoxModelRedefine.AllowSelectionChangedEvent = true;
            this.comboBoxModelRedefine.SelectionChanged += new ComboBoxEventHandler(this.comboBoxModel_SelectedIndexChanged);
            // 
            // MaintainOptionCtrlWeb
            // 
            this.ContainerName = "gridMain";
            this.Controls.Add(this.groupBoxMain);
            this.Size = new System.Drawing.Size(360, 476);
        }
    }
}
