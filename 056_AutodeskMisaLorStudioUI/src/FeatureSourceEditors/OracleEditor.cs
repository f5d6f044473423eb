/*
 * Edits the Oracle connection settings of a feature source. It shows a service name box,
 * credentials, data store context, a connection test, and collapsible join and coordinate-system
 * override panels. The constructor builds the controls, subscribes to change events, gives each
 * child control its context, fills the controls from the feature source and sets their enabled
 * state. Edits to the service box reach the feature source through the command registered in
 * RegisterControls. Outside changes to the Service parameter flow back through
 * FeatureSource_FeatureSourceChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class OracleEditor : CustomEditorBase
    {
        /// <summary>
        /// Keys into the feature source's parameters: SERVICE is bound to the text box, USERNAME
        /// and PASSWORD go to the credentials control, and DATASTORE is returned by
        /// GetDataStorePropertyName.
        /// </summary>
        private const string SERVICE = "Service";

        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";

        private const string DATASTORE = "DataStore";

        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private CredentialsControl credentialsControl1;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordSysOverride;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;

        private System.ComponentModel.Container components = null;

        public OracleEditor(FeatureSourceEditor featureSourceEditor)
                           : base(featureSourceEditor)
        {
            // Must run first, because every following line dereferences controls that
            // InitializeComponent creates.
            this.InitializeComponent();

            // Listen to events to update the UI
            this.FeatureSource.FeatureSourceChanged +=
                new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);

            // Credential and data store changes both rerun UpdateUI, so the enabled state follows
            // every step the user completes.
            this.credentialsControl1.CredentialsChanged +=
                new CredentialsControl.CredentialsEventHandler(UpdateUI);

            this.contextControl1.DataStoreChanged +=
                new ContextControl.ContextEventHandler(UpdateUI);


            // Initialize controls
            this.credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            // Both controls receive the help keyword that InitializeComponent read from resources
            // and set on this editor.
            this.contextControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
            this.testConnectionControl1.SetContext(this);
            this.spatialContextCoordSysControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));

            // Setting the service text here can fire TextChanged and so UpdateUI. The explicit
            // UpdateUI call still covers the case where the text does not change, such as an empty
            // service.
            PopulateControls();
            UpdateUI();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // pass the feature source as an argument to the JoinControl
            this.joinControl.SetFeatureSource(this.FeatureSource);
            
        }

        public override string GetDataStorePropertyName()
        {
            return DATASTORE;
        }

        protected override void RegisterControls()
        {
            // The handler is looked up from this control. The service box is bound to a
            // ConnectionPropertyCommand on the SERVICE key, carrying a localized description.
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            ch.RegisterTextBoxControl(this.textBoxService, new ConnectionPropertyCommand(FeatureSource, SERVICE, null, LocalizedStrings.GetString("OracleEditor.ServiceNameChange")));

            // Register the credentials control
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleEditor));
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
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelService);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_OracleEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(600, 490);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(600, 625);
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
            // OracleEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "OracleEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.OracleEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Copies the stored service name into the box, then lets the credentials and context
        /// controls load their own values.
        /// </summary>
        protected void PopulateControls()
        {
            this.textBoxService.Text = this.FeatureSource[SERVICE];

            credentialsControl1.PopulateControls();
            contextControl1.PopulateControls();
        }

        /// <summary>
        /// The enabled states form a chain. The data store is enabled only when a service is
        /// entered and credentials are established. Spatial and long transaction settings also need
        /// the data store to be established. For example, with a service and credentials but no
        /// data store, only the data store is enabled.
        /// </summary>
        private void UpdateUI()
        {
            if (textBoxService.Text.Length > 0 &&
                credentialsControl1.CredentialsEstablished &&
                contextControl1.DataStoreEstablished)
            {
                contextControl1.EnableDataStore();
                contextControl1.EnableSpatialAndLongTransaction();
            }
            else if (  this.textBoxService.Text.Length > 0
                    && this.credentialsControl1.CredentialsEstablished
                    )
            {
                this.contextControl1.EnableDataStore();
                this.contextControl1.DisableSpatialAndLongTransaction();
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
            // While the base class IgnoreModelEvents flag is set, model changes are not mirrored
            // into the UI.
            if (!IgnoreModelEvents)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        {
                            NameValuePair pair = arg.Data as NameValuePair;
                            switch (pair.Name)
                            {
                                case SERVICE:
                                    this.textBoxService.Text = pair.Value;
                                    break;
                                // These keys are accepted but refresh nothing here.
                                case USERNAME:
                                case PASSWORD:
                                case DATASTORE:
                                    break;
                            }
                            break;
                        }
                }
            }
        }

        private void OracleEditor_Resize(object sender, System.EventArgs e)
        {
            // The text box fills the width left after its own X offset, the right margin and 38 or
            // 21 depending on VScroll, capped at MaxTextFieldWidth. For example, Width 700,
            // AutoScrollMinSize width 650, X 120, margin 10 and no vertical scroll give 700 - 120
            // - (10 + 21) = 549.
            int vscrollWidth = this.VScroll ? 38 : 21;
            int fullClientWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            int textBoxWidth = fullClientWidth - this.textBoxService.Location.X -
                              (MisaLorStudio.TextFieldRightMargin + vscrollWidth);
            if (textBoxWidth > MisaLorStudio.MaxTextFieldWidth)
                textBoxWidth = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxService.Width = textBoxWidth;
            int groupWidth;
            {
                Rectangle loc = textBoxService.Bounds;
                // The group width runs from the label's left edge to the text box's right edge.
                // The dependent controls match it, and the coordinate-system control gets 24
                // pixels more.
                groupWidth = loc.Right - labelService.Bounds.Left;

                contextControl1.Width = groupWidth;
                spatialContextCoordSysControl1.Width = groupWidth+24;
                testConnectionControl1.Width = groupWidth;
            }
        }

        /// <summary>
        /// Static, so it can seed a feature source with the LoginUSERNAME and LoginPASSWORD values
        /// under the credential keys without creating an editor.
        /// </summary>
        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }

        #region IFeatureSourceEditor derived members

        public override bool SupportsSpatialContextControl
        {
            get
            {
                return true;
            }
        }

        #endregion

    }
}
