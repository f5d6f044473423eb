/*
 * Edits the Oracle connection properties of a feature source through a service name text box and
 * credentials, data store context, spatial context coordinate system, test connection and join
 * sub-controls, arranged in two collapsible panels. The constructor builds the controls, hooks
 * model and sub-control events, and hands each sub-control this editor as context. It then copies
 * stored values in through PopulateControls and runs UpdateUI, so the enabled state matches those
 * values. UpdateUI unlocks the data store and spatial/long transaction options step by step as
 * more is entered, and shows the coordinate system control only when the feature source has
 * supplemental spatial context infos. Model updates to the service key flow back into the text
 * box, and resizing widens that text box and aligns the sub-controls to it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using OSGeo.FDO.Connections;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections.Capabilities;

using Autodesk.Gis.Map;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Fdo;

#endregion //Using directives

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// The OracleEditor_old lets the user specify Oracle connection properties.
    /// </summary>
    public class OracleEditor_old : CustomEditorBase
    {

        // keys to Connection properties stored by this editor

        // for transition from specific Oracle FDO provider to OdbcProvider, no longer storing Server
        private const string SERVICE = "Service";
        /// <summary>
        /// The username and password keys are handed to the credentials control, and Initialize
        /// seeds both for a new feature source.
        /// </summary>
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";
        /// <summary>
        /// This is the key of the data store property, which GetDataStorePropertyName reports to
        /// the base class.
        /// </summary>
        private const string DATASTORE = "DataStore";

        private CredentialsControl credentialsControl1;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private HelpProvider helpProvider;
        private SpatialContextCoordSysControl_old spatialContextCoordSysControl1;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;
        /// <summary>
        /// Required designer variable.

        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Construct with the associated FeatureSourceEditor.
        /// </summary>
        /// <param name="featureSourceEditor">featureSourceEditor</param>
        public OracleEditor_old(FeatureSourceEditor featureSourceEditor)
            : base (featureSourceEditor)
        {
            InitializeComponent();

            // These subscriptions come after InitializeComponent because the sub-controls they
            // hook are created there.
            this.FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            credentialsControl1.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);
            contextControl1.DataStoreChanged += new ContextControl.ContextEventHandler(UpdateUI);

            // Each sub-control gets its context before PopulateControls below asks it to populate
            // itself.
            credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            contextControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            // Set the context on the spatial context coordsys control.
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            testConnectionControl1.SetContext(this);

            // Populating first and then calling UpdateUI makes the initial enabled state reflect
            // the stored service, credentials and data store.
            PopulateControls();

            UpdateUI();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // set the FeatureSource on the JoinControl
            joinControl.SetFeatureSource(this.FeatureSource);
        }

        /// <summary>
        /// Get the data store property name
        /// </summary>
        /// <returns>data store property name</returns>
        public override string GetDataStorePropertyName()
        {
            return DATASTORE;
        }

        /// <summary>
        /// Register UI controls with CommandControlers.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler cc;

            // The service text box is tied to the SERVICE connection property through a
            // ConnectionPropertyCommand carrying a localized change description, using the command
            // handler found for this control.
            cc = CommandHandler.FindCommandHandler(this);
            cc.RegisterTextBoxControl(this.textBoxService,
                new ConnectionPropertyCommand(this.FeatureSource, SERVICE, null, LocalizedStrings.GetString("OracleEditor.ServiceNameChange")));

            // Setup command handling for the CredentialsControl
            credentialsControl1.RegisterControls();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleEditor_old));
            this.labelService = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.contextControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl_old();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
            this.collapsiblePanelJoin.SuspendLayout();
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
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            this.helpProvider.SetShowHelp(this.spatialContextCoordSysControl1, ((bool)(resources.GetObject("spatialContextCoordSysControl1.ShowHelp"))));
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(629, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.spatialContextCoordSysControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelService);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_OracleEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(629, 618);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(629, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(629, 363);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // OracleEditor_old
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "OracleEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.OracleEditor_Resize);
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion //Component Designer generated code

        /// <summary>
        /// Show FeatureSource properties in Editor controls.
        /// </summary>
        protected void PopulateControls() 
        {
            // Assigning Text can raise TextChanged, which runs UpdateUI.
            textBoxService.Text = FeatureSource[SERVICE];

            // Tell the CredentialsControl to initialize itself
            credentialsControl1.PopulateControls();
            // ...and the SpatialContextCoordSysControl control.
            spatialContextCoordSysControl1.PopulateControls();

            contextControl1.PopulateControls();
        }

        /// <summary>
        /// This method toggles the editor state depending on whether
        /// enough information has been entered in the UI.
        /// </summary>
        private void UpdateUI()
        {
            // There are three states. When service, credentials and data store are all present,
            // both option groups are enabled. When only service and credentials are present, the
            // data store is enabled but spatial and long transaction options stay disabled.
            // Anything less disables both. For example, a typed service with established
            // credentials and no data store yet takes the middle branch.
            if (textBoxService.Text.Length > 0 &&
                credentialsControl1.CredentialsEstablished &&
                contextControl1.DataStoreEstablished)
            {
                //wait before meddling with data store info controls
                contextControl1.EnableDataStore();
                contextControl1.EnableSpatialAndLongTransaction();
            }
            else if (textBoxService.Text.Length > 0 &&
                    credentialsControl1.CredentialsEstablished)
            {
                //connected with no data store yet
                contextControl1.EnableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }
            else
            {
                //do not allow configuring data store info
                contextControl1.DisableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }

            // Regardless of the branch taken above, the coordinate system control is shown only
            // while the feature source has at least one supplemental spatial context info.
            ShowSpatialContextCoordSysControl(this.FeatureSource.GetSupplementalSpatialContextInfosCount() > 0);
        }

        // Handle textChanged event when user edits the controls.
        private void textBoxService_TextChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Handles the FeatureSourceChanged event.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="arg"></param>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Nothing is copied into the controls while IgnoreModelEvents is set.
            if (!this.IgnoreModelEvents)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        NameValuePair nvp = arg.Data as NameValuePair;

                        // Only a SERVICE update changes the UI, and assigning the text box raises
                        // TextChanged and so reruns UpdateUI. Username, password, data store and
                        // any other name return without action.
                        switch (nvp.Name)
                        {
                            case SERVICE:
                                this.textBoxService.Text = nvp.Value;
                                break;
                            case USERNAME:
                            case PASSWORD:
                            case DATASTORE:
                            default:
                                return;
                        }
                        break;
                }
            }
        }

        // Adjust the widths of the TextBoxes when resizing
        private void OracleEditor_Resize(object sender, System.EventArgs e)
        {
            // This reserves 38 pixels on the right while a vertical scroll bar is shown, and 21
            // otherwise.
            int verticalScrollBarSpace = (VScroll == true) ? 38 : 21; //see PageTasksControl comments

            // The auto-scroll minimum width is used when the control is narrower, so fields are
            // sized to the scrollable area.
            int newWidth = Math.Max(Width, AutoScrollMinSize.Width);

            //write new server textboxWidth
            int textFieldWidth = newWidth - this.textBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + verticalScrollBarSpace);

            // For example, Width 700 with the text box at X 120 and no scroll bar gives 700 - 120
            // - (TextFieldRightMargin + 21), which is then capped at MaxTextFieldWidth.
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;

            textBoxService.Width = textFieldWidth;

            // The span from the label's left edge to the text box's right edge becomes the shared
            // width, and the coordinate system control gets 24 pixels more.
            int maxTextWidth = textBoxService.Bounds.Right - this.labelService.Bounds.Left;
            contextControl1.Width = maxTextWidth;
            spatialContextCoordSysControl1.Width = maxTextWidth + 24;
            testConnectionControl1.Width = maxTextWidth;
        }

        /// <summary>
        /// Initialize the provided FeatureSource object.  These FeatureSource will
        /// not be connected the the store that it will later be saved to until
        /// it is saved, so all the information must be included in the FeatureSource
        /// object itself.
        /// </summary>
        /// <param name="featureSource">featureSource</param>
        static public void Initialize(FeatureSource featureSource)
        {
            // This copies LoginUSERNAME and LoginPASSWORD into the username and password entries
            // of the given feature source.
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }

        private void ShowSpatialContextCoordSysControl(bool show)
        {
            // It acts only on an actual visibility change, so the test connection control and
            // panel height shift once per show or hide and repeated calls do not accumulate.
            if (spatialContextCoordSysControl1.Visible != show)
            {
                this.spatialContextCoordSysControl1.Visible = show;

                if (show)
                {
                    ShiftDownConnectionControl();
                }
                else
                {
                    ShiftUpTestConnectionControl();
                }
            }
        }

        private void ShiftUpTestConnectionControl()
        {
            // The shift is the coordinate system control's height plus 16 pixels. With a height of
            // 100, the test connection control rises 116 and the configure panel shrinks by 116.
            int distance = (this.spatialContextCoordSysControl1.Height + 16);
            this.testConnectionControl1.SetBounds(this.testConnectionControl1.Location.X,
                this.testConnectionControl1.Location.Y - distance,
                this.testConnectionControl1.Width,
                this.testConnectionControl1.Height);

            this.collapsiblePanelConfigure.Height = this.collapsiblePanelConfigure.Height - distance;
        }

        private void ShiftDownConnectionControl()
        {
            // This uses the same distance as ShiftUpTestConnectionControl, so a show followed by a
            // hide restores the original position and panel height, as long as the coordinate
            // system control's height is unchanged in between.
            int distance = (this.spatialContextCoordSysControl1.Height + 16);
            this.testConnectionControl1.SetBounds(this.testConnectionControl1.Location.X,
                this.testConnectionControl1.Location.Y + distance,
                this.testConnectionControl1.Width,
                this.testConnectionControl1.Height);
            this.collapsiblePanelConfigure.Height = this.collapsiblePanelConfigure.Height + distance;
        }

        public override bool SupportsSpatialContextControl { get { return true; } }
    }
}
