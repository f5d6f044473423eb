/*
 * Edits the studio's user preferences in a modal options dialog. On load it reads each preference
 * into the controls on the editors, site explorer, layer editor, web service and viewer tabs.
 * Enum-backed preferences are turned into localized display strings. Only the OK button writes
 * values back, through CommitValues, which converts the strings back to enum names or indexes. The
 * three size-context drop-downs each drive the SizeContext of a matching unit combo. The F1 help
 * keyword follows whichever tab is selected.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    using System;
    using System.Windows.Forms;
    using Autodesk.MisaLor.Studio.UI.StyleEditor;
    using Autodesk.Gis.ObjectModels.LayerDefinition;

    /// <summary>
    /// Owns no preference state of its own: the controls hold the edited values between
    /// OptionsDialogForm_Load and CommitValues, and the static Preference settings are the only
    /// place they persist.
    /// </summary>
    public class OptionsDialogForm : Form
    {
        private TabControl tabControl1;
        private TabPage tabPageSiteExplorer;
        private CheckBox checkBoxConfirmDelete;
        private Button buttonOK;
        private Button buttonCancel;
        private StudioCaptionBar captionBar1;
        private HelpProvider helpProvider;
        private TabPage tabPageLayerEditor;
        private StudioCaptionBar captionBarStyle;
        private Label labelStyleLabel;
        private GroupBox horizontalLineStyleLabel;
        private Label labelStyleLabelSizeContext;
        private Label labelStyleLabelDefaultUnits;
        private Label labelStylePoint;
        private Label labelStylePointDefaultUnits;
        private Label labelStylePointSizeContext;
        private GroupBox horizontalLineStylePoint;
        private Label labelStyleLineAreaBorder;
        private Label labelStyleLineAreaBorderDefaultUnits;
        private GroupBox horizontalLineLineAreaBorder;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitComboBoxStyleLabel;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitComboBoxStylePoint;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitComboBoxStyleLineAreaBorder;
        /// <summary>
        /// Item order is MapUnits then DeviceUnits, and both the stored preference and the
        /// SelectedIndexChanged handler depend on that order. The same holds for the other two
        /// size-context combos.
        /// </summary>
        private ComboBox comboBoxStyleLabelSizeContext;
        private ComboBox comboBoxStylePointSizeContext;
        private TabPage tabPageViewer;
        private GroupBox groupBoxViewer;
        private ComboBox comboBoxStyleLineAreaBorderSizeContext;
        private Label labelStyleLineAreaBorderSizeContext;
        private TabPage tabPageEditors;
        private GroupBox groupBox1;
        private Label labelTypeOfEditor;
        private StudioCaptionBar studioCaptionBarEditors;
        private Label labelWebLayoutEditor;
        private Label labelMapEditor;
        private Label labelLayerEditor;
        private Label labelWatermarkEditor;
        private Label labelFeatureSourceEditor;
        private Label labelDefaultLayout;
        private ComboBox comboBoxWebLayoutEditorDefaultLayout;
        private ComboBox comboBoxMapEditorDefaultLayout;
        private ComboBox comboBoxLayerEditorDefaultLayout;
        private ComboBox comboBoxWatermarkEditorDefaultLayout;
        private ComboBox comboBoxFeatureSourceEditorDefaultLayout;
        private RadioButton radioButtonBasicLayout;
        /// <summary>
        /// Shares groupBoxViewer with radioButtonBasicLayout, so checking one clears the other;
        /// only the basic button is read or written.
        /// </summary>
        private RadioButton radioButtonFlexibleLayout;
        private ComboBox comboBoxFlexLayoutEditorDefaultLayout;
        private Panel panelLayerTop;
        private StudioCaptionBar studioCaptionBarLayerStyle;
        private Label labelLayerStyleInfo;
        private Label labelStandard;
        private RadioButton radioButtonStandard;
        private Label labelEnhanced;
        private RadioButton radioButtonRadioEnhanced;
        private TabPage tabPageWebService;
        private CheckBox checkBoxWFSConfig;
        private Label labelFlexEditor;

        /// <summary>
        /// All the combo items are added here, after InitializeComponent, so they exist before
        /// OptionsDialogForm_Load selects among them.
        /// </summary>
        public OptionsDialogForm()
        {
            //Required by the WinForms designer
            InitializeComponent();

            //Populate the "Size Context" drop down for Text Item Style
            EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
            // Both display values are registered before the GetDisplayValue calls below, so the
            // drop-downs list the localized text.
            EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));
            // Index 0 must stay MapUnits and index 1 DeviceUnits. The size-context handlers map
            // index 0 to MapUnits, and the preference stores the raw index.
            this.comboBoxStyleLabelSizeContext.Items.AddRange(
                new Object[] {
                    EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                    EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits),
                }
            );

            //Populate the "Size Context" drop down for Point Style
            this.comboBoxStylePointSizeContext.Items.AddRange(
                new Object[] {
                    EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                    EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits),
                }
            );

            //Populate the "Size Context" drop down for Line/Area Border Color Style
            this.comboBoxStyleLineAreaBorderSizeContext.Items.AddRange(
                new Object[] {
                    EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
                    EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits),
                }
            );

            // Each of the six layout combos gets the same three strings in the order edit, split,
            // preview. GetEditorDefaultLayout and GetPanelViewMode match against these exact
            // localized strings, so any change must be made in all three places.
            this.comboBoxFeatureSourceEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });
            this.comboBoxWatermarkEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });
            this.comboBoxLayerEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });
            this.comboBoxMapEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });
            this.comboBoxWebLayoutEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });
            this.comboBoxFlexLayoutEditorDefaultLayout.Items.AddRange(
                new Object[] {
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode"),
                    LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode")
            });

            //Set the helpfile for the F1 handler
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialogForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageSiteExplorer = new System.Windows.Forms.TabPage();
            this.checkBoxConfirmDelete = new System.Windows.Forms.CheckBox();
            this.tabPageLayerEditor = new System.Windows.Forms.TabPage();
            this.labelStandard = new System.Windows.Forms.Label();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.labelEnhanced = new System.Windows.Forms.Label();
            this.radioButtonRadioEnhanced = new System.Windows.Forms.RadioButton();
            this.labelLayerStyleInfo = new System.Windows.Forms.Label();
            this.studioCaptionBarLayerStyle = new StudioCaptionBar();
            this.panelLayerTop = new System.Windows.Forms.Panel();
            this.comboBoxStyleLineAreaBorderSizeContext = new System.Windows.Forms.ComboBox();
            this.labelStyleLineAreaBorderDefaultUnits = new System.Windows.Forms.Label();
            this.labelStyleLineAreaBorderSizeContext = new System.Windows.Forms.Label();
            this.unitComboBoxStyleLabel = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.comboBoxStylePointSizeContext = new System.Windows.Forms.ComboBox();
            this.unitComboBoxStylePoint = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.comboBoxStyleLabelSizeContext = new System.Windows.Forms.ComboBox();
            this.unitComboBoxStyleLineAreaBorder = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.horizontalLineLineAreaBorder = new System.Windows.Forms.GroupBox();
            this.labelStyleLabel = new System.Windows.Forms.Label();
            this.horizontalLineStyleLabel = new System.Windows.Forms.GroupBox();
            this.labelStyleLineAreaBorder = new System.Windows.Forms.Label();
            this.labelStyleLabelSizeContext = new System.Windows.Forms.Label();
            this.labelStylePointDefaultUnits = new System.Windows.Forms.Label();
            this.labelStyleLabelDefaultUnits = new System.Windows.Forms.Label();
            this.labelStylePointSizeContext = new System.Windows.Forms.Label();
            this.labelStylePoint = new System.Windows.Forms.Label();
            this.horizontalLineStylePoint = new System.Windows.Forms.GroupBox();
            this.captionBarStyle = new StudioCaptionBar();
            this.tabPageViewer = new System.Windows.Forms.TabPage();
            this.groupBoxViewer = new System.Windows.Forms.GroupBox();
            this.radioButtonBasicLayout = new System.Windows.Forms.RadioButton();
            this.radioButtonFlexibleLayout = new System.Windows.Forms.RadioButton();
            this.tabPageEditors = new System.Windows.Forms.TabPage();
            this.comboBoxFlexLayoutEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.labelFlexEditor = new System.Windows.Forms.Label();
            this.comboBoxWebLayoutEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxMapEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxLayerEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxWatermarkEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxFeatureSourceEditorDefaultLayout = new System.Windows.Forms.ComboBox();
            this.labelWebLayoutEditor = new System.Windows.Forms.Label();
            this.labelMapEditor = new System.Windows.Forms.Label();
            this.labelLayerEditor = new System.Windows.Forms.Label();
            this.labelWatermarkEditor = new System.Windows.Forms.Label();
            this.labelFeatureSourceEditor = new System.Windows.Forms.Label();
            this.labelDefaultLayout = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelTypeOfEditor = new System.Windows.Forms.Label();
            this.studioCaptionBarEditors = new StudioCaptionBar();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.captionBar1 = new StudioCaptionBar();
            this.tabPageWebService = new System.Windows.Forms.TabPage();
            this.checkBoxWFSConfig = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPageEditors.SuspendLayout();
            this.tabPageSiteExplorer.SuspendLayout();
            this.tabPageLayerEditor.SuspendLayout();
            this.panelLayerTop.SuspendLayout();
            this.tabPageViewer.SuspendLayout();
            this.groupBoxViewer.SuspendLayout();
            this.tabPageWebService.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageEditors);
            this.tabControl1.Controls.Add(this.tabPageSiteExplorer);
            this.tabControl1.Controls.Add(this.tabPageLayerEditor);
            this.tabControl1.Controls.Add(this.tabPageWebService);
            this.tabControl1.Controls.Add(this.tabPageViewer);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabControl1, ((bool)(resources.GetObject("tabControl1.ShowHelp"))));
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageEditors
            // 
            this.tabPageEditors.Controls.Add(this.comboBoxFlexLayoutEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.labelFlexEditor);
            this.tabPageEditors.Controls.Add(this.comboBoxWebLayoutEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.comboBoxMapEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.comboBoxLayerEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.comboBoxWatermarkEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.comboBoxFeatureSourceEditorDefaultLayout);
            this.tabPageEditors.Controls.Add(this.labelWebLayoutEditor);
            this.tabPageEditors.Controls.Add(this.labelMapEditor);
            this.tabPageEditors.Controls.Add(this.labelLayerEditor);
            this.tabPageEditors.Controls.Add(this.labelWatermarkEditor);
            this.tabPageEditors.Controls.Add(this.labelFeatureSourceEditor);
            this.tabPageEditors.Controls.Add(this.labelDefaultLayout);
            this.tabPageEditors.Controls.Add(this.groupBox1);
            this.tabPageEditors.Controls.Add(this.labelTypeOfEditor);
            this.tabPageEditors.Controls.Add(this.studioCaptionBarEditors);
            resources.ApplyResources(this.tabPageEditors, "tabPageEditors");
            this.tabPageEditors.Name = "tabPageEditors";
            this.helpProvider.SetShowHelp(this.tabPageEditors, ((bool)(resources.GetObject("tabPageEditors.ShowHelp"))));
            this.tabPageEditors.UseVisualStyleBackColor = true;
            // 
            // comboBoxFlexLayoutEditorDefaultLayout
            // 
            this.comboBoxFlexLayoutEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFlexLayoutEditorDefaultLayout, "comboBoxFlexLayoutEditorDefaultLayout");
            this.comboBoxFlexLayoutEditorDefaultLayout.Name = "comboBoxFlexLayoutEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxFlexLayoutEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxFlexLayoutEditorDefaultLayout.ShowHelp"))));
            // 
            // labelFlexEditor
            // 
            resources.ApplyResources(this.labelFlexEditor, "labelFlexEditor");
            this.labelFlexEditor.Name = "labelFlexEditor";
            this.helpProvider.SetShowHelp(this.labelFlexEditor, ((bool)(resources.GetObject("labelFlexEditor.ShowHelp"))));
            // 
            // comboBoxWebLayoutEditorDefaultLayout
            // 
            this.comboBoxWebLayoutEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxWebLayoutEditorDefaultLayout, "comboBoxWebLayoutEditorDefaultLayout");
            this.comboBoxWebLayoutEditorDefaultLayout.Name = "comboBoxWebLayoutEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxWebLayoutEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxWebLayoutEditorDefaultLayout.ShowHelp"))));
            // 
            // comboBoxMapEditorDefaultLayout
            // 
            this.comboBoxMapEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMapEditorDefaultLayout, "comboBoxMapEditorDefaultLayout");
            this.comboBoxMapEditorDefaultLayout.Name = "comboBoxMapEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxMapEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxMapEditorDefaultLayout.ShowHelp"))));
            // 
            // comboBoxLayerEditorDefaultLayout
            // 
            this.comboBoxLayerEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLayerEditorDefaultLayout, "comboBoxLayerEditorDefaultLayout");
            this.comboBoxLayerEditorDefaultLayout.Name = "comboBoxLayerEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxLayerEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxLayerEditorDefaultLayout.ShowHelp"))));
            // 
            // comboBoxWatermarkEditorDefaultLayout
            // 
            this.comboBoxWatermarkEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxWatermarkEditorDefaultLayout, "comboBoxWatermarkEditorDefaultLayout");
            this.comboBoxWatermarkEditorDefaultLayout.Name = "comboBoxWatermarkEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxWatermarkEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxWatermarkEditorDefaultLayout.ShowHelp"))));
            // 
            // comboBoxFeatureSourceEditorDefaultLayout
            // 
            this.comboBoxFeatureSourceEditorDefaultLayout.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFeatureSourceEditorDefaultLayout, "comboBoxFeatureSourceEditorDefaultLayout");
            this.comboBoxFeatureSourceEditorDefaultLayout.Name = "comboBoxFeatureSourceEditorDefaultLayout";
            this.helpProvider.SetShowHelp(this.comboBoxFeatureSourceEditorDefaultLayout, ((bool)(resources.GetObject("comboBoxFeatureSourceEditorDefaultLayout.ShowHelp"))));
            // 
            // labelWebLayoutEditor
            // 
            resources.ApplyResources(this.labelWebLayoutEditor, "labelWebLayoutEditor");
            this.labelWebLayoutEditor.Name = "labelWebLayoutEditor";
            this.helpProvider.SetShowHelp(this.labelWebLayoutEditor, ((bool)(resources.GetObject("labelWebLayoutEditor.ShowHelp"))));
            // 
            // labelMapEditor
            // 
            resources.ApplyResources(this.labelMapEditor, "labelMapEditor");
            this.labelMapEditor.Name = "labelMapEditor";
            this.helpProvider.SetShowHelp(this.labelMapEditor, ((bool)(resources.GetObject("labelMapEditor.ShowHelp"))));
            // 
            // labelLayerEditor
            // 
            resources.ApplyResources(this.labelLayerEditor, "labelLayerEditor");
            this.labelLayerEditor.Name = "labelLayerEditor";
            this.helpProvider.SetShowHelp(this.labelLayerEditor, ((bool)(resources.GetObject("labelLayerEditor.ShowHelp"))));
            // 
            // labelWatermarkEditor
            // 
            resources.ApplyResources(this.labelWatermarkEditor, "labelWatermarkEditor");
            this.labelWatermarkEditor.Name = "labelWatermarkEditor";
            this.helpProvider.SetShowHelp(this.labelWatermarkEditor, ((bool)(resources.GetObject("labelWatermarkEditor.ShowHelp"))));
            // 
            // labelFeatureSourceEditor
            // 
            resources.ApplyResources(this.labelFeatureSourceEditor, "labelFeatureSourceEditor");
            this.labelFeatureSourceEditor.Name = "labelFeatureSourceEditor";
            this.helpProvider.SetShowHelp(this.labelFeatureSourceEditor, ((bool)(resources.GetObject("labelFeatureSourceEditor.ShowHelp"))));
            // 
            // labelDefaultLayout
            // 
            resources.ApplyResources(this.labelDefaultLayout, "labelDefaultLayout");
            this.labelDefaultLayout.Name = "labelDefaultLayout";
            this.helpProvider.SetShowHelp(this.labelDefaultLayout, ((bool)(resources.GetObject("labelDefaultLayout.ShowHelp"))));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // labelTypeOfEditor
            // 
            resources.ApplyResources(this.labelTypeOfEditor, "labelTypeOfEditor");
            this.labelTypeOfEditor.Name = "labelTypeOfEditor";
            this.helpProvider.SetShowHelp(this.labelTypeOfEditor, ((bool)(resources.GetObject("labelTypeOfEditor.ShowHelp"))));
            // 
            // studioCaptionBarEditors
            // 
            resources.ApplyResources(this.studioCaptionBarEditors, "studioCaptionBarEditors");
            this.studioCaptionBarEditors.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.studioCaptionBarEditors.HelpNamespace = "C:\\Program Files (x86)\\Microsoft Visual Studio 9.0\\Common7\\IDE\\Help\\StudioUser" +
                "sGuide.chm";
            this.studioCaptionBarEditors.Name = "studioCaptionBarEditors";
            this.helpProvider.SetShowHelp(this.studioCaptionBarEditors, ((bool)(resources.GetObject("studioCaptionBarEditors.ShowHelp"))));
            this.studioCaptionBarEditors.TabStop = false;
            // 
            // tabPageSiteExplorer
            // 
            this.tabPageSiteExplorer.Controls.Add(this.checkBoxConfirmDelete);
            resources.ApplyResources(this.tabPageSiteExplorer, "tabPageSiteExplorer");
            this.tabPageSiteExplorer.Name = "tabPageSiteExplorer";
            this.helpProvider.SetShowHelp(this.tabPageSiteExplorer, ((bool)(resources.GetObject("tabPageSiteExplorer.ShowHelp"))));
            this.tabPageSiteExplorer.UseVisualStyleBackColor = true;
            // 
            // checkBoxConfirmDelete
            // 
            resources.ApplyResources(this.checkBoxConfirmDelete, "checkBoxConfirmDelete");
            this.checkBoxConfirmDelete.Name = "checkBoxConfirmDelete";
            this.helpProvider.SetShowHelp(this.checkBoxConfirmDelete, ((bool)(resources.GetObject("checkBoxConfirmDelete.ShowHelp"))));
            // 
            // tabPageLayerEditor
            // 
            this.tabPageLayerEditor.Controls.Add(this.labelStandard);
            this.tabPageLayerEditor.Controls.Add(this.radioButtonStandard);
            this.tabPageLayerEditor.Controls.Add(this.labelEnhanced);
            this.tabPageLayerEditor.Controls.Add(this.radioButtonRadioEnhanced);
            this.tabPageLayerEditor.Controls.Add(this.labelLayerStyleInfo);
            this.tabPageLayerEditor.Controls.Add(this.studioCaptionBarLayerStyle);
            this.tabPageLayerEditor.Controls.Add(this.panelLayerTop);
            this.tabPageLayerEditor.Controls.Add(this.captionBarStyle);
            resources.ApplyResources(this.tabPageLayerEditor, "tabPageLayerEditor");
            this.tabPageLayerEditor.Name = "tabPageLayerEditor";
            this.helpProvider.SetShowHelp(this.tabPageLayerEditor, ((bool)(resources.GetObject("tabPageLayerEditor.ShowHelp"))));
            this.tabPageLayerEditor.UseVisualStyleBackColor = true;
            // 
            // labelStandard
            // 
            resources.ApplyResources(this.labelStandard, "labelStandard");
            this.labelStandard.Name = "labelStandard";
            this.helpProvider.SetShowHelp(this.labelStandard, ((bool)(resources.GetObject("labelStandard.ShowHelp"))));
            // 
            // radioButtonStandard
            // 
            resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.helpProvider.SetShowHelp(this.radioButtonStandard, ((bool)(resources.GetObject("radioButtonStandard.ShowHelp"))));
            this.radioButtonStandard.UseVisualStyleBackColor = true;
            // 
            // labelEnhanced
            // 
            resources.ApplyResources(this.labelEnhanced, "labelEnhanced");
            this.labelEnhanced.Name = "labelEnhanced";
            this.helpProvider.SetShowHelp(this.labelEnhanced, ((bool)(resources.GetObject("labelEnhanced.ShowHelp"))));
            // 
            // radioButtonRadioEnhanced
            // 
            resources.ApplyResources(this.radioButtonRadioEnhanced, "radioButtonRadioEnhanced");
            this.radioButtonRadioEnhanced.Checked = true;
            this.radioButtonRadioEnhanced.Name = "radioButtonRadioEnhanced";
            this.helpProvider.SetShowHelp(this.radioButtonRadioEnhanced, ((bool)(resources.GetObject("radioButtonRadioEnhanced.ShowHelp"))));
            this.radioButtonRadioEnhanced.TabStop = true;
            this.radioButtonRadioEnhanced.UseVisualStyleBackColor = true;
            // 
            // labelLayerStyleInfo
            // 
            resources.ApplyResources(this.labelLayerStyleInfo, "labelLayerStyleInfo");
            this.labelLayerStyleInfo.Name = "labelLayerStyleInfo";
            this.helpProvider.SetShowHelp(this.labelLayerStyleInfo, ((bool)(resources.GetObject("labelLayerStyleInfo.ShowHelp"))));
            // 
            // studioCaptionBarLayerStyle
            // 
            resources.ApplyResources(this.studioCaptionBarLayerStyle, "studioCaptionBarLayerStyle");
            this.studioCaptionBarLayerStyle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.studioCaptionBarLayerStyle.HelpNamespace = "C:\\Program Files (x86)\\Microsoft Visual Studio 9.0\\Common7\\IDE\\Help\\StudioUser" +
                "sGuide.chm";
            this.studioCaptionBarLayerStyle.Name = "studioCaptionBarLayerStyle";
            this.helpProvider.SetShowHelp(this.studioCaptionBarLayerStyle, ((bool)(resources.GetObject("studioCaptionBarLayerStyle.ShowHelp"))));
            this.studioCaptionBarLayerStyle.TabStop = false;
            // 
            // panelLayerTop
            // 
            resources.ApplyResources(this.panelLayerTop, "panelLayerTop");
            this.panelLayerTop.Controls.Add(this.comboBoxStyleLineAreaBorderSizeContext);
            this.panelLayerTop.Controls.Add(this.labelStyleLineAreaBorderDefaultUnits);
            this.panelLayerTop.Controls.Add(this.labelStyleLineAreaBorderSizeContext);
            this.panelLayerTop.Controls.Add(this.unitComboBoxStyleLabel);
            this.panelLayerTop.Controls.Add(this.comboBoxStylePointSizeContext);
            this.panelLayerTop.Controls.Add(this.unitComboBoxStylePoint);
            this.panelLayerTop.Controls.Add(this.comboBoxStyleLabelSizeContext);
            this.panelLayerTop.Controls.Add(this.unitComboBoxStyleLineAreaBorder);
            this.panelLayerTop.Controls.Add(this.horizontalLineLineAreaBorder);
            this.panelLayerTop.Controls.Add(this.labelStyleLabel);
            this.panelLayerTop.Controls.Add(this.horizontalLineStyleLabel);
            this.panelLayerTop.Controls.Add(this.labelStyleLineAreaBorder);
            this.panelLayerTop.Controls.Add(this.labelStyleLabelSizeContext);
            this.panelLayerTop.Controls.Add(this.labelStylePointDefaultUnits);
            this.panelLayerTop.Controls.Add(this.labelStyleLabelDefaultUnits);
            this.panelLayerTop.Controls.Add(this.labelStylePointSizeContext);
            this.panelLayerTop.Controls.Add(this.labelStylePoint);
            this.panelLayerTop.Controls.Add(this.horizontalLineStylePoint);
            this.panelLayerTop.Name = "panelLayerTop";
            this.helpProvider.SetShowHelp(this.panelLayerTop, ((bool)(resources.GetObject("panelLayerTop.ShowHelp"))));
            // 
            // comboBoxStyleLineAreaBorderSizeContext
            // 
            this.comboBoxStyleLineAreaBorderSizeContext.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStyleLineAreaBorderSizeContext, "comboBoxStyleLineAreaBorderSizeContext");
            this.comboBoxStyleLineAreaBorderSizeContext.Name = "comboBoxStyleLineAreaBorderSizeContext";
            this.helpProvider.SetShowHelp(this.comboBoxStyleLineAreaBorderSizeContext, ((bool)(resources.GetObject("comboBoxStyleLineAreaBorderSizeContext.ShowHelp"))));
            this.comboBoxStyleLineAreaBorderSizeContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxStyleLineAreaBorderSizeContext_SelectedIndexChanged);
            // 
            // labelStyleLineAreaBorderDefaultUnits
            // 
            resources.ApplyResources(this.labelStyleLineAreaBorderDefaultUnits, "labelStyleLineAreaBorderDefaultUnits");
            this.labelStyleLineAreaBorderDefaultUnits.Name = "labelStyleLineAreaBorderDefaultUnits";
            this.helpProvider.SetShowHelp(this.labelStyleLineAreaBorderDefaultUnits, ((bool)(resources.GetObject("labelStyleLineAreaBorderDefaultUnits.ShowHelp"))));
            // 
            // labelStyleLineAreaBorderSizeContext
            // 
            resources.ApplyResources(this.labelStyleLineAreaBorderSizeContext, "labelStyleLineAreaBorderSizeContext");
            this.labelStyleLineAreaBorderSizeContext.Name = "labelStyleLineAreaBorderSizeContext";
            this.helpProvider.SetShowHelp(this.labelStyleLineAreaBorderSizeContext, ((bool)(resources.GetObject("labelStyleLineAreaBorderSizeContext.ShowHelp"))));
            // 
            // unitComboBoxStyleLabel
            // 
            resources.ApplyResources(this.unitComboBoxStyleLabel, "unitComboBoxStyleLabel");
            this.unitComboBoxStyleLabel.Name = "unitComboBoxStyleLabel";
            this.unitComboBoxStyleLabel.SelectedItem = ((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)(2));
            this.helpProvider.SetShowHelp(this.unitComboBoxStyleLabel, ((bool)(resources.GetObject("unitComboBoxStyleLabel.ShowHelp"))));
            this.unitComboBoxStyleLabel.SizeContext = ((Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext)(1));
            this.unitComboBoxStyleLabel.Tooltip = "";
            // 
            // comboBoxStylePointSizeContext
            // 
            this.comboBoxStylePointSizeContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxStylePointSizeContext, "comboBoxStylePointSizeContext");
            this.comboBoxStylePointSizeContext.Name = "comboBoxStylePointSizeContext";
            this.helpProvider.SetShowHelp(this.comboBoxStylePointSizeContext, ((bool)(resources.GetObject("comboBoxStylePointSizeContext.ShowHelp"))));
            this.comboBoxStylePointSizeContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxStylePointSizeContext_SelectedIndexChanged);
            // 
            // unitComboBoxStylePoint
            // 
            resources.ApplyResources(this.unitComboBoxStylePoint, "unitComboBoxStylePoint");
            this.unitComboBoxStylePoint.Name = "unitComboBoxStylePoint";
            this.unitComboBoxStylePoint.SelectedItem = ((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)(2));
            this.helpProvider.SetShowHelp(this.unitComboBoxStylePoint, ((bool)(resources.GetObject("unitComboBoxStylePoint.ShowHelp"))));
            this.unitComboBoxStylePoint.SizeContext = ((Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext)(1));
            this.unitComboBoxStylePoint.Tooltip = "";
            // 
            // comboBoxStyleLabelSizeContext
            // 
            this.comboBoxStyleLabelSizeContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxStyleLabelSizeContext, "comboBoxStyleLabelSizeContext");
            this.comboBoxStyleLabelSizeContext.Name = "comboBoxStyleLabelSizeContext";
            this.helpProvider.SetShowHelp(this.comboBoxStyleLabelSizeContext, ((bool)(resources.GetObject("comboBoxStyleLabelSizeContext.ShowHelp"))));
            this.comboBoxStyleLabelSizeContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxStyleLabelSizeContext_SelectedIndexChanged);
            // 
            // unitComboBoxStyleLineAreaBorder
            // 
            resources.ApplyResources(this.unitComboBoxStyleLineAreaBorder, "unitComboBoxStyleLineAreaBorder");
            this.unitComboBoxStyleLineAreaBorder.Name = "unitComboBoxStyleLineAreaBorder";
            this.unitComboBoxStyleLineAreaBorder.SelectedItem = ((Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit)(2));
            this.helpProvider.SetShowHelp(this.unitComboBoxStyleLineAreaBorder, ((bool)(resources.GetObject("unitComboBoxStyleLineAreaBorder.ShowHelp"))));
            this.unitComboBoxStyleLineAreaBorder.SizeContext = ((Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext)(1));
            this.unitComboBoxStyleLineAreaBorder.Tooltip = "";
            // 
            // horizontalLineLineAreaBorder
            // 
            resources.ApplyResources(this.horizontalLineLineAreaBorder, "horizontalLineLineAreaBorder");
            this.horizontalLineLineAreaBorder.Name = "horizontalLineLineAreaBorder";
            this.helpProvider.SetShowHelp(this.horizontalLineLineAreaBorder, ((bool)(resources.GetObject("horizontalLineLineAreaBorder.ShowHelp"))));
            this.horizontalLineLineAreaBorder.TabStop = false;
            // 
            // labelStyleLabel
            // 
            resources.ApplyResources(this.labelStyleLabel, "labelStyleLabel");
            this.labelStyleLabel.Name = "labelStyleLabel";
            this.helpProvider.SetShowHelp(this.labelStyleLabel, ((bool)(resources.GetObject("labelStyleLabel.ShowHelp"))));
            // 
            // horizontalLineStyleLabel
            // 
            resources.ApplyResources(this.horizontalLineStyleLabel, "horizontalLineStyleLabel");
            this.horizontalLineStyleLabel.Name = "horizontalLineStyleLabel";
            this.helpProvider.SetShowHelp(this.horizontalLineStyleLabel, ((bool)(resources.GetObject("horizontalLineStyleLabel.ShowHelp"))));
            this.horizontalLineStyleLabel.TabStop = false;
            // 
            // labelStyleLineAreaBorder
            // 
            resources.ApplyResources(this.labelStyleLineAreaBorder, "labelStyleLineAreaBorder");
            this.labelStyleLineAreaBorder.Name = "labelStyleLineAreaBorder";
            this.helpProvider.SetShowHelp(this.labelStyleLineAreaBorder, ((bool)(resources.GetObject("labelStyleLineAreaBorder.ShowHelp"))));
            // 
            // labelStyleLabelSizeContext
            // 
            resources.ApplyResources(this.labelStyleLabelSizeContext, "labelStyleLabelSizeContext");
            this.labelStyleLabelSizeContext.Name = "labelStyleLabelSizeContext";
            this.helpProvider.SetShowHelp(this.labelStyleLabelSizeContext, ((bool)(resources.GetObject("labelStyleLabelSizeContext.ShowHelp"))));
            // 
            // labelStylePointDefaultUnits
            // 
            resources.ApplyResources(this.labelStylePointDefaultUnits, "labelStylePointDefaultUnits");
            this.labelStylePointDefaultUnits.Name = "labelStylePointDefaultUnits";
            this.helpProvider.SetShowHelp(this.labelStylePointDefaultUnits, ((bool)(resources.GetObject("labelStylePointDefaultUnits.ShowHelp"))));
            // 
            // labelStyleLabelDefaultUnits
            // 
            resources.ApplyResources(this.labelStyleLabelDefaultUnits, "labelStyleLabelDefaultUnits");
            this.labelStyleLabelDefaultUnits.Name = "labelStyleLabelDefaultUnits";
            this.helpProvider.SetShowHelp(this.labelStyleLabelDefaultUnits, ((bool)(resources.GetObject("labelStyleLabelDefaultUnits.ShowHelp"))));
            // 
            // labelStylePointSizeContext
            // 
            resources.ApplyResources(this.labelStylePointSizeContext, "labelStylePointSizeContext");
            this.labelStylePointSizeContext.Name = "labelStylePointSizeContext";
            this.helpProvider.SetShowHelp(this.labelStylePointSizeContext, ((bool)(resources.GetObject("labelStylePointSizeContext.ShowHelp"))));
            // 
            // labelStylePoint
            // 
            resources.ApplyResources(this.labelStylePoint, "labelStylePoint");
            this.labelStylePoint.Name = "labelStylePoint";
            this.helpProvider.SetShowHelp(this.labelStylePoint, ((bool)(resources.GetObject("labelStylePoint.ShowHelp"))));
            // 
            // horizontalLineStylePoint
            // 
            resources.ApplyResources(this.horizontalLineStylePoint, "horizontalLineStylePoint");
            this.horizontalLineStylePoint.Name = "horizontalLineStylePoint";
            this.helpProvider.SetShowHelp(this.horizontalLineStylePoint, ((bool)(resources.GetObject("horizontalLineStylePoint.ShowHelp"))));
            this.horizontalLineStylePoint.TabStop = false;
            // 
            // captionBarStyle
            // 
            resources.ApplyResources(this.captionBarStyle, "captionBarStyle");
            this.captionBarStyle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarStyle.HelpNamespace = "C:\\Program Files (x86)\\Microsoft Visual Studio 9.0\\Common7\\IDE\\Help\\StudioUser" +
                "sGuide.chm";
            this.captionBarStyle.Name = "captionBarStyle";
            this.helpProvider.SetShowHelp(this.captionBarStyle, ((bool)(resources.GetObject("captionBarStyle.ShowHelp"))));
            this.captionBarStyle.TabStop = false;
            // 
            // tabPageViewer
            // 
            this.tabPageViewer.Controls.Add(this.groupBoxViewer);
            resources.ApplyResources(this.tabPageViewer, "tabPageViewer");
            this.tabPageViewer.Name = "tabPageViewer";
            this.helpProvider.SetShowHelp(this.tabPageViewer, ((bool)(resources.GetObject("tabPageViewer.ShowHelp"))));
            this.tabPageViewer.UseVisualStyleBackColor = true;
            // 
            // groupBoxViewer
            // 
            resources.ApplyResources(this.groupBoxViewer, "groupBoxViewer");
            this.groupBoxViewer.Controls.Add(this.radioButtonBasicLayout);
            this.groupBoxViewer.Controls.Add(this.radioButtonFlexibleLayout);
            this.groupBoxViewer.Name = "groupBoxViewer";
            this.helpProvider.SetShowHelp(this.groupBoxViewer, ((bool)(resources.GetObject("groupBoxViewer.ShowHelp"))));
            this.groupBoxViewer.TabStop = false;
            // 
            // radioButtonBasicLayout
            // 
            resources.ApplyResources(this.radioButtonBasicLayout, "radioButtonBasicLayout");
            this.radioButtonBasicLayout.Name = "radioButtonBasicLayout";
            this.helpProvider.SetShowHelp(this.radioButtonBasicLayout, ((bool)(resources.GetObject("radioButtonBasicLayout.ShowHelp"))));
            this.radioButtonBasicLayout.TabStop = true;
            this.radioButtonBasicLayout.UseVisualStyleBackColor = true;
            // 
            // radioButtonFlexibleLayout
            // 
            resources.ApplyResources(this.radioButtonFlexibleLayout, "radioButtonFlexibleLayout");
            this.radioButtonFlexibleLayout.Checked = true;
            this.radioButtonFlexibleLayout.Name = "radioButtonFlexibleLayout";
            this.helpProvider.SetShowHelp(this.radioButtonFlexibleLayout, ((bool)(resources.GetObject("radioButtonFlexibleLayout.ShowHelp"))));
            this.radioButtonFlexibleLayout.TabStop = true;
            this.radioButtonFlexibleLayout.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.helpProvider.SetHelpKeyword(this.captionBar1, resources.GetString("captionBar1.HelpKeyword"));
            this.captionBar1.HelpNamespace = "C:\\Program Files (x86)\\Microsoft Visual Studio 9.0\\Common7\\IDE\\Help\\StudioUser" +
                "sGuide.chm";
            this.captionBar1.Name = "captionBar1";
            this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
            this.captionBar1.TabStop = false;
            // 
            // tabPageWebService
            // 
            this.tabPageWebService.Controls.Add(this.checkBoxWFSConfig);
            resources.ApplyResources(this.tabPageWebService, "tabPageWebService");
            this.tabPageWebService.Name = "tabPageWebService";
            this.tabPageWebService.UseVisualStyleBackColor = true;
            // 
            // checkBoxWFSConfig
            // 
            resources.ApplyResources(this.checkBoxWFSConfig, "checkBoxWFSConfig");
            this.checkBoxWFSConfig.Name = "checkBoxWFSConfig";
            this.helpProvider.SetShowHelp(this.checkBoxWFSConfig, ((bool)(resources.GetObject("checkBoxWFSConfig.ShowHelp"))));
            // 
            // OptionsDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.captionBar1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialogForm";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OptionsDialogForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageEditors.ResumeLayout(false);
            this.tabPageEditors.PerformLayout();
            this.tabPageSiteExplorer.ResumeLayout(false);
            this.tabPageLayerEditor.ResumeLayout(false);
            this.tabPageLayerEditor.PerformLayout();
            this.panelLayerTop.ResumeLayout(false);
            this.panelLayerTop.PerformLayout();
            this.tabPageViewer.ResumeLayout(false);
            this.groupBoxViewer.ResumeLayout(false);
            this.groupBoxViewer.PerformLayout();
            this.tabPageWebService.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Turns a stored PanelViewMode name into the localized layout string shown in the editor
        /// combos. It is the inverse of GetPanelViewMode.
        /// </summary>
        private string GetEditorDefaultLayout(string panelViewModeString)
        {
            // Split is the fallback for any value that does not parse, so a missing or corrupted
            // preference still shows a valid choice.
            PanelViewMode panelViewMode = PanelViewMode.Split;

            try
            {
                // Enum.Parse here is case-sensitive and throws on null or unknown names. The empty
                // catch keeps the Split default in those cases. For example, "TopOnly" parses, but
                // "topOnly" or "" leave Split.
                panelViewMode = (PanelViewMode)Enum.Parse(typeof(PanelViewMode), panelViewModeString);
            }
            catch (System.Exception)
            {
            }

            // Starts from the split-screen text, which covers Split and any other mode that is
            // neither TopOnly nor BottomOnly.
            string layoutString = LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutSplitScreenMode");

            if (panelViewMode == PanelViewMode.TopOnly)
            {
                layoutString = LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode");
            }
            else if (panelViewMode == PanelViewMode.BottomOnly)
            {
                layoutString = LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode");
            }

            return layoutString;
        }

        /// <summary>
        /// Maps combo text back to a PanelViewMode by comparing it with the localized strings. The
        /// edit text gives TopOnly and the preview text gives BottomOnly. Anything else, including
        /// the split text, empty text or typed text, gives Split.
        /// </summary>
        private PanelViewMode GetPanelViewMode(string editorDefaultLayout)
        {
            PanelViewMode panelViewMode = PanelViewMode.Split;

            if (editorDefaultLayout == LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutEditMode"))
            {
                panelViewMode = PanelViewMode.TopOnly;
            }
            else if (editorDefaultLayout == LocalizedStrings.GetString("OptionsDialogForm.EditorsDefaultLayoutPreviewMode"))
            {
                panelViewMode = PanelViewMode.BottomOnly;
            }

            return panelViewMode;
        }

        /// <summary>
        /// Runs once when the form loads and copies every preference into its control. It finishes
        /// by setting the help keyword for the initially selected tab.
        /// </summary>
        private void OptionsDialogForm_Load(object sender, EventArgs e)
        {
            //Editor panel
            this.comboBoxFeatureSourceEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.FeatureSourceEditor.PanelViewMode.Value);
            // Assigning a string to SelectedItem selects the matching item by value, because
            // GetEditorDefaultLayout returns one of the same localized strings added in the
            // constructor.
            this.comboBoxWatermarkEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.WatermarkEditor.PanelViewMode.Value);
            this.comboBoxLayerEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.LayerEditor.PanelViewMode.Value);
            this.comboBoxMapEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.MapEditor.PanelViewMode.Value);
            this.comboBoxWebLayoutEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.WebLayoutEditor.PanelViewMode.Value);
            this.comboBoxFlexLayoutEditorDefaultLayout.SelectedItem = GetEditorDefaultLayout(Preference.ApplicationDefinitionEditor.PanelViewMode.Value);

            // Site Explorer Options
            this.checkBoxConfirmDelete.Checked = Preference.SiteExplorer.ConfirmResourceDelete.Value;

            // Layer Editor Options
            // Text Labels
            this.unitComboBoxStyleLabel.SelectedItem = LengthUnit.Millimeters;
            // Each unit combo is given Millimeters first, before the preference values below are
            // applied.
            this.unitComboBoxStylePoint.SelectedItem = LengthUnit.Millimeters;
            this.unitComboBoxStyleLineAreaBorder.SelectedItem = LengthUnit.Millimeters;

            // Setting SelectedIndex raises comboBoxStyleLabelSizeContext_SelectedIndexChanged,
            // which sets the unit combo's SizeContext before the stored unit is assigned on the
            // next line. The stored value must be a valid index for the two items, or -1. The same
            // order is used for the point and border pairs.
            this.comboBoxStyleLabelSizeContext.SelectedIndex = Preference.LayerEditor.StyleLabelSizeContext.Value;
            // The preference holds the LengthUnit as an int, which is cast back to the enum here
            // and converted to int again in CommitValues.
            this.unitComboBoxStyleLabel.SelectedItem = (LengthUnit)Preference.LayerEditor.StyleLabelDefaultUnits.Value;

            this.comboBoxStylePointSizeContext.SelectedIndex = Preference.LayerEditor.StylePointSizeContext.Value;
            this.unitComboBoxStylePoint.SelectedItem = (LengthUnit)Preference.LayerEditor.StylePointDefaultUnits.Value;

            this.comboBoxStyleLineAreaBorderSizeContext.SelectedIndex = Preference.LayerEditor.StyleLineAreaBorderSizeContext.Value;
            this.unitComboBoxStyleLineAreaBorder.SelectedItem = (LengthUnit)Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value;

            // Enhanced style checkbox
            this.radioButtonRadioEnhanced.Checked = Preference.LayerEditor.EnhancedStyle.Value;
            // Both radio buttons are set explicitly, so the designer default, where Enhanced is
            // checked, does not decide the result.
            this.radioButtonStandard.Checked = !Preference.LayerEditor.EnhancedStyle.Value;

            // WFS Configuration Checkbox
            this.checkBoxWFSConfig.Checked = Preference.IsShowWFSConfig.Value;

            // Show Top Bottom or Flexible layout
            this.radioButtonBasicLayout.Checked = Preference.UseBasicLayout.Value;

            // Called here as well as on tab changes, so F1 is correct before the user switches
            // tabs.
            SetHelpKeyword();
        }

        /// <summary>
        /// Writes the preferences before closing. Closing without CommitValues, as Cancel does,
        /// leaves every preference unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            CommitValues();
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only closes. The designer also sets DialogResult.Cancel on this button.
            this.Close();
        }

        /// <summary>
        /// Copies every control back into Preference. It is the only method here that writes
        /// preferences, and it is reached only through the OK button.
        /// </summary>
        private void CommitValues()
        {
            //Editor Panel
            Preference.FeatureSourceEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxFeatureSourceEditorDefaultLayout.Text).ToString();
            // Reads Text rather than SelectedItem. Any text that is not one of the edit or preview
            // strings is stored as "Split", the PanelViewMode name produced by ToString.
            Preference.WatermarkEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxWatermarkEditorDefaultLayout.Text).ToString();
            Preference.LayerEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxLayerEditorDefaultLayout.Text).ToString();
            Preference.MapEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxMapEditorDefaultLayout.Text).ToString();
            Preference.WebLayoutEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxWebLayoutEditorDefaultLayout.Text).ToString();
            Preference.ApplicationDefinitionEditor.PanelViewMode.Value = GetPanelViewMode(this.comboBoxFlexLayoutEditorDefaultLayout.Text).ToString();

            // Site Explorer Options
            Preference.SiteExplorer.ConfirmResourceDelete.Value = this.checkBoxConfirmDelete.Checked;

            // Layer Editor Options
            // Text Labels
            Preference.LayerEditor.StyleLabelSizeContext.Value = this.comboBoxStyleLabelSizeContext.SelectedIndex;
            // Stores the unit as its integer enum value, which OptionsDialogForm_Load casts back.
            Preference.LayerEditor.StyleLabelDefaultUnits.Value = (int)(LengthUnit)this.unitComboBoxStyleLabel.SelectedItem;

            // Symbols
            Preference.LayerEditor.StylePointSizeContext.Value = this.comboBoxStylePointSizeContext.SelectedIndex;
            Preference.LayerEditor.StylePointDefaultUnits.Value = (int)(LengthUnit)this.unitComboBoxStylePoint.SelectedItem;

            // Borders
            Preference.LayerEditor.StyleLineAreaBorderSizeContext.Value = this.comboBoxStyleLineAreaBorderSizeContext.SelectedIndex;
            // Size context is stored as the combo index, so index 0 means MapUnits and 1 means
            // DeviceUnits, following the constructor's item order.
            Preference.LayerEditor.StyleLineAreaBorderDefaultUnits.Value = (int)(LengthUnit)this.unitComboBoxStyleLineAreaBorder.SelectedItem;

            // Enhanced Style Editor
            Preference.LayerEditor.EnhancedStyle.Value = this.radioButtonRadioEnhanced.Checked;

            // WFS Configuration Checkbox
            Preference.IsShowWFSConfig.Value = this.checkBoxWFSConfig.Checked;            

            // Basic/Flexible Layout
            Preference.UseBasicLayout.Value = this.radioButtonBasicLayout.Checked;
        }

        /// <summary>
        /// Keeps the help keyword in step with the visible tab.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetHelpKeyword();
        }

        /// <summary>
        /// Chooses a help page for the selected tab and pushes it to both the form's HelpProvider,
        /// used by F1, and captionBar1's help button.
        /// </summary>
        private void SetHelpKeyword()
        {
            // Default keyword. A tab not matched below, such as tabPageWebService, keeps the site
            // explorer page.
            string helpKeyword = "HelpID_OptionsDialogForm_SiteExplorer.htm";

            if (this.tabControl1.SelectedTab == this.tabPageSiteExplorer)
                helpKeyword = "HelpID_OptionsDialogForm_SiteExplorer.htm";

            if (this.tabControl1.SelectedTab == this.tabPageEditors)
                helpKeyword = "HelpID_OptionsDialogForm_Editors.htm";

            if (this.tabControl1.SelectedTab == this.tabPageLayerEditor)
                helpKeyword = "HelpID_OptionsDialogForm_LayerEditor.htm";

            if (this.tabControl1.SelectedTab == this.tabPageViewer)
                helpKeyword = "HelpID_OptionsDialogForm_Viewer.htm";

            helpProvider.SetHelpKeyword(this, helpKeyword);
            // Set together with the HelpProvider keyword so the F1 key and the caption bar's help
            // button open the same page.
            captionBar1.HelpKeyword = helpKeyword;
        }

        /// <summary>
        /// Keeps the label unit combo's SizeContext matched to the chosen size context. Index 0
        /// gives MapUnits. Any other index, including -1 when nothing is selected, gives
        /// DeviceUnits.
        /// </summary>
        private void comboBoxStyleLabelSizeContext_SelectedIndexChanged(object sender, EventArgs e)
        {
            SizeContext sizeContext = (this.comboBoxStyleLabelSizeContext.SelectedIndex == 0 ?
                SizeContext.MapUnits :
                SizeContext.DeviceUnits);

            this.unitComboBoxStyleLabel.SizeContext = sizeContext;
        }

        /// <summary>
        /// Same mapping as the label handler, applied to the point unit combo.
        /// </summary>
        private void comboBoxStylePointSizeContext_SelectedIndexChanged(object sender, EventArgs e)
        {
            SizeContext sizeContext = (this.comboBoxStylePointSizeContext.SelectedIndex == 0 ?
                SizeContext.MapUnits :
                SizeContext.DeviceUnits);

            this.unitComboBoxStylePoint.SizeContext = sizeContext;
        }

        /// <summary>
        /// Same mapping as the label handler, applied to the line and area border unit combo.
        /// </summary>
        private void comboBoxStyleLineAreaBorderSizeContext_SelectedIndexChanged(object sender, EventArgs e)
        {
            SizeContext sizeContext = (this.comboBoxStyleLineAreaBorderSizeContext.SelectedIndex == 0 ?
                SizeContext.MapUnits :
                SizeContext.DeviceUnits);

            this.unitComboBoxStyleLineAreaBorder.SizeContext = sizeContext;
        }
    }
}
