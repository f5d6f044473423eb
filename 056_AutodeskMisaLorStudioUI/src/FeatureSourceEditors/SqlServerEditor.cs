/*
 * A feature source editor panel for the Service, Username, Password and DataStore connection
 * parameters. It combines credentials, context, test-connection, join and coordinate-system
 * override controls in collapsible panels. The constructor wires these in a fixed order: it
 * subscribes to events, gives each child control its context, fills the fields, and then runs
 * UpdateUI. UpdateUI enables the data store and then the long transaction controls step by step as
 * the service, credentials and data store are filled in. The service box is registered with the
 * command handler, and parameter updates from the feature source refresh it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class SqlServerEditor : CustomEditorBase
    {
        /// <summary>
        /// These are the parameter names used with the feature source indexer, in the commands, and
        /// in the change-event switch.
        /// </summary>
        private const string SERVICE = "Service";
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";
        private const string DATASTORE = "DataStore";
        private CredentialsControl credentialsControl1;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordSysOverride;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;
        private System.ComponentModel.Container components = null;

        public SqlServerEditor(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            InitializeComponent();

            // Not supported
            contextControl1.HideLongTransactionControls();

            // Register for events
            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            // Both child events run UpdateUI, so the enabled state follows credential and data
            // store edits as well as the service box.
            credentialsControl1.CredentialsChanged += new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl.CredentialsEventHandler(UpdateUI);
            contextControl1.DataStoreChanged += new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl.ContextEventHandler(UpdateUI);

            // Set the context for the controls
            credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            // The help keyword read here was set on this control from resources by
            // InitializeComponent, so these calls must come after it.
            contextControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            testConnectionControl1.SetContext(this);
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            // This must follow the SetContext calls, because the child PopulateControls methods
            // use the context those calls store. The explicit UpdateUI that comes next covers the
            // case where populating changes no text and so raises no event.
            PopulateControls();

            // Determine whether or not the controls should be enabled
            UpdateUI();

            // This has to be set here to persist through the Designer
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            joinControl.SetFeatureSource(this.FeatureSource);
        }

        /// <summary>
        /// ContextControl asks for this name to build its data store commands and to pick out
        /// DataStore parameter updates.
        /// </summary>
        public override string GetDataStorePropertyName()
        {
            return DATASTORE;
        }

        /// <summary>
        /// Registers the service box with a ConnectionPropertyCommand for the Service parameter,
        /// built with a null value, and then lets the credentials control register its own boxes.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            // Register this static control
            cmdHandler.RegisterTextBoxControl(
                textBoxService,
                new CustomEditorBase.ConnectionPropertyCommand(
                    FeatureSource,
                    SERVICE,
                    null,
                    LocalizedStrings.GetString("SqlServerEditor.ServiceNameChange")));

            // Register with command logger
            credentialsControl1.RegisterControls();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlServerEditor));
            this.labelService = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.contextControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl();
            this.collapsiblePanelCoordSysOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl();
            this.collapsiblePanelConfigure.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordSysOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelService
            // 
            resources.ApplyResources(this.labelService, "labelService");
            this.labelService.Name = "labelService";
            this.helpProvider.SetShowHelp(this.labelService, ((bool)(resources.GetObject("labelService.ShowHelp"))));
            // 
            // textBoxService
            // 
            resources.ApplyResources(this.textBoxService, "textBoxService");
            this.textBoxService.Name = "textBoxService";
            this.helpProvider.SetShowHelp(this.textBoxService, ((bool)(resources.GetObject("textBoxService.ShowHelp"))));
            this.textBoxService.TextChanged += new System.EventHandler(this.textBoxService_TextChanged);
            // 
            // credentialsControl1
            // 
            resources.ApplyResources(this.credentialsControl1, "credentialsControl1");
            this.credentialsControl1.Name = "credentialsControl1";
            this.helpProvider.SetShowHelp(this.credentialsControl1, ((bool)(resources.GetObject("credentialsControl1.ShowHelp"))));
            // 
            // contextControl1
            // 
            resources.ApplyResources(this.contextControl1, "contextControl1");
            this.contextControl1.Name = "contextControl1";
            this.helpProvider.SetShowHelp(this.contextControl1, ((bool)(resources.GetObject("contextControl1.ShowHelp"))));
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(624, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelService);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_SqlServerEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(624, 450);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(624, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(624, 625);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // collapsiblePanelCoordSysOverride
            // 
            this.collapsiblePanelCoordSysOverride.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelCoordSysOverride.Controls.Add(this.spatialContextCoordSysControl1);
            resources.ApplyResources(this.collapsiblePanelCoordSysOverride, "collapsiblePanelCoordSysOverride");
            this.collapsiblePanelCoordSysOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.collapsiblePanelCoordSysOverride.Name = "collapsiblePanelCoordSysOverride";
            this.collapsiblePanelCoordSysOverride.UncollapsedSize = new System.Drawing.Size(600, 170);
            // 
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            // 
            // SqlServerEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "SqlServerEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.SqlServerEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Writing textBoxService.Text raises TextChanged and so UpdateUI.
        /// contextControl1.PopulateControls can raise DataStoreChanged, which runs UpdateUI again.
        /// </summary>
        protected void PopulateControls()
        {
            textBoxService.Text = FeatureSource[SERVICE];
            credentialsControl1.PopulateControls();
            contextControl1.PopulateControls();
        }

        /// <summary>
        /// The service box must also be non-empty for either enabled state. Example: the service is
        /// set, credentials are established and the data store box holds the hint text, so the
        /// second branch runs. The data store can then be browsed, but long transaction stays
        /// disabled. Once a data store is chosen, DataStoreChanged runs this again and the first
        /// branch enables both.
        /// </summary>
        private void UpdateUI()
        {
            // If the credentials are established and there is a datastore:
            // - enable the data store context and the long transactions context:
            // otherwise, if there is a datastore:
            // - enable the data store context
            // otherwise:
            // - disable these contexts
            if (textBoxService.Text.Length != 0 && credentialsControl1.CredentialsEstablished && contextControl1.DataStoreEstablished)
            {
                contextControl1.EnableDataStore();
                contextControl1.EnableSpatialAndLongTransaction();
            }
            else if (textBoxService.Text.Length != 0 && credentialsControl1.CredentialsEstablished)
            {
                contextControl1.EnableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }
            else
            {
                contextControl1.DisableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }
        }

        private void textBoxService_TextChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // While the inherited IgnoreModelEvents flag is true, parameter updates are not copied
            // into the box.
            if (this.IgnoreModelEvents == false)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        NameValuePair item = arg.Data as NameValuePair;
                        // Only Service is handled here. DataStore updates are shown by
                        // ContextControl's own handler, and the Username and Password cases do
                        // nothing in this method.
                        switch (item.Name)
                        {
                            case SERVICE:
                                // Writing the box raises TextChanged, which runs UpdateUI again.
                                textBoxService.Text = item.Value;
                                break;
                            case USERNAME:
                                break;
                            case PASSWORD:
                                break;
                            case DATASTORE:
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sizes the service box from the larger of Width and AutoScrollMinSize.Width. It subtracts
        /// the box's left edge, the right margin and a scrollbar correction (38 with a vertical
        /// scrollbar, 21 without), and caps the result at MaxTextFieldWidth. Example: width 800,
        /// box at X 120, a right margin of 10 and no scrollbar give 800 - 120 - 31 = 649.
        /// </summary>
        private void SqlServerEditor_Resize(object sender, System.EventArgs e)
        {

            int verticalscrollCorrectionTextBox;
            if (this.VScroll)
            {
                verticalscrollCorrectionTextBox = 38;
            }
            else
            {
                verticalscrollCorrectionTextBox = 21;
            }

            int width = Math.Max(this.Width, this.AutoScrollMinSize.Width) - this.textBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + verticalscrollCorrectionTextBox);
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxService.Width = width;
            // The child controls take the span from the label's left edge to the box's right edge;
            // the coordinate-system control gets 24 more.
            int width2 = textBoxService.Bounds.Right - labelService.Bounds.Left;
            this.contextControl1.Width = width2;
            this.spatialContextCoordSysControl1.Width = width2 + 24;
            this.testConnectionControl1.Width = width2;
        }

        /// <summary>
        /// Reports to the base class that this editor supports the spatial context control, which
        /// it hosts in its coordinate-system override panel.
        /// </summary>
        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        /// <summary>
        /// This method is static, so it can fill a feature source before any editor exists. It
        /// writes the Username and Password parameters that the constructor gives to the
        /// credentials control.
        /// </summary>
        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }
    }
}
