/*
 * Edits a feature source's Server and Instance connection parameters, with child controls for
 * credentials, data store context, connection testing, coordinate system overrides and joins,
 * grouped into three collapsible panels. The constructor subscribes to feature source and child
 * events, hands each child this editor as its context, fills the controls from the feature source
 * and then runs UpdateUI so enablement matches the content. RegisterControls binds the two text
 * boxes to ConnectionPropertyCommand instances so edits go through the command handler. Changes
 * made elsewhere come back through FeatureSource_FeatureSourceChanged, and every text or child
 * change reruns UpdateUI, which enables the data store and spatial controls in three tiers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FdoConnection = OSGeo.FDO.Connections.IConnection;

using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.Fdo;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class ArcSDEEditor : CustomEditorBase
    {
        /// <summary>
        /// Parameter names used both as FeatureSource keys and as the cases matched in
        /// FeatureSource_FeatureSourceChanged; renaming one must change both uses.
        /// </summary>
        const string USERNAME = "Username";
        const string PASSWORD = "Password";

        const string SERVER   = "Server";
        const string INSTANCE = "Instance";
        /// <summary>
        /// Datastore is not edited by a control of this class; it is only reported by
        /// GetDataStorePropertyName and ignored in the change handler.
        /// </summary>
        const string DATASTORE= "Datastore";

        private CredentialsControl credentialsControl1;
        private System.Windows.Forms.TextBox textBoxServer;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.TextBox textBoxInstance;
        private System.Windows.Forms.Label labelInstance;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelConfigure;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelJoin;
        private Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl joinControl;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelCoordSysOverride;
        private System.ComponentModel.Container components = null;

        #region Constructor

        public ArcSDEEditor(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            // Must run first, because every later line reaches into the child controls it creates.
            InitializeComponent();

            //
            // Do any non-control initialization here
            //
            // Ensure we synchronize with changes made to the feature source through other means.
            this.FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);

            //
            // Subscribe to events
            //
            credentialsControl1.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);
            // Both events rerun UpdateUI, so enablement follows the credentials and the data store
            // as well as the two text boxes.
            contextControl1.DataStoreChanged += new ContextControl.ContextEventHandler(UpdateUI);

            //
            // Wire up controls that need the generic CustomEditorBase plumbing
            //
            this.credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            this.contextControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
            this.contextControl1.SetDataStoreTextBoxReadOnly(false);    //Allow directory entry of datastore
            this.spatialContextCoordSysControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
            this.testConnectionControl1.SetContext(this);

            //
            // Initialize the UI based on the resource content
            PopulateControls();

            //
            // validate the UI state
            UpdateUI();

            //
            // Add help namespace
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Initialize the join control
            this.joinControl.SetFeatureSource(this.FeatureSource);
        }

        #endregion

        #region CustomEditorBase Members

        /// <summary>
        /// Tells the shared editor plumbing which feature source parameter names the data store.
        /// </summary>
        public override string GetDataStorePropertyName()
        {
            return DATASTORE; // NOXLATE
        }

        #endregion

        #region RegisterControls

        /// <summary>
        /// Expects FindCommandHandler to find a handler for this control, since ch is used
        /// directly.
        /// </summary>
        protected override void RegisterControls()
        {
            //
            // Register custom data commands
            //
            // Note that we wire-up the commands as we create them using the shared EditorBase plumbing,
            // rather than using the typical auto-generated code located in the registercontrols method
            //
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            // Each text box is bound to a ConnectionPropertyCommand keyed by its parameter name,
            // with a localized description for the change.
            ch.RegisterTextBoxControl(this.textBoxServer,
                new ConnectionPropertyCommand(this.FeatureSource, SERVER, null, LocalizedStrings.GetString("ArcSDEEditor.ServerNameChange")));
            ch.RegisterTextBoxControl(this.textBoxInstance,
                new ConnectionPropertyCommand(this.FeatureSource, INSTANCE, null, LocalizedStrings.GetString("ArcSDEEditor.InstanceNameChange")));


            //
            // Register our child controls
            //
            this.credentialsControl1.RegisterControls();
            // The children bind their own fields to the same command handler.
            this.contextControl1.RegisterControls();
        }

        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer layout; each collapsible panel is 600 pixels wide, 18 high when collapsed, and
        /// 500, 625 or 170 high when open, with a help keyword per panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcSDEEditor));
            this.labelServer = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.labelInstance = new System.Windows.Forms.Label();
            this.textBoxInstance = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.contextControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl();
            this.collapsiblePanelCoordSysOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelConfigure.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordSysOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            resources.ApplyResources(this.labelServer, "labelServer");
            this.labelServer.Name = "labelServer";
            this.helpProvider.SetShowHelp(this.labelServer, ((bool)(resources.GetObject("labelServer.ShowHelp"))));
            // 
            // textBoxServer
            // 
            resources.ApplyResources(this.textBoxServer, "textBoxServer");
            this.textBoxServer.Name = "textBoxServer";
            this.helpProvider.SetShowHelp(this.textBoxServer, ((bool)(resources.GetObject("textBoxServer.ShowHelp"))));
            this.textBoxServer.TextChanged += new System.EventHandler(this.textBoxServer_TextChanged);
            // 
            // labelInstance
            // 
            resources.ApplyResources(this.labelInstance, "labelInstance");
            this.labelInstance.Name = "labelInstance";
            this.helpProvider.SetShowHelp(this.labelInstance, ((bool)(resources.GetObject("labelInstance.ShowHelp"))));
            // 
            // textBoxInstance
            // 
            resources.ApplyResources(this.textBoxInstance, "textBoxInstance");
            this.textBoxInstance.Name = "textBoxInstance";
            this.helpProvider.SetShowHelp(this.textBoxInstance, ((bool)(resources.GetObject("textBoxInstance.ShowHelp"))));
            this.textBoxInstance.TextChanged += new System.EventHandler(this.textBoxInstance_TextChanged);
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
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.labelServer);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.labelInstance);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxInstance);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxServer);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_ArcSDEEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(600, 500);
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ArcSDEEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.ArcSDEEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Wire-up the UI

        /// <summary>
        /// Update the UI based on the current feature source content
        /// </summary>
        /// <remarks>
        /// On entry the feature source content has been verified,
        /// now we just update the UI state based on the resource content
        /// </remarks>
        protected void PopulateControls()
        {
            //
            // initialize the control content from the resource content
            // NOTE: remember that IgnoreCommand should be "true" if you
            // set any control values programmatically 
            this.textBoxServer.Text = this.FeatureSource[SERVER];
            // Each Text assignment raises TextChanged, which reruns UpdateUI.
            this.textBoxInstance.Text = this.FeatureSource[INSTANCE];

            //
            // Populate the credentials and context controls
            this.credentialsControl1.PopulateControls();
            // Children fill their own fields after the server and instance boxes.
            this.contextControl1.PopulateControls();
        }

        /// <summary>
        /// Update the UI state
        /// </summary>
        /// <remarks>
        /// Use this function to verify the state of the UI (i.e. button enable/disable) when
        /// any of the UI controls change.
        /// </remarks>
        private void UpdateUI()
        {
            // Three tiers: server, instance and credentials all present with a data store enables
            // everything; the same without a data store enables only the data store; anything less
            // disables both. With server "s", instance "i" and credentials but no data store, the
            // middle branch runs; an empty server always falls to the last branch.
            if (       this.textBoxServer.Text.Length != 0
                    && this.textBoxInstance.Text.Length != 0
                    && this.credentialsControl1.CredentialsEstablished
                    && this.contextControl1.DataStoreEstablished)
            {
                //
                // Enable the "Data store" (as well as the other associated controls)
                this.contextControl1.EnableDataStore();
                this.contextControl1.EnableSpatialAndLongTransaction();
            }
            else if ( this.textBoxServer.Text.Length != 0
                      && this.textBoxInstance.Text.Length != 0
                      && this.credentialsControl1.CredentialsEstablished)
            {
                //
                // Enable the "Data store" (but disable the other associated controls)
                this.contextControl1.EnableDataStore();
                this.contextControl1.DisableSpatialAndLongTransaction();
            }
            else
            {
                //
                // Disable the "Data store" (as well as the other associated controls)
                this.contextControl1.DisableDataStore();
                this.contextControl1.DisableSpatialAndLongTransaction();
            }
        }

        private void textBoxServer_TextChanged(object sender, System.EventArgs e)
        {
            // Re-evaluates enablement as the user types.
            UpdateUI();
        }

        private void textBoxInstance_TextChanged(object sender, System.EventArgs e)
        {
            // Same as for the server box, so both must be non-empty to pass the first two tiers.
            UpdateUI();
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // While the base class sets IgnoreModelEvents, feature source changes are not copied
            // into the controls.
            if (!this.IgnoreModelEvents)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    // For ParameterUpdated, Data carries the parameter name and its new value as a
                    // NameValuePair.
                    NameValuePair nameValuePair = arg.Data as NameValuePair;
                    switch (nameValuePair.Name)
                    {
                        case SERVER:
                            // Changing the text also raises TextChanged, so UpdateUI runs for
                            // changes made elsewhere.
                            this.textBoxServer.Text = nameValuePair.Value;
                            break;
                        case INSTANCE:
                            this.textBoxInstance.Text = nameValuePair.Value;
                            break;
                        case USERNAME:
                        case PASSWORD:
                        case DATASTORE:
                            //
                            // DO NOTHING: Child controls manage this
                            //
                            break;
                    }
                    break;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports to the base class that this editor supports the spatial context control.
        /// </summary>
        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        #endregion

        #region ResizeControls

        private void ArcSDEEditor_Resize(object sender, System.EventArgs e)
        {
            // Reserves 38 pixels beyond TextFieldRightMargin when the vertical scroll bar shows,
            // 21 otherwise.
            int margins = (this.VScroll)
                        ? (MisaLorStudio.TextFieldRightMargin + 38)
                        : (MisaLorStudio.TextFieldRightMargin + 21);

            // Uses the wider of the visible width and AutoScrollMinSize, so the boxes do not
            // shrink below the scrollable width.
            int maxWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            // With no scroll bar, a 700-pixel editor and boxes at x=120, ws is 559 minus
            // TextFieldRightMargin before the MaxTextFieldWidth cap.
            int ws = maxWidth - this.textBoxServer.Location.X - margins;
            if (ws > MisaLorStudio.MaxTextFieldWidth)
                ws = MisaLorStudio.MaxTextFieldWidth;

            this.textBoxServer.Width = ws;
            this.textBoxInstance.Width = ws;

            //match spatial context control width to with of text boxes
            int wsTotal = this.textBoxServer.Bounds.Right - this.labelServer.Bounds.Left;
            this.contextControl1.Width = wsTotal;
            this.spatialContextCoordSysControl1.Width = wsTotal + 24;
            this.testConnectionControl1.Width = wsTotal;
        }

        #endregion

        /// <summary>
        /// Seeds a feature source's Username and Password parameters with LoginUSERNAME and
        /// LoginPASSWORD.
        /// </summary>
        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }
    }
}
