/*
 * Lets the user choose how a model is maintained: from scratch, from an existing model plus
 * segments picked on the map, or by redefining a model. The constructor builds the designer
 * controls, and InitControls tags them and fills both model combo boxes from contextData.Models.
 * It then calls UpdateControls, which clears and re-derives the selection held in the shared
 * MaintainOptionData. Segment picking goes through ChooseSegments; when jobs are enabled, it
 * re-prompts until every picked segment lies inside the job perimeter's bounds. Load subscribes to
 * EL_SEGMENT Deleted and Updated events so the list drops stale segments, and the container's
 * Closed event removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    internal partial class MaintainOptionCtrlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Same object that is passed to the base constructor. This control writes UserOption,
        /// SelectedModel, SelectedSegments, HasInvalidSegment and IsTemplateBeingUsed into it, and
        /// reads Models and Document from it.
        /// </summary>
        private MaintainOptionData contextData;
        /// <summary>
        /// InitControls stores these values in each combo box's Tag. The shared
        /// SelectedIndexChanged handler uses them to tell its sender apart, and only the redefine
        /// combo triggers the template-usage check.
        /// </summary>
        private const int COMBOBOX_TAG_FROMEXISTING = 1;
        private const int COMBOBOX_TAG_REDEFINE = 2;
        /// <summary>
        /// Filled on first read of the FeatureItemFetcher property and reused afterwards.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// DPI-scaled pixel offsets used by DrawListViewSubItem. Before scaling, the icon sits 4 px
        /// right and 1 px down from the cell corner, and text starts 3 px right and 2 px down, plus
        /// 16 px for the icon in column 0.
        /// </summary>
        private readonly int iconSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
        private readonly int iconXOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(4);
        private readonly int iconYOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
        private readonly int itemXOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
        private readonly int itemYOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);

        /// <summary>
        /// Constructor.
        /// </summary>
        public MaintainOptionCtrlDesktop(MaintainOptionData workflowData) : base(workflowData)
        {
            // Must run first, because InitControls sets Tag and Checked on the controls created
            // here and reads their combo boxes.
            this.InitializeComponent();

            this.contextData = workflowData;
            // Setting Checked in InitControls does not raise the radio buttons' Click handler, so
            // InitControls calls UpdateControls itself to bring the controls in line with the
            // stored option.
            this.InitControls();
            // Feature class and container subscriptions are made in the Load handler rather than
            // here.
            this.Load += new System.EventHandler(this.MaintainOptionCtrlDesktop_Load);
        }

        /// <summary>
        /// Creates the fetcher once from the current connection under the given name, then returns
        /// the cached instance on later calls.
        /// </summary>
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(this.Document.Connection, "ElectricFeatureFetcher", true);
                }

                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Shared Click handler for all three radio buttons; the Tag set in InitControls carries
        /// each button's OptionType. With WinForms AutoCheck, the clicked button is already checked
        /// when Click fires, so this stores the option and rebuilds the controls.
        /// </summary>
        private void radioButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.RadioButton rb = sender as System.Windows.Forms.RadioButton;
            if (rb.Checked)
            {
                contextData.UserOption = (MaintainOptionData.OptionType)rb.Tag;
                UpdateControls(contextData.UserOption);
            }

        }

        /// <summary>
        /// Shared by both combo boxes. A selected entry with a non-empty name becomes the model and
        /// discards previously chosen segments; the list is only cleared while enabled, i.e. in the
        /// from-existing option. The Select tool is enabled only for from-existing with a model.
        /// The redefine combo also reruns the template-usage warning, and the validity scan runs
        /// only when the template is in use.
        /// </summary>
        private void comboBoxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            if (comboBox != null && comboBox.SelectedItem != null)
            {
                KeyValuePair<Feature, string> pair = (KeyValuePair<Feature, string>)comboBox.SelectedItem;
                if (!string.IsNullOrEmpty(pair.Value))
                {
                    contextData.SelectedModel = pair.Key;
                    contextData.SelectedSegments.Clear();
                    if (listViewSegments.Enabled)
                    {
                        listViewSegments.Items.Clear();
                    }
                }

                contextData.HasInvalidSegment = false;
                toolStripLeft.Enabled = (contextData.UserOption == MaintainOptionData.OptionType.FromExisting && contextData.SelectedModel != null);
                // The cast relies on InitControls having stored an int Tag on both combo boxes.
                if ((int)comboBox.Tag == COMBOBOX_TAG_REDEFINE)
                {
                    if (DetermineTemplateBeingUsed())
                    {
                        CheckSegmentsValidity();
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draws combo entries in theme colours. Index -1 is drawn when nothing is selected,
        /// and this returns before painting anything.
        /// </summary>
        private void comboBoxModel_DrawItem(object sender, DrawItemEventArgs e)
        {
            System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            if (comboBox == null)
            {
                return;
            }

            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();

            using (var backBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor))
            {
                // The hover colour applies only to the highlighted row of an open drop-down, so
                // the closed combo face keeps its normal background.
                if (comboBox.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    backBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                }

                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }

            using (var foreBrush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor))
            {
                if (!comboBox.Enabled)
                {
                    foreBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
                }

                // The nullable 'as' yields null rather than throwing if an entry is not a
                // Feature/name pair, and then no text is drawn.
                var itemPair = comboBox.Items[e.Index] as KeyValuePair<Feature, string>?;
                if (itemPair.HasValue)
                {
                    e.Graphics.DrawString(itemPair.Value.Value, e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
            }

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Picks segments on the map and requires them all to share one template. It then selects
        /// the combo entry whose FID_TEMPLATE matches and appends segments not already chosen. For
        /// example, with a model on template 7 and picked segments on template 9, the list is
        /// emptied and the combo switches to the template-9 model. If no entry matches, the combo
        /// and SelectedModel are left as they were.
        /// </summary>
        private void buttonChooseFromExisting_Click(object sender, EventArgs e)
        {
            FeatureItemCollection<ISegment> segments = ChooseSegments();
            if (segments.Count > 0)
            {
                if (TemplateHelper.IsSegmentsShareSameTemplate(segments.GetFeatures(), out long templateFid))
                {
                    if (contextData.SelectedModel != null)
                    {
                        // Clearing here keeps the list from mixing segments of two templates.
                        var attrTemplateFid = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                        if (attrTemplateFid.ValueLong != templateFid)
                        {
                            contextData.SelectedSegments.Clear();
                            listViewSegments.Items.Clear();
                        }
                    }

                    foreach (var item in comboBoxModelFromExisting.Items)
                    {
                        var pair = (KeyValuePair<Feature, string>)item;
                        var attrTemplateFid = pair.Key.Attributes.Get("FID_TEMPLATE");
                        if (attrTemplateFid.ValueLong == templateFid)
                        {
                            // Assigning a different item raises
                            // comboBoxModel_SelectedIndexChanged, which clears SelectedSegments
                            // and the list. That is why the segments are added only after this
                            // loop.
                            comboBoxModelFromExisting.SelectedItem = item;
                            contextData.SelectedModel = pair.Key;
                            break;
                        }
                    }

                    foreach (ISegment segment in segments)
                    {
                        if (!contextData.SelectedSegments.Contains(segment.FID))
                        {
                            contextData.SelectedSegments.Add(segment.Feature);
                            this.AddSegmentIntoListView(segment);
                        }
                    }

                    if (!toolStripLeft.Enabled)
                    {
                        toolStripLeft.Enabled = true;
                    }
                }
                else
                {
                    // A templateFid of long.MinValue from IsSegmentsShareSameTemplate is reported
                    // as a segment with no template; any other value is reported as mixed
                    // templates.
                    string message;
                    if (templateFid == long.MinValue)
                    {
                        message = Resources.WarnMessage_SelectedSegmentHasNoTemplateAssigned;
                    }
                    else
                    {
                        message = Resources.WarnMessage_SelectedSegmentsShouldShareSameTemplate;
                    }

                    var helper = (ElectricHelper)ElectricHelper.GetInstance(contextData.Document.Connection);
                    helper.ShowMessageToUser(message, false);

                    // Setting index -1 raises SelectedIndexChanged with no selected item, which
                    // the handler ignores. The state is therefore reset explicitly on the
                    // following lines.
                    comboBoxModelFromExisting.SelectedIndex = -1;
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

        /// <summary>
        /// Wraps the features behind the selected rows as segments, skipping rows whose Tag or
        /// segment lookup is null, and passes them to the helper's highlight call.
        /// </summary>
        private void toolStripButtonHighlight_Click(object sender, EventArgs e)
        {
            var segments = new HashSet<IGeometryFeatureItem>();
            foreach (ListViewItem item in listViewSegments.SelectedItems)
            {
                var feature = item.Tag as Feature;
                if (feature != null)
                {
                    var segment = Segment.Get(feature);
                    if (segment != null)
                    {
                        segments.Add(segment);
                    }
                }
            }
            contextData.EletricHelper.HighlightFeatures(segments, true);
        }

        /// <summary>
        /// Runs only after the user confirms. It removes each selected row and its feature from
        /// SelectedSegments. The list has MultiSelect off, so at most one row is selected.
        /// </summary>
        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            var helper = (ElectricHelper)ElectricHelper.GetInstance(contextData.Document.Connection);
            if (helper.ShowConfirmMessageBox(Resources.WarnMessage_RemoveSelectedSegmentConfirmation))
            {
                foreach (ListViewItem item in listViewSegments.SelectedItems)
                {
                    var feature = item.Tag as Feature;
                    if (feature != null)
                    {
                        contextData.SelectedSegments.Remove(feature);
                    }
                    listViewSegments.Items.Remove(item);               
                }

                // With no rows left nothing can be selected, so the zoom, highlight and remove
                // buttons are disabled.
                if (listViewSegments.Items.Count == 0)
                {
                    toolStripRight.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Resolves each selected row's feature to an ISegment through the cached fetcher and zooms
        /// the map to them.
        /// </summary>
        private void toolStripButtonZoom_Click(object sender, EventArgs e)
        {
            var segList = new List<ISegment>();
            foreach (ListViewItem i in listViewSegments.SelectedItems)
            {
                var feature = i.Tag as Feature;
                if (feature != null)
                {
                    var seg = (ISegment)this.FeatureItemFetcher.GetFeatureItem<ISegment>(feature);
                    if (seg != null)
                    {
                        segList.Add(seg);
                    }
                }

            }

            // A List<ISegment> is not a List<IGeometryFeatureItem> in C#, so the segments are
            // copied element by element into a list of that type.
            List<IGeometryFeatureItem> gfil = new List<IGeometryFeatureItem>(segList.Count);
            foreach (ISegment seg in segList)
            {
                gfil.Add(seg);
            }
            contextData.EletricHelper.ZoomToFeatures(gfil);
        }

        /// <summary>
        /// Adds more segments to an already chosen model and does nothing while no model is
        /// selected. Picked segments must share one template and that template must equal the
        /// model's FID_TEMPLATE; otherwise a message is shown and nothing is added.
        /// </summary>
        private void toolStripButtonSelect_Click(object sender, EventArgs e)
        {
            if (contextData.SelectedModel != null)
            {
                var segments = ChooseSegments();
                if (segments.Count > 0)
                {
                    if (TemplateHelper.IsSegmentsShareSameTemplate(segments.GetFeatures(), out long templateFid))
                    {
                        var attrTemplateFid = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                        if(attrTemplateFid.ValueLong == templateFid)
                        {
                            foreach (ISegment segment in segments)
                            {
                                if (!contextData.SelectedSegments.Contains(segment.FID))
                                {
                                    contextData.SelectedSegments.Add(segment.Feature);
                                    this.AddSegmentIntoListView(segment);
                                }
                            }
                        }
                        else
                        {
                            var helper = (ElectricHelper)ElectricHelper.GetInstance(contextData.Document.Connection);
                            // The combo's display text names the model in the warning.
                            helper.ShowMessageToUser(string.Format(Resources.WarnMessage_SelectedSegmentsShouldShareSamelWithSpecifiedModel, comboBoxModelFromExisting.Text), false);
                            return;
                        }
                    }
                    else
                    {
                        var helper = (ElectricHelper)ElectricHelper.GetInstance(contextData.Document.Connection);
                        helper.ShowMessageToUser(Resources.WarnMessage_SelectedSegmentsShouldShareSameTemplate, false);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// The local deliberately takes the sender; the right tool strip is enabled only while a
        /// row is selected and the list itself is enabled.
        /// </summary>
        private void listViewSegments_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView listViewSegments = sender as ListView;
            if (listViewSegments != null && listViewSegments.Enabled)
            {
                toolStripRight.Enabled = (listViewSegments.SelectedItems.Count > 0);
            }
        }

        /// <summary>
        /// In Details view, selected rows keep DrawDefault false so that
        /// listViewSegments_DrawSubItem paints them. All other rows and views use default drawing.
        /// </summary>
        private void listViewSegments_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView == null || e.ItemIndex < 0)
            {
                return;
            }

            if (listView.View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }

            if (!e.Item.Selected)
            {
                e.DrawDefault = true;
            }

        }

        /// <summary>
        /// Selected rows are painted cell by cell with the theme's active or inactive selection
        /// colour, depending on whether the list has focus. Unselected rows use default drawing.
        /// </summary>
        private void listViewSegments_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView == null || e.ItemIndex < 0)
            {
                return;
            }

            if (listView.View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }

            if (e.Item.Selected)
            {
                if (e.Item.ListView.Focused)
                {
                    DrawListViewSubItem(e, AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewSelectActiveBackgroundColor, AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor);
                }
                else
                {
                    DrawListViewSubItem(e, AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewSelectInactiveBackgroundColor, AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor);
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// If an updated segment in the current selection now carries an FID_TEMPLATE different
        /// from the model's, it is dropped from both the list and SelectedSegments. Nothing happens
        /// while no model is selected.
        /// </summary>
        private void segmentFc_Updated(object sender, FeatureEventArgs e)
        {
            if (contextData.SelectedSegments.Contains(e.Feature))
            {
                var model = contextData.SelectedModel;
                if(model == null)
                {
                    return;
                }

                var attrTemplateFid = model.Attributes.Get("FID_TEMPLATE");
                var attrTemplateFidInSeg = e.Feature.Attributes.Get("FID_TEMPLATE");
                if (attrTemplateFid.ValueLong != attrTemplateFidInSeg.ValueLong)
                {
                    this.RemoveSegmentFromListViewAndContextData(e.FID);
                }
            }
        }

        /// <summary>
        /// Deleted segments that are in the selection are removed from the list and the context
        /// data.
        /// </summary>
        private void segmentFc_Deleted(object sender, FidEventArgs e)
        {
            if (contextData.SelectedSegments.Contains(e.FID))
            {
                this.RemoveSegmentFromListViewAndContextData(e.FID);
            }
        }

        /// <summary>
        /// Each subscription made here is undone in WorkflowContainer_Closed. The Closed handler
        /// also unsubscribes itself, so the control stops reacting to segment edits once the
        /// workflow closes.
        /// </summary>
        private void MaintainOptionCtrlDesktop_Load(object sender, EventArgs e)
        {
            WorkflowContainer.Closed += WorkflowContainer_Closed;
            var segmentFc = this.contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            segmentFc.Deleted += this.segmentFc_Deleted;
            segmentFc.Updated += this.segmentFc_Updated;

            Register();
        }

        private void WorkflowContainer_Closed(object sender, EventArgs e)
        {
            var segmentFc = this.contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            segmentFc.Deleted -= this.segmentFc_Deleted;
            segmentFc.Updated -= this.segmentFc_Updated;

            Unregister();

            WorkflowContainer.Closed -= WorkflowContainer_Closed;
        }

        /// <summary>
        /// Besides the base refresh, recolours the button and reloads all images by rerunning
        /// addImagesResources.
        /// </summary>
        protected override void RefreshForTheme()
        {
            base.RefreshForTheme();
            this.buttonChooseFromExisting.SetThemeColor();
            this.addImagesResources();
        }

        /// <summary>
        /// Also called at the end of InitializeComponent. The tool strips take their
        /// ImageScalingSize from the loaded images so the icons are not rescaled.
        /// </summary>
        private void addImagesResources()
        {
            int imgLength = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);

            this.toolStripButtonSelect.Image = TiffFactory.GetImage(TiffNames.Choose, true, true);
            this.toolStripButtonRemove.Image = TiffFactory.GetImage(TiffNames.Remove, true, true);
            this.toolStripButtonHighlight.Image = TiffFactory.GetImage(TiffNames.Highlight, true, true);
            this.toolStripButtonZoom.Image = TiffFactory.GetImage(TiffNames.Zoomtosite, true, true);

            this.toolStripLeft.ImageScalingSize = this.toolStripButtonSelect.Image.Size;
            this.toolStripRight.ImageScalingSize = this.toolStripButtonRemove.Image.Size;

            this.labelWarnIcon.Image = TiffFactory.GetImage(TiffNames.tiffWarningYellow16x16, true, true);

            // The order of these images sets the indices returned by GetSegmentIcon: 0 pending, 1
            // ducts, 2 duct, 3 duct-in-duct, 4 line. ColorDepth follows the primary screen's bits
            // per pixel and falls back to 32-bit when that reads 0.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(imgLength, imgLength);
            imageList.TransparentColor = Color.Transparent;
            imageList.ColorDepth = System.Windows.Forms.Screen.PrimaryScreen.BitsPerPixel != 0 ? (ColorDepth)System.Windows.Forms.Screen.PrimaryScreen.BitsPerPixel : ColorDepth.Depth32Bit;
            imageList.Images.Add(TiffFactory.GetImage(TiffNames.itemPending, true, true));
            imageList.Images.Add(TiffFactory.GetImage(TiffNames.itemDucts, true, true));
            imageList.Images.Add(TiffFactory.GetImage(TiffNames.itemDuct, true, true));
            imageList.Images.Add(TiffFactory.GetImage(TiffNames.itemDuctinduct, true, true));
            imageList.Images.Add(TiffFactory.GetImage(TiffNames.line, true, true));
            this.listViewSegments.SmallImageList = imageList;
        }

        /// <summary>
        /// Fills the whole cell with backColor, draws the row icon in column 0 only, then draws the
        /// text. For a column-0 cell at X=100 before scaling, the icon lands at 104 and the text at
        /// 100+3+16=119. A sub-item without its own font uses the list's font.
        /// </summary>
        private void DrawListViewSubItem(DrawListViewSubItemEventArgs e, Color backColor, Color foreColor)
        {
            Graphics g = e.Graphics;
            Point iconLoc = new Point(e.Bounds.X + iconXOffset, e.Bounds.Y + iconYOffset);
            Rectangle textBounds = new Rectangle(e.Bounds.X + itemXOffset, e.Bounds.Y + itemYOffset, e.Bounds.Width, e.Bounds.Height);
            Rectangle cellBounds = e.Bounds;
            using (Brush selectBrush = new SolidBrush(backColor))
            {
                g.FillRectangle(selectBrush, cellBounds);
            }

            if (e.Item.ImageList != null && e.Item.ImageIndex != -1 && e.ColumnIndex == 0)
            {
                g.DrawImage(e.Item.ImageList.Images[e.Item.ImageIndex], iconLoc);
            }

            if (!string.IsNullOrEmpty(e.SubItem.Text))
            {
                if (e.ColumnIndex == 0)
                {
                    textBounds.X += iconSize;
                }

                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font ?? e.Item.ListView.Font,
                                        textBounds, foreColor, TextFormatFlags.Default);
            }
        }

        /// <summary>
        /// Tags map each radio button to its OptionType and each combo to its kind. An option value
        /// that matches no case leaves every button unchecked, and UpdateControls then disables
        /// every option's controls.
        /// </summary>
        private void InitControls()
        {
            // Set the tag to show option type for radio buttons
            this.radioButtonFromScratch.Tag = MaintainOptionData.OptionType.FromScratch;
            this.radioButtonFromExisting.Tag = MaintainOptionData.OptionType.FromExisting;
            this.radioButtonRedefine.Tag = MaintainOptionData.OptionType.Redefine;

            // Set the tag to show the combobox type
            this.comboBoxModelRedefine.Tag = COMBOBOX_TAG_REDEFINE;
            this.comboBoxModelFromExisting.Tag = COMBOBOX_TAG_FROMEXISTING;

            // Init the combobox items
            this.InitComboboxItems(comboBoxModelFromExisting);
            this.InitComboboxItems(comboBoxModelRedefine);

            // Set user option
            switch (contextData.UserOption)
            {
                case MaintainOptionData.OptionType.FromScratch:
                    this.radioButtonFromScratch.Checked = true;
                    break;
                case MaintainOptionData.OptionType.FromExisting:
                    this.radioButtonFromExisting.Checked = true;
                    break;
                case MaintainOptionData.OptionType.Redefine:
                    this.radioButtonRedefine.Checked = true;
                    break;
            }
            this.UpdateControls(contextData.UserOption);
        }

        /// <summary>
        /// Each combo gets its own list as DataSource, so the two selections are independent.
        /// AddComboBoxItem appends to that list. The combo starts with no selection and disabled
        /// until UpdateControls enables it for its option.
        /// </summary>
        private void InitComboboxItems(System.Windows.Forms.ComboBox target)
        {
            // For dynamic update
            target.DataSource = new List<KeyValuePair<Feature, string>>();

            // Create combobox items
            foreach (Feature modelFeature in contextData.Models)
            {
                AddComboBoxItem(modelFeature, target);
            }

            // Set default value
            target.ValueMember = "Key";
            target.DisplayMember = "Value";
            target.SelectedIndex = -1;
            target.Enabled = false;
        }

        /// <summary>
        /// Ignores null arguments, creates a list if the DataSource is not one, and skips a feature
        /// whose FID is already present. The display text comes from
        /// MaintainOptionData.GetFeatureName.
        /// </summary>
        private void AddComboBoxItem(Feature feature, System.Windows.Forms.ComboBox target)
        {
            if (feature == null || target == null)
            {
                return;
            }

            List<KeyValuePair<Feature, string>> source = target.DataSource as List<KeyValuePair<Feature, string>>;
            if (source == null)
            {
                source = new List<KeyValuePair<Feature, string>>();
                target.DataSource = source;
            }

            foreach (var pair in source)
            {
                if (pair.Key != null && feature.FID == pair.Key.FID)
                {
                    return;
                }
            }

            KeyValuePair<Feature, string> itemPair = new KeyValuePair<Feature, string>(feature, MaintainOptionData.GetFeatureName(feature));
            source.Add(itemPair);
        }

        /// <summary>
        /// Enables only the current option's controls, hides the warning and empties the segment
        /// list when its group is disabled. The selection state in contextData is reset, then the
        /// model is re-read from the active combo. Combos keep their selection across option
        /// switches, so returning to an option restores its model but not its segments.
        /// </summary>
        private void UpdateControls(MaintainOptionData.OptionType option)
        {
            this.labelFromScratch.Enabled = (option == MaintainOptionData.OptionType.FromScratch);

            this.comboBoxModelFromExisting.Enabled = (option == MaintainOptionData.OptionType.FromExisting);
            this.buttonChooseFromExisting.Enabled = (option == MaintainOptionData.OptionType.FromExisting);
            this.labelFromExisting.Enabled = (option == MaintainOptionData.OptionType.FromExisting);

            this.groupBoxSelectSegments.Enabled = (option == MaintainOptionData.OptionType.FromExisting);
            this.toolStripRight.Enabled = false;

            this.comboBoxModelRedefine.Enabled = (option == MaintainOptionData.OptionType.Redefine);
            this.labelRedefine.Enabled = (option == MaintainOptionData.OptionType.Redefine);
            this.labelWarnMessage.Visible = false;
            this.labelWarnIcon.Visible = false;

            if (!groupBoxSelectSegments.Enabled)
            {
                this.listViewSegments.Items.Clear();
            }

            contextData.SelectedModel = null;
            contextData.SelectedSegments.Clear();
            contextData.HasInvalidSegment = false;
            if (comboBoxModelFromExisting.Enabled)
            {
                contextData.SelectedModel = this.GetSelectedModelFromComboBox(comboBoxModelFromExisting);               
            }
            else if(comboBoxModelRedefine.Enabled)
            {
                contextData.SelectedModel = this.GetSelectedModelFromComboBox(comboBoxModelRedefine);               
                // Only the redefine option runs the template-usage warning, and the validity scan
                // runs only when that template is in use.
                if (DetermineTemplateBeingUsed())
                {
                    CheckSegmentsValidity();
                }
            }

            toolStripLeft.Enabled = (option == MaintainOptionData.OptionType.FromExisting && contextData.SelectedModel != null);
        }

        /// <summary>
        /// Returns the selected entry's feature or null. Only a null name disqualifies an entry
        /// here, whereas the selection handler also ignores empty names.
        /// </summary>
        private Feature GetSelectedModelFromComboBox(System.Windows.Forms.ComboBox target)
        {
            Feature model = null;
            if (target.SelectedItem != null)
            {
                KeyValuePair<Feature, string> pair = (KeyValuePair<Feature, string>)target.SelectedItem;
                if (pair.Value != null)
                {
                    model = pair.Key;
                }
            }

            return model;
        }

        /// <summary>
        /// Stores the nullable usage result in contextData. When the result is known, it sets the
        /// warning text from the redefine combo's text and shows the label and icon only if the
        /// template is used. A null result returns false and leaves the warning untouched.
        /// </summary>
        private bool DetermineTemplateBeingUsed()
        {
            if (contextData.SelectedModel != null)
            {
                var attrTemplateFid = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                contextData.IsTemplateBeingUsed = TemplateHelper.IsTemplateBeingUsedByAnySegments(contextData.Document.Connection, attrTemplateFid.ValueLong);
                if (contextData.IsTemplateBeingUsed.HasValue)
                {
                    this.labelWarnMessage.Text = string.Format(Resources.WarnMessage_TemplateHasBeenUsed, this.comboBoxModelRedefine.Text);
                    this.labelWarnMessage.Visible = contextData.IsTemplateBeingUsed.Value;
                    this.labelWarnIcon.Visible = contextData.IsTemplateBeingUsed.Value;
                    return contextData.IsTemplateBeingUsed.Value;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans the segments on the model's template and stops at the first one that fails
        /// IsValid. That segment's FID and reason go into the warning text, and its geometry
        /// feature is highlighted on the map. HasInvalidSegment is updated only when the segment
        /// query returns a collection.
        /// </summary>
        private void CheckSegmentsValidity()
        {
            if (contextData.SelectedModel != null)
            {
                var attrTemplateFid = contextData.SelectedModel.Attributes.Get("FID_TEMPLATE");
                var segments = TemplateHelper.GetSegmentsByTemplate(contextData.Document.Connection, attrTemplateFid.ValueLong);
                if (segments != null)
                {
                    string msg;
                    var isInvalidDefinition = false;

                    foreach (var seg in segments)
                    {
                        if (!seg.IsValid(true, out msg))
                        {
                            isInvalidDefinition = true;
                            this.labelWarnMessage.Text = string.Format(Resources.errorMsg_InvalidSegment, seg.FID, msg);
                            contextData.Document.Map.HighlightFeatures(new long[] { seg.GeomFeature.FID }, MapLogic.HighlightModes.Highlight, true);
                            break;
                        }
                    }
                    contextData.HasInvalidSegment = isInvalidDefinition;
                }
            }
        }

        /// <summary>
        /// Always returns a collection, which is empty when the prompt is cancelled or nothing
        /// usable is picked. With jobs enabled, no selected job, a locked job, or no job dictionary
        /// entry for EL_SEGMENT also give an empty result without prompting.
        /// </summary>
        [NotNull]
        private FeatureItemCollection<ISegment> ChooseSegments()
        {
            FeatureItemCollection<ISegment> selectedSegments = new FeatureItemCollection<ISegment>(contextData.Document.Connection);
            FeatureList selectingFeatureList = null;
            FeatureClass segmentClass = this.contextData.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
            List<FeatureClass> featureClasses = new List<FeatureClass> { segmentClass };
            if (this.Document.Connection.IsJobEnabled)
            {
                var job = this.Document.Connection.Jobs.Selected;

                if (job != null && !job.Locked)
                {
                    var jobDicEntry = this.Document.Connection.JobDictionary[segmentClass];
                    if (jobDicEntry != null)
                    {
                        JobPerimeter jobPerimeter = job.GetJobPerimeter(jobDicEntry.PerimeterFeatureClass);

                        // Repeats the prompt until the user cancels or picks segments that all lie
                        // inside the perimeter; an out-of-perimeter pick shows a warning and
                        // prompts again.
                        bool exit = false;
                        while (!exit)
                        {
                            var exceedPerimeter = false;
                            var promptResult = contextData.EletricHelper.SelectFeaturesFromMap(featureClasses, null, Resources.SelectSegment);
                            if (promptResult.Status == MapPromptStatus.OK)
                            {
                                // Without a perimeter any OK selection is accepted.
                                if (jobPerimeter != null)
                                {
                                    foreach (Feature segment in promptResult.FeatureList)
                                    {
                                        var segmentItem = (ISegment)this.FeatureItemFetcher.GetFeatureItem<ISegment>(segment);
                                        // Tests both end points against the perimeter's bounding
                                        // box, inclusive, not its exact shape. With bounds X
                                        // 0..100 and Y 0..50, a segment from (10,10) to (120,20)
                                        // exceeds it because End.X is greater than MaxX.
                                        if (!((jobPerimeter.Geometry.Bounds.MinX <= segmentItem.Start.X && segmentItem.Start.X <= jobPerimeter.Geometry.Bounds.MaxX && jobPerimeter.Geometry.Bounds.MinY <= segmentItem.Start.Y && segmentItem.Start.Y <= jobPerimeter.Geometry.Bounds.MaxY) &&
                                            (jobPerimeter.Geometry.Bounds.MinX <= segmentItem.End.X && segmentItem.End.X <= jobPerimeter.Geometry.Bounds.MaxX && jobPerimeter.Geometry.Bounds.MinY <= segmentItem.End.Y && segmentItem.End.Y <= jobPerimeter.Geometry.Bounds.MaxY)))
                                        {
                                            exceedPerimeter = true;
                                            break;
                                        }
                                    }
                                }

                                if (!exceedPerimeter)
                                {
                                    selectingFeatureList = promptResult.FeatureList;
                                    exit = true;
                                }
                                else
                                {
                                    ElectricHelper.GetInstance(this.Document.Connection).ShowMessageBox(Resources.PromptSelectSegmentOutPerimeter, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                exit = true;
                            }
                        }
                    }
                }
            }
            else
            {
                var promptResult = contextData.EletricHelper.SelectFeaturesFromMap(featureClasses, null, Resources.SelectSegment);
                // Outside job mode, an empty OK selection is treated like a cancel.
                if (promptResult.Status == MapPromptStatus.OK && promptResult.FeatureList.Count != 0)
                {
                    selectingFeatureList = promptResult.FeatureList;
                }
            }

            if (selectingFeatureList != null && selectingFeatureList.Count > 0)
            {
                foreach (Feature feature in selectingFeatureList)
                {
                    // Features that Segment.Get cannot resolve are skipped.
                    var sectionTermination = Segment.Get(feature);
                    if (sectionTermination != null)
                    {
                        selectedSegments.Add(sectionTermination);
                    }
                }
            }

            return selectedSegments;
        }

        /// <summary>
        /// Adds one row with the feature class caption, FID and current model name, and keeps the
        /// Feature in Tag for later lookups. BeginUpdate/EndUpdate batch the insert and the column
        /// auto-resize into a single repaint.
        /// </summary>
        private void AddSegmentIntoListView(ISegment segment)
        {
            if (segment != null)
            {
                int iconId = this.GetSegmentIcon(segment.Feature);
                this.listViewSegments.BeginUpdate();
                var item = new ListViewItem(new string[]
                {
                    segment.Feature.FeatureClass.Caption,
                    segment.Feature.FID.ToString(),
                    comboBoxModelFromExisting.Text
                }, iconId);
                item.Tag = segment.Feature;
                listViewSegments.Items.Add(item);
                listViewSegments.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
                this.listViewSegments.EndUpdate();
            }
        }

        /// <summary>
        /// Finds the first row whose feature has the given FID, then removes the row and the
        /// feature from SelectedSegments. If no row matches, nothing changes; an emptied list
        /// disables the right tool strip.
        /// </summary>
        private void RemoveSegmentFromListViewAndContextData(long segmentFid)
        {
            ListViewItem foundItem = null;
            foreach (ListViewItem item in listViewSegments.Items)
            {
                var segmentFc = item.Tag as Feature;
                if (segmentFc != null && segmentFc.FID == segmentFid)
                {
                    foundItem = item;
                    contextData.SelectedSegments.Remove(segmentFc);
                    break;
                }
            }

            if (foundItem != null)
            {
                listViewSegments.Items.Remove(foundItem);

                if (listViewSegments.Items.Count == 0)
                {
                    toolStripRight.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Maps a segment's content to an index in the list's image list. With ducts: duct-in-duct
        /// gives 3, ducts with conductors give 2, and other ducts give 1. Without ducts: no
        /// conductors gives 4, and conductors give 0. A feature that cannot be resolved as a
        /// segment also gives 0.
        /// </summary>
        private int GetSegmentIcon(Feature segmentFeature)
        {
            int iconId = 0;
            var segment = segmentFeature.GetFeatureItem<ISegment>(contextData.EletricHelper.FeatureItemFetcher);
            if (segment == null)
            {
                return iconId;
            }

            bool hasDuct = segment.HasDucts();
            if (hasDuct)
            {
                if (segment.HasDuctInDuct())
                {
                    iconId = 3;
                }
                else if (segment.HasDuctWithConductors())
                {
                    iconId = 2;
                }
                else
                {
                    iconId = 1;
                }
            }
            else
            {
                bool hasConductor = segment.HasConductors();
                if (!hasConductor)
                {
                    iconId = 4;
                }
                else
                {
                    iconId = 0;
                }
            }

            return iconId;
        }
    }
}
