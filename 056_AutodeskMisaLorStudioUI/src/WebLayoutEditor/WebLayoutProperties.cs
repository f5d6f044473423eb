/*
 * A Windows Forms panel that edits the viewer settings of a WebLayout model: map resource, title,
 * pane visibility and widths, initial map view, hyperlink target and task-bar navigation buttons.
 * Data flows in two directions. UpdateControls copies the model into the controls, and runs again
 * on every model PropertyChanged. User edits flow back only as SetPropertyCommand objects given to
 * the CommandHandler found from this control, either through registered text boxes or through
 * event handlers that compare control and model first. The WebLayout setter must unhook the old
 * model before hooking the new one, and the host calls OnOpenWebLayout and OnSaveWebLayout so the
 * preview button reflects the saved state.
 */
namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Web;
    using System.Windows.Forms;
    using Autodesk.Gis.CoordinateSystems;
    using Autodesk.MisaLor.Studio.Site;
    using Autodesk.MisaLor.Studio.UI.Command;
    using Autodesk.MisaLor.Studio.Site.UI;
    using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

    [ToolboxItem(false)]
    public class WebLayoutProperties : UserControl
    {
        /// <summary>
        /// Upper bound, in pixels, for the left and right pane widths; ParsePixelWidthValue rejects
        /// anything above it and puts it in the error message.
        /// </summary>
        private const int MAXPANELWIDTH = 1000;

        /// <summary>
        /// Combo box indices for the three hyperlink targets, in the order the items are added from
        /// resources; UpdateHyperlinkTarget and comboBoxHyperlinkTarget_SelectedIndexChanged
        /// translate between these and TargetType.
        /// </summary>
        private const int TARGET_TASKPANE = 0;

        private const int TARGET_NEWWINDOW = 1;

        private const int TARGET_SPECIFIED = 2;

        /// <summary>
        /// The model being edited; null until the WebLayout property is first set, and
        /// UpdateControls dereferences it without a check.
        /// </summary>
        private WebLayout webLayout;
        private string helpContextID;

        private Label mapResourceLabel;
        private TextBox mapResourceTextbox;
        private Label htmlBrowserPreviewLabel;
        private TextBox htmlPreviewTextbox;
        private Button htmlPreviewButton;
        private Button browseMapsButton;
        private Label label1;
        private TextBox textBoxViewerTitle;
        private Label labelViewerTitle;
        private Label labelInitialMapView;
        private TextBox textBoxCenterX;
        private TextBox textBoxCenterY;
        private TextBox textBoxScale;
        private Label labelCenter;
        private Label labelCenterY;
        private Label labelCenterX;
        private Label labelZoomTo;
        private Label labelScale;
        private LinkLabel linkLabelSetToMapZoom;
        private CheckBox checkBoxTaskBar;
        private Label labelLeftPaneWidth;
        private Label labelRightPaneWidth;
        private GroupBox groupBoxLeftPane;
        private GroupBox groupBoxMiddlePane;
        private GroupBox groupBoxRightPane;
        private Label labelTaskPaneURL;
        private TextBox textBoxInitialTaskURL;
        private CheckBox checkBoxShowLayers;
        private CheckBox checkBoxTaskPane;
        private CheckBox checkBoxShowProperties;
        private CheckBox checkBoxShowStatusBar;
        private CheckBox checkBoxShowToolbar;
        private CheckBox checkBoxShowContextMenu;
        private RadioButton radioButtonUseMapView;
        private RadioButton radioButtonCustomView;
        private Panel panelCustomView;
        private LinkLabel linkLabelEditNavButtons;
        /// <summary>
        /// Dialog reused for every edit of the task-bar buttons; it is re-initialized from the
        /// model each time it is opened.
        /// </summary>
        private WebLayoutNavigationButtonEditor navButtonEditor;

        /// <summary>
        /// True if the last saved version of the .WebLayout file contained a non-empty map resource ID.
        /// </summary>
        private bool lastSavedVersionContainsMapResource;
        private ErrorProvider errorProvider;
        private TextBox textBoxLeftPaneWidth;
        private TextBox textBoxRightPaneWidth;
        private Label labelHyperlinkTarget;
        private ComboBox comboBoxHyperlinkTarget;
        private TextBox textBoxHyperlinkTargetFrame;
        private CheckBox checkBoxShowZoomControl;
        private CheckBox checkBoxEnablePingServer;

        private System.ComponentModel.IContainer components;

        public WebLayout WebLayout
        {
            get { return webLayout; }
            // Assigning the same instance does nothing. Otherwise the old model's handler and
            // text-box bindings are removed first, the controls are filled from the new model, and
            // only then are bindings and the change handler attached to the new model.
            set 
            {
                if (webLayout != value)
                {
                    DeregisterControls();
                    webLayout = value;
                    // Setting each checkbox's Checked here raises its CheckedChanged handler, but
                    // every such handler compares model and control first, so no command is queued
                    // when they already agree.
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        public string HelpContextID
        {
            set { helpContextID = value; }
        }

        public WebLayoutProperties()
        {
            InitializeComponent();

            // The map resource text box is read-only, so its value changes only through the browse
            // dialog or a drop; the error icon for a missing map is drawn to its left.
            errorProvider.SetIconAlignment(mapResourceTextbox, ErrorIconAlignment.MiddleLeft);

            // webLayout is still null here, so this call only performs the deregistration step.
            RegisterControls();

            // Created once and reused; linkLabelEditNavButtons_LinkClicked calls Initialize on it
            // before each ShowDialog.
            navButtonEditor = new WebLayoutNavigationButtonEditor();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider created in InitializeComponent, so disposing it
            // releases that provider as well.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		/// <summary>
		/// Builds the child controls, applies localized text and layout from resources and wires
		/// the event handlers. Both radio buttons share one CheckedChanged handler, and the three
		/// hyperlink target items are added in the order the TARGET_ constants assume.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutProperties));
            this.mapResourceLabel = new System.Windows.Forms.Label();
            this.mapResourceTextbox = new System.Windows.Forms.TextBox();
            this.checkBoxShowLayers = new System.Windows.Forms.CheckBox();
            this.checkBoxTaskPane = new System.Windows.Forms.CheckBox();
            this.checkBoxShowStatusBar = new System.Windows.Forms.CheckBox();
            this.checkBoxShowProperties = new System.Windows.Forms.CheckBox();
            this.htmlBrowserPreviewLabel = new System.Windows.Forms.Label();
            this.htmlPreviewTextbox = new System.Windows.Forms.TextBox();
            this.htmlPreviewButton = new System.Windows.Forms.Button();
            this.browseMapsButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxShowToolbar = new System.Windows.Forms.CheckBox();
            this.checkBoxShowContextMenu = new System.Windows.Forms.CheckBox();
            this.textBoxViewerTitle = new System.Windows.Forms.TextBox();
            this.labelViewerTitle = new System.Windows.Forms.Label();
            this.labelInitialMapView = new System.Windows.Forms.Label();
            this.textBoxCenterX = new System.Windows.Forms.TextBox();
            this.textBoxCenterY = new System.Windows.Forms.TextBox();
            this.textBoxScale = new System.Windows.Forms.TextBox();
            this.labelCenter = new System.Windows.Forms.Label();
            this.labelCenterY = new System.Windows.Forms.Label();
            this.labelCenterX = new System.Windows.Forms.Label();
            this.labelZoomTo = new System.Windows.Forms.Label();
            this.labelScale = new System.Windows.Forms.Label();
            this.linkLabelSetToMapZoom = new System.Windows.Forms.LinkLabel();
            this.checkBoxTaskBar = new System.Windows.Forms.CheckBox();
            this.labelLeftPaneWidth = new System.Windows.Forms.Label();
            this.labelRightPaneWidth = new System.Windows.Forms.Label();
            this.groupBoxLeftPane = new System.Windows.Forms.GroupBox();
            this.textBoxLeftPaneWidth = new System.Windows.Forms.TextBox();
            this.groupBoxMiddlePane = new System.Windows.Forms.GroupBox();
            this.checkBoxShowZoomControl = new System.Windows.Forms.CheckBox();
            this.groupBoxRightPane = new System.Windows.Forms.GroupBox();
            this.textBoxRightPaneWidth = new System.Windows.Forms.TextBox();
            this.linkLabelEditNavButtons = new System.Windows.Forms.LinkLabel();
            this.labelTaskPaneURL = new System.Windows.Forms.Label();
            this.textBoxInitialTaskURL = new System.Windows.Forms.TextBox();
            this.radioButtonUseMapView = new System.Windows.Forms.RadioButton();
            this.radioButtonCustomView = new System.Windows.Forms.RadioButton();
            this.panelCustomView = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelHyperlinkTarget = new System.Windows.Forms.Label();
            this.comboBoxHyperlinkTarget = new System.Windows.Forms.ComboBox();
            this.textBoxHyperlinkTargetFrame = new System.Windows.Forms.TextBox();
            this.checkBoxEnablePingServer = new System.Windows.Forms.CheckBox();
            this.groupBoxLeftPane.SuspendLayout();
            this.groupBoxMiddlePane.SuspendLayout();
            this.groupBoxRightPane.SuspendLayout();
            this.panelCustomView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mapResourceLabel
            // 
            resources.ApplyResources(this.mapResourceLabel, "mapResourceLabel");
            this.mapResourceLabel.Name = "mapResourceLabel";
            // 
            // mapResourceTextbox
            // 
            this.mapResourceTextbox.AllowDrop = true;
            resources.ApplyResources(this.mapResourceTextbox, "mapResourceTextbox");
            this.mapResourceTextbox.Name = "mapResourceTextbox";
            this.mapResourceTextbox.ReadOnly = true;
            this.mapResourceTextbox.DragDrop += new System.Windows.Forms.DragEventHandler(this.mapResourceTextbox_DragDrop);
            this.mapResourceTextbox.DragOver += new System.Windows.Forms.DragEventHandler(this.mapResourceTextbox_DragOver);
            // 
            // checkBoxShowLayers
            // 
            resources.ApplyResources(this.checkBoxShowLayers, "checkBoxShowLayers");
            this.checkBoxShowLayers.Name = "checkBoxShowLayers";
            this.checkBoxShowLayers.CheckedChanged += new System.EventHandler(this.checkBoxShowLayers_CheckedChanged);
            // 
            // checkBoxTaskPane
            // 
            resources.ApplyResources(this.checkBoxTaskPane, "checkBoxTaskPane");
            this.checkBoxTaskPane.Name = "checkBoxTaskPane";
            this.checkBoxTaskPane.CheckedChanged += new System.EventHandler(this.checkBoxTaskPane_CheckedChanged);
            // 
            // checkBoxShowStatusBar
            // 
            resources.ApplyResources(this.checkBoxShowStatusBar, "checkBoxShowStatusBar");
            this.checkBoxShowStatusBar.Name = "checkBoxShowStatusBar";
            this.checkBoxShowStatusBar.CheckedChanged += new System.EventHandler(this.checkBoxShowStatusBar_CheckedChanged);
            // 
            // checkBoxShowProperties
            // 
            resources.ApplyResources(this.checkBoxShowProperties, "checkBoxShowProperties");
            this.checkBoxShowProperties.Name = "checkBoxShowProperties";
            this.checkBoxShowProperties.CheckedChanged += new System.EventHandler(this.checkBoxShowProperties_CheckedChanged);
            // 
            // htmlBrowserPreviewLabel
            // 
            resources.ApplyResources(this.htmlBrowserPreviewLabel, "htmlBrowserPreviewLabel");
            this.htmlBrowserPreviewLabel.Name = "htmlBrowserPreviewLabel";
            // 
            // htmlPreviewTextbox
            // 
            resources.ApplyResources(this.htmlPreviewTextbox, "htmlPreviewTextbox");
            this.htmlPreviewTextbox.Name = "htmlPreviewTextbox";
            this.htmlPreviewTextbox.ReadOnly = true;
            // 
            // htmlPreviewButton
            // 
            resources.ApplyResources(this.htmlPreviewButton, "htmlPreviewButton");
            this.htmlPreviewButton.Name = "htmlPreviewButton";
            this.htmlPreviewButton.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // browseMapsButton
            // 
            resources.ApplyResources(this.browseMapsButton, "browseMapsButton");
            this.browseMapsButton.Name = "browseMapsButton";
            this.browseMapsButton.Click += new System.EventHandler(this.browseMapsButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxShowToolbar
            // 
            resources.ApplyResources(this.checkBoxShowToolbar, "checkBoxShowToolbar");
            this.checkBoxShowToolbar.Name = "checkBoxShowToolbar";
            this.checkBoxShowToolbar.CheckedChanged += new System.EventHandler(this.checkBoxShowToolbar_CheckedChanged);
            // 
            // checkBoxShowContextMenu
            // 
            resources.ApplyResources(this.checkBoxShowContextMenu, "checkBoxShowContextMenu");
            this.checkBoxShowContextMenu.Name = "checkBoxShowContextMenu";
            this.checkBoxShowContextMenu.CheckedChanged += new System.EventHandler(this.checkBoxShowContextMenu_CheckedChanged);
            // 
            // textBoxViewerTitle
            // 
            resources.ApplyResources(this.textBoxViewerTitle, "textBoxViewerTitle");
            this.textBoxViewerTitle.Name = "textBoxViewerTitle";
            // 
            // labelViewerTitle
            // 
            resources.ApplyResources(this.labelViewerTitle, "labelViewerTitle");
            this.labelViewerTitle.Name = "labelViewerTitle";
            // 
            // labelInitialMapView
            // 
            resources.ApplyResources(this.labelInitialMapView, "labelInitialMapView");
            this.labelInitialMapView.Name = "labelInitialMapView";
            // 
            // textBoxCenterX
            // 
            resources.ApplyResources(this.textBoxCenterX, "textBoxCenterX");
            this.textBoxCenterX.Name = "textBoxCenterX";
            // 
            // textBoxCenterY
            // 
            resources.ApplyResources(this.textBoxCenterY, "textBoxCenterY");
            this.textBoxCenterY.Name = "textBoxCenterY";
            // 
            // textBoxScale
            // 
            resources.ApplyResources(this.textBoxScale, "textBoxScale");
            this.textBoxScale.Name = "textBoxScale";
            // 
            // labelCenter
            // 
            resources.ApplyResources(this.labelCenter, "labelCenter");
            this.labelCenter.Name = "labelCenter";
            // 
            // labelCenterY
            // 
            resources.ApplyResources(this.labelCenterY, "labelCenterY");
            this.labelCenterY.Name = "labelCenterY";
            // 
            // labelCenterX
            // 
            resources.ApplyResources(this.labelCenterX, "labelCenterX");
            this.labelCenterX.Name = "labelCenterX";
            // 
            // labelZoomTo
            // 
            resources.ApplyResources(this.labelZoomTo, "labelZoomTo");
            this.labelZoomTo.Name = "labelZoomTo";
            // 
            // labelScale
            // 
            resources.ApplyResources(this.labelScale, "labelScale");
            this.labelScale.Name = "labelScale";
            // 
            // linkLabelSetToMapZoom
            // 
            this.linkLabelSetToMapZoom.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelSetToMapZoom, "linkLabelSetToMapZoom");
            this.linkLabelSetToMapZoom.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.Name = "linkLabelSetToMapZoom";
            this.linkLabelSetToMapZoom.TabStop = true;
            this.linkLabelSetToMapZoom.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSetToMapZoom_LinkClicked);
            // 
            // checkBoxTaskBar
            // 
            resources.ApplyResources(this.checkBoxTaskBar, "checkBoxTaskBar");
            this.checkBoxTaskBar.Name = "checkBoxTaskBar";
            this.checkBoxTaskBar.CheckedChanged += new System.EventHandler(this.checkBoxTaskBar_CheckedChanged);
            // 
            // labelLeftPaneWidth
            // 
            resources.ApplyResources(this.labelLeftPaneWidth, "labelLeftPaneWidth");
            this.labelLeftPaneWidth.Name = "labelLeftPaneWidth";
            // 
            // labelRightPaneWidth
            // 
            resources.ApplyResources(this.labelRightPaneWidth, "labelRightPaneWidth");
            this.labelRightPaneWidth.Name = "labelRightPaneWidth";
            // 
            // groupBoxLeftPane
            // 
            this.groupBoxLeftPane.Controls.Add(this.textBoxLeftPaneWidth);
            this.groupBoxLeftPane.Controls.Add(this.labelLeftPaneWidth);
            this.groupBoxLeftPane.Controls.Add(this.checkBoxShowLayers);
            this.groupBoxLeftPane.Controls.Add(this.checkBoxShowProperties);
            this.groupBoxLeftPane.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxLeftPane, "groupBoxLeftPane");
            this.groupBoxLeftPane.Name = "groupBoxLeftPane";
            this.groupBoxLeftPane.TabStop = false;
            // 
            // textBoxLeftPaneWidth
            // 
            resources.ApplyResources(this.textBoxLeftPaneWidth, "textBoxLeftPaneWidth");
            this.textBoxLeftPaneWidth.Name = "textBoxLeftPaneWidth";
            // 
            // groupBoxMiddlePane
            // 
            this.groupBoxMiddlePane.Controls.Add(this.checkBoxShowToolbar);
            this.groupBoxMiddlePane.Controls.Add(this.checkBoxShowContextMenu);
            this.groupBoxMiddlePane.Controls.Add(this.checkBoxShowZoomControl);
            this.groupBoxMiddlePane.Controls.Add(this.checkBoxShowStatusBar);
            this.groupBoxMiddlePane.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxMiddlePane, "groupBoxMiddlePane");
            this.groupBoxMiddlePane.Name = "groupBoxMiddlePane";
            this.groupBoxMiddlePane.TabStop = false;
            // 
            // checkBoxShowZoomControl
            // 
            resources.ApplyResources(this.checkBoxShowZoomControl, "checkBoxShowZoomControl");
            this.checkBoxShowZoomControl.Name = "checkBoxShowZoomControl";
            this.checkBoxShowZoomControl.CheckedChanged += new System.EventHandler(this.checkBoxShowZoomControl_CheckedChanged);
            // 
            // groupBoxRightPane
            // 
            this.groupBoxRightPane.Controls.Add(this.textBoxRightPaneWidth);
            this.groupBoxRightPane.Controls.Add(this.linkLabelEditNavButtons);
            this.groupBoxRightPane.Controls.Add(this.checkBoxTaskPane);
            this.groupBoxRightPane.Controls.Add(this.checkBoxTaskBar);
            this.groupBoxRightPane.Controls.Add(this.labelRightPaneWidth);
            this.groupBoxRightPane.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxRightPane, "groupBoxRightPane");
            this.groupBoxRightPane.Name = "groupBoxRightPane";
            this.groupBoxRightPane.TabStop = false;
            // 
            // textBoxRightPaneWidth
            // 
            resources.ApplyResources(this.textBoxRightPaneWidth, "textBoxRightPaneWidth");
            this.textBoxRightPaneWidth.Name = "textBoxRightPaneWidth";
            // 
            // linkLabelEditNavButtons
            // 
            this.linkLabelEditNavButtons.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditNavButtons.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelEditNavButtons, "linkLabelEditNavButtons");
            this.linkLabelEditNavButtons.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditNavButtons.Name = "linkLabelEditNavButtons";
            this.linkLabelEditNavButtons.TabStop = true;
            this.linkLabelEditNavButtons.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditNavButtons.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEditNavButtons_LinkClicked);
            // 
            // labelTaskPaneURL
            // 
            resources.ApplyResources(this.labelTaskPaneURL, "labelTaskPaneURL");
            this.labelTaskPaneURL.Name = "labelTaskPaneURL";
            // 
            // textBoxInitialTaskURL
            // 
            resources.ApplyResources(this.textBoxInitialTaskURL, "textBoxInitialTaskURL");
            this.textBoxInitialTaskURL.Name = "textBoxInitialTaskURL";
            // 
            // radioButtonUseMapView
            // 
            this.radioButtonUseMapView.Checked = true;
            resources.ApplyResources(this.radioButtonUseMapView, "radioButtonUseMapView");
            this.radioButtonUseMapView.Name = "radioButtonUseMapView";
            this.radioButtonUseMapView.TabStop = true;
            this.radioButtonUseMapView.CheckedChanged += new System.EventHandler(this.radioButtonUseMapView_CheckedChanged);
            // 
            // radioButtonCustomView
            // 
            resources.ApplyResources(this.radioButtonCustomView, "radioButtonCustomView");
            this.radioButtonCustomView.Name = "radioButtonCustomView";
            this.radioButtonCustomView.CheckedChanged += new System.EventHandler(this.radioButtonUseMapView_CheckedChanged);
            // 
            // panelCustomView
            // 
            this.panelCustomView.Controls.Add(this.textBoxCenterX);
            this.panelCustomView.Controls.Add(this.textBoxScale);
            this.panelCustomView.Controls.Add(this.textBoxCenterY);
            this.panelCustomView.Controls.Add(this.labelCenter);
            this.panelCustomView.Controls.Add(this.labelCenterY);
            this.panelCustomView.Controls.Add(this.labelCenterX);
            this.panelCustomView.Controls.Add(this.labelZoomTo);
            this.panelCustomView.Controls.Add(this.labelScale);
            this.panelCustomView.Controls.Add(this.linkLabelSetToMapZoom);
            resources.ApplyResources(this.panelCustomView, "panelCustomView");
            this.panelCustomView.Name = "panelCustomView";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // labelHyperlinkTarget
            // 
            resources.ApplyResources(this.labelHyperlinkTarget, "labelHyperlinkTarget");
            this.labelHyperlinkTarget.Name = "labelHyperlinkTarget";
            // 
            // comboBoxHyperlinkTarget
            // 
            this.comboBoxHyperlinkTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxHyperlinkTarget, "comboBoxHyperlinkTarget");
            this.comboBoxHyperlinkTarget.Items.AddRange(new object[] {
            resources.GetString("comboBoxHyperlinkTarget.Items"),
            resources.GetString("comboBoxHyperlinkTarget.Items1"),
            resources.GetString("comboBoxHyperlinkTarget.Items2")});
            this.comboBoxHyperlinkTarget.Name = "comboBoxHyperlinkTarget";
            this.comboBoxHyperlinkTarget.SelectedIndexChanged += new System.EventHandler(this.comboBoxHyperlinkTarget_SelectedIndexChanged);
            // 
            // textBoxHyperlinkTargetFrame
            // 
            resources.ApplyResources(this.textBoxHyperlinkTargetFrame, "textBoxHyperlinkTargetFrame");
            this.textBoxHyperlinkTargetFrame.Name = "textBoxHyperlinkTargetFrame";
            // 
            // checkBoxEnablePingServer
            // 
            resources.ApplyResources(this.checkBoxEnablePingServer, "checkBoxEnablePingServer");
            this.checkBoxEnablePingServer.Name = "checkBoxEnablePingServer";
            this.checkBoxEnablePingServer.UseVisualStyleBackColor = true;
            this.checkBoxEnablePingServer.CheckedChanged += new System.EventHandler(this.checkBoxEnablePingServer_CheckedChanged);
            // 
            // WebLayoutProperties
            // 
            this.Controls.Add(this.checkBoxEnablePingServer);
            this.Controls.Add(this.textBoxHyperlinkTargetFrame);
            this.Controls.Add(this.comboBoxHyperlinkTarget);
            this.Controls.Add(this.labelHyperlinkTarget);
            this.Controls.Add(this.panelCustomView);
            this.Controls.Add(this.radioButtonCustomView);
            this.Controls.Add(this.radioButtonUseMapView);
            this.Controls.Add(this.textBoxInitialTaskURL);
            this.Controls.Add(this.labelTaskPaneURL);
            this.Controls.Add(this.groupBoxRightPane);
            this.Controls.Add(this.groupBoxMiddlePane);
            this.Controls.Add(this.groupBoxLeftPane);
            this.Controls.Add(this.labelInitialMapView);
            this.Controls.Add(this.labelViewerTitle);
            this.Controls.Add(this.textBoxViewerTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.browseMapsButton);
            this.Controls.Add(this.htmlPreviewButton);
            this.Controls.Add(this.htmlPreviewTextbox);
            this.Controls.Add(this.htmlBrowserPreviewLabel);
            this.Controls.Add(this.mapResourceTextbox);
            this.Controls.Add(this.mapResourceLabel);
            this.Name = "WebLayoutProperties";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.WebLayoutProperties_Resize);
            this.groupBoxLeftPane.ResumeLayout(false);
            this.groupBoxLeftPane.PerformLayout();
            this.groupBoxMiddlePane.ResumeLayout(false);
            this.groupBoxRightPane.ResumeLayout(false);
            this.groupBoxRightPane.PerformLayout();
            this.panelCustomView.ResumeLayout(false);
            this.panelCustomView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Binds the eight text boxes to model properties through the CommandHandler, so typing in
        /// them becomes undoable commands, then subscribes LayoutChanged so model edits refresh the
        /// form.
        /// </summary>
        private void RegisterControls()
        {
            // Called first so repeated registration never leaves a text box bound twice or
            // LayoutChanged subscribed twice.
            DeregisterControls();
            if (this.webLayout != null)
            {
                // When no command handler is found, text boxes stay unbound, but the model change
                // subscription below is still made.
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    commandHandler.RegisterTextBoxControl(this.textBoxViewerTitle, new SetPropertyCommand(this.webLayout, "Title", LocalizedStrings.GetString("WebLayout.ViewerTitleChange")));

                    commandHandler.RegisterTextBoxControl(this.textBoxInitialTaskURL, new SetPropertyCommand(this.webLayout.TaskPane, WebLayoutTaskPane.PROP_INITIALTASK, LocalizedStrings.GetString("WebLayoutTaskPane.InitialTaskChange")));

                    // The coordinate and scale boxes go through ParseLocalizedDouble, so text
                    // typed in the current culture's number format is converted to a double before
                    // the command is built.
                    commandHandler.RegisterTextBoxControl(this.textBoxCenterX, new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_CENTERX, LocalizedStrings.GetString("WebLayoutMapView.CenterPointChange")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
                    commandHandler.RegisterTextBoxControl(this.textBoxCenterY, new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_CENTERY, LocalizedStrings.GetString("WebLayoutMapView.CenterPointChange")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
                    commandHandler.RegisterTextBoxControl(this.textBoxScale, new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_SCALE, LocalizedStrings.GetString("WebLayoutMapView.ScaleChange")), new CommandHandler.TextBoxConverter(ParseLocalizedDouble));

                    // Pane widths go through ParsePixelWidthValue, which limits them to 0 through
                    // MAXPANELWIDTH.
                    commandHandler.RegisterTextBoxControl(this.textBoxLeftPaneWidth, new SetPropertyCommand(this.webLayout.InformationPane, WebLayoutResizableControl.PROP_WIDTH, LocalizedStrings.GetString("WebLayoutInfoPane.WidthChange")), new CommandHandler.TextBoxConverter(ParsePixelWidthValue));
                    commandHandler.RegisterTextBoxControl(this.textBoxRightPaneWidth, new SetPropertyCommand(this.webLayout.TaskPane, WebLayoutResizableControl.PROP_WIDTH, LocalizedStrings.GetString("WebLayoutTaskPane.WidthChange")), new CommandHandler.TextBoxConverter(ParsePixelWidthValue));

                    commandHandler.RegisterTextBoxControl(this.textBoxHyperlinkTargetFrame, new SetPropertyCommand(this.webLayout.Map, WebLayoutMap.PROP_HYPERLINKTARGETFRAME, LocalizedStrings.GetString("WebLayout.HyperlinkTargetFrame")));
                }
                this.webLayout.PropertyChanged += this.LayoutChanged;
            }
        }

        /// <summary>
        /// Undoes RegisterControls. It is safe to call when nothing was registered, for example
        /// from the constructor or from RegisterControls itself.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler != null)
            {
                commandHandler.DeregisterControl(this.textBoxViewerTitle);
                commandHandler.DeregisterControl(this.textBoxInitialTaskURL);
                commandHandler.DeregisterControl(this.textBoxCenterX);
                commandHandler.DeregisterControl(this.textBoxCenterY);
                commandHandler.DeregisterControl(this.textBoxScale);
                commandHandler.DeregisterControl(this.textBoxLeftPaneWidth);
                commandHandler.DeregisterControl(this.textBoxRightPaneWidth);
                commandHandler.DeregisterControl(this.textBoxHyperlinkTargetFrame);
            }
            // Unsubscribes from the current model, so the setter must call this before replacing
            // webLayout or the old model would keep refreshing this form.
            if (this.webLayout != null)
            {
                this.webLayout.PropertyChanged -= this.LayoutChanged;
            }
        }

        /// <summary>
        /// Any property change on the model, including changes made through undo and redo,
        /// refreshes every control instead of only the one affected.
        /// </summary>
        private void LayoutChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Copies every displayed value from the model into the controls and then recomputes which
        /// controls are enabled and which hyperlink target is selected. Requires webLayout to be
        /// non-null.
        /// </summary>
        private void UpdateControls()
        {
            this.mapResourceTextbox.Text = this.webLayout.Map.ResourceId;
            this.checkBoxEnablePingServer.Checked = this.webLayout.EnablePingServer;
            this.checkBoxShowLayers.Checked = this.webLayout.InformationPane.LegendVisible;
            this.checkBoxShowProperties.Checked = this.webLayout.InformationPane.PropertiesVisible;
            this.checkBoxShowStatusBar.Checked = this.webLayout.StatusBar.Visible;
            this.checkBoxShowZoomControl.Checked = this.webLayout.ZoomControl.Visible;
            this.checkBoxTaskPane.Checked = this.webLayout.TaskPane.Visible;
            this.checkBoxTaskBar.Checked = this.webLayout.TaskPane.TaskBar.Visible;
            this.checkBoxShowToolbar.Checked = this.webLayout.Toolbar.Visible;
            this.checkBoxShowContextMenu.Checked = this.webLayout.ContextMenu.Visible;
            this.textBoxInitialTaskURL.Text = this.webLayout.TaskPane.InitialTask;
            this.textBoxViewerTitle.Text = this.webLayout.Title;
            this.textBoxLeftPaneWidth.Text = this.webLayout.InformationPane.Width.ToString();
            this.textBoxRightPaneWidth.Text = this.webLayout.TaskPane.Width.ToString();
            // Passing null makes GetPreviewURL use the ResourceInfo of the enclosing resource
            // control.
            this.htmlPreviewTextbox.Text = GetPreviewURL(null);
            this.radioButtonUseMapView.Checked = webLayout.Map.InitialView.UseMapResourceView;
            this.radioButtonCustomView.Checked = !radioButtonUseMapView.Checked;
            // When the map's own view is used, the custom center and scale boxes are blanked
            // instead of showing the stored numbers.
            if (webLayout.Map.InitialView.UseMapResourceView)
            {
                this.textBoxCenterX.Text = string.Empty;
                this.textBoxCenterY.Text = string.Empty;
                this.textBoxScale.Text = string.Empty;
            }
            else
            {
                // Numbers are formatted in the current culture, matching the parsing done by
                // ParseLocalizedDouble.
                this.textBoxCenterX.Text = Conversion.DoubleToLocaleSpecificString(this.webLayout.Map.InitialView.CenterX);
                this.textBoxCenterY.Text = Conversion.DoubleToLocaleSpecificString(this.webLayout.Map.InitialView.CenterY);
                this.textBoxScale.Text = Conversion.DoubleToLocaleSpecificString(this.webLayout.Map.InitialView.Scale);
            }
            UpdateControlAvailability();
            UpdateHyperlinkTarget();
        }

        /// <summary>
        /// Enables or disables controls from the current checkbox and radio states, and flags the
        /// map resource text box when the referenced map cannot be found on the site.
        /// </summary>
        private void UpdateControlAvailability()
        {
            // The preview button says "preview", but it actually opens a browser window. It makes more sense to disable
            // the button until the user saves the .WebLayout file, because that is a precondition for generating a
            // valid preview URL.
            this.htmlPreviewButton.Enabled = this.lastSavedVersionContainsMapResource;

            // The task bar checkbox and right pane width follow the task pane checkbox; unchecking
            // the task pane disables both.
            this.checkBoxTaskBar.Enabled = this.textBoxRightPaneWidth.Enabled = this.checkBoxTaskPane.Checked;
            if (!this.checkBoxTaskBar.Enabled)
            {
                // A disabled task bar checkbox is shown unchecked. checkBoxTaskBar_CheckedChanged
                // ignores changes while disabled, so this forced uncheck does not write to the
                // model.
                this.checkBoxTaskBar.Checked = false;
            }
            // The left pane width is editable only while the legend or the properties list is
            // shown, since the pane holds just those two.
            this.textBoxLeftPaneWidth.Enabled = this.checkBoxShowLayers.Checked || this.checkBoxShowProperties.Checked;

            this.panelCustomView.Enabled = radioButtonCustomView.Checked;

            // The site lookup runs only for a non-empty resource ID; with an empty ID any earlier
            // error icon is left as it was.
            if (this.webLayout != null && this.webLayout.Map.ResourceId != null && this.webLayout.Map.ResourceId.Length > 0)
            {
                ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(this.webLayout.Map.ResourceId);
                if (resInfo.Exists)
                {
                    errorProvider.SetError(mapResourceTextbox, null);
                }
                else
                {
                    this.errorProvider.SetError(mapResourceTextbox, LocalizedStrings.GetString("WebLayoutProperties.UnableToFindMapResource"));
                }
            }
        }

        /// <summary>
        /// Selects the combo item that matches the map's hyperlink target. The frame name is shown
        /// and editable only for a specified frame. For example, SpecifiedFrame selects index 2,
        /// fills the frame box and enables it, while NewWindow selects index 1, clears the box and
        /// disables it.
        /// </summary>
        private void UpdateHyperlinkTarget()
        {
            bool custom = false;
            if (this.webLayout.Map != null)
            {
                switch (this.webLayout.Map.HyperlinkTarget)
                {
                    case TargetType.TaskPane:
                        this.comboBoxHyperlinkTarget.SelectedIndex = TARGET_TASKPANE;
                        break;
                    case TargetType.NewWindow:
                        this.comboBoxHyperlinkTarget.SelectedIndex = TARGET_NEWWINDOW;
                        break;
                    case TargetType.SpecifiedFrame:
                        this.comboBoxHyperlinkTarget.SelectedIndex = TARGET_SPECIFIED;
                        custom = true;
                        break;
                }
            }
            this.textBoxHyperlinkTargetFrame.Text = custom ? this.webLayout.Map.HyperlinkTargetFrame : string.Empty;

            // With no map, the combo is disabled and its selection is left unchanged.
            this.comboBoxHyperlinkTarget.Enabled = this.webLayout.Map != null;
            this.textBoxHyperlinkTargetFrame.Enabled = custom;
        }

        /// <summary>
        /// Each checkbox handler below follows one pattern: it queues a command only when the
        /// control differs from the model, so programmatic updates from UpdateControls add nothing
        /// to the undo history.
        /// </summary>
        private void checkBoxEnablePingServer_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.EnablePingServer != this.checkBoxEnablePingServer.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout, "EnablePingServer", this.checkBoxEnablePingServer.Checked, LocalizedStrings.GetString("WebLayout.EnablePingServer")));
            }
        }

        private void checkBoxShowLayers_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.InformationPane.LegendVisible != this.checkBoxShowLayers.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.InformationPane, WebLayoutInformationPane.PROP_LEGENDVISIBLE,
                    this.checkBoxShowLayers.Checked, LocalizedStrings.GetString("WebLayout.ShowLegendDescription")));
            }
        }

        private void checkBoxShowProperties_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.InformationPane.PropertiesVisible != this.checkBoxShowProperties.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.InformationPane, WebLayoutInformationPane.PROP_PROPERTIESVISIBLE,
                    this.checkBoxShowProperties.Checked, LocalizedStrings.GetString("WebLayout.ShowPropertiesDescription")));
            }
        }

        private void checkBoxShowStatusBar_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.StatusBar.Visible != this.checkBoxShowStatusBar.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.StatusBar, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxShowStatusBar.Checked, LocalizedStrings.GetString("WebLayout.ShowStatusBarDescription")));
            }
        }

        private void checkBoxShowZoomControl_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.ZoomControl.Visible != this.checkBoxShowZoomControl.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.ZoomControl, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxShowZoomControl.Checked, LocalizedStrings.GetString("WebLayout.ShowZoomControlDescription")));
            }
        }

        private void checkBoxTaskPane_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.TaskPane.Visible != this.checkBoxTaskPane.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.TaskPane, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxTaskPane.Checked, LocalizedStrings.GetString("WebLayout.ShowTasksDescription")));
            }
        }

        private void checkBoxShowToolbar_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.Toolbar.Visible != this.checkBoxShowToolbar.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.Toolbar, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxShowToolbar.Checked, LocalizedStrings.GetString("WebLayout.ShowToolbarDescription")));
            }
        }

        private void checkBoxShowContextMenu_CheckedChanged(object sender, EventArgs e)
        {
            if (this.webLayout.ContextMenu.Visible != this.checkBoxShowContextMenu.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.ContextMenu, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxShowContextMenu.Checked, LocalizedStrings.GetString("WebLayout.ShowContextMenuDescription")));
            }
        }

        /// <summary>
        /// The Enabled test keeps the forced uncheck in UpdateControlAvailability from being
        /// recorded as a user change to the task bar.
        /// </summary>
        private void checkBoxTaskBar_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxTaskBar.Enabled && this.webLayout.TaskPane.TaskBar.Visible != this.checkBoxTaskBar.Checked)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.TaskPane.TaskBar, WebLayoutControl.PROP_VISIBLE,
                    this.checkBoxTaskBar.Checked, LocalizedStrings.GetString("WebLayout.ShowTaskBarDescription")));
            }
        }

        // Resizes the width of the textboxes and moves the buttons so they look nice when docked
        private void WebLayoutProperties_Resize(object sender, EventArgs e)
        {
            // Stretches the text fields to fill the space left of the browse button, capped at
            // MaxTextFieldWidth. For example, with Width 600, a text box Left of 120, a button
            // width of 75 and a margin of 10, the width is 395 unless the cap is smaller.
            int width = this.Width - this.mapResourceTextbox.Left - this.browseMapsButton.Width - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
            {
                width = MisaLorStudio.MaxTextFieldWidth;
            }
            this.mapResourceTextbox.Width = width;
            this.htmlPreviewTextbox.Width = width;
            this.textBoxInitialTaskURL.Width = width;
            this.textBoxViewerTitle.Width = width;

            // Sizes the frame box so its right edge lines up with the other text fields. For
            // example, a width of 395 and a map box Left of 120 give a right edge at 515; a frame
            // box at Left 300 therefore gets width 215.
            this.textBoxHyperlinkTargetFrame.Width = width + this.mapResourceTextbox.Left - this.textBoxHyperlinkTargetFrame.Left;

            // The browse and preview buttons are placed after the resized map text box, so the
            // width must be set first.
            int buttonLeft = this.mapResourceTextbox.Right + MisaLorStudio.BrowseButtonSpacing;
            this.browseMapsButton.Left = buttonLeft;
            this.htmlPreviewButton.Left = buttonLeft;
        }

        /// <summary>
        /// Opens the site resource dialog filtered to map definitions and preselects the current
        /// map. On OK, the chosen map becomes a command that sets the map resource ID.
        /// </summary>
        private void browseMapsButton_Click(object sender, EventArgs e)
        {
            string title = LocalizedStrings.GetString("MisaLorStudio.FilterMapDefinition");
            string filter = OpenResourceDialogForm.GetFilterString(title, new ResourceType[] { ResourceType.MapDefinition });

            OpenResourceDialogForm openDialog = new OpenResourceDialogForm();
            openDialog.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            openDialog.ResourceType = ResourceType.MapDefinition;
            openDialog.Filter = filter;
            if (mapResourceTextbox.Text != "")
            {
                // A current ID that cannot be resolved falls back to no preselected name instead
                // of stopping the dialog from opening.
                try
                {
                    openDialog.ResourceName = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(mapResourceTextbox.Text).FullName;
                    openDialog.InitialFolder = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(mapResourceTextbox.Text).FolderName;
                }
                catch (Exception)
                {
                    openDialog.ResourceName = "";
                }
            }

            DialogResult result = openDialog.ShowDialog();
            // The dialog's ResourceType is checked again after it closes, so a choice of any other
            // type is ignored.
            if (result == DialogResult.OK && openDialog.ResourceType == ResourceType.MapDefinition)
            {
                ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(openDialog.ResourceName, openDialog.ResourceType);
                // A null ResourceInfo is stored as an empty ID.
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(this.webLayout.Map, WebLayoutResourceReference.PROP_RESOURCEID, (resInfo != null) ? resInfo.ToString() : "", LocalizedStrings.GetString("WebLayout.MapDescription")));
            }
        }
    
        /// <summary>
        /// Converter for the pane width boxes: empty or null text yields 0. Valid text yields an
        /// int between 0 and MAXPANELWIDTH inclusive. Anything else shows a message box and
        /// rethrows, so the command handler receives the exception instead of a value.
        /// </summary>
        private object ParsePixelWidthValue(string integerText)
        {
            int pixelWidth = 0;
            if ((integerText != null) && (integerText.Length > 0))
            {
                try
                {
                    pixelWidth = Conversion.LocaleSpecificStringToInteger(integerText);
                    // Out-of-range numbers are routed into the same catch as unparsable text, so
                    // both get one message. For example, "1200" parses to 1200, which exceeds 1000
                    // and is rejected, while "250" is returned as 250.
                    if (pixelWidth < 0 || pixelWidth > MAXPANELWIDTH)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception exception)
                {
                    string sError = String.Format(LocalizedStrings.GetString("TextBox.OutOfRangeInvalidIntegerMessage"), "0", MAXPANELWIDTH.ToString()); // NOXLATE
                    MessageBox.Show(this, sError, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    throw exception;
                }
            }
            return pixelWidth;
        }

        /// <summary>
        /// Converter for the center and scale boxes: empty or null text yields 0.0. Text the
        /// current culture cannot parse shows a message naming the text and rethrows.
        /// </summary>
        private object ParseLocalizedDouble(string doubleText)
        {
            double d = 0;
            if ((doubleText != null) && (doubleText.Length > 0))
            {
                try
                {
                    d = Conversion.LocaleSpecificStringToDouble(doubleText);
                }
                catch (Exception exception)
                {
                    string sError = String.Format(LocalizedStrings.GetString("TextBox.InvalidNumberMessage"), doubleText);
                    MessageBox.Show(this, sError, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    throw exception;
                }
            }
            return d;
        }

        /// <summary>
        /// Builds the browser URL for viewing the layout: the layout site address followed by the
        /// URL-encoded layout ID and the two-letter language of the current culture. When no
        /// ResourceInfo is given or found, or its ID is empty, it returns an empty string.
        /// </summary>
        private string GetPreviewURL(ResourceInfo resourceInfo)
        {
            string url = string.Empty;
            if (resourceInfo == null)
            {
                // Falls back to the ResourceInfo of the nearest enclosing ResourceControl, which
                // is the saved location of the layout being edited.
                ResourceControl resourceControl = ResourceControl.FindResourceControl(this);
                if (resourceControl != null)
                {
                    resourceInfo = resourceControl.ResourceInfo;
                }
            }
            if (resourceInfo != null)
            {
                string webLayoutID = resourceInfo.ToString();
                if (webLayoutID.Length > 0)
                {
                    url = WebLayoutEditor.GetWebLayoutSite() + @"?WEBLAYOUT=" + HttpUtility.UrlEncode(webLayoutID) + "&LOCALE=" + System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName; // NOXLATE
                }
            }
            return url;
        }

        /// <summary>
        /// The button is enabled only when lastSavedVersionContainsMapResource is set, which
        /// OnOpenWebLayout and OnSaveWebLayout maintain.
        /// </summary>
        private void previewButton_Click(object sender, EventArgs e)
        {
            string url = GetPreviewURL(null);
            MisaLorStudio.GetInstance().LaunchUrl(url);
        }

        /// <summary>
        /// Both radio buttons raise this handler. Reading radioButtonUseMapView each time means it
        /// does not matter which one fired. A switch raises it twice, and the second call finds the
        /// model already matching, so only one command is queued.
        /// </summary>
        private void radioButtonUseMapView_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonUseMapView.Checked != this.webLayout.Map.InitialView.UseMapResourceView)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_USEMAPRESOURCEVIEW,
                    this.radioButtonUseMapView.Checked, LocalizedStrings.GetString("WebLayoutMapView.InitialViewChange")));
            }
        }

        /// <summary>
        /// Opens the navigation button dialog filled from the model. On OK, each of the four
        /// task-bar buttons is compared with the edited copy, and the differing fields are queued
        /// inside one composite command.
        /// </summary>
        private void linkLabelEditNavButtons_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.navButtonEditor.Initialize(this.webLayout);
            if (this.navButtonEditor.ShowDialog(this) == DialogResult.OK)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                try
                {
                    cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.TaskPane.TaskBar.HomeButton, "Name", this.navButtonEditor.HomeButton.Name, string.Empty));
                    cmdHandler.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutProperties.UpdateNavigationButtons"));
                    this.UpdateTaskButton(this.navButtonEditor.HomeButton, this.webLayout.TaskPane.TaskBar.HomeButton);
                    this.UpdateTaskButton(this.navButtonEditor.BackButton, this.webLayout.TaskPane.TaskBar.BackButton);
                    this.UpdateTaskButton(this.navButtonEditor.ForwardButton, this.webLayout.TaskPane.TaskBar.ForwardButton);
                    this.UpdateTaskButton(this.navButtonEditor.TaskMenuButton, this.webLayout.TaskPane.TaskBar.TaskMenuButton);
                }
                finally
                {
                    cmdHandler.EndCompositeCommand();
                }
            }
        }

        /// <summary>
        /// Queues one command per field that differs between the edited button and the model's
        /// button: name, tooltip, description, image URL and disabled image URL. An unchanged
        /// button adds nothing.
        /// </summary>
        private void UpdateTaskButton(WebLayoutTaskButton source, WebLayoutTaskButton dest)
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (source.Name != dest.Name)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(dest, "Name", source.Name, string.Empty));
            }
            if (source.Tooltip != dest.Tooltip)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(dest, "Tooltip", source.Tooltip, string.Empty));
            }
            if (source.Description != dest.Description)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(dest, "Description", source.Description, string.Empty));
            }
            if (source.ImageURL != dest.ImageURL)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(dest, "ImageURL", source.ImageURL, string.Empty));
            }
            if (source.DisabledImageURL != dest.DisabledImageURL)
            {
                cmdHandler.AddCommand(new SetPropertyCommand(dest, "DisabledImageURL", source.DisabledImageURL, string.Empty));
            }
        }

        /// <summary>
        /// Copies the live preview's center and scale into the custom initial view. It only works
        /// when the enclosing resource control is a WebLayoutEditor. Nothing is queued when all
        /// three values already match or when the preview reports a scale of 0.
        /// </summary>
        private void linkLabelSetToMapZoom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WebLayoutEditor layoutEditor = ResourceControl.FindResourceControl(this) as WebLayoutEditor;
            if (layoutEditor != null)
            {
                Point2D center = layoutEditor.Preview.MapCenter;
                double scale = layoutEditor.Preview.MapScale;
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

                if (center.X != this.webLayout.Map.InitialView.CenterX
                    || center.Y != this.webLayout.Map.InitialView.CenterY
                    || scale != this.webLayout.Map.InitialView.Scale)
                {
                    if (scale != 0)
                    {
                        cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_SCALE, scale, string.Empty));
                        try
                        {
                            // The two center coordinates are grouped in one composite command, and
                            // finally closes it even on failure.
                            cmdHandler.StartCompositeCommand(LocalizedStrings.GetString("WebLayoutMap.ChangeInitialView"));
                            cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_CENTERX, center.X, string.Empty));
                            cmdHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map.InitialView, WebLayoutMapView.PROP_CENTERY, center.Y, string.Empty));
                        }
                        finally
                        {
                            cmdHandler.EndCompositeCommand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a layout is opened: the loaded file counts as saved, so the preview button
        /// is enabled exactly when it names a map.
        /// </summary>
        internal void OnOpenWebLayout()
        {
            this.lastSavedVersionContainsMapResource = this.webLayout != null && this.webLayout.Map.ResourceId != null && this.webLayout.Map.ResourceId.Length > 0;
            this.UpdateControlAvailability();
        }

        /// <summary>
        /// Called after a save. The preview URL is rebuilt from the save destination, and the
        /// preview button is enabled only when a destination is known and the model names a map.
        /// </summary>
        internal void OnSaveWebLayout(ResourceInfo destination)
        {
            this.htmlPreviewTextbox.Text = GetPreviewURL(destination);
            // A null destination falls back to the editor's own ResourceInfo before the flag is
            // computed; the preview text box above has already done the same lookup inside
            // GetPreviewURL.
            if (destination == null)
            {
                WebLayoutEditor layoutEditor = ResourceControl.FindResourceControl(this) as WebLayoutEditor;
                if (layoutEditor != null)
                {
                    destination = layoutEditor.ResourceInfo;
                }
            }
            this.lastSavedVersionContainsMapResource = destination != null && this.webLayout != null && this.webLayout.Map.ResourceId != null && this.webLayout.Map.ResourceId.Length > 0;
            this.UpdateControlAvailability();
        }

        /// <summary>
        /// Dropping a map definition from the site explorer sets the map resource ID through a
        /// command; dropping the same ID again queues nothing.
        /// </summary>
        private void mapResourceTextbox_DragDrop(object sender, DragEventArgs e)
        {
            string resource = GetDraggedMapResource(e.Data);
            if (resource != null && resource != this.webLayout.Map.ResourceId)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    commandHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map, WebLayoutResourceReference.PROP_RESOURCEID, resource, LocalizedStrings.GetString("WebLayout.MapDescription")));
                }
            }
        }

        /// <summary>
        /// Shows the link cursor only for data that GetDraggedMapResource accepts, so other drops
        /// are refused before DragDrop runs.
        /// </summary>
        private void mapResourceTextbox_DragOver(object sender, DragEventArgs e)
        {
            if (GetDraggedMapResource(e.Data) != null)
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Returns the resource ID string when the drag carries site explorer transfer data with
        /// exactly one resource, no folders, and that resource is a map definition; otherwise null.
        /// Failures reading the data are reported through the site explorer and also give null.
        /// </summary>
        private string GetDraggedMapResource(IDataObject data)
        {
            string resource = null;
            if (data != null && data.GetDataPresent("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", false))
            {
                try
                {
                    Site.UI.SiteExplorer.TransferData transferData = (Site.UI.SiteExplorer.TransferData)data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                    if ((transferData.transferResources.Count == 1) && (transferData.transferFolders.Count <= 0))
                    {
                        ResourceInfo resInfo = (ResourceInfo)(transferData.transferResources[0]);
                        if (resInfo != null && resInfo.ResourceType.Equals(ResourceType.MapDefinition))
                        {
                            resource = resInfo.ToString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
                }
            }
            return resource;
        }

        /// <summary>
        /// Translates the selected combo index back to a TargetType. Index 0 and any unexpected
        /// index, including -1 for no selection, map to the task pane. A command is queued only
        /// when the model differs.
        /// </summary>
        private void comboBoxHyperlinkTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            TargetType target;
            switch (this.comboBoxHyperlinkTarget.SelectedIndex)
            {
                case TARGET_NEWWINDOW:
                    target = TargetType.NewWindow;
                    break;
                case TARGET_SPECIFIED:
                    target = TargetType.SpecifiedFrame;
                    break;
                default:
                    target = TargetType.TaskPane;
                    break;
            }
            if (this.webLayout.Map != null && this.webLayout.Map.HyperlinkTarget != target)
            {
                commandHandler.AddCommand(new SetPropertyCommand(this.webLayout.Map, WebLayoutMap.PROP_HYPERLINKTARGET, target, LocalizedStrings.GetString("WebLayout.HyperlinkTarget")));
            }
        }
    }
}
