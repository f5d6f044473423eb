/*
 * Editor panel for a feature source's connection settings: a service text box plus credentials,
 * data store context, coordinate system, test connection and join controls. The constructor builds
 * the controls, subscribes to model and child-control events, gives each child its context, then
 * loads values and sets enablement. UpdateUI unlocks the data store step only after a service and
 * credentials exist, and the spatial settings only after a data store is also set. Service edits
 * go to the model as commands bound in RegisterControls. Model changes come back through
 * FeatureSource_FeatureSourceChanged, which copies only the service value into the text box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.FeatureSourceEditors;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class MySqlEditor_old : CustomEditorBase
    {
        //Connection properties
        private const string SERVICE  = "Service";
        /// <summary>
        /// USERNAME and PASSWORD are the parameter names handed to the credentials control and
        /// written by Initialize; DATASTORE is what GetDataStorePropertyName reports.
        /// </summary>
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";

        //Configuration
        private const string DATASTORE  = "DataStore";
        
        private CredentialsControl credentialsControl1;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private ContextControl contextControl1;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;
        private SpatialContextCoordSysControl_old spatialContextCoordSysControl;

        private System.ComponentModel.Container components = null;


        public MySqlEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {            
            // Must run first, because every following line dereferences child controls that
            // InitializeComponent creates.
            InitializeComponent();

            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            // Both child events rerun UpdateUI, so enablement follows whether credentials and a
            // data store are established.
            credentialsControl1.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(this.UpdateUI);
            contextControl1.DataStoreChanged += new ContextControl.ContextEventHandler(this.UpdateUI);
            credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            contextControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            spatialContextCoordSysControl.SetContext(this, helpProvider.GetHelpKeyword(this));
            testConnectionControl1.SetContext(this);
            // Values are loaded before UpdateUI so the enablement checks see the stored service
            // name; setting the service text also fires textBoxService_TextChanged.
            PopulateControls();
            UpdateUI();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            joinControl.SetFeatureSource(FeatureSource);
        }


        public override string GetDataStorePropertyName()
        {
            return DATASTORE;
        }


        /// <summary>
        /// Binds the service text box to a ConnectionPropertyCommand for the SERVICE parameter, so
        /// edits go through the command handler found for this control with a localized
        /// description; the credentials control then registers its own fields.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            ch.RegisterTextBoxControl(textBoxService, 
                new ConnectionPropertyCommand(this.FeatureSource, 
                SERVICE, null, LocalizedStrings.GetString("MySqlEditor.ServiceNameChange")));
            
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

        #region Windows.Form designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MySqlEditor_old));
            this.labelService = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new CredentialsControl();
            this.contextControl1 = new ContextControl();
            this.testConnectionControl1 = new TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelConfigure = new CollapsiblePanel();
            this.collapsiblePanelJoin = new CollapsiblePanel();
            this.joinControl = new JoinControl_old();
            this.spatialContextCoordSysControl = new SpatialContextCoordSysControl_old();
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
            this.collapsiblePanelConfigure.Controls.Add(this.spatialContextCoordSysControl);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelService);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_MySqlEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(640, 617);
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
            // spatialContextCoordSysControl
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl, "spatialContextCoordSysControl");
            this.spatialContextCoordSysControl.Name = "spatialContextCoordSysControl";
            // 
            // MySqlEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "MySqlEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.MySqlEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Copies the SERVICE parameter into the text box, then asks each child control to reload
        /// its own values from the feature source.
        /// </summary>
        protected void PopulateControls()
        {
            textBoxService.Text = FeatureSource[SERVICE];
            credentialsControl1.PopulateControls();
            spatialContextCoordSysControl.PopulateControls();
            contextControl1.PopulateControls();
        }


        /// <summary>
        /// Three states. Service text present, credentials established and a data store set: both
        /// groups enabled. Service and credentials but no data store: data store enabled, spatial
        /// and long transaction disabled. Otherwise both groups disabled. Coordinate system
        /// visibility is decided separately.
        /// </summary>
        private void UpdateUI()
        {
            if ((textBoxService.Text.Length > 0) && credentialsControl1.CredentialsEstablished && contextControl1.DataStoreEstablished)
            {
                contextControl1.EnableDataStore();
                contextControl1.EnableSpatialAndLongTransaction();
            }
            else if ((textBoxService.Text.Length > 0) && credentialsControl1.CredentialsEstablished)
            {
                contextControl1.EnableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }
            else
            {
                contextControl1.DisableDataStore();
                contextControl1.DisableSpatialAndLongTransaction();
            }

            // The coordinate system control is shown only when the feature source reports at least
            // one supplemental spatial context.
            ShowSpatialContextCoordSysControl(FeatureSource.GetSupplementalSpatialContextInfosCount() > 0);
        }


        private void textBoxService_TextChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }


        /// <summary>
        /// Acts only when IgnoreModelEvents is false and the change is a parameter update. Only
        /// SERVICE is copied back here; USERNAME, PASSWORD and DATASTORE are recognized but cause
        /// no change in this method.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            if (this.IgnoreModelEvents == false)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        NameValuePair pair = arg.Data as NameValuePair;
                        switch (pair.Name)
                        {
                            case SERVICE:
                                textBoxService.Text = pair.Value;
                                break;
                            case USERNAME:
                            case PASSWORD:
                            case DATASTORE:
                                break;
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Fits the service box to the panel width. Example: Width 700, no vertical scroll (offset
        /// 21), box at X 120 and a right margin of 20 give 700-120-41 = 539, then clamped to
        /// MaxTextFieldWidth. The other controls take the span from the label's left edge to the
        /// box's right edge; the coordinate system control gets 24 extra.
        /// </summary>
        private void MySqlEditor_Resize(object sender, System.EventArgs e)
        {
            int scrollOffset = this.VScroll ? 38 : 21;
            int width = System.Math.Max(this.Width, this.AutoScrollMinSize.Width);
            int textFieldWidth = width
                        - textBoxService.Location.X
                        - (MisaLorStudio.TextFieldRightMargin + scrollOffset);
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;// max width.
            }
            textBoxService.Width = textFieldWidth;
            int widthOffset = labelService.Bounds.Left;
            int groupBoxWidth = textBoxService.Bounds.Right - widthOffset;
            contextControl1.Width = groupBoxWidth;
            spatialContextCoordSysControl.Width = groupBoxWidth + 24;
            testConnectionControl1.Width = groupBoxWidth;
        }

        
        /// <summary>
        /// Static, so it can write the default USERNAME and PASSWORD parameters into a feature
        /// source without an editor instance.
        /// </summary>
        public static void Initialize(FeatureSource featureSource)
        {
            //Set default preferences
            featureSource[USERNAME] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
        }


        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }


        /// <summary>
        /// Acts only on a real visibility change, so calling it repeatedly with the same value does
        /// not shift the controls more than once.
        /// </summary>
        private void ShowSpatialContextCoordSysControl(bool show)
        {
            if (spatialContextCoordSysControl.Visible != show)
            {
                spatialContextCoordSysControl.Visible = show;
                if (show)
                {
                    this.ShiftDownConnectionControl();
                }
                else
                {
                    this.ShiftUpTestConnectionControl();
                }
            }
        }


        /// <summary>
        /// Mirror of ShiftDownConnectionControl: moves the test connection control up and shrinks
        /// the configure panel by the coordinate system control's height plus 16. For example, a
        /// height of 100 gives a shift of 116.
        /// </summary>
        private void ShiftUpTestConnectionControl()
        {
            int deltaYCoord = spatialContextCoordSysControl.Height + 16;

            testConnectionControl1.SetBounds(testConnectionControl1.Location.X,
                testConnectionControl1.Location.Y - deltaYCoord,
                testConnectionControl1.Width, testConnectionControl1.Height);

            collapsiblePanelConfigure.Height = collapsiblePanelConfigure.Height - deltaYCoord;
        }


        /// <summary>
        /// Moves the test connection control down and grows the configure panel by the same offset,
        /// making room for the now-visible coordinate system control.
        /// </summary>
        private void ShiftDownConnectionControl()
        {
            int deltaYCoord = spatialContextCoordSysControl.Height + 16;

            testConnectionControl1.SetBounds(testConnectionControl1.Location.X,
                testConnectionControl1.Location.Y + deltaYCoord,
                testConnectionControl1.Width,
                testConnectionControl1.Height);

            collapsiblePanelConfigure.Height = collapsiblePanelConfigure.Height + deltaYCoord;
        }
    }
}
