/*
 * Edits the WFS connection properties of a feature source through a server text box bound to the
 * FeatureServer key, an optional credentials control, a test connection control and a join
 * control, arranged in two collapsible panels. The constructor builds the controls, subscribes to
 * model and credential events, and gives the sub-controls this editor as context. It then copies
 * stored values in through PopulateControls and calls UpdateUI. Updates to the FeatureServer key
 * coming from the model are written back into the text box, and resizing widens only that text
 * box.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using OSGeo.FDO.Connections;

using Autodesk.Gis.Map;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Fdo;

#endregion //Using directives

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// The WfsEditor_old lets the user specify WFS connection properties.
    /// </summary>
    public class WfsEditor_old : CustomEditorBase
    {
        // keys to Connection properties stored by this editor
        private const string SERVER = "FeatureServer";
        /// <summary>
        /// The credential keys are passed to the optional credentials control, and Initialize sets
        /// both to null for a new feature source.
        /// </summary>
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";

        /// <summary>
        /// This text box holds the FeatureServer value, and RegisterControls binds it to the SERVER
        /// key.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxService;
        private TestConnectionControl testConnectionControl1;
        private HelpProvider helpProvider;
        private System.Windows.Forms.Label labelServer;
        private OptionalCredentialsControl optionalCredentialsControl;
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
        public WfsEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            InitializeComponent();

            // The editor listens to both the feature source and its FeatureSourceData, and each
            // handler checks IgnoreModelEvents first.
            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            this.FeatureSourceData.FeatureSourceDataChanged += new FeatureSourceData.FeatureSourceDataChangedEventHandler(FeatureSourceData_FeatureSourceDataChanged);

            // The credentials control sits inside the optional wrapper, so its change event,
            // population and registration are all reached through the CredentialsControl property.
            optionalCredentialsControl.CredentialsControl.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);

            optionalCredentialsControl.SetContext(this, USERNAME, PASSWORD);
            testConnectionControl1.SetContext(this);
            PopulateControls();

            UpdateUI();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // set the FeatureSource on the JoinControl
            joinControl.SetFeatureSource(this.FeatureSource);
        }

        /// <summary>
        /// Register UI controls with CommandControlers.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler cc;

            cc = CommandHandler.FindCommandHandler(this);
            // The text box is tied to the SERVER property through a ConnectionPropertyCommand with
            // a localized change description, using the command handler found for this control.
            cc.RegisterTextBoxControl(this.textBoxService,
                new ConnectionPropertyCommand(this.FeatureSource, SERVER, null, LocalizedStrings.GetString("WfsEditor.ServiceNameChange")));

            // Setup command handling for the CredentialsControl
            optionalCredentialsControl.CredentialsControl.RegisterControls();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are disposed only on an explicit Dispose, and only when the
            // designer container exists.
            if(disposing && components != null)
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WfsEditor_old));
            this.labelServer = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.optionalCredentialsControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.OptionalCredentialsControl();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
            this.collapsiblePanelJoin.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            resources.ApplyResources(this.labelServer, "labelServer");
            this.labelServer.Name = "labelServer";
            this.helpProvider.SetShowHelp(this.labelServer, ((bool)(resources.GetObject("labelServer.ShowHelp"))));
            // 
            // textBoxService
            // 
            resources.ApplyResources(this.textBoxService, "textBoxService");
            this.textBoxService.Name = "textBoxService";
            this.helpProvider.SetShowHelp(this.textBoxService, ((bool)(resources.GetObject("textBoxService.ShowHelp"))));
            this.textBoxService.TextChanged += new System.EventHandler(this.textBoxService_TextChanged);
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // optionalCredentialsControl
            // 
            resources.ApplyResources(this.optionalCredentialsControl, "optionalCredentialsControl");
            this.optionalCredentialsControl.Name = "optionalCredentialsControl";
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(640, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.optionalCredentialsControl);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.labelServer);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_WFSEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(640, 395);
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
            // WfsEditor_old
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "WfsEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.WfsEditor_Resize);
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
            // This copies the stored FeatureServer value into the text box, then lets the inner
            // credentials control fill its own fields.
            textBoxService.Text = this.FeatureSource[SERVER];

            // Tell the CredentialsControl to initialize itself
            optionalCredentialsControl.CredentialsControl.PopulateControls();
        }

        /// <summary>
        /// This method toggles the editor state depending on whether
        /// enough information has been entered in the UI.
        /// </summary>
        private void UpdateUI()
        {
            //nothing to conditionalize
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
            // While IgnoreModelEvents is set, no model update reaches the text box.
            if (!this.IgnoreModelEvents)
            {
                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        NameValuePair nvp = arg.Data as NameValuePair;

                        // Only a SERVER update is copied into the text box. Username, password and
                        // any other key return without changing the UI.
                        switch (nvp.Name)
                        {
                            case SERVER:
                                this.textBoxService.Text = nvp.Value;
                                break;
                            case USERNAME:
                            case PASSWORD:
                            default:
                                return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Called when FeatureSourceData has changed outside of the editor.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void FeatureSourceData_FeatureSourceDataChanged(EventArgs eventArgs)
        {
            if (!this.IgnoreModelEvents)
            {
                if (eventArgs is FeatureSourceData.StringChanged)
                {
                    FeatureSourceData.StringChanged fsd = eventArgs as FeatureSourceData.StringChanged;
                    string property = fsd.Property.ToString();
                }
            }
        }

        // Adjust the widths of the TextBoxes when resizing
        private void WfsEditor_Resize(object sender, System.EventArgs e)
        {
            // This reserves 38 pixels for a visible vertical scroll bar, and 21 otherwise.
            int verticalScrollBarSpace = (VScroll == true) ? 38 : 21; //see PageTasksControl comments

            int newWidth = Math.Max(Width, AutoScrollMinSize.Width);

            //write new server textboxWidth
            int textFieldWidth = newWidth - this.textBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + verticalScrollBarSpace);

            // For example, Width 700 with the text box at X 100 and no scroll bar gives 700 - 100
            // - (TextFieldRightMargin + 21), never more than MaxTextFieldWidth. Unlike the Oracle
            // editor, no other control is resized.
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;

            textBoxService.Width = textFieldWidth;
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
            // Both credential entries are set to null in the feature source itself, because it is
            // not connected to its store until saved.
            featureSource[USERNAME] = null;
            featureSource[PASSWORD] = null;
        }
    }
}
