/*
 * Edits a SQLite load procedure in three numbered collapsible sections inside a custom scroll
 * panel: source files, a transform section (coordinate system and generalization percentage), and
 * where to load. The constructor builds the controls, limits source files to the .sqlite
 * extension, sets the minimum scroll height and applies localized titles. The generalization text
 * box writes to the model through a command registered in RegisterControls. It is refilled from
 * the model on initialize, refresh, or a "Generalization" property change. Resizing keeps the
 * coordinate text field, its button and the two child controls sharing one right edge.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    public class SQLite : CustomEditorBase
    {
        #region Fields
        /// <summary>
        /// Pixels added below the top of the where-to-load section when it is expanded, to give the
        /// minimum scroll height.
        /// </summary>
        private const int CUSTOM_SCROLLHEIGHT_OFFSET = 232;

        private System.Windows.Forms.HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelSourceSQLites;
        private SourceFilesControl sourceFilesControl;
        private CollapsiblePanel collapsiblePanelTransform;
        private System.Windows.Forms.Label labelPercent;
        private System.Windows.Forms.Label labelGeneralize;
        private System.Windows.Forms.Button buttonCoordinateSystemSelect;
        private System.Windows.Forms.TextBox textBoxCoordinateSystem;
        private System.Windows.Forms.TextBox textBoxGeneralizePercentage;
        private System.Windows.Forms.Label labelUseThisCoordinateSystem;
        private CollapsiblePanel collapsiblePanelWhereToLoad;
        private LocationControl locationControl;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Panel panelInner;
        private CustomScrollPanel customScrollPanelSQLite;
        private System.Windows.Forms.Panel panelTextField;
        #endregion

        #region Constructor
        public SQLite()
        {
            InitializeComponent();
            
            // Must follow InitializeComponent, which creates sourceFilesControl.
            sourceFilesControl.SetFilterStrategy(new SQLiteFilterStrategy());

            // Reads section positions that InitializeComponent applied from resources, so it must
            // run after it.
            SetMinCustomScrollPanelHeight();
            GetCommonLoadProcedureStrings();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        private void GetCommonLoadProcedureStrings()
        {
            // The format arguments "1", "2" and "3" number the sections, and "SQLite" fills in the
            // source type name.
            this.collapsiblePanelSourceSQLites.Title =
                string.Format(LocalizedStrings.GetString("LoadProcedureEditors.SpecifySource"), "1", "SQLite");
            this.collapsiblePanelTransform.Title =
                string.Format(LocalizedStrings.GetString("LoadProcedureEditors.TransformData"), "2");
            this.collapsiblePanelWhereToLoad.Title =
                string.Format(LocalizedStrings.GetString("LoadProcedureEditors.WhereToLoad"), "3");

            this.labelUseThisCoordinateSystem.Text = 
                string.Format(LocalizedStrings.GetString("LoadProcedureEditors.CoordinateSystem"), "SQLite");

            this.labelGeneralize.Text =
                LocalizedStrings.GetString("LoadProcedureEditors.GeneralizeData");
        }
        #endregion

        #region Private Members
        private Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.SQLiteLoadProcedureProxy Model
        {
            // The as-cast gives null when the editor holds another proxy type, and every
            // Model.Generalization use here would then throw NullReferenceException.
            get { return LoadProcedureEditor.Model as Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy.SQLiteLoadProcedureProxy; }
        }
        #endregion

        #region Protected Member
        protected override void RegisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            // Text box edits run a SetPropertyCommand on the model's "Generalization" property,
            // with ParseGeneralizationInteger converting the text. Model-side changes come back
            // through HandleModelPropertyChanged.
            commandHandler.RegisterTextBoxControl(
                this.textBoxGeneralizePercentage,
                new SetPropertyCommand(this.Model, "Generalization", LocalizedStrings.GetString("LoadProcedureEditors.GeneralizationChange")),
                new CommandHandler.TextBoxConverter(ParseGeneralizationInteger));
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when disposing explicitly and it exists, then
            // lets the base class dispose the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
            /// <summary> 
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLite));
                this.helpProvider = new System.Windows.Forms.HelpProvider();
                this.collapsiblePanelSourceSQLites = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
                this.sourceFilesControl = new Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.SourceFilesControl();
                this.collapsiblePanelTransform = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
                this.textBoxGeneralizePercentage = new System.Windows.Forms.TextBox();
                this.panelTextField = new System.Windows.Forms.Panel();
                this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
                this.labelPercent = new System.Windows.Forms.Label();
                this.labelGeneralize = new System.Windows.Forms.Label();
                this.buttonCoordinateSystemSelect = new System.Windows.Forms.Button();
                this.labelUseThisCoordinateSystem = new System.Windows.Forms.Label();
                this.collapsiblePanelWhereToLoad = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
                this.locationControl = new Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.LocationControl();
                this.panelInner = new System.Windows.Forms.Panel();
                this.customScrollPanelSQLite = new Autodesk.MisaLor.Studio.UI.CustomScrollPanel();
                this.collapsiblePanelSourceSQLites.SuspendLayout();
                this.collapsiblePanelTransform.SuspendLayout();
                this.panelTextField.SuspendLayout();
                this.collapsiblePanelWhereToLoad.SuspendLayout();
                this.panelInner.SuspendLayout();
                this.customScrollPanelSQLite.SuspendLayout();
                this.SuspendLayout();
                // 
                // collapsiblePanelSourceSQLites
                // 
                this.collapsiblePanelSourceSQLites.CollapsedSize = new System.Drawing.Size(664, 18);
                this.collapsiblePanelSourceSQLites.Controls.Add(this.sourceFilesControl);
                resources.ApplyResources(this.collapsiblePanelSourceSQLites, "collapsiblePanelSourceSQLites");
                this.collapsiblePanelSourceSQLites.HelpKeyword = "HelpID_LoadProcedureEditors_SQLite_SpecifySource.htm";
                this.collapsiblePanelSourceSQLites.Name = "collapsiblePanelSourceSQLites";
                this.helpProvider.SetShowHelp(this.collapsiblePanelSourceSQLites, ((bool)(resources.GetObject("collapsiblePanelSourceSQLites.ShowHelp"))));
                this.collapsiblePanelSourceSQLites.UncollapsedSize = new System.Drawing.Size(664, 160);
                this.collapsiblePanelSourceSQLites.ExpandedChanged += new System.EventHandler(this.collapsiblePanelSourceSQLites_ExpandedChanged);
                // 
                // sourceFilesControl
                // 
                this.sourceFilesControl.AllowFileReordering = false;
                resources.ApplyResources(this.sourceFilesControl, "sourceFilesControl");
                this.sourceFilesControl.Name = "sourceFilesControl";
                this.helpProvider.SetShowHelp(this.sourceFilesControl, ((bool)(resources.GetObject("sourceFilesControl.ShowHelp"))));
                // 
                // collapsiblePanelTransform
                // 
                this.collapsiblePanelTransform.CollapsedSize = new System.Drawing.Size(664, 18);
                this.collapsiblePanelTransform.Controls.Add(this.textBoxGeneralizePercentage);
                this.collapsiblePanelTransform.Controls.Add(this.panelTextField);
                this.collapsiblePanelTransform.Controls.Add(this.labelPercent);
                this.collapsiblePanelTransform.Controls.Add(this.labelGeneralize);
                this.collapsiblePanelTransform.Controls.Add(this.buttonCoordinateSystemSelect);
                this.collapsiblePanelTransform.Controls.Add(this.labelUseThisCoordinateSystem);
                resources.ApplyResources(this.collapsiblePanelTransform, "collapsiblePanelTransform");
                this.helpProvider.SetHelpKeyword(this.collapsiblePanelTransform, resources.GetString("collapsiblePanelTransform.HelpKeyword"));
                this.collapsiblePanelTransform.HelpKeyword = "HelpID_LoadProcedureEditors_SQLite_Transform.htm";
                this.collapsiblePanelTransform.Name = "collapsiblePanelTransform";
                this.helpProvider.SetShowHelp(this.collapsiblePanelTransform, ((bool)(resources.GetObject("collapsiblePanelTransform.ShowHelp"))));
                this.collapsiblePanelTransform.UncollapsedSize = new System.Drawing.Size(664, 104);
                this.collapsiblePanelTransform.ExpandedChanged += new System.EventHandler(this.collapsiblePanelTransform_ExpandedChanged);
                // 
                // textBoxGeneralizePercentage
                // 
                resources.ApplyResources(this.textBoxGeneralizePercentage, "textBoxGeneralizePercentage");
                this.textBoxGeneralizePercentage.Name = "textBoxGeneralizePercentage";
                this.helpProvider.SetShowHelp(this.textBoxGeneralizePercentage, ((bool)(resources.GetObject("textBoxGeneralizePercentage.ShowHelp"))));
                // 
                // panelTextField
                // 
                this.panelTextField.Controls.Add(this.textBoxCoordinateSystem);
                resources.ApplyResources(this.panelTextField, "panelTextField");
                this.panelTextField.Name = "panelTextField";
                this.helpProvider.SetShowHelp(this.panelTextField, ((bool)(resources.GetObject("panelTextField.ShowHelp"))));
                // 
                // textBoxCoordinateSystem
                // 
                resources.ApplyResources(this.textBoxCoordinateSystem, "textBoxCoordinateSystem");
                this.textBoxCoordinateSystem.Name = "textBoxCoordinateSystem";
                this.textBoxCoordinateSystem.ReadOnly = true;
                this.helpProvider.SetShowHelp(this.textBoxCoordinateSystem, ((bool)(resources.GetObject("textBoxCoordinateSystem.ShowHelp"))));
                this.textBoxCoordinateSystem.TabStop = false;
                // 
                // labelPercent
                // 
                resources.ApplyResources(this.labelPercent, "labelPercent");
                this.labelPercent.Name = "labelPercent";
                this.helpProvider.SetShowHelp(this.labelPercent, ((bool)(resources.GetObject("labelPercent.ShowHelp"))));
                // 
                // labelGeneralize
                // 
                resources.ApplyResources(this.labelGeneralize, "labelGeneralize");
                this.labelGeneralize.Name = "labelGeneralize";
                this.helpProvider.SetShowHelp(this.labelGeneralize, ((bool)(resources.GetObject("labelGeneralize.ShowHelp"))));
                // 
                // buttonCoordinateSystemSelect
                // 
                resources.ApplyResources(this.buttonCoordinateSystemSelect, "buttonCoordinateSystemSelect");
                this.buttonCoordinateSystemSelect.Name = "buttonCoordinateSystemSelect";
                this.helpProvider.SetShowHelp(this.buttonCoordinateSystemSelect, ((bool)(resources.GetObject("buttonCoordinateSystemSelect.ShowHelp"))));
                this.buttonCoordinateSystemSelect.Click += new System.EventHandler(this.buttonCoordinateSystemSelect_Click);
                // 
                // labelUseThisCoordinateSystem
                // 
                resources.ApplyResources(this.labelUseThisCoordinateSystem, "labelUseThisCoordinateSystem");
                this.labelUseThisCoordinateSystem.Name = "labelUseThisCoordinateSystem";
                this.helpProvider.SetShowHelp(this.labelUseThisCoordinateSystem, ((bool)(resources.GetObject("labelUseThisCoordinateSystem.ShowHelp"))));
                // 
                // collapsiblePanelWhereToLoad
                // 
                this.collapsiblePanelWhereToLoad.CollapsedSize = new System.Drawing.Size(664, 18);
                this.collapsiblePanelWhereToLoad.Controls.Add(this.locationControl);
                resources.ApplyResources(this.collapsiblePanelWhereToLoad, "collapsiblePanelWhereToLoad");
                this.collapsiblePanelWhereToLoad.HelpKeyword = "HelpID_LoadProcedureEditors_SQLite_WhereLoad.htm";
                this.collapsiblePanelWhereToLoad.Name = "collapsiblePanelWhereToLoad";
                this.helpProvider.SetShowHelp(this.collapsiblePanelWhereToLoad, ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.ShowHelp"))));
                this.collapsiblePanelWhereToLoad.UncollapsedSize = new System.Drawing.Size(664, 256);
                this.collapsiblePanelWhereToLoad.ExpandedChanged += new System.EventHandler(this.collapsiblePanelWhereToLoad_ExpandedChanged);
                // 
                // locationControl
                // 
                resources.ApplyResources(this.locationControl, "locationControl");
                this.locationControl.Name = "locationControl";
                this.helpProvider.SetShowHelp(this.locationControl, ((bool)(resources.GetObject("locationControl.ShowHelp"))));
                // 
                // panelInner
                // 
                resources.ApplyResources(this.panelInner, "panelInner");
                this.panelInner.Controls.Add(this.collapsiblePanelWhereToLoad);
                this.panelInner.Controls.Add(this.collapsiblePanelTransform);
                this.panelInner.Controls.Add(this.collapsiblePanelSourceSQLites);
                this.panelInner.Name = "panelInner";
                this.helpProvider.SetShowHelp(this.panelInner, ((bool)(resources.GetObject("panelInner.ShowHelp"))));
                this.panelInner.SizeChanged += new System.EventHandler(this.panelInner_SizeChanged);
                // 
                // customScrollPanelSQLite
                // 
                this.customScrollPanelSQLite.Controls.Add(this.panelInner);
                resources.ApplyResources(this.customScrollPanelSQLite, "customScrollPanelSQLite");
                this.customScrollPanelSQLite.MinCustomScrollHeight = 0;
                this.customScrollPanelSQLite.MinCustomScrollWidth = 400;
                this.customScrollPanelSQLite.Name = "customScrollPanelSQLite";
                this.helpProvider.SetShowHelp(this.customScrollPanelSQLite, ((bool)(resources.GetObject("customScrollPanelSQLite.ShowHelp"))));
                // 
                // SQLite
                // 
                this.Controls.Add(this.customScrollPanelSQLite);
                this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
                this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
                this.Name = "SQLite";
                this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
                resources.ApplyResources(this, "$this");
                this.Resize += new System.EventHandler(this.SQLite_Resize);
                this.collapsiblePanelSourceSQLites.ResumeLayout(false);
                this.collapsiblePanelTransform.ResumeLayout(false);
                this.collapsiblePanelTransform.PerformLayout();
                this.panelTextField.ResumeLayout(false);
                this.panelTextField.PerformLayout();
                this.collapsiblePanelWhereToLoad.ResumeLayout(false);
                this.panelInner.ResumeLayout(false);
                this.customScrollPanelSQLite.ResumeLayout(false);
                this.ResumeLayout(false);

            }
        #endregion

        #region EventHandlers
        private void buttonCoordinateSystemSelect_Click(object sender, EventArgs e)
        {
            InvokeCoordinateSystemDialog();
        }

        private void panelInner_SizeChanged(object sender, EventArgs e)
        {
            customScrollPanelSQLite.EnforcePanelInnerSize();
        }

        /// <summary>
        /// Toggling any section can move or resize the where-to-load section, so all three handlers
        /// recompute the minimum scroll height.
        /// </summary>
        private void collapsiblePanelSourceSQLites_ExpandedChanged(object sender, EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelTransform_ExpandedChanged(object sender, EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelWhereToLoad_ExpandedChanged(object sender, EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// With the where-to-load top at 280, the minimum height is 280 + 232 = 512 when expanded.
        /// When collapsed it is 280 + 18 = 298, using its 18-pixel collapsed height.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {
            if (collapsiblePanelWhereToLoad.Expanded)
            {
                this.customScrollPanelSQLite.MinCustomScrollHeight =
                    this.collapsiblePanelWhereToLoad.Top + CUSTOM_SCROLLHEIGHT_OFFSET;
            }
            else
            {
                this.customScrollPanelSQLite.MinCustomScrollHeight =
                    this.collapsiblePanelWhereToLoad.Top + this.collapsiblePanelWhereToLoad.CollapsedSize.Height;
            }
        }

        /// <summary>
        /// Suspending layout batches the width and position changes below into one layout pass.
        /// </summary>
        private void SQLite_Resize(object sender, EventArgs e)
        {
            this.panelInner.SuspendLayout();

            // The text field fills the inner panel minus its left offset and the right margin,
            // capped at the maximum width. With an inner width of 600, a left offset of 20, a
            // margin of 10 and a larger cap, the width is 570.
            int newWidth = panelInner.Width - MisaLorStudio.TextFieldRightMargin - panelTextField.Left;
            if (newWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                newWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            panelTextField.Width = newWidth;

            buttonCoordinateSystemSelect.Left = panelTextField.Left + panelTextField.Width +
                MisaLorStudio.BrowseButtonSpacing;

            // Both child controls stretch to the button's right edge, so all three sections line
            // up on the right.
            sourceFilesControl.Width = buttonCoordinateSystemSelect.Left + buttonCoordinateSystemSelect.Width -
                sourceFilesControl.Left;
            locationControl.Width = buttonCoordinateSystemSelect.Left + buttonCoordinateSystemSelect.Width -
                locationControl.Left;

            this.panelInner.ResumeLayout();
        }
        #endregion

        #region Implementation of CommonControlBase
        protected internal override SourceFilesControl GetSourceFilesControl()
        {
            return this.sourceFilesControl;
        }

        protected internal override LocationControl GetLocationControl()
        {
            return this.locationControl;
        }

        public override void UpdateTextBoxCoordinateSystem(string coordSysDesc)
        {
            // The description is shown in a read-only, non-tab-stop box, so it changes only
            // through this method.
            this.textBoxCoordinateSystem.Text = coordSysDesc;
        }
        #endregion

        #region Protected Member
        protected internal override void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            // Base handling runs first. Only PropertyChangeEventArgs named "Generalization" are
            // handled here; other names and other event types are left to the base.
            base.HandleModelPropertyChanged(sender, e);
            if (e is PropertyChangeEventArgs)
            {
                PropertyChangeEventArgs pcArgs = e as PropertyChangeEventArgs;
                switch (pcArgs.Name)
                {
                    case "Generalization":
                        textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
                        break;
                }
            }
        }
        #endregion

        #region Implementation of ILoadProcedure
        /// <summary>
        /// Initialize and refresh both defer to the base and then copy the generalization value
        /// into the text box.
        /// </summary>
        public override void InitializeCustomProperties()
        {
            base.InitializeCustomProperties();

            UpdatePropertiesUI();
        }

        public override void RefreshCustomProperties()
        {
            base.RefreshCustomProperties();

            UpdatePropertiesUI();
        }

        private void UpdatePropertiesUI()
        {
            this.textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
        }

        public override LoadProcedureSerializer GetSerializer()
        {
            // A new serializer is created on every call.
            return new SQLiteSerializer();
        }
        #endregion

        #region <<Class>> SQLiteFilterStrategy

        /// <summary>
        /// Applies one extension test to the open-file filter, drag-and-drop and file validation.
        /// </summary>
        private class SQLiteFilterStrategy : IFilterStrategy
        {
            public string GetFilter()
            {
                return LocalizedStrings.GetString("LoadProcedureEditors.SQLiteFilesFilter");
            }

            /// <summary>
            /// True as soon as any dragged path has the .sqlite extension; an empty array gives
            /// false.
            /// </summary>
            public bool IsDroppable(string[] draggedFilepaths)
            {
                bool isDroppable = false;
                foreach (string filepath in draggedFilepaths)
                {
                    isDroppable = IsSQLiteFile(filepath);
                    if (isDroppable)
                    {
                        break;
                    }
                }

                return isDroppable;
            }

            public bool IsValidFileExt(string filepath)
            {
                return IsSQLiteFile(filepath);
            }

            public bool IsValidFile(string filepath)
            {
                // Applies the same extension test as IsValidFileExt; the file's contents are not
                // read.
                return IsSQLiteFile(filepath);
            }

            private bool IsSQLiteFile(string filepath)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(filepath);
                // Lower-casing with the invariant culture makes the test case-insensitive.
                // "a.SQLite" passes, while "a.sqlite3" and a path with no extension (extension "")
                // fail.
                string fileExt = fileInfo.Extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                return fileExt == ".sqlite";
            }
        }
        #endregion
    }
}
