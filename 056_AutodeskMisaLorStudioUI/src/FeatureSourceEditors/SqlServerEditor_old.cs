/*
 * Connection editor for a feature source configured by a Service parameter, credentials and a data
 * store, with a join panel below. The constructor wires events, hands the child controls this
 * editor and its parameter keys, fills the controls from the feature source, and sets the initial
 * enabled state. UpdateUI reruns whenever the service text, the credentials or the data store
 * change. It gates data store selection and the spatial and long-transaction controls on what is
 * filled in. Parameter updates from the model refresh only the service box here; the other keys
 * are left to their own controls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class SqlServerEditor_old : CustomEditorBase
    {
        /// <summary>
        /// Parameter keys into the feature source; DataStore is also the name
        /// GetDataStorePropertyName reports.
        /// </summary>
        const string SERVICE    = "Service";
        const string USERNAME   = "Username";
        const string PASSWORD   = "Password";
        const string DATASTORE  = "DataStore";

        private CredentialsControl credentialsControl1;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;
        private System.ComponentModel.Container components;

        public SqlServerEditor_old(FeatureSourceEditor featureSourceEditor) 
            : base(featureSourceEditor)
        {
            InitializeComponent();

            // Long transaction controls are hidden for this editor.
            this.contextControl1.HideLongTransactionControls();
            this.FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            this.credentialsControl1.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);
            this.contextControl1.DataStoreChanged += new ContextControl.ContextEventHandler(UpdateUI);            
            // The credentials control is given this editor and the Username and Password keys to
            // work with.
            this.credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            this.contextControl1.SetContext(this,this.helpProvider.GetHelpKeyword(this));
            this.testConnectionControl1.SetContext(this);

            // Controls are filled before UpdateUI so the first enabled state reflects the stored
            // parameters.
            PopulateControls();

            UpdateUI();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            // The join control works on the same feature source this editor edits.
            joinControl.SetFeatureSource(FeatureSource);
        }

        public override string GetDataStorePropertyName()
        {
            return DATASTORE;
        }

        protected override void RegisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            // The service name must be set before the user name and password.
            //
            ch.RegisterTextBoxControl(this.textBoxService, new ConnectionPropertyCommand(FeatureSource, SERVICE, null, LocalizedStrings.GetString("SqlServerEditor.ServiceNameChange")));

            credentialsControl1.RegisterControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlServerEditor_old));
            this.labelService = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.contextControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
            this.collapsiblePanelConfigure.SuspendLayout();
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
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(640, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelService);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_SqlServerEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(640, 450);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(640, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(640, 363);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // SqlServerEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "SqlServerEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.SqlServerEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected void PopulateControls()
        {
            this.textBoxService.Text        = this.FeatureSource[SERVICE];

            this.credentialsControl1.PopulateControls();
            this.contextControl1.PopulateControls();
        }

        private void UpdateUI()
        {
            // There are three states. Service, credentials and data store all set enables
            // everything. Service and credentials without a data store enable only data store
            // selection. Anything less disables both.
            bool bValidService = (this.textBoxService.Text.Length != 0);
            bool bValidCredentials = this.credentialsControl1.CredentialsEstablished;
            bool bValidDataStore = this.contextControl1.DataStoreEstablished;
            
            if (bValidService && bValidCredentials && bValidDataStore)
            {
                this.contextControl1.EnableDataStore();
                this.contextControl1.EnableSpatialAndLongTransaction();
            }
            else if (bValidService && bValidCredentials)
            {
                // useful when taking down a database in a loaded featuresource which exists, then try to
                // pick a new database but cannot enable because of the long transaction items... having it here
                // will allow the database to pop into list - then they can choose if need be, and then bringup the 
                // parameters again.  Otherwise a featuresource that is broken, cannot ever be updated since this 
                // state is always hit and prevents ever being able to add the new database into the broken featuresource.
                this.contextControl1.EnableDataStore();
                this.contextControl1.DisableSpatialAndLongTransaction();
            }
            else
            {
                this.contextControl1.DisableDataStore();
                this.contextControl1.DisableSpatialAndLongTransaction();
            }
        }

        private void textBoxService_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Model events are skipped while the base class's IgnoreModelEvents is set.
            if (!IgnoreModelEvents)
            {
                FeatureSourceEventArgs.ChangeTypeEnum type = arg.ChangeType;
                switch (type)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    {
                        // For ParameterUpdated the data carries the changed name and value, and
                        // only Service is shown by this editor itself.
                        NameValuePair nvp = arg.Data as NameValuePair;
                        switch (nvp.Name)
                        {
                            case SERVICE:
                                this.textBoxService.Text = nvp.Value;
                                break;
                            case USERNAME:
                            case PASSWORD:
                            case DATASTORE:
                                // Handled by the individual controls
                                break;
                        }
                        break;
                    }
                }
            }
        }

        private void SqlServerEditor_Resize(object sender, EventArgs e)
        {
            // Reserves 38 pixels when the vertical scroll bar is shown and 21 otherwise. For
            // example, with Width 700, AutoScrollMinSize.Width 640 and the service box at X 120
            // without a scroll bar, the field gets 700 - 120 - (TextFieldRightMargin + 21), capped
            // at MaxTextFieldWidth.
            int scrollWidth = this.VScroll ? 38 : 21;
                                                                                                     
            int clientWidth = Math.Max(this.Width, AutoScrollMinSize.Width);
            int textFieldWidth = clientWidth - textBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + scrollWidth);
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;

            textBoxService.Width = textFieldWidth;
            // The context and test controls span from the service label's left edge to the service
            // box's right edge.
            contextControl1.Width = textBoxService.Bounds.Right - labelService.Bounds.Left;
            testConnectionControl1.Width = textBoxService.Bounds.Right - labelService.Bounds.Left;
            
        }

        /// <summary>
        /// Writes LoginUSERNAME and LoginPASSWORD into the Username and Password parameters of the
        /// given feature source; being static, it needs no editor instance.
        /// </summary>
        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }
    }
}
