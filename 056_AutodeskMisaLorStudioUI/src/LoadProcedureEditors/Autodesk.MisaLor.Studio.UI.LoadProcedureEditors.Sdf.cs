/*
 * Hosts the editor panel for an SDF load procedure. The panel has three collapsible sections
 * (source files, transform options, target location) stacked in a panel inside a custom scroll
 * panel. The generalization text box is bound to the model through the command handler.
 * Key-treatment radio buttons work in two steps: their CheckedChanged handlers only raise a flag,
 * and the Application.Idle handler later turns that flag into an undoable SetPropertyCommand.
 * Model changes come back through HandleModelPropertyChanged, which rewrites the controls with
 * ignoreEvents set so the rewrite is not recorded again as a user edit.
 */
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    /// <summary>
	/// This class is the editor panel for Sdf load procedures.
	/// </summary>
    public class Sdf : CustomEditorBase 
    {
        /// <summary>
        /// Height added to the Top of the where-to-load section when it is expanded, giving the
        /// minimum scroll height; for a Top of 380 the minimum becomes 612.
        /// </summary>
        private const int CUSTOM_SCROLLHEIGHT_OFFSET = 232;
        private CollapsiblePanel collapsiblePanelSpecifySdfs;
        private CollapsiblePanel collapsiblePanelTransform;
        private Label labelUseThisCoordinateSystem;
        private TextBox textBoxCoordinateSystem;
        private TextBox textBoxGeneralizePercentage;
        private Button buttonCoordinateSystemSelect;
        private Label labelGeneralize;
        private Label labelPercent;
        private Label labelDuplicateRecords;
        private GroupBox groupBoxDuplicateRecordsSeparator;
        private Label labelDuplicateRecords1;
        private Label labelDuplicateRecords2;
        private Panel panelDuplicateRecordsRadioButtons;
        private RadioButton radioButtonMergeDuplicates;
        private RadioButton radioButtonAutoGenerateUniqueKeys;
        private RadioButton radioButtonDiscardDuplicates;
        private LocationControl locationControl;
        private SourceFilesControl sourceFilesControl;
        private CollapsiblePanel collapsiblePanelWhereToLoad;
        private HelpProvider helpProvider;
        private System.ComponentModel.Container components = null;
        private Panel panelTextField;
        private Panel panelInner;
        private CustomScrollPanel customScrollPanelSdf;

        /// <summary>
        /// Filter strategy for dragged/selected files from other parts of UI to this panel.
        /// </summary>
        private class SdfFilterStrategy : IFilterStrategy
        {
            #region IFilterStrategy Members

            /// <summary>
            /// The dialog filter string comes only from the localized resource key, so a change to
            /// the accepted extension must also be made there.
            /// </summary>
            public string GetFilter()
            {
                return LocalizedStrings.GetString("SdfEditor.SdfFilesFilter");
            }

            /// <summary>
            /// Returns true as soon as any dragged path ends in .sdf, so a mix of {"a.txt",
            /// "b.SDF"} is droppable; an empty array leaves the result false.
            /// </summary>
            public bool IsDroppable(string[] draggedFilepaths)
            {
                bool isDroppable = false;
                foreach(string filepath in draggedFilepaths)
                {
                    isDroppable = IsSdfFile(filepath);
                    if (isDroppable)
                        break;
                }
                return isDroppable;

            }

            public bool IsValidFileExt(string filepath)
            {
                return IsSdfFile(filepath);
            }

            public bool IsValidFile(string filepath)
            {
                return IsSdfFile(filepath);
            }

            /// <summary>
            /// Same case-insensitive extension test as IsSdfFile, but for ".sif".
            /// </summary>
            private bool IsSifFile(string filepath)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(filepath);
                string extension = fileInfo.Extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                return extension == ".sif";
            }

            private bool IsSdfFile(string filepath)
            {
                // FileInfo.Extension includes the leading dot, and the invariant-culture
                // lowercasing makes "MAP.SDF" match as well as "map.sdf".
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(filepath);
                string extension = fileInfo.Extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                return extension == ".sdf";
            }

            #endregion
        }

        /// <summary>
        /// InitializeComponent must run first because every later step reads controls it creates.
        /// The minimum scroll height is computed from the designer layout before any section is
        /// toggled.
        /// </summary>
        public Sdf() : base()
        {
            InitializeComponent();

            this.sourceFilesControl.SetFilterStrategy(new SdfFilterStrategy());
            SetMinCustomScrollPanelHeight();
            GetCommonLoadProcedureStrings();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Application.Idle is a static event, so the handler keeps this panel reachable until
            // Dispose removes it.
            Application.Idle += new EventHandler(Application_Idle); // to handle items when system idle

            // The radio buttons are not synced from the model here; the flag defers that to the
            // first idle pass.
            updateKeyTreatmentRadioButtons = true;
        }

        /// <summary>
        /// Section titles are numbered "1" to "3" by filling the localized format strings, and the
        /// SDF name is inserted where a format expects a source type.
        /// </summary>
        private void GetCommonLoadProcedureStrings()
        {
            this.collapsiblePanelSpecifySdfs.Title =
                String.Format(LocalizedStrings.GetString("LoadProcedureEditors.SpecifySource"),
                "1", "SDF"); // NOXLATE

            this.collapsiblePanelTransform.Title =
                String.Format(LocalizedStrings.GetString("LoadProcedureEditors.TransformData"), "2"); // NOXLATE

            this.collapsiblePanelWhereToLoad.Title =
                String.Format(LocalizedStrings.GetString("LoadProcedureEditors.WhereToLoad"), "3"); // NOXLATE

            this.labelUseThisCoordinateSystem.Text =
                String.Format(LocalizedStrings.GetString("LoadProcedureEditors.CoordinateSystem"), "SDF"); // NOXLATE

            this.labelGeneralize.Text = LocalizedStrings.GetString("LoadProcedureEditors.GeneralizeData");
        }

        /// <summary>
        /// The text box is converted with ParseGeneralizationInteger and applied as a
        /// SetPropertyCommand on the model's "Generalization" property, so edits go through the
        /// command handler rather than being written directly.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            // Generalize Percent
            cmdHandler.RegisterTextBoxControl(this.textBoxGeneralizePercentage, new SetPropertyCommand(this.Model, "Generalization", LocalizedStrings.GetString("LoadProcedureEditors.GeneralizationChange")), new CommandHandler.TextBoxConverter(this.ParseGeneralizationInteger)); // NOXLATE
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Removing the static Idle subscription happens only on the disposing path,
                // together with the container's components.
                Application.Idle -= new EventHandler(Application_Idle);
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(Sdf));
            this.collapsiblePanelSpecifySdfs = new CollapsiblePanel();
            this.sourceFilesControl = new SourceFilesControl();
            this.collapsiblePanelTransform = new CollapsiblePanel();
            this.textBoxGeneralizePercentage = new System.Windows.Forms.TextBox();
            this.panelTextField = new Panel();
            this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.panelDuplicateRecordsRadioButtons = new Panel();
            this.radioButtonDiscardDuplicates = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoGenerateUniqueKeys = new System.Windows.Forms.RadioButton();
            this.radioButtonMergeDuplicates = new System.Windows.Forms.RadioButton();
            this.labelDuplicateRecords2 = new System.Windows.Forms.Label();
            this.labelDuplicateRecords1 = new System.Windows.Forms.Label();
            this.labelDuplicateRecords = new System.Windows.Forms.Label();
            this.labelPercent = new System.Windows.Forms.Label();
            this.labelGeneralize = new System.Windows.Forms.Label();
            this.buttonCoordinateSystemSelect = new System.Windows.Forms.Button();
            this.labelUseThisCoordinateSystem = new System.Windows.Forms.Label();
            this.groupBoxDuplicateRecordsSeparator = new System.Windows.Forms.GroupBox();
            this.collapsiblePanelWhereToLoad = new CollapsiblePanel();
            this.locationControl = new LocationControl();
            this.helpProvider = new HelpProvider();
            this.panelInner = new Panel();
            this.customScrollPanelSdf = new CustomScrollPanel();
            this.collapsiblePanelSpecifySdfs.SuspendLayout();
            this.collapsiblePanelTransform.SuspendLayout();
            this.panelTextField.SuspendLayout();
            this.panelDuplicateRecordsRadioButtons.SuspendLayout();
            this.collapsiblePanelWhereToLoad.SuspendLayout();
            this.panelInner.SuspendLayout();
            this.customScrollPanelSdf.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelSpecifySdfs
            // 
            this.collapsiblePanelSpecifySdfs.AccessibleDescription = resources.GetString("collapsiblePanelSpecifySdfs.AccessibleDescription");
            this.collapsiblePanelSpecifySdfs.AccessibleName = resources.GetString("collapsiblePanelSpecifySdfs.AccessibleName");
            this.collapsiblePanelSpecifySdfs.Anchor = ((AnchorStyles)(resources.GetObject("collapsiblePanelSpecifySdfs.Anchor")));
            this.collapsiblePanelSpecifySdfs.AutoScroll = ((bool)(resources.GetObject("collapsiblePanelSpecifySdfs.AutoScroll")));
            this.collapsiblePanelSpecifySdfs.AutoScrollMargin = ((Size)(resources.GetObject("collapsiblePanelSpecifySdfs.AutoScrollMargin")));
            this.collapsiblePanelSpecifySdfs.AutoScrollMinSize = ((Size)(resources.GetObject("collapsiblePanelSpecifySdfs.AutoScrollMinSize")));
            this.collapsiblePanelSpecifySdfs.BackgroundImage = ((Image)(resources.GetObject("collapsiblePanelSpecifySdfs.BackgroundImage")));
            this.collapsiblePanelSpecifySdfs.CollapsedSize = new System.Drawing.Size(664, 18);
            this.collapsiblePanelSpecifySdfs.Controls.Add(this.sourceFilesControl);
            this.collapsiblePanelSpecifySdfs.Dock = ((DockStyle)(resources.GetObject("collapsiblePanelSpecifySdfs.Dock")));
            this.collapsiblePanelSpecifySdfs.DockPadding.Bottom = 4;
            this.collapsiblePanelSpecifySdfs.DockPadding.Left = 13;
            this.collapsiblePanelSpecifySdfs.DockPadding.Top = 22;
            this.collapsiblePanelSpecifySdfs.Enabled = ((bool)(resources.GetObject("collapsiblePanelSpecifySdfs.Enabled")));
            this.collapsiblePanelSpecifySdfs.Font = ((Font)(resources.GetObject("collapsiblePanelSpecifySdfs.Font")));
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelSpecifySdfs, resources.GetString("collapsiblePanelSpecifySdfs.HelpKeyword"));
            this.collapsiblePanelSpecifySdfs.HelpKeyword = "HelpID_LoadProcedureEditors_SDF_SpecifySource.htm";
            this.helpProvider.SetHelpNavigator(this.collapsiblePanelSpecifySdfs, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("collapsiblePanelSpecifySdfs.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.collapsiblePanelSpecifySdfs, resources.GetString("collapsiblePanelSpecifySdfs.HelpString"));
            this.collapsiblePanelSpecifySdfs.ImeMode = ((ImeMode)(resources.GetObject("collapsiblePanelSpecifySdfs.ImeMode")));
            this.collapsiblePanelSpecifySdfs.Location = ((System.Drawing.Point)(resources.GetObject("collapsiblePanelSpecifySdfs.Location")));
            this.collapsiblePanelSpecifySdfs.Name = "collapsiblePanelSpecifySdfs";
            this.collapsiblePanelSpecifySdfs.RightToLeft = ((RightToLeft)(resources.GetObject("collapsiblePanelSpecifySdfs.RightToLeft")));
            this.helpProvider.SetShowHelp(this.collapsiblePanelSpecifySdfs, ((bool)(resources.GetObject("collapsiblePanelSpecifySdfs.ShowHelp"))));
            this.collapsiblePanelSpecifySdfs.Size = ((Size)(resources.GetObject("collapsiblePanelSpecifySdfs.Size")));
            this.collapsiblePanelSpecifySdfs.TabIndex = ((int)(resources.GetObject("collapsiblePanelSpecifySdfs.TabIndex")));
            this.collapsiblePanelSpecifySdfs.Text = resources.GetString("collapsiblePanelSpecifySdfs.Text");
            this.collapsiblePanelSpecifySdfs.Title = resources.GetString("collapsiblePanelSpecifySdfs.Title");
            this.collapsiblePanelSpecifySdfs.UncollapsedSize = new System.Drawing.Size(664, 160);
            this.collapsiblePanelSpecifySdfs.Visible = ((bool)(resources.GetObject("collapsiblePanelSpecifySdfs.Visible")));
            this.collapsiblePanelSpecifySdfs.ExpandedChanged += new EventHandler(this.collapsiblePanelSpecifySdfs_ExpandedChanged);
            // 
            // sourceFilesControl
            // 
            this.sourceFilesControl.AccessibleDescription = resources.GetString("sourceFilesControl.AccessibleDescription");
            this.sourceFilesControl.AccessibleName = resources.GetString("sourceFilesControl.AccessibleName");
            this.sourceFilesControl.AllowFileReordering = false;
            this.sourceFilesControl.Anchor = ((AnchorStyles)(resources.GetObject("sourceFilesControl.Anchor")));
            this.sourceFilesControl.AutoScroll = ((bool)(resources.GetObject("sourceFilesControl.AutoScroll")));
            this.sourceFilesControl.AutoScrollMargin = ((Size)(resources.GetObject("sourceFilesControl.AutoScrollMargin")));
            this.sourceFilesControl.AutoScrollMinSize = ((Size)(resources.GetObject("sourceFilesControl.AutoScrollMinSize")));
            this.sourceFilesControl.BackgroundImage = ((Image)(resources.GetObject("sourceFilesControl.BackgroundImage")));
            this.sourceFilesControl.Dock = ((DockStyle)(resources.GetObject("sourceFilesControl.Dock")));
            this.sourceFilesControl.Enabled = ((bool)(resources.GetObject("sourceFilesControl.Enabled")));
            this.sourceFilesControl.Font = ((Font)(resources.GetObject("sourceFilesControl.Font")));
            this.helpProvider.SetHelpKeyword(this.sourceFilesControl, resources.GetString("sourceFilesControl.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.sourceFilesControl, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("sourceFilesControl.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.sourceFilesControl, resources.GetString("sourceFilesControl.HelpString"));
            this.sourceFilesControl.ImeMode = ((ImeMode)(resources.GetObject("sourceFilesControl.ImeMode")));
            this.sourceFilesControl.Location = ((System.Drawing.Point)(resources.GetObject("sourceFilesControl.Location")));
            this.sourceFilesControl.Name = "sourceFilesControl";
            this.sourceFilesControl.RightToLeft = ((RightToLeft)(resources.GetObject("sourceFilesControl.RightToLeft")));
            this.helpProvider.SetShowHelp(this.sourceFilesControl, ((bool)(resources.GetObject("sourceFilesControl.ShowHelp"))));
            this.sourceFilesControl.Size = ((Size)(resources.GetObject("sourceFilesControl.Size")));
            this.sourceFilesControl.TabIndex = ((int)(resources.GetObject("sourceFilesControl.TabIndex")));
            this.sourceFilesControl.Visible = ((bool)(resources.GetObject("sourceFilesControl.Visible")));
            // 
            // collapsiblePanelTransform
            // 
            this.collapsiblePanelTransform.AccessibleDescription = resources.GetString("collapsiblePanelTransform.AccessibleDescription");
            this.collapsiblePanelTransform.AccessibleName = resources.GetString("collapsiblePanelTransform.AccessibleName");
            this.collapsiblePanelTransform.Anchor = ((AnchorStyles)(resources.GetObject("collapsiblePanelTransform.Anchor")));
            this.collapsiblePanelTransform.AutoScroll = ((bool)(resources.GetObject("collapsiblePanelTransform.AutoScroll")));
            this.collapsiblePanelTransform.AutoScrollMargin = ((Size)(resources.GetObject("collapsiblePanelTransform.AutoScrollMargin")));
            this.collapsiblePanelTransform.AutoScrollMinSize = ((Size)(resources.GetObject("collapsiblePanelTransform.AutoScrollMinSize")));
            this.collapsiblePanelTransform.BackgroundImage = ((Image)(resources.GetObject("collapsiblePanelTransform.BackgroundImage")));
            this.collapsiblePanelTransform.CollapsedSize = new System.Drawing.Size(664, 18);
            this.collapsiblePanelTransform.Controls.Add(this.textBoxGeneralizePercentage);
            this.collapsiblePanelTransform.Controls.Add(this.panelTextField);
            this.collapsiblePanelTransform.Controls.Add(this.panelDuplicateRecordsRadioButtons);
            this.collapsiblePanelTransform.Controls.Add(this.labelDuplicateRecords2);
            this.collapsiblePanelTransform.Controls.Add(this.labelDuplicateRecords1);
            this.collapsiblePanelTransform.Controls.Add(this.labelDuplicateRecords);
            this.collapsiblePanelTransform.Controls.Add(this.labelPercent);
            this.collapsiblePanelTransform.Controls.Add(this.labelGeneralize);
            this.collapsiblePanelTransform.Controls.Add(this.buttonCoordinateSystemSelect);
            this.collapsiblePanelTransform.Controls.Add(this.labelUseThisCoordinateSystem);
            this.collapsiblePanelTransform.Controls.Add(this.groupBoxDuplicateRecordsSeparator);
            this.collapsiblePanelTransform.Dock = ((DockStyle)(resources.GetObject("collapsiblePanelTransform.Dock")));
            this.collapsiblePanelTransform.DockPadding.Bottom = 4;
            this.collapsiblePanelTransform.DockPadding.Left = 13;
            this.collapsiblePanelTransform.DockPadding.Top = 22;
            this.collapsiblePanelTransform.Enabled = ((bool)(resources.GetObject("collapsiblePanelTransform.Enabled")));
            this.collapsiblePanelTransform.Font = ((Font)(resources.GetObject("collapsiblePanelTransform.Font")));
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelTransform, resources.GetString("collapsiblePanelTransform.HelpKeyword"));
            this.collapsiblePanelTransform.HelpKeyword = "HelpID_LoadProcedureEditors_SDF_Transform.htm";
            this.helpProvider.SetHelpNavigator(this.collapsiblePanelTransform, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("collapsiblePanelTransform.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.collapsiblePanelTransform, resources.GetString("collapsiblePanelTransform.HelpString"));
            this.collapsiblePanelTransform.ImeMode = ((ImeMode)(resources.GetObject("collapsiblePanelTransform.ImeMode")));
            this.collapsiblePanelTransform.Location = ((System.Drawing.Point)(resources.GetObject("collapsiblePanelTransform.Location")));
            this.collapsiblePanelTransform.Name = "collapsiblePanelTransform";
            this.collapsiblePanelTransform.RightToLeft = ((RightToLeft)(resources.GetObject("collapsiblePanelTransform.RightToLeft")));
            this.helpProvider.SetShowHelp(this.collapsiblePanelTransform, ((bool)(resources.GetObject("collapsiblePanelTransform.ShowHelp"))));
            this.collapsiblePanelTransform.Size = ((Size)(resources.GetObject("collapsiblePanelTransform.Size")));
            this.collapsiblePanelTransform.TabIndex = ((int)(resources.GetObject("collapsiblePanelTransform.TabIndex")));
            this.collapsiblePanelTransform.Text = resources.GetString("collapsiblePanelTransform.Text");
            this.collapsiblePanelTransform.Title = resources.GetString("collapsiblePanelTransform.Title");
            this.collapsiblePanelTransform.UncollapsedSize = new System.Drawing.Size(664, 240);
            this.collapsiblePanelTransform.Visible = ((bool)(resources.GetObject("collapsiblePanelTransform.Visible")));
            this.collapsiblePanelTransform.ExpandedChanged += new EventHandler(this.collapsiblePanelTransform_ExpandedChanged);
            // 
            // textBoxGeneralizePercentage
            // 
            this.textBoxGeneralizePercentage.AccessibleDescription = resources.GetString("textBoxGeneralizePercentage.AccessibleDescription");
            this.textBoxGeneralizePercentage.AccessibleName = resources.GetString("textBoxGeneralizePercentage.AccessibleName");
            this.textBoxGeneralizePercentage.Anchor = ((AnchorStyles)(resources.GetObject("textBoxGeneralizePercentage.Anchor")));
            this.textBoxGeneralizePercentage.AutoSize = ((bool)(resources.GetObject("textBoxGeneralizePercentage.AutoSize")));
            this.textBoxGeneralizePercentage.BackgroundImage = ((Image)(resources.GetObject("textBoxGeneralizePercentage.BackgroundImage")));
            this.textBoxGeneralizePercentage.Dock = ((DockStyle)(resources.GetObject("textBoxGeneralizePercentage.Dock")));
            this.textBoxGeneralizePercentage.Enabled = ((bool)(resources.GetObject("textBoxGeneralizePercentage.Enabled")));
            this.textBoxGeneralizePercentage.Font = ((Font)(resources.GetObject("textBoxGeneralizePercentage.Font")));
            this.helpProvider.SetHelpKeyword(this.textBoxGeneralizePercentage, resources.GetString("textBoxGeneralizePercentage.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.textBoxGeneralizePercentage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxGeneralizePercentage.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.textBoxGeneralizePercentage, resources.GetString("textBoxGeneralizePercentage.HelpString"));
            this.textBoxGeneralizePercentage.ImeMode = ((ImeMode)(resources.GetObject("textBoxGeneralizePercentage.ImeMode")));
            this.textBoxGeneralizePercentage.Location = ((System.Drawing.Point)(resources.GetObject("textBoxGeneralizePercentage.Location")));
            this.textBoxGeneralizePercentage.MaxLength = ((int)(resources.GetObject("textBoxGeneralizePercentage.MaxLength")));
            this.textBoxGeneralizePercentage.Multiline = ((bool)(resources.GetObject("textBoxGeneralizePercentage.Multiline")));
            this.textBoxGeneralizePercentage.Name = "textBoxGeneralizePercentage";
            this.textBoxGeneralizePercentage.PasswordChar = ((char)(resources.GetObject("textBoxGeneralizePercentage.PasswordChar")));
            this.textBoxGeneralizePercentage.RightToLeft = ((RightToLeft)(resources.GetObject("textBoxGeneralizePercentage.RightToLeft")));
            this.textBoxGeneralizePercentage.ScrollBars = ((ScrollBars)(resources.GetObject("textBoxGeneralizePercentage.ScrollBars")));
            this.helpProvider.SetShowHelp(this.textBoxGeneralizePercentage, ((bool)(resources.GetObject("textBoxGeneralizePercentage.ShowHelp"))));
            this.textBoxGeneralizePercentage.Size = ((Size)(resources.GetObject("textBoxGeneralizePercentage.Size")));
            this.textBoxGeneralizePercentage.TabIndex = ((int)(resources.GetObject("textBoxGeneralizePercentage.TabIndex")));
            this.textBoxGeneralizePercentage.Text = resources.GetString("textBoxGeneralizePercentage.Text");
            this.textBoxGeneralizePercentage.TextAlign = ((HorizontalAlignment)(resources.GetObject("textBoxGeneralizePercentage.TextAlign")));
            this.textBoxGeneralizePercentage.Visible = ((bool)(resources.GetObject("textBoxGeneralizePercentage.Visible")));
            this.textBoxGeneralizePercentage.WordWrap = ((bool)(resources.GetObject("textBoxGeneralizePercentage.WordWrap")));
            // 
            // panelTextField
            // 
            this.panelTextField.AccessibleDescription = resources.GetString("panelTextField.AccessibleDescription");
            this.panelTextField.AccessibleName = resources.GetString("panelTextField.AccessibleName");
            this.panelTextField.Anchor = ((AnchorStyles)(resources.GetObject("panelTextField.Anchor")));
            this.panelTextField.AutoScroll = ((bool)(resources.GetObject("panelTextField.AutoScroll")));
            this.panelTextField.AutoScrollMargin = ((Size)(resources.GetObject("panelTextField.AutoScrollMargin")));
            this.panelTextField.AutoScrollMinSize = ((Size)(resources.GetObject("panelTextField.AutoScrollMinSize")));
            this.panelTextField.BackgroundImage = ((Image)(resources.GetObject("panelTextField.BackgroundImage")));
            this.panelTextField.Controls.Add(this.textBoxCoordinateSystem);
            this.panelTextField.Dock = ((DockStyle)(resources.GetObject("panelTextField.Dock")));
            this.panelTextField.Enabled = ((bool)(resources.GetObject("panelTextField.Enabled")));
            this.panelTextField.Font = ((Font)(resources.GetObject("panelTextField.Font")));
            this.helpProvider.SetHelpKeyword(this.panelTextField, resources.GetString("panelTextField.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panelTextField, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelTextField.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panelTextField, resources.GetString("panelTextField.HelpString"));
            this.panelTextField.ImeMode = ((ImeMode)(resources.GetObject("panelTextField.ImeMode")));
            this.panelTextField.Location = ((System.Drawing.Point)(resources.GetObject("panelTextField.Location")));
            this.panelTextField.Name = "panelTextField";
            this.panelTextField.RightToLeft = ((RightToLeft)(resources.GetObject("panelTextField.RightToLeft")));
            this.helpProvider.SetShowHelp(this.panelTextField, ((bool)(resources.GetObject("panelTextField.ShowHelp"))));
            this.panelTextField.Size = ((Size)(resources.GetObject("panelTextField.Size")));
            this.panelTextField.TabIndex = ((int)(resources.GetObject("panelTextField.TabIndex")));
            this.panelTextField.Text = resources.GetString("panelTextField.Text");
            this.panelTextField.Visible = ((bool)(resources.GetObject("panelTextField.Visible")));
            // 
            // textBoxCoordinateSystem
            // 
            this.textBoxCoordinateSystem.AccessibleDescription = resources.GetString("textBoxCoordinateSystem.AccessibleDescription");
            this.textBoxCoordinateSystem.AccessibleName = resources.GetString("textBoxCoordinateSystem.AccessibleName");
            this.textBoxCoordinateSystem.Anchor = ((AnchorStyles)(resources.GetObject("textBoxCoordinateSystem.Anchor")));
            this.textBoxCoordinateSystem.AutoSize = ((bool)(resources.GetObject("textBoxCoordinateSystem.AutoSize")));
            this.textBoxCoordinateSystem.BackgroundImage = ((Image)(resources.GetObject("textBoxCoordinateSystem.BackgroundImage")));
            this.textBoxCoordinateSystem.Dock = ((DockStyle)(resources.GetObject("textBoxCoordinateSystem.Dock")));
            this.textBoxCoordinateSystem.Enabled = ((bool)(resources.GetObject("textBoxCoordinateSystem.Enabled")));
            this.textBoxCoordinateSystem.Font = ((Font)(resources.GetObject("textBoxCoordinateSystem.Font")));
            this.helpProvider.SetHelpKeyword(this.textBoxCoordinateSystem, resources.GetString("textBoxCoordinateSystem.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.textBoxCoordinateSystem, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxCoordinateSystem.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.textBoxCoordinateSystem, resources.GetString("textBoxCoordinateSystem.HelpString"));
            this.textBoxCoordinateSystem.ImeMode = ((ImeMode)(resources.GetObject("textBoxCoordinateSystem.ImeMode")));
            this.textBoxCoordinateSystem.Location = ((System.Drawing.Point)(resources.GetObject("textBoxCoordinateSystem.Location")));
            this.textBoxCoordinateSystem.MaxLength = ((int)(resources.GetObject("textBoxCoordinateSystem.MaxLength")));
            this.textBoxCoordinateSystem.Multiline = ((bool)(resources.GetObject("textBoxCoordinateSystem.Multiline")));
            this.textBoxCoordinateSystem.Name = "textBoxCoordinateSystem";
            this.textBoxCoordinateSystem.PasswordChar = ((char)(resources.GetObject("textBoxCoordinateSystem.PasswordChar")));
            this.textBoxCoordinateSystem.ReadOnly = true;
            this.textBoxCoordinateSystem.RightToLeft = ((RightToLeft)(resources.GetObject("textBoxCoordinateSystem.RightToLeft")));
            this.textBoxCoordinateSystem.ScrollBars = ((ScrollBars)(resources.GetObject("textBoxCoordinateSystem.ScrollBars")));
            this.helpProvider.SetShowHelp(this.textBoxCoordinateSystem, ((bool)(resources.GetObject("textBoxCoordinateSystem.ShowHelp"))));
            this.textBoxCoordinateSystem.Size = ((Size)(resources.GetObject("textBoxCoordinateSystem.Size")));
            this.textBoxCoordinateSystem.TabIndex = ((int)(resources.GetObject("textBoxCoordinateSystem.TabIndex")));
            this.textBoxCoordinateSystem.TabStop = false;
            this.textBoxCoordinateSystem.Text = resources.GetString("textBoxCoordinateSystem.Text");
            this.textBoxCoordinateSystem.TextAlign = ((HorizontalAlignment)(resources.GetObject("textBoxCoordinateSystem.TextAlign")));
            this.textBoxCoordinateSystem.Visible = ((bool)(resources.GetObject("textBoxCoordinateSystem.Visible")));
            this.textBoxCoordinateSystem.WordWrap = ((bool)(resources.GetObject("textBoxCoordinateSystem.WordWrap")));
            // 
            // panelDuplicateRecordsRadioButtons
            // 
            this.panelDuplicateRecordsRadioButtons.AccessibleDescription = resources.GetString("panelDuplicateRecordsRadioButtons.AccessibleDescription");
            this.panelDuplicateRecordsRadioButtons.AccessibleName = resources.GetString("panelDuplicateRecordsRadioButtons.AccessibleName");
            this.panelDuplicateRecordsRadioButtons.Anchor = ((AnchorStyles)(resources.GetObject("panelDuplicateRecordsRadioButtons.Anchor")));
            this.panelDuplicateRecordsRadioButtons.AutoScroll = ((bool)(resources.GetObject("panelDuplicateRecordsRadioButtons.AutoScroll")));
            this.panelDuplicateRecordsRadioButtons.AutoScrollMargin = ((Size)(resources.GetObject("panelDuplicateRecordsRadioButtons.AutoScrollMargin")));
            this.panelDuplicateRecordsRadioButtons.AutoScrollMinSize = ((Size)(resources.GetObject("panelDuplicateRecordsRadioButtons.AutoScrollMinSize")));
            this.panelDuplicateRecordsRadioButtons.BackgroundImage = ((Image)(resources.GetObject("panelDuplicateRecordsRadioButtons.BackgroundImage")));
            this.panelDuplicateRecordsRadioButtons.Controls.Add(this.radioButtonDiscardDuplicates);
            this.panelDuplicateRecordsRadioButtons.Controls.Add(this.radioButtonAutoGenerateUniqueKeys);
            this.panelDuplicateRecordsRadioButtons.Controls.Add(this.radioButtonMergeDuplicates);
            this.panelDuplicateRecordsRadioButtons.Dock = ((DockStyle)(resources.GetObject("panelDuplicateRecordsRadioButtons.Dock")));
            this.panelDuplicateRecordsRadioButtons.Enabled = ((bool)(resources.GetObject("panelDuplicateRecordsRadioButtons.Enabled")));
            this.panelDuplicateRecordsRadioButtons.Font = ((Font)(resources.GetObject("panelDuplicateRecordsRadioButtons.Font")));
            this.helpProvider.SetHelpKeyword(this.panelDuplicateRecordsRadioButtons, resources.GetString("panelDuplicateRecordsRadioButtons.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panelDuplicateRecordsRadioButtons, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelDuplicateRecordsRadioButtons.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panelDuplicateRecordsRadioButtons, resources.GetString("panelDuplicateRecordsRadioButtons.HelpString"));
            this.panelDuplicateRecordsRadioButtons.ImeMode = ((ImeMode)(resources.GetObject("panelDuplicateRecordsRadioButtons.ImeMode")));
            this.panelDuplicateRecordsRadioButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelDuplicateRecordsRadioButtons.Location")));
            this.panelDuplicateRecordsRadioButtons.Name = "panelDuplicateRecordsRadioButtons";
            this.panelDuplicateRecordsRadioButtons.RightToLeft = ((RightToLeft)(resources.GetObject("panelDuplicateRecordsRadioButtons.RightToLeft")));
            this.helpProvider.SetShowHelp(this.panelDuplicateRecordsRadioButtons, ((bool)(resources.GetObject("panelDuplicateRecordsRadioButtons.ShowHelp"))));
            this.panelDuplicateRecordsRadioButtons.Size = ((Size)(resources.GetObject("panelDuplicateRecordsRadioButtons.Size")));
            this.panelDuplicateRecordsRadioButtons.TabIndex = ((int)(resources.GetObject("panelDuplicateRecordsRadioButtons.TabIndex")));
            this.panelDuplicateRecordsRadioButtons.Text = resources.GetString("panelDuplicateRecordsRadioButtons.Text");
            this.panelDuplicateRecordsRadioButtons.Visible = ((bool)(resources.GetObject("panelDuplicateRecordsRadioButtons.Visible")));
            // 
            // radioButtonDiscardDuplicates
            // 
            this.radioButtonDiscardDuplicates.AccessibleDescription = resources.GetString("radioButtonDiscardDuplicates.AccessibleDescription");
            this.radioButtonDiscardDuplicates.AccessibleName = resources.GetString("radioButtonDiscardDuplicates.AccessibleName");
            this.radioButtonDiscardDuplicates.Anchor = ((AnchorStyles)(resources.GetObject("radioButtonDiscardDuplicates.Anchor")));
            this.radioButtonDiscardDuplicates.Appearance = ((Appearance)(resources.GetObject("radioButtonDiscardDuplicates.Appearance")));
            this.radioButtonDiscardDuplicates.BackgroundImage = ((Image)(resources.GetObject("radioButtonDiscardDuplicates.BackgroundImage")));
            this.radioButtonDiscardDuplicates.CheckAlign = ((ContentAlignment)(resources.GetObject("radioButtonDiscardDuplicates.CheckAlign")));
            this.radioButtonDiscardDuplicates.Dock = ((DockStyle)(resources.GetObject("radioButtonDiscardDuplicates.Dock")));
            this.radioButtonDiscardDuplicates.Enabled = ((bool)(resources.GetObject("radioButtonDiscardDuplicates.Enabled")));
            this.radioButtonDiscardDuplicates.FlatStyle = ((FlatStyle)(resources.GetObject("radioButtonDiscardDuplicates.FlatStyle")));
            this.radioButtonDiscardDuplicates.Font = ((Font)(resources.GetObject("radioButtonDiscardDuplicates.Font")));
            this.helpProvider.SetHelpKeyword(this.radioButtonDiscardDuplicates, resources.GetString("radioButtonDiscardDuplicates.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioButtonDiscardDuplicates, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonDiscardDuplicates.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioButtonDiscardDuplicates, resources.GetString("radioButtonDiscardDuplicates.HelpString"));
            this.radioButtonDiscardDuplicates.Image = ((Image)(resources.GetObject("radioButtonDiscardDuplicates.Image")));
            this.radioButtonDiscardDuplicates.ImageAlign = ((ContentAlignment)(resources.GetObject("radioButtonDiscardDuplicates.ImageAlign")));
            this.radioButtonDiscardDuplicates.ImageIndex = ((int)(resources.GetObject("radioButtonDiscardDuplicates.ImageIndex")));
            this.radioButtonDiscardDuplicates.ImeMode = ((ImeMode)(resources.GetObject("radioButtonDiscardDuplicates.ImeMode")));
            this.radioButtonDiscardDuplicates.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonDiscardDuplicates.Location")));
            this.radioButtonDiscardDuplicates.Name = "radioButtonDiscardDuplicates";
            this.radioButtonDiscardDuplicates.RightToLeft = ((RightToLeft)(resources.GetObject("radioButtonDiscardDuplicates.RightToLeft")));
            this.helpProvider.SetShowHelp(this.radioButtonDiscardDuplicates, ((bool)(resources.GetObject("radioButtonDiscardDuplicates.ShowHelp"))));
            this.radioButtonDiscardDuplicates.Size = ((Size)(resources.GetObject("radioButtonDiscardDuplicates.Size")));
            this.radioButtonDiscardDuplicates.TabIndex = ((int)(resources.GetObject("radioButtonDiscardDuplicates.TabIndex")));
            this.radioButtonDiscardDuplicates.Text = resources.GetString("radioButtonDiscardDuplicates.Text");
            this.radioButtonDiscardDuplicates.TextAlign = ((ContentAlignment)(resources.GetObject("radioButtonDiscardDuplicates.TextAlign")));
            this.radioButtonDiscardDuplicates.Visible = ((bool)(resources.GetObject("radioButtonDiscardDuplicates.Visible")));
            this.radioButtonDiscardDuplicates.CheckedChanged += new EventHandler(this.radioButtonDiscardDuplicates_CheckedChanged);
            // 
            // radioButtonAutoGenerateUniqueKeys
            // 
            this.radioButtonAutoGenerateUniqueKeys.AccessibleDescription = resources.GetString("radioButtonAutoGenerateUniqueKeys.AccessibleDescription");
            this.radioButtonAutoGenerateUniqueKeys.AccessibleName = resources.GetString("radioButtonAutoGenerateUniqueKeys.AccessibleName");
            this.radioButtonAutoGenerateUniqueKeys.Anchor = ((AnchorStyles)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Anchor")));
            this.radioButtonAutoGenerateUniqueKeys.Appearance = ((Appearance)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Appearance")));
            this.radioButtonAutoGenerateUniqueKeys.BackgroundImage = ((Image)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.BackgroundImage")));
            this.radioButtonAutoGenerateUniqueKeys.CheckAlign = ((ContentAlignment)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.CheckAlign")));
            this.radioButtonAutoGenerateUniqueKeys.Dock = ((DockStyle)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Dock")));
            this.radioButtonAutoGenerateUniqueKeys.Enabled = ((bool)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Enabled")));
            this.radioButtonAutoGenerateUniqueKeys.FlatStyle = ((FlatStyle)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.FlatStyle")));
            this.radioButtonAutoGenerateUniqueKeys.Font = ((Font)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Font")));
            this.helpProvider.SetHelpKeyword(this.radioButtonAutoGenerateUniqueKeys, resources.GetString("radioButtonAutoGenerateUniqueKeys.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioButtonAutoGenerateUniqueKeys, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioButtonAutoGenerateUniqueKeys, resources.GetString("radioButtonAutoGenerateUniqueKeys.HelpString"));
            this.radioButtonAutoGenerateUniqueKeys.Image = ((Image)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Image")));
            this.radioButtonAutoGenerateUniqueKeys.ImageAlign = ((ContentAlignment)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.ImageAlign")));
            this.radioButtonAutoGenerateUniqueKeys.ImageIndex = ((int)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.ImageIndex")));
            this.radioButtonAutoGenerateUniqueKeys.ImeMode = ((ImeMode)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.ImeMode")));
            this.radioButtonAutoGenerateUniqueKeys.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Location")));
            this.radioButtonAutoGenerateUniqueKeys.Name = "radioButtonAutoGenerateUniqueKeys";
            this.radioButtonAutoGenerateUniqueKeys.RightToLeft = ((RightToLeft)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.RightToLeft")));
            this.helpProvider.SetShowHelp(this.radioButtonAutoGenerateUniqueKeys, ((bool)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.ShowHelp"))));
            this.radioButtonAutoGenerateUniqueKeys.Size = ((Size)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Size")));
            this.radioButtonAutoGenerateUniqueKeys.TabIndex = ((int)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.TabIndex")));
            this.radioButtonAutoGenerateUniqueKeys.Text = resources.GetString("radioButtonAutoGenerateUniqueKeys.Text");
            this.radioButtonAutoGenerateUniqueKeys.TextAlign = ((ContentAlignment)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.TextAlign")));
            this.radioButtonAutoGenerateUniqueKeys.Visible = ((bool)(resources.GetObject("radioButtonAutoGenerateUniqueKeys.Visible")));
            this.radioButtonAutoGenerateUniqueKeys.CheckedChanged += new EventHandler(this.radioButtonAutoGenerateUniqueKeys_CheckedChanged);
            // 
            // radioButtonMergeDuplicates
            // 
            this.radioButtonMergeDuplicates.AccessibleDescription = resources.GetString("radioButtonMergeDuplicates.AccessibleDescription");
            this.radioButtonMergeDuplicates.AccessibleName = resources.GetString("radioButtonMergeDuplicates.AccessibleName");
            this.radioButtonMergeDuplicates.Anchor = ((AnchorStyles)(resources.GetObject("radioButtonMergeDuplicates.Anchor")));
            this.radioButtonMergeDuplicates.Appearance = ((Appearance)(resources.GetObject("radioButtonMergeDuplicates.Appearance")));
            this.radioButtonMergeDuplicates.BackgroundImage = ((Image)(resources.GetObject("radioButtonMergeDuplicates.BackgroundImage")));
            this.radioButtonMergeDuplicates.CheckAlign = ((ContentAlignment)(resources.GetObject("radioButtonMergeDuplicates.CheckAlign")));
            this.radioButtonMergeDuplicates.Dock = ((DockStyle)(resources.GetObject("radioButtonMergeDuplicates.Dock")));
            this.radioButtonMergeDuplicates.Enabled = ((bool)(resources.GetObject("radioButtonMergeDuplicates.Enabled")));
            this.radioButtonMergeDuplicates.FlatStyle = ((FlatStyle)(resources.GetObject("radioButtonMergeDuplicates.FlatStyle")));
            this.radioButtonMergeDuplicates.Font = ((Font)(resources.GetObject("radioButtonMergeDuplicates.Font")));
            this.helpProvider.SetHelpKeyword(this.radioButtonMergeDuplicates, resources.GetString("radioButtonMergeDuplicates.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioButtonMergeDuplicates, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMergeDuplicates.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioButtonMergeDuplicates, resources.GetString("radioButtonMergeDuplicates.HelpString"));
            this.radioButtonMergeDuplicates.Image = ((Image)(resources.GetObject("radioButtonMergeDuplicates.Image")));
            this.radioButtonMergeDuplicates.ImageAlign = ((ContentAlignment)(resources.GetObject("radioButtonMergeDuplicates.ImageAlign")));
            this.radioButtonMergeDuplicates.ImageIndex = ((int)(resources.GetObject("radioButtonMergeDuplicates.ImageIndex")));
            this.radioButtonMergeDuplicates.ImeMode = ((ImeMode)(resources.GetObject("radioButtonMergeDuplicates.ImeMode")));
            this.radioButtonMergeDuplicates.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonMergeDuplicates.Location")));
            this.radioButtonMergeDuplicates.Name = "radioButtonMergeDuplicates";
            this.radioButtonMergeDuplicates.RightToLeft = ((RightToLeft)(resources.GetObject("radioButtonMergeDuplicates.RightToLeft")));
            this.helpProvider.SetShowHelp(this.radioButtonMergeDuplicates, ((bool)(resources.GetObject("radioButtonMergeDuplicates.ShowHelp"))));
            this.radioButtonMergeDuplicates.Size = ((Size)(resources.GetObject("radioButtonMergeDuplicates.Size")));
            this.radioButtonMergeDuplicates.TabIndex = ((int)(resources.GetObject("radioButtonMergeDuplicates.TabIndex")));
            this.radioButtonMergeDuplicates.Text = resources.GetString("radioButtonMergeDuplicates.Text");
            this.radioButtonMergeDuplicates.TextAlign = ((ContentAlignment)(resources.GetObject("radioButtonMergeDuplicates.TextAlign")));
            this.radioButtonMergeDuplicates.Visible = ((bool)(resources.GetObject("radioButtonMergeDuplicates.Visible")));
            this.radioButtonMergeDuplicates.CheckedChanged += new EventHandler(this.radioButtonMergeDuplicates_CheckedChanged);
            // 
            // labelDuplicateRecords2
            // 
            this.labelDuplicateRecords2.AccessibleDescription = resources.GetString("labelDuplicateRecords2.AccessibleDescription");
            this.labelDuplicateRecords2.AccessibleName = resources.GetString("labelDuplicateRecords2.AccessibleName");
            this.labelDuplicateRecords2.Anchor = ((AnchorStyles)(resources.GetObject("labelDuplicateRecords2.Anchor")));
            this.labelDuplicateRecords2.AutoSize = ((bool)(resources.GetObject("labelDuplicateRecords2.AutoSize")));
            this.labelDuplicateRecords2.Dock = ((DockStyle)(resources.GetObject("labelDuplicateRecords2.Dock")));
            this.labelDuplicateRecords2.Enabled = ((bool)(resources.GetObject("labelDuplicateRecords2.Enabled")));
            this.labelDuplicateRecords2.Font = ((Font)(resources.GetObject("labelDuplicateRecords2.Font")));
            this.helpProvider.SetHelpKeyword(this.labelDuplicateRecords2, resources.GetString("labelDuplicateRecords2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelDuplicateRecords2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDuplicateRecords2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelDuplicateRecords2, resources.GetString("labelDuplicateRecords2.HelpString"));
            this.labelDuplicateRecords2.Image = ((Image)(resources.GetObject("labelDuplicateRecords2.Image")));
            this.labelDuplicateRecords2.ImageAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords2.ImageAlign")));
            this.labelDuplicateRecords2.ImageIndex = ((int)(resources.GetObject("labelDuplicateRecords2.ImageIndex")));
            this.labelDuplicateRecords2.ImeMode = ((ImeMode)(resources.GetObject("labelDuplicateRecords2.ImeMode")));
            this.labelDuplicateRecords2.Location = ((System.Drawing.Point)(resources.GetObject("labelDuplicateRecords2.Location")));
            this.labelDuplicateRecords2.Name = "labelDuplicateRecords2";
            this.labelDuplicateRecords2.RightToLeft = ((RightToLeft)(resources.GetObject("labelDuplicateRecords2.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelDuplicateRecords2, ((bool)(resources.GetObject("labelDuplicateRecords2.ShowHelp"))));
            this.labelDuplicateRecords2.Size = ((Size)(resources.GetObject("labelDuplicateRecords2.Size")));
            this.labelDuplicateRecords2.TabIndex = ((int)(resources.GetObject("labelDuplicateRecords2.TabIndex")));
            this.labelDuplicateRecords2.Text = resources.GetString("labelDuplicateRecords2.Text");
            this.labelDuplicateRecords2.TextAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords2.TextAlign")));
            this.labelDuplicateRecords2.Visible = ((bool)(resources.GetObject("labelDuplicateRecords2.Visible")));
            // 
            // labelDuplicateRecords1
            // 
            this.labelDuplicateRecords1.AccessibleDescription = resources.GetString("labelDuplicateRecords1.AccessibleDescription");
            this.labelDuplicateRecords1.AccessibleName = resources.GetString("labelDuplicateRecords1.AccessibleName");
            this.labelDuplicateRecords1.Anchor = ((AnchorStyles)(resources.GetObject("labelDuplicateRecords1.Anchor")));
            this.labelDuplicateRecords1.AutoSize = ((bool)(resources.GetObject("labelDuplicateRecords1.AutoSize")));
            this.labelDuplicateRecords1.Dock = ((DockStyle)(resources.GetObject("labelDuplicateRecords1.Dock")));
            this.labelDuplicateRecords1.Enabled = ((bool)(resources.GetObject("labelDuplicateRecords1.Enabled")));
            this.labelDuplicateRecords1.Font = ((Font)(resources.GetObject("labelDuplicateRecords1.Font")));
            this.helpProvider.SetHelpKeyword(this.labelDuplicateRecords1, resources.GetString("labelDuplicateRecords1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelDuplicateRecords1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDuplicateRecords1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelDuplicateRecords1, resources.GetString("labelDuplicateRecords1.HelpString"));
            this.labelDuplicateRecords1.Image = ((Image)(resources.GetObject("labelDuplicateRecords1.Image")));
            this.labelDuplicateRecords1.ImageAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords1.ImageAlign")));
            this.labelDuplicateRecords1.ImageIndex = ((int)(resources.GetObject("labelDuplicateRecords1.ImageIndex")));
            this.labelDuplicateRecords1.ImeMode = ((ImeMode)(resources.GetObject("labelDuplicateRecords1.ImeMode")));
            this.labelDuplicateRecords1.Location = ((System.Drawing.Point)(resources.GetObject("labelDuplicateRecords1.Location")));
            this.labelDuplicateRecords1.Name = "labelDuplicateRecords1";
            this.labelDuplicateRecords1.RightToLeft = ((RightToLeft)(resources.GetObject("labelDuplicateRecords1.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelDuplicateRecords1, ((bool)(resources.GetObject("labelDuplicateRecords1.ShowHelp"))));
            this.labelDuplicateRecords1.Size = ((Size)(resources.GetObject("labelDuplicateRecords1.Size")));
            this.labelDuplicateRecords1.TabIndex = ((int)(resources.GetObject("labelDuplicateRecords1.TabIndex")));
            this.labelDuplicateRecords1.Text = resources.GetString("labelDuplicateRecords1.Text");
            this.labelDuplicateRecords1.TextAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords1.TextAlign")));
            this.labelDuplicateRecords1.Visible = ((bool)(resources.GetObject("labelDuplicateRecords1.Visible")));
            // 
            // labelDuplicateRecords
            // 
            this.labelDuplicateRecords.AccessibleDescription = resources.GetString("labelDuplicateRecords.AccessibleDescription");
            this.labelDuplicateRecords.AccessibleName = resources.GetString("labelDuplicateRecords.AccessibleName");
            this.labelDuplicateRecords.Anchor = ((AnchorStyles)(resources.GetObject("labelDuplicateRecords.Anchor")));
            this.labelDuplicateRecords.AutoSize = ((bool)(resources.GetObject("labelDuplicateRecords.AutoSize")));
            this.labelDuplicateRecords.Dock = ((DockStyle)(resources.GetObject("labelDuplicateRecords.Dock")));
            this.labelDuplicateRecords.Enabled = ((bool)(resources.GetObject("labelDuplicateRecords.Enabled")));
            this.labelDuplicateRecords.Font = ((Font)(resources.GetObject("labelDuplicateRecords.Font")));
            this.helpProvider.SetHelpKeyword(this.labelDuplicateRecords, resources.GetString("labelDuplicateRecords.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelDuplicateRecords, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDuplicateRecords.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelDuplicateRecords, resources.GetString("labelDuplicateRecords.HelpString"));
            this.labelDuplicateRecords.Image = ((Image)(resources.GetObject("labelDuplicateRecords.Image")));
            this.labelDuplicateRecords.ImageAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords.ImageAlign")));
            this.labelDuplicateRecords.ImageIndex = ((int)(resources.GetObject("labelDuplicateRecords.ImageIndex")));
            this.labelDuplicateRecords.ImeMode = ((ImeMode)(resources.GetObject("labelDuplicateRecords.ImeMode")));
            this.labelDuplicateRecords.Location = ((System.Drawing.Point)(resources.GetObject("labelDuplicateRecords.Location")));
            this.labelDuplicateRecords.Name = "labelDuplicateRecords";
            this.labelDuplicateRecords.RightToLeft = ((RightToLeft)(resources.GetObject("labelDuplicateRecords.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelDuplicateRecords, ((bool)(resources.GetObject("labelDuplicateRecords.ShowHelp"))));
            this.labelDuplicateRecords.Size = ((Size)(resources.GetObject("labelDuplicateRecords.Size")));
            this.labelDuplicateRecords.TabIndex = ((int)(resources.GetObject("labelDuplicateRecords.TabIndex")));
            this.labelDuplicateRecords.Text = resources.GetString("labelDuplicateRecords.Text");
            this.labelDuplicateRecords.TextAlign = ((ContentAlignment)(resources.GetObject("labelDuplicateRecords.TextAlign")));
            this.labelDuplicateRecords.Visible = ((bool)(resources.GetObject("labelDuplicateRecords.Visible")));
            // 
            // labelPercent
            // 
            this.labelPercent.AccessibleDescription = resources.GetString("labelPercent.AccessibleDescription");
            this.labelPercent.AccessibleName = resources.GetString("labelPercent.AccessibleName");
            this.labelPercent.Anchor = ((AnchorStyles)(resources.GetObject("labelPercent.Anchor")));
            this.labelPercent.AutoSize = ((bool)(resources.GetObject("labelPercent.AutoSize")));
            this.labelPercent.Dock = ((DockStyle)(resources.GetObject("labelPercent.Dock")));
            this.labelPercent.Enabled = ((bool)(resources.GetObject("labelPercent.Enabled")));
            this.labelPercent.Font = ((Font)(resources.GetObject("labelPercent.Font")));
            this.helpProvider.SetHelpKeyword(this.labelPercent, resources.GetString("labelPercent.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelPercent, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPercent.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelPercent, resources.GetString("labelPercent.HelpString"));
            this.labelPercent.Image = ((Image)(resources.GetObject("labelPercent.Image")));
            this.labelPercent.ImageAlign = ((ContentAlignment)(resources.GetObject("labelPercent.ImageAlign")));
            this.labelPercent.ImageIndex = ((int)(resources.GetObject("labelPercent.ImageIndex")));
            this.labelPercent.ImeMode = ((ImeMode)(resources.GetObject("labelPercent.ImeMode")));
            this.labelPercent.Location = ((System.Drawing.Point)(resources.GetObject("labelPercent.Location")));
            this.labelPercent.Name = "labelPercent";
            this.labelPercent.RightToLeft = ((RightToLeft)(resources.GetObject("labelPercent.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelPercent, ((bool)(resources.GetObject("labelPercent.ShowHelp"))));
            this.labelPercent.Size = ((Size)(resources.GetObject("labelPercent.Size")));
            this.labelPercent.TabIndex = ((int)(resources.GetObject("labelPercent.TabIndex")));
            this.labelPercent.Text = resources.GetString("labelPercent.Text");
            this.labelPercent.TextAlign = ((ContentAlignment)(resources.GetObject("labelPercent.TextAlign")));
            this.labelPercent.Visible = ((bool)(resources.GetObject("labelPercent.Visible")));
            // 
            // labelGeneralize
            // 
            this.labelGeneralize.AccessibleDescription = resources.GetString("labelGeneralize.AccessibleDescription");
            this.labelGeneralize.AccessibleName = resources.GetString("labelGeneralize.AccessibleName");
            this.labelGeneralize.Anchor = ((AnchorStyles)(resources.GetObject("labelGeneralize.Anchor")));
            this.labelGeneralize.AutoSize = ((bool)(resources.GetObject("labelGeneralize.AutoSize")));
            this.labelGeneralize.Dock = ((DockStyle)(resources.GetObject("labelGeneralize.Dock")));
            this.labelGeneralize.Enabled = ((bool)(resources.GetObject("labelGeneralize.Enabled")));
            this.labelGeneralize.Font = ((Font)(resources.GetObject("labelGeneralize.Font")));
            this.helpProvider.SetHelpKeyword(this.labelGeneralize, resources.GetString("labelGeneralize.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelGeneralize, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelGeneralize.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelGeneralize, resources.GetString("labelGeneralize.HelpString"));
            this.labelGeneralize.Image = ((Image)(resources.GetObject("labelGeneralize.Image")));
            this.labelGeneralize.ImageAlign = ((ContentAlignment)(resources.GetObject("labelGeneralize.ImageAlign")));
            this.labelGeneralize.ImageIndex = ((int)(resources.GetObject("labelGeneralize.ImageIndex")));
            this.labelGeneralize.ImeMode = ((ImeMode)(resources.GetObject("labelGeneralize.ImeMode")));
            this.labelGeneralize.Location = ((System.Drawing.Point)(resources.GetObject("labelGeneralize.Location")));
            this.labelGeneralize.Name = "labelGeneralize";
            this.labelGeneralize.RightToLeft = ((RightToLeft)(resources.GetObject("labelGeneralize.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelGeneralize, ((bool)(resources.GetObject("labelGeneralize.ShowHelp"))));
            this.labelGeneralize.Size = ((Size)(resources.GetObject("labelGeneralize.Size")));
            this.labelGeneralize.TabIndex = ((int)(resources.GetObject("labelGeneralize.TabIndex")));
            this.labelGeneralize.Text = resources.GetString("labelGeneralize.Text");
            this.labelGeneralize.TextAlign = ((ContentAlignment)(resources.GetObject("labelGeneralize.TextAlign")));
            this.labelGeneralize.Visible = ((bool)(resources.GetObject("labelGeneralize.Visible")));
            // 
            // buttonCoordinateSystemSelect
            // 
            this.buttonCoordinateSystemSelect.AccessibleDescription = resources.GetString("buttonCoordinateSystemSelect.AccessibleDescription");
            this.buttonCoordinateSystemSelect.AccessibleName = resources.GetString("buttonCoordinateSystemSelect.AccessibleName");
            this.buttonCoordinateSystemSelect.Anchor = ((AnchorStyles)(resources.GetObject("buttonCoordinateSystemSelect.Anchor")));
            this.buttonCoordinateSystemSelect.BackgroundImage = ((Image)(resources.GetObject("buttonCoordinateSystemSelect.BackgroundImage")));
            this.buttonCoordinateSystemSelect.Dock = ((DockStyle)(resources.GetObject("buttonCoordinateSystemSelect.Dock")));
            this.buttonCoordinateSystemSelect.Enabled = ((bool)(resources.GetObject("buttonCoordinateSystemSelect.Enabled")));
            this.buttonCoordinateSystemSelect.FlatStyle = ((FlatStyle)(resources.GetObject("buttonCoordinateSystemSelect.FlatStyle")));
            this.buttonCoordinateSystemSelect.Font = ((Font)(resources.GetObject("buttonCoordinateSystemSelect.Font")));
            this.helpProvider.SetHelpKeyword(this.buttonCoordinateSystemSelect, resources.GetString("buttonCoordinateSystemSelect.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonCoordinateSystemSelect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCoordinateSystemSelect.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonCoordinateSystemSelect, resources.GetString("buttonCoordinateSystemSelect.HelpString"));
            this.buttonCoordinateSystemSelect.Image = ((Image)(resources.GetObject("buttonCoordinateSystemSelect.Image")));
            this.buttonCoordinateSystemSelect.ImageAlign = ((ContentAlignment)(resources.GetObject("buttonCoordinateSystemSelect.ImageAlign")));
            this.buttonCoordinateSystemSelect.ImageIndex = ((int)(resources.GetObject("buttonCoordinateSystemSelect.ImageIndex")));
            this.buttonCoordinateSystemSelect.ImeMode = ((ImeMode)(resources.GetObject("buttonCoordinateSystemSelect.ImeMode")));
            this.buttonCoordinateSystemSelect.Location = ((System.Drawing.Point)(resources.GetObject("buttonCoordinateSystemSelect.Location")));
            this.buttonCoordinateSystemSelect.Name = "buttonCoordinateSystemSelect";
            this.buttonCoordinateSystemSelect.RightToLeft = ((RightToLeft)(resources.GetObject("buttonCoordinateSystemSelect.RightToLeft")));
            this.helpProvider.SetShowHelp(this.buttonCoordinateSystemSelect, ((bool)(resources.GetObject("buttonCoordinateSystemSelect.ShowHelp"))));
            this.buttonCoordinateSystemSelect.Size = ((Size)(resources.GetObject("buttonCoordinateSystemSelect.Size")));
            this.buttonCoordinateSystemSelect.TabIndex = ((int)(resources.GetObject("buttonCoordinateSystemSelect.TabIndex")));
            this.buttonCoordinateSystemSelect.Text = resources.GetString("buttonCoordinateSystemSelect.Text");
            this.buttonCoordinateSystemSelect.TextAlign = ((ContentAlignment)(resources.GetObject("buttonCoordinateSystemSelect.TextAlign")));
            this.buttonCoordinateSystemSelect.Visible = ((bool)(resources.GetObject("buttonCoordinateSystemSelect.Visible")));
            this.buttonCoordinateSystemSelect.Click += new EventHandler(this.buttonCoordinateSystemSelect_Click);
            // 
            // labelUseThisCoordinateSystem
            // 
            this.labelUseThisCoordinateSystem.AccessibleDescription = resources.GetString("labelUseThisCoordinateSystem.AccessibleDescription");
            this.labelUseThisCoordinateSystem.AccessibleName = resources.GetString("labelUseThisCoordinateSystem.AccessibleName");
            this.labelUseThisCoordinateSystem.Anchor = ((AnchorStyles)(resources.GetObject("labelUseThisCoordinateSystem.Anchor")));
            this.labelUseThisCoordinateSystem.AutoSize = ((bool)(resources.GetObject("labelUseThisCoordinateSystem.AutoSize")));
            this.labelUseThisCoordinateSystem.Dock = ((DockStyle)(resources.GetObject("labelUseThisCoordinateSystem.Dock")));
            this.labelUseThisCoordinateSystem.Enabled = ((bool)(resources.GetObject("labelUseThisCoordinateSystem.Enabled")));
            this.labelUseThisCoordinateSystem.Font = ((Font)(resources.GetObject("labelUseThisCoordinateSystem.Font")));
            this.helpProvider.SetHelpKeyword(this.labelUseThisCoordinateSystem, resources.GetString("labelUseThisCoordinateSystem.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelUseThisCoordinateSystem, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelUseThisCoordinateSystem.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelUseThisCoordinateSystem, resources.GetString("labelUseThisCoordinateSystem.HelpString"));
            this.labelUseThisCoordinateSystem.Image = ((Image)(resources.GetObject("labelUseThisCoordinateSystem.Image")));
            this.labelUseThisCoordinateSystem.ImageAlign = ((ContentAlignment)(resources.GetObject("labelUseThisCoordinateSystem.ImageAlign")));
            this.labelUseThisCoordinateSystem.ImageIndex = ((int)(resources.GetObject("labelUseThisCoordinateSystem.ImageIndex")));
            this.labelUseThisCoordinateSystem.ImeMode = ((ImeMode)(resources.GetObject("labelUseThisCoordinateSystem.ImeMode")));
            this.labelUseThisCoordinateSystem.Location = ((System.Drawing.Point)(resources.GetObject("labelUseThisCoordinateSystem.Location")));
            this.labelUseThisCoordinateSystem.Name = "labelUseThisCoordinateSystem";
            this.labelUseThisCoordinateSystem.RightToLeft = ((RightToLeft)(resources.GetObject("labelUseThisCoordinateSystem.RightToLeft")));
            this.helpProvider.SetShowHelp(this.labelUseThisCoordinateSystem, ((bool)(resources.GetObject("labelUseThisCoordinateSystem.ShowHelp"))));
            this.labelUseThisCoordinateSystem.Size = ((Size)(resources.GetObject("labelUseThisCoordinateSystem.Size")));
            this.labelUseThisCoordinateSystem.TabIndex = ((int)(resources.GetObject("labelUseThisCoordinateSystem.TabIndex")));
            this.labelUseThisCoordinateSystem.Text = resources.GetString("labelUseThisCoordinateSystem.Text");
            this.labelUseThisCoordinateSystem.TextAlign = ((ContentAlignment)(resources.GetObject("labelUseThisCoordinateSystem.TextAlign")));
            this.labelUseThisCoordinateSystem.Visible = ((bool)(resources.GetObject("labelUseThisCoordinateSystem.Visible")));
            // 
            // groupBoxDuplicateRecordsSeparator
            // 
            this.groupBoxDuplicateRecordsSeparator.AccessibleDescription = resources.GetString("groupBoxDuplicateRecordsSeparator.AccessibleDescription");
            this.groupBoxDuplicateRecordsSeparator.AccessibleName = resources.GetString("groupBoxDuplicateRecordsSeparator.AccessibleName");
            this.groupBoxDuplicateRecordsSeparator.Anchor = ((AnchorStyles)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Anchor")));
            this.groupBoxDuplicateRecordsSeparator.BackgroundImage = ((Image)(resources.GetObject("groupBoxDuplicateRecordsSeparator.BackgroundImage")));
            this.groupBoxDuplicateRecordsSeparator.Dock = ((DockStyle)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Dock")));
            this.groupBoxDuplicateRecordsSeparator.Enabled = ((bool)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Enabled")));
            this.groupBoxDuplicateRecordsSeparator.Font = ((Font)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Font")));
            this.helpProvider.SetHelpKeyword(this.groupBoxDuplicateRecordsSeparator, resources.GetString("groupBoxDuplicateRecordsSeparator.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.groupBoxDuplicateRecordsSeparator, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxDuplicateRecordsSeparator.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.groupBoxDuplicateRecordsSeparator, resources.GetString("groupBoxDuplicateRecordsSeparator.HelpString"));
            this.groupBoxDuplicateRecordsSeparator.ImeMode = ((ImeMode)(resources.GetObject("groupBoxDuplicateRecordsSeparator.ImeMode")));
            this.groupBoxDuplicateRecordsSeparator.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Location")));
            this.groupBoxDuplicateRecordsSeparator.Name = "groupBoxDuplicateRecordsSeparator";
            this.groupBoxDuplicateRecordsSeparator.RightToLeft = ((RightToLeft)(resources.GetObject("groupBoxDuplicateRecordsSeparator.RightToLeft")));
            this.helpProvider.SetShowHelp(this.groupBoxDuplicateRecordsSeparator, ((bool)(resources.GetObject("groupBoxDuplicateRecordsSeparator.ShowHelp"))));
            this.groupBoxDuplicateRecordsSeparator.Size = ((Size)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Size")));
            this.groupBoxDuplicateRecordsSeparator.TabIndex = ((int)(resources.GetObject("groupBoxDuplicateRecordsSeparator.TabIndex")));
            this.groupBoxDuplicateRecordsSeparator.TabStop = false;
            this.groupBoxDuplicateRecordsSeparator.Text = resources.GetString("groupBoxDuplicateRecordsSeparator.Text");
            this.groupBoxDuplicateRecordsSeparator.Visible = ((bool)(resources.GetObject("groupBoxDuplicateRecordsSeparator.Visible")));
            // 
            // collapsiblePanelWhereToLoad
            // 
            this.collapsiblePanelWhereToLoad.AccessibleDescription = resources.GetString("collapsiblePanelWhereToLoad.AccessibleDescription");
            this.collapsiblePanelWhereToLoad.AccessibleName = resources.GetString("collapsiblePanelWhereToLoad.AccessibleName");
            this.collapsiblePanelWhereToLoad.Anchor = ((AnchorStyles)(resources.GetObject("collapsiblePanelWhereToLoad.Anchor")));
            this.collapsiblePanelWhereToLoad.AutoScroll = ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.AutoScroll")));
            this.collapsiblePanelWhereToLoad.AutoScrollMargin = ((Size)(resources.GetObject("collapsiblePanelWhereToLoad.AutoScrollMargin")));
            this.collapsiblePanelWhereToLoad.AutoScrollMinSize = ((Size)(resources.GetObject("collapsiblePanelWhereToLoad.AutoScrollMinSize")));
            this.collapsiblePanelWhereToLoad.BackgroundImage = ((Image)(resources.GetObject("collapsiblePanelWhereToLoad.BackgroundImage")));
            this.collapsiblePanelWhereToLoad.CollapsedSize = new System.Drawing.Size(664, 18);
            this.collapsiblePanelWhereToLoad.Controls.Add(this.locationControl);
            this.collapsiblePanelWhereToLoad.Dock = ((DockStyle)(resources.GetObject("collapsiblePanelWhereToLoad.Dock")));
            this.collapsiblePanelWhereToLoad.DockPadding.Bottom = 4;
            this.collapsiblePanelWhereToLoad.DockPadding.Left = 13;
            this.collapsiblePanelWhereToLoad.DockPadding.Top = 22;
            this.collapsiblePanelWhereToLoad.Enabled = ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.Enabled")));
            this.collapsiblePanelWhereToLoad.Font = ((Font)(resources.GetObject("collapsiblePanelWhereToLoad.Font")));
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelWhereToLoad, resources.GetString("collapsiblePanelWhereToLoad.HelpKeyword"));
            this.collapsiblePanelWhereToLoad.HelpKeyword = "HelpID_LoadProcedureEditors_SDF_WhereLoad.htm";
            this.helpProvider.SetHelpNavigator(this.collapsiblePanelWhereToLoad, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("collapsiblePanelWhereToLoad.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.collapsiblePanelWhereToLoad, resources.GetString("collapsiblePanelWhereToLoad.HelpString"));
            this.collapsiblePanelWhereToLoad.ImeMode = ((ImeMode)(resources.GetObject("collapsiblePanelWhereToLoad.ImeMode")));
            this.collapsiblePanelWhereToLoad.Location = ((System.Drawing.Point)(resources.GetObject("collapsiblePanelWhereToLoad.Location")));
            this.collapsiblePanelWhereToLoad.Name = "collapsiblePanelWhereToLoad";
            this.collapsiblePanelWhereToLoad.RightToLeft = ((RightToLeft)(resources.GetObject("collapsiblePanelWhereToLoad.RightToLeft")));
            this.helpProvider.SetShowHelp(this.collapsiblePanelWhereToLoad, ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.ShowHelp"))));
            this.collapsiblePanelWhereToLoad.Size = ((Size)(resources.GetObject("collapsiblePanelWhereToLoad.Size")));
            this.collapsiblePanelWhereToLoad.TabIndex = ((int)(resources.GetObject("collapsiblePanelWhereToLoad.TabIndex")));
            this.collapsiblePanelWhereToLoad.Text = resources.GetString("collapsiblePanelWhereToLoad.Text");
            this.collapsiblePanelWhereToLoad.Title = resources.GetString("collapsiblePanelWhereToLoad.Title");
            this.collapsiblePanelWhereToLoad.UncollapsedSize = new System.Drawing.Size(664, 200);
            this.collapsiblePanelWhereToLoad.Visible = ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.Visible")));
            this.collapsiblePanelWhereToLoad.ExpandedChanged += new EventHandler(this.collapsiblePanelWhereToLoad_ExpandedChanged);
            // 
            // locationControl
            // 
            this.locationControl.AccessibleDescription = resources.GetString("locationControl.AccessibleDescription");
            this.locationControl.AccessibleName = resources.GetString("locationControl.AccessibleName");
            this.locationControl.Anchor = ((AnchorStyles)(resources.GetObject("locationControl.Anchor")));
            this.locationControl.AutoScroll = ((bool)(resources.GetObject("locationControl.AutoScroll")));
            this.locationControl.AutoScrollMargin = ((Size)(resources.GetObject("locationControl.AutoScrollMargin")));
            this.locationControl.AutoScrollMinSize = ((Size)(resources.GetObject("locationControl.AutoScrollMinSize")));
            this.locationControl.BackgroundImage = ((Image)(resources.GetObject("locationControl.BackgroundImage")));
            this.locationControl.Dock = ((DockStyle)(resources.GetObject("locationControl.Dock")));
            this.locationControl.Enabled = ((bool)(resources.GetObject("locationControl.Enabled")));
            this.locationControl.Font = ((Font)(resources.GetObject("locationControl.Font")));
            this.helpProvider.SetHelpKeyword(this.locationControl, resources.GetString("locationControl.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.locationControl, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("locationControl.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.locationControl, resources.GetString("locationControl.HelpString"));
            this.locationControl.ImeMode = ((ImeMode)(resources.GetObject("locationControl.ImeMode")));
            this.locationControl.Location = ((System.Drawing.Point)(resources.GetObject("locationControl.Location")));
            this.locationControl.Name = "locationControl";
            this.locationControl.RightToLeft = ((RightToLeft)(resources.GetObject("locationControl.RightToLeft")));
            this.helpProvider.SetShowHelp(this.locationControl, ((bool)(resources.GetObject("locationControl.ShowHelp"))));
            this.locationControl.Size = ((Size)(resources.GetObject("locationControl.Size")));
            this.locationControl.TabIndex = ((int)(resources.GetObject("locationControl.TabIndex")));
            this.locationControl.Visible = ((bool)(resources.GetObject("locationControl.Visible")));
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");
            // 
            // panelInner
            // 
            this.panelInner.AccessibleDescription = resources.GetString("panelInner.AccessibleDescription");
            this.panelInner.AccessibleName = resources.GetString("panelInner.AccessibleName");
            this.panelInner.Anchor = ((AnchorStyles)(resources.GetObject("panelInner.Anchor")));
            this.panelInner.AutoScroll = ((bool)(resources.GetObject("panelInner.AutoScroll")));
            this.panelInner.AutoScrollMargin = ((Size)(resources.GetObject("panelInner.AutoScrollMargin")));
            this.panelInner.AutoScrollMinSize = ((Size)(resources.GetObject("panelInner.AutoScrollMinSize")));
            this.panelInner.BackgroundImage = ((Image)(resources.GetObject("panelInner.BackgroundImage")));
            this.panelInner.Controls.Add(this.collapsiblePanelWhereToLoad);
            this.panelInner.Controls.Add(this.collapsiblePanelTransform);
            this.panelInner.Controls.Add(this.collapsiblePanelSpecifySdfs);
            this.panelInner.Dock = ((DockStyle)(resources.GetObject("panelInner.Dock")));
            this.panelInner.Enabled = ((bool)(resources.GetObject("panelInner.Enabled")));
            this.panelInner.Font = ((Font)(resources.GetObject("panelInner.Font")));
            this.helpProvider.SetHelpKeyword(this.panelInner, resources.GetString("panelInner.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.panelInner, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelInner.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.panelInner, resources.GetString("panelInner.HelpString"));
            this.panelInner.ImeMode = ((ImeMode)(resources.GetObject("panelInner.ImeMode")));
            this.panelInner.Location = ((System.Drawing.Point)(resources.GetObject("panelInner.Location")));
            this.panelInner.Name = "panelInner";
            this.panelInner.RightToLeft = ((RightToLeft)(resources.GetObject("panelInner.RightToLeft")));
            this.helpProvider.SetShowHelp(this.panelInner, ((bool)(resources.GetObject("panelInner.ShowHelp"))));
            this.panelInner.Size = ((Size)(resources.GetObject("panelInner.Size")));
            this.panelInner.TabIndex = ((int)(resources.GetObject("panelInner.TabIndex")));
            this.panelInner.Text = resources.GetString("panelInner.Text");
            this.panelInner.Visible = ((bool)(resources.GetObject("panelInner.Visible")));
            this.panelInner.SizeChanged += new EventHandler(this.panelInner_SizeChanged);
            // 
            // customScrollPanelSdf
            // 
            this.customScrollPanelSdf.AccessibleDescription = resources.GetString("customScrollPanelSdf.AccessibleDescription");
            this.customScrollPanelSdf.AccessibleName = resources.GetString("customScrollPanelSdf.AccessibleName");
            this.customScrollPanelSdf.Anchor = ((AnchorStyles)(resources.GetObject("customScrollPanelSdf.Anchor")));
            this.customScrollPanelSdf.AutoScroll = ((bool)(resources.GetObject("customScrollPanelSdf.AutoScroll")));
            this.customScrollPanelSdf.AutoScrollMargin = ((Size)(resources.GetObject("customScrollPanelSdf.AutoScrollMargin")));
            this.customScrollPanelSdf.AutoScrollMinSize = ((Size)(resources.GetObject("customScrollPanelSdf.AutoScrollMinSize")));
            this.customScrollPanelSdf.BackgroundImage = ((Image)(resources.GetObject("customScrollPanelSdf.BackgroundImage")));
            this.customScrollPanelSdf.Controls.Add(this.panelInner);
            this.customScrollPanelSdf.Dock = ((DockStyle)(resources.GetObject("customScrollPanelSdf.Dock")));
            this.customScrollPanelSdf.Enabled = ((bool)(resources.GetObject("customScrollPanelSdf.Enabled")));
            this.customScrollPanelSdf.Font = ((Font)(resources.GetObject("customScrollPanelSdf.Font")));
            this.helpProvider.SetHelpKeyword(this.customScrollPanelSdf, resources.GetString("customScrollPanelSdf.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.customScrollPanelSdf, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("customScrollPanelSdf.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.customScrollPanelSdf, resources.GetString("customScrollPanelSdf.HelpString"));
            this.customScrollPanelSdf.ImeMode = ((ImeMode)(resources.GetObject("customScrollPanelSdf.ImeMode")));
            this.customScrollPanelSdf.Location = ((System.Drawing.Point)(resources.GetObject("customScrollPanelSdf.Location")));
            this.customScrollPanelSdf.MinCustomScrollHeight = 0;
            this.customScrollPanelSdf.MinCustomScrollWidth = 500;
            this.customScrollPanelSdf.Name = "customScrollPanelSdf";
            this.customScrollPanelSdf.RightToLeft = ((RightToLeft)(resources.GetObject("customScrollPanelSdf.RightToLeft")));
            this.helpProvider.SetShowHelp(this.customScrollPanelSdf, ((bool)(resources.GetObject("customScrollPanelSdf.ShowHelp"))));
            this.customScrollPanelSdf.Size = ((Size)(resources.GetObject("customScrollPanelSdf.Size")));
            this.customScrollPanelSdf.TabIndex = ((int)(resources.GetObject("customScrollPanelSdf.TabIndex")));
            this.customScrollPanelSdf.Text = resources.GetString("customScrollPanelSdf.Text");
            this.customScrollPanelSdf.Visible = ((bool)(resources.GetObject("customScrollPanelSdf.Visible")));
            // 
            // Sdf
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.customScrollPanelSdf);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((Font)(resources.GetObject("$this.Font")));
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "Sdf";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Size = ((Size)(resources.GetObject("$this.Size")));
            this.Resize += new EventHandler(this.Sdf_Resize);
            this.collapsiblePanelSpecifySdfs.ResumeLayout(false);
            this.collapsiblePanelTransform.ResumeLayout(false);
            this.panelTextField.ResumeLayout(false);
            this.panelDuplicateRecordsRadioButtons.ResumeLayout(false);
            this.collapsiblePanelWhereToLoad.ResumeLayout(false);
            this.panelInner.ResumeLayout(false);
            this.customScrollPanelSdf.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// A pending user change is committed before any requested resync from the model. If both
        /// flags are set, the user's choice is recorded first and the buttons are then redrawn from
        /// the model. Each flag is cleared around its work, so each request is handled once.
        /// </summary>
        private void Application_Idle(object sender, System.EventArgs e)
        {
            if (this.keyTreatmentChanged)
            {
                this.keyTreatmentChanged = false;
                this.SdfKeyTreatmentCheckChanged();
            }

            if (this.updateKeyTreatmentRadioButtons)
            {
                this.UpdateSdfKeyTreatment();
                this.updateKeyTreatmentRadioButtons = false;
            }
        }

        private void buttonCoordinateSystemSelect_Click(object sender, System.EventArgs e)
        {
            InvokeCoordinateSystemDialog();
        }

        /// <summary>
        /// Expanding or collapsing any section can move the where-to-load section, so all three
        /// handlers recompute the minimum scroll height.
        /// </summary>
        private void collapsiblePanelSpecifySdfs_ExpandedChanged(object sender, System.EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelTransform_ExpandedChanged(object sender, System.EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelWhereToLoad_ExpandedChanged(object sender, System.EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// Whenever the inner panel resizes, the custom scroll panel is asked to enforce its size.
        /// </summary>
        private void panelInner_SizeChanged(object sender, System.EventArgs e)
        {
            customScrollPanelSdf.EnforcePanelInnerSize();
        }

        /// <summary>
        /// Minimum height is the bottom edge of the last section. With a Top of 380 it is 380 + 232
        /// = 612 when expanded, and 380 + 18 = 398 when collapsed.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {
            if ( collapsiblePanelWhereToLoad.Expanded )
                customScrollPanelSdf.MinCustomScrollHeight = collapsiblePanelWhereToLoad.Top
                    + CUSTOM_SCROLLHEIGHT_OFFSET;
            else
                customScrollPanelSdf.MinCustomScrollHeight = collapsiblePanelWhereToLoad.Top
                    + collapsiblePanelWhereToLoad.CollapsedSize.Height;
        }

        /// <summary>
        /// Layout is suspended so the following width changes take effect together on ResumeLayout.
        /// </summary>
        private void Sdf_Resize(object sender, System.EventArgs e)
        {
            this.panelInner.SuspendLayout();

            // Set the width of the text field based on its left position, 
            // the width of the panel, and the right margin. It can't exceed the max width.

            int textFieldWidth = this.panelInner.Width - MisaLorStudio.TextFieldRightMargin - this.panelTextField.Left;
            // Example: an inner width of 700, a right margin of 20 and a left of 150 give 530,
            // unless MaxTextFieldWidth is smaller, in which case that cap is used.
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;
            this.panelTextField.Width = textFieldWidth;

            // Set the left of the browse button.
            this.buttonCoordinateSystemSelect.Left =
                this.panelTextField.Left + this.panelTextField.Width + MisaLorStudio.BrowseButtonSpacing;

            // Set the width of the source files control based on
            // the width of the longest control in the layer editor.
            this.sourceFilesControl.Width =
                this.buttonCoordinateSystemSelect.Left + this.buttonCoordinateSystemSelect.Width - this.sourceFilesControl.Left;

            // Set the width of the where to load control.
            this.locationControl.Width =
                this.buttonCoordinateSystemSelect.Left + this.buttonCoordinateSystemSelect.Width - this.locationControl.Left;

            // The wide controls all share the browse button's right edge as their right edge, so
            // they line up in a single column.
            this.groupBoxDuplicateRecordsSeparator.Width =
                this.buttonCoordinateSystemSelect.Left + this.buttonCoordinateSystemSelect.Width - this.groupBoxDuplicateRecordsSeparator.Left;

            this.panelDuplicateRecordsRadioButtons.Width =
                this.buttonCoordinateSystemSelect.Left + this.buttonCoordinateSystemSelect.Width - this.panelDuplicateRecordsRadioButtons.Left;

            this.panelInner.ResumeLayout();
        }


        #region Members related to InitializeCustomProperties(), RefreshCustomProperties() and Load/Save

        /// <summary>
        /// GetSourceFilesControl is to be overridden by implementing classes to return the file list control
        /// </summary>
        protected internal override SourceFilesControl GetSourceFilesControl()
        {
            // Exposes the designer-created source list so the base editor can work with it.
            return this.sourceFilesControl;
        }

        /// <summary>
        /// GetLocationControl is to be overridden by implementing classes to return the location controls
        /// </summary>
        protected internal override LocationControl GetLocationControl()
        {
            return this.locationControl;
        }

        /// <summary>
        /// UpdateTextBoxCoordinateSystem is to be overridden as required.
        /// </summary>
        /// <param name="coordSysDesc"></param>
        public override void UpdateTextBoxCoordinateSystem(String coordSysDesc)
        {
            // The box is read-only for the user, so this override is the only place in this class,
            // after designer setup, that changes its text.
            this.textBoxCoordinateSystem.Text = coordSysDesc;
        }
        #endregion

        #region Other Members

        /// <summary>
        /// Yields null if the editor's model is not an SdfLoadProcedureProxy; the callers in this
        /// class dereference it without a check.
        /// </summary>
        private SdfLoadProcedureProxy Model
        {
            get
            {
                SdfLoadProcedureProxy m = this.LoadProcedureEditor.Model as SdfLoadProcedureProxy;
                return m;
            }
        }

        /// <summary>
        /// HandleModelPropertyChanged updates the editor when the model's properties change.
        /// </summary>
        protected internal override void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            // The base class handles its own properties first; only "Generalization" and
            // "SdfKeyTreatment" are mirrored into this panel's controls, and other names are
            // ignored.
            base.HandleModelPropertyChanged(sender, e);

            if (e is PropertyChangeEventArgs)
            {
                PropertyChangeEventArgs args = e as PropertyChangeEventArgs;
                switch(args.Name)
                {
                    case "Generalization":
                        this.textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
                        break;
                    case "SdfKeyTreatment":
                        this.UpdateSdfKeyTreatment();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Set while code assigns control values, so the CheckedChanged handlers do not treat those
        /// assignments as user edits.
        /// </summary>
        private bool ignoreEvents = false;

        private void UpdateSdfKeyTreatment()
        {
            this.ignoreEvents = true;
            SdfKeyTreatment sdfKeyTreatment = this.Model.SdfKeyTreatment;
            // Any value other than AutogenerateAll or DiscardDuplicates selects the merge option.
            if ( sdfKeyTreatment == SdfKeyTreatment.AutogenerateAll )
                this.radioButtonAutoGenerateUniqueKeys.Checked = true;
            else if ( sdfKeyTreatment == SdfKeyTreatment.DiscardDuplicates )
                this.radioButtonDiscardDuplicates.Checked = true;
            else
                this.radioButtonMergeDuplicates.Checked = true;

            this.ignoreEvents = false;
        }
        /// <summary>
        /// Raised by a user click on a radio button and consumed in Application_Idle.
        /// </summary>
        private bool keyTreatmentChanged = false;
        /// <summary>
        /// Requests that the radio buttons be resynced from the model on the next idle pass.
        /// </summary>
        private bool updateKeyTreatmentRadioButtons = false;
        /// <summary>
        /// Selecting a radio button raises CheckedChanged on both the button being cleared and the
        /// button being checked. Setting a flag instead of issuing a command turns the pair into
        /// one command. No flag is set while the command handler is executing, as when a command is
        /// being applied.
        /// </summary>
        private void radioButtonMergeDuplicates_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!CommandHandler.FindCommandHandler(this).Executing && !this.ignoreEvents)
                this.keyTreatmentChanged = true;
        }

        private void radioButtonAutoGenerateUniqueKeys_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!CommandHandler.FindCommandHandler(this).Executing && !this.ignoreEvents)
                this.keyTreatmentChanged = true;
        }

        private void radioButtonDiscardDuplicates_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!CommandHandler.FindCommandHandler(this).Executing && !this.ignoreEvents)
                this.keyTreatmentChanged = true;
        }

        private void SdfKeyTreatmentCheckChanged()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            // Checked again because the state may have changed between the click and the idle
            // pass.
            if (!cmdHandler.Executing && !this.ignoreEvents)
            {
                SdfKeyTreatment keyTreatment = this.GetSdfKeyTreatment();
                // The new value is read from the radio buttons at idle time, so it reflects the
                // final selection rather than whichever event fired first.
                cmdHandler.AddCommand(new SetPropertyCommand(this.Model, "SdfKeyTreatment", keyTreatment, LocalizedStrings.GetString("LoadProcedureEditors.SdfKeyTreatmentChange")));
            }
        }

        private SdfKeyTreatment GetSdfKeyTreatment()
        {
            // AutogenerateAll is the fallback when neither of the other two buttons is checked.
            SdfKeyTreatment sdfKeyTreatment = SdfKeyTreatment.AutogenerateAll;
            if (this.radioButtonDiscardDuplicates.Checked)
                sdfKeyTreatment = SdfKeyTreatment.DiscardDuplicates;
            else if (this.radioButtonMergeDuplicates.Checked)
                sdfKeyTreatment = SdfKeyTreatment.MergeDuplicates;
            return sdfKeyTreatment;
        }

        public override void InitializeCustomProperties()
        {
            base.InitializeCustomProperties();

            // Generalization
            this.ignoreEvents = true;
            // The text is assigned under ignoreEvents, and the radio buttons are left to the idle
            // pass through the flag set below.
            this.textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
            this.ignoreEvents = false;

            this.updateKeyTreatmentRadioButtons = true;
        }

        public override void RefreshCustomProperties()
        {
            base.RefreshCustomProperties();

            // Unlike InitializeCustomProperties, the radio buttons are updated immediately here
            // instead of waiting for an idle pass.
            this.UpdateSdfKeyTreatment();
            this.textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
        }

        public override LoadProcedureSerializer GetSerializer()
        {
            // A new SdfSerializer is returned on each call.
            return new SdfSerializer();
        }
        #endregion

    }
}
