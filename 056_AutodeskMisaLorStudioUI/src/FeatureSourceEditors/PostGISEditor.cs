/*
 * A feature-source editor panel for PostGIS connections. It keeps a Service text box, the
 * credential controls and the datastore selector in step with the FeatureSource's named
 * properties. The constructor wires events and shares this editor with the child controls, then
 * fills them from stored values. UpdateUI enables datastore selection only once a service and
 * credentials exist. Parameter-update events from the model write the Service value back into the
 * text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using OSGeo.FDO.Connections;

using Command = Autodesk.MisaLor.Studio.UI.Command.Command;
using CompositeCommand = Autodesk.MisaLor.Studio.UI.Command.CompositeCommand;
using CommandHandler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class PostGISEditor : CustomEditorBase
    {
        /// <summary>
        /// These strings are the property keys read from and written to FeatureSource, and the same
        /// keys are matched in FeatureSource_FeatureSourceChanged.
        /// </summary>
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";
		private const string SERVICE = "Service";
		private const string DATASTORE = "DataStore";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.HelpProvider helpProvider;
		private TestConnectionControl testConnectionControl1;
		private CollapsiblePanel collapsiblePanelJoin;
		private JoinControl joinControl;
		private SpatialContextCoordSysControl spatialContextCoordSysControl1;
		private System.Windows.Forms.Label labelServer;
		private CollapsiblePanel collapsiblePanelConfigure;
		private CredentialsControl credentialsControl1;
		private System.Windows.Forms.TextBox textBoxService;
		private CollapsiblePanel collapsiblePanelCoordSysOverride;
		private ContextControl contextControl1;

		public PostGISEditor(FeatureSourceEditor featureSourceEditor)
			: base(featureSourceEditor)
		{
			InitializeComponent();
            contextControl1.HideLongTransactionControls();
            // register events
            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            // Credential and datastore changes both rerun the enable/disable check.
            credentialsControl1.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);
            contextControl1.DataStoreChanged += new ContextControl.ContextEventHandler(UpdateUI);

            // pass shared data to controls
            credentialsControl1.SetContext(this, USERNAME, PASSWORD);
            contextControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
            testConnectionControl1.SetContext(this);

            // Populating runs after SetContext, so the child controls know which editor and keys
            // to read from. Setting textBoxService.Text here also fires
            // textBoxService_TextChanged, and with it UpdateUI.
            PopulateControls();
            UpdateUI();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

			joinControl.SetFeatureSource(this.FeatureSource);
        }

		public override string GetDataStorePropertyName()
		{
			return DATASTORE;
		}

		public static void Initialize(FeatureSource featureSource)
		{
			// This is static, so it can seed a FeatureSource's credentials before any editor
			// instance exists.
			featureSource[USERNAME] = LoginUSERNAME;
			featureSource[PASSWORD] = LoginPASSWORD;
		}

		public override bool SupportsSpatialContextControl
		{
			get
			{
				return true;
			}
		}

		protected override void RegisterControls()
		{
			CommandHandler commands = CommandHandler.FindCommandHandler(this);

			// Binds the Service text box to a ConnectionPropertyCommand that targets the SERVICE
			// key of this FeatureSource.
			commands.RegisterTextBoxControl(textBoxService, new ConnectionPropertyCommand(FeatureSource, SERVICE, null, LocalizedStrings.GetString("PostGISEditor.ServiceNameChange")));

			credentialsControl1.RegisterControls();
		}

        // Unlike RegisterControls, no return to caller.
        // This method sets all the UI controls to the currently stored value in the connection
        protected void PopulateControls()
        {
			textBoxService.Text = this.FeatureSource[SERVICE];			

            credentialsControl1.PopulateControls();
            contextControl1.PopulateControls();
          
        }

        private void UpdateUI()
        {
            // Both conditions are required. An empty service or missing credentials disables
            // datastore selection.
            if (textBoxService.Text.Length != 0 && credentialsControl1.CredentialsEstablished)
            {
                // We're good to go
                contextControl1.EnableDataStore();
            }
            else
            {
                // No datastore connection for you
                contextControl1.DisableDataStore();
            }
        }

        private void textBoxService_TextChanged(object sender, EventArgs e)
        {
            // Enable or disable the datastore control, as appropriate
            UpdateUI();
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Model events are skipped while IgnoreModelEvents is set.
            if (IgnoreModelEvents == false)
            {

                switch (arg.ChangeType)
                {
                    case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                        NameValuePair pair = arg.Data as NameValuePair;
                        switch (pair.Name)
                        {
						case SERVICE:
								// Only Service changes are pushed back into the UI. Username,
								// password and datastore updates fall through with no action here.
								this.textBoxService.Text = pair.Value;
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

        private void PostGIS_Resize(object sender, EventArgs e)
        {
            // The scroll-bar allowance is 38 when a vertical scroll bar shows and 21 otherwise.
            int scrollBarWidth = VScroll ? 38 : 21;
            int currentWidth;

            currentWidth = Math.Max(Width, AutoScrollMinSize.Width);

            // Example: with Width 500, the text box at X 120, a right margin of 10 and no scroll
            // bar, the width is 500 - 120 - 31 = 349, capped at MaxTextFieldWidth.
            int w = currentWidth - textBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + scrollBarWidth);

            if (w > MisaLorStudio.MaxTextFieldWidth)
                w = MisaLorStudio.MaxTextFieldWidth;

            textBoxService.Width = w;
            // The other controls span from the label's left edge to the text box's right edge, so
            // they line up with the resized field.
            int width = textBoxService.Bounds.Right - labelServer.Bounds.Left;
            contextControl1.Width = width;
            spatialContextCoordSysControl1.Width = width + 24;
            testConnectionControl1.Width = width;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while the three collapsible panels are filled and sized. It resumes
		/// once all the controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostGISEditor));
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.testConnectionControl1 = new TestConnectionControl();
			this.collapsiblePanelJoin = new CollapsiblePanel();
			this.joinControl = new JoinControl();
			this.spatialContextCoordSysControl1 = new SpatialContextCoordSysControl();
			this.labelServer = new System.Windows.Forms.Label();
			this.collapsiblePanelConfigure = new CollapsiblePanel();
			this.contextControl1 = new ContextControl();
			this.credentialsControl1 = new CredentialsControl();
			this.textBoxService = new System.Windows.Forms.TextBox();
			this.collapsiblePanelCoordSysOverride = new CollapsiblePanel();
			this.collapsiblePanelJoin.SuspendLayout();
			this.collapsiblePanelConfigure.SuspendLayout();
			this.collapsiblePanelCoordSysOverride.SuspendLayout();
			this.SuspendLayout();
			// 
			// testConnectionControl1
			// 
			resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
			this.testConnectionControl1.Name = "testConnectionControl1";
			this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
			// 
			// collapsiblePanelJoin
			// 
			this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(600, 18);
			this.collapsiblePanelJoin.Controls.Add(this.joinControl);
			resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
			this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
			this.helpProvider.SetHelpKeyword(this.collapsiblePanelJoin, resources.GetString("collapsiblePanelJoin.HelpKeyword"));
			this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
			this.helpProvider.SetShowHelp(this.collapsiblePanelJoin, ((bool)(resources.GetObject("collapsiblePanelJoin.ShowHelp"))));
			this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(600, 625);
			// 
			// joinControl
			// 
			resources.ApplyResources(this.joinControl, "joinControl");
			this.joinControl.Name = "joinControl";
			this.helpProvider.SetShowHelp(this.joinControl, ((bool)(resources.GetObject("joinControl.ShowHelp"))));
			// 
			// spatialContextCoordSysControl1
			// 
			resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
			this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
			this.helpProvider.SetShowHelp(this.spatialContextCoordSysControl1, ((bool)(resources.GetObject("spatialContextCoordSysControl1.ShowHelp"))));
			// 
			// labelServer
			// 
			resources.ApplyResources(this.labelServer, "labelServer");
			this.labelServer.Name = "labelServer";
			this.helpProvider.SetShowHelp(this.labelServer, ((bool)(resources.GetObject("labelServer.ShowHelp"))));
			// 
			// collapsiblePanelConfigure
			// 
			this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(600, 18);
			this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
			this.collapsiblePanelConfigure.Controls.Add(this.labelServer);
			this.collapsiblePanelConfigure.Controls.Add(this.credentialsControl1);
			this.collapsiblePanelConfigure.Controls.Add(this.textBoxService);
			this.collapsiblePanelConfigure.Controls.Add(this.contextControl1);
			resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
			this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_PostGISEditor.htm";
			this.helpProvider.SetHelpKeyword(this.collapsiblePanelConfigure, resources.GetString("collapsiblePanelConfigure.HelpKeyword"));
			this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
			this.helpProvider.SetShowHelp(this.collapsiblePanelConfigure, ((bool)(resources.GetObject("collapsiblePanelConfigure.ShowHelp"))));
			this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(600, 420);
			// 
			// contextControl1
			// 
			resources.ApplyResources(this.contextControl1, "contextControl1");
			this.contextControl1.Name = "contextControl1";
			// 
			// credentialsControl1
			// 
			resources.ApplyResources(this.credentialsControl1, "credentialsControl1");
			this.credentialsControl1.Name = "credentialsControl1";
			this.helpProvider.SetShowHelp(this.credentialsControl1, ((bool)(resources.GetObject("credentialsControl1.ShowHelp"))));
			// 
			// textBoxService
			// 
			resources.ApplyResources(this.textBoxService, "textBoxService");
			this.textBoxService.Name = "textBoxService";
			this.helpProvider.SetShowHelp(this.textBoxService, ((bool)(resources.GetObject("textBoxService.ShowHelp"))));
			this.textBoxService.TextChanged += new System.EventHandler(this.textBoxService_TextChanged);
			// 
			// collapsiblePanelCoordSysOverride
			// 
			this.collapsiblePanelCoordSysOverride.CollapsedSize = new System.Drawing.Size(600, 18);
			this.collapsiblePanelCoordSysOverride.Controls.Add(this.spatialContextCoordSysControl1);
			resources.ApplyResources(this.collapsiblePanelCoordSysOverride, "collapsiblePanelCoordSysOverride");
			this.collapsiblePanelCoordSysOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
			this.helpProvider.SetHelpKeyword(this.collapsiblePanelCoordSysOverride, resources.GetString("collapsiblePanelCoordSysOverride.HelpKeyword"));
			this.collapsiblePanelCoordSysOverride.Name = "collapsiblePanelCoordSysOverride";
			this.helpProvider.SetShowHelp(this.collapsiblePanelCoordSysOverride, ((bool)(resources.GetObject("collapsiblePanelCoordSysOverride.ShowHelp"))));
			this.collapsiblePanelCoordSysOverride.UncollapsedSize = new System.Drawing.Size(600, 170);
			// 
			// PostGISEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.collapsiblePanelJoin);
			this.Controls.Add(this.collapsiblePanelCoordSysOverride);
			this.Controls.Add(this.collapsiblePanelConfigure);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "PostGISEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Resize += new System.EventHandler(this.PostGIS_Resize);
			this.collapsiblePanelJoin.ResumeLayout(false);
			this.collapsiblePanelConfigure.ResumeLayout(false);
			this.collapsiblePanelConfigure.PerformLayout();
			this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
