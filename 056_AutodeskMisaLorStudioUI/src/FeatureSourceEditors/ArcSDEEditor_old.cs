/*
 * Editor panel for a feature source's Server, Instance, credential and datastore connection
 * properties, built from child controls. The constructor connects model and child-control events,
 * gives each child control its context, and fills the text boxes from the feature source before
 * the first UpdateUI. Typed edits reach the model through commands registered in RegisterControls,
 * and ParameterUpdated events from the model flow back into the Server and Instance boxes.
 * UpdateUI enables the datastore settings and then the spatial and long-transaction settings as
 * fields are filled in. It also shows or hides the coordinate system panel, moving the test
 * connection control to make room.
 */
using System;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Connection editor for ArcSDE feature sources.
    /// </summary>
	public class ArcSDEEditor_old : CustomEditorBase
	{
		/// <summary>
		/// Keys into the feature source's connection properties; the same names are matched against
		/// ParameterUpdated names in FeatureSource_FeatureSourceChanged.
		/// </summary>
		const string USERNAME = "Username";
		const string PASSWORD = "Password";
		const string SERVER = "Server";
		const string INSTANCE = "Instance";
		const string DATASTORE = "Datastore";

		private CredentialsControl credentialsControl1;
		private System.Windows.Forms.TextBox textBoxServer;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.TextBox textBoxInstance;
		private System.Windows.Forms.Label labelInstance;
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
        private System.ComponentModel.Container components;

        public ArcSDEEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
		{
            // Required for Windows Form Designer support
            InitializeComponent();

            // Following events are not registered in the command handler, 
			// in order to handle other updates.
			FeatureSource.FeatureSourceChanged += 
				new FeatureSourceChangedEventHandler(this.FeatureSource_FeatureSourceChanged);

			// Credential and datastore changes re-run UpdateUI, so the enabled sections follow
			// what the user has entered.
			credentialsControl1.CredentialsChanged +=
				new CredentialsControl.CredentialsEventHandler(this.UpdateUI);
			contextControl1.DataStoreChanged += 
				new ContextControl.ContextEventHandler(this.UpdateUI);

			// Binds the credentials control to this editor's Username and Password property names.
			credentialsControl1.SetContext(this, USERNAME, PASSWORD);
			contextControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
			contextControl1.SetDataStoreTextBoxReadOnly(false);
			spatialContextCoordSysControl1.SetContext(this, this.helpProvider.GetHelpKeyword(this));
			testConnectionControl1.SetContext(this);

			// PopulateControls must run before UpdateUI, because UpdateUI reads the text box
			// contents and the child controls' established state.
			PopulateControls();
			UpdateUI();
			this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            joinControl.SetFeatureSource(FeatureSource);

        }

		/// <summary>
		/// Tells the base editor which connection property holds the datastore name.
		/// </summary>
		public override string GetDataStorePropertyName()
		{
			return DATASTORE;
		}

		/// <summary>
		/// Ties each text box to a ConnectionPropertyCommand for its property name, using the
		/// command handler found from this control, so that edits are written to the feature
		/// source; the child controls register their own boxes.
		/// </summary>
		protected override void RegisterControls()
		{
			CommandHandler cmd = CommandHandler.FindCommandHandler(this);
			// Connection Properties
			cmd.RegisterTextBoxControl(
				this.textBoxServer, 
				new ConnectionPropertyCommand(FeatureSource, SERVER, null, LocalizedStrings.GetString("ArcSDEEditor.ServerNameChange")));
			cmd.RegisterTextBoxControl(
				this.textBoxInstance, 
				new ConnectionPropertyCommand(FeatureSource, INSTANCE, null, LocalizedStrings.GetString("ArcSDEEditor.InstanceNameChange")));

			credentialsControl1.RegisterControls();
			contextControl1.RegisterControls();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcSDEEditor_old));
            this.labelServer = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.labelInstance = new System.Windows.Forms.Label();
            this.textBoxInstance = new System.Windows.Forms.TextBox();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.contextControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.ContextControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl_old();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
            this.collapsiblePanelConfigure.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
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
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(640, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.spatialContextCoordSysControl1);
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
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(640, 621);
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
            // ArcSDEEditor
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ArcSDEEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.ArcSDEEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion



		protected void PopulateControls()
		{
			// Copies the stored Server and Instance values into the boxes, then lets each child
			// control read its own properties.
			textBoxServer.Text = (string)FeatureSource[SERVER];
			textBoxInstance.Text = (string)FeatureSource[INSTANCE];
			credentialsControl1.PopulateControls();
			contextControl1.PopulateControls();
			spatialContextCoordSysControl1.PopulateControls();
		}

		/// <summary>
		/// Works in three levels. If server, instance, credentials and datastore are all present,
		/// both the datastore picker and the spatial/long-transaction settings are enabled; with no
		/// datastore, only the picker is enabled; if server, instance or credentials are missing,
		/// both are disabled. Example: server and instance filled and credentials set but no
		/// datastore takes the second branch.
		/// </summary>
		private void UpdateUI()
		{
			if ((textBoxServer.Text.Length != 0) &&
				(textBoxInstance.Text.Length != 0) &&
				credentialsControl1.CredentialsEstablished  &&
				contextControl1.DataStoreEstablished)
			{
				contextControl1.EnableDataStore();
				contextControl1.EnableSpatialAndLongTransaction();
			}
			else if ((textBoxServer.Text.Length != 0) &&
				(textBoxInstance.Text.Length != 0) &&
				credentialsControl1.CredentialsEstablished)
			{
				contextControl1.EnableDataStore();
				contextControl1.DisableSpatialAndLongTransaction();
			}
			else
			{
				contextControl1.DisableDataStore();
				contextControl1.DisableSpatialAndLongTransaction();

			}
            // The coordinate system panel is shown only when the feature source reports at least
            // one supplemental spatial context.
            ShowSpatialContextCoordSysControl(FeatureSource.GetSupplementalSpatialContextInfosCount() > 0);
		}


		/// <summary>
		/// Any edit to Server or Instance re-evaluates the enablement levels.
		/// </summary>
		private void textBoxServer_TextChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}
		private void textBoxInstance_TextChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Responds to model change events for the Server and Instance.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="arg"></param>
		private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
		{
			// Check whether we should be ignoring change events from the model.
			// If ignoring changes, short circuit model change handlers.
			if (IgnoreModelEvents) return;

			switch (arg.ChangeType)
			{
				// Only parameter updates are handled; every other change type is ignored.
				case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
					// A ParameterUpdated event is expected to carry a NameValuePair; any other
					// payload makes item null and the switch throws.
					NameValuePair item = arg.Data as NameValuePair;
					switch (item.Name)
					{
						// Setting a box to a different value raises its TextChanged event, which
						// runs UpdateUI.
						case SERVER:
							textBoxServer.Text = item.Value;
							break;
						case INSTANCE:
							textBoxInstance.Text = item.Value;
							break;
						// Username, Password and Datastore updates need no change in these two
						// boxes.
						case USERNAME:
						case PASSWORD:
						case DATASTORE:
							break;
						default:
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Text boxes are stretched to the usable width: the larger of the control width and the
		/// scroll minimum width, minus the box's left edge, the standard right margin and a
		/// scrollbar allowance (38 when scrolling vertically, 21 otherwise), capped at
		/// MaxTextFieldWidth. Example: width 700, box X 120, margin 20 and no scrollbar give 700 -
		/// 161 = 539.
		/// </summary>
		private void ArcSDEEditor_Resize(object sender, System.EventArgs e)
		{
			int scrollbarWidth = (this.VScroll)? 38 : 21;

			int editableWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
			int width = editableWidth - (textBoxServer.Location.X + MisaLorStudio.TextFieldRightMargin + scrollbarWidth);
			if (width > MisaLorStudio.MaxTextFieldWidth)
			{
				width = MisaLorStudio.MaxTextFieldWidth;
			}
			textBoxServer.Width = width;
			textBoxInstance.Width = width;

			// Child controls span from the Server label's left edge to the box's right edge; the
			// coordinate system control is 24 wider.
			int controlsWidth = textBoxServer.Bounds.Right - labelServer.Bounds.Left;
			contextControl1.Width = controlsWidth;
			spatialContextCoordSysControl1.Width = controlsWidth + 24;
			testConnectionControl1.Width = controlsWidth;

		}

		/// <summary>
		/// Static: seeds a new feature source's Username and Password properties from LoginUSERNAME
		/// and LoginPASSWORD.
		/// </summary>
		public static void Initialize(FeatureSource featureSource)
		{
			featureSource[USERNAME] = LoginUSERNAME;
			featureSource[PASSWORD] = LoginPASSWORD;
		}

        /// <summary>
        /// Acts only on a real change in visibility, so repeated UpdateUI calls never move the test
        /// connection control twice.
        /// </summary>
        private void ShowSpatialContextCoordSysControl(bool show)
        {
            if (this.spatialContextCoordSysControl1.Visible != show)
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
            // Moves the test connection control up and shrinks the configure panel by the
            // coordinate system control's height plus 16; this undoes ShiftDownConnectionControl
            // exactly only if that height has not changed in between.
            int movePosition = this.spatialContextCoordSysControl1.Height + 16;	// + 16 for space at bottom
            this.testConnectionControl1.SetBounds(this.testConnectionControl1.Location.X,
                this.testConnectionControl1.Location.Y - movePosition,
                this.testConnectionControl1.Width,
                this.testConnectionControl1.Height);
            this.collapsiblePanelConfigure.Height = this.collapsiblePanelConfigure.Height - movePosition;
        }
        private void ShiftDownConnectionControl()
        {
            int movePosition = this.spatialContextCoordSysControl1.Height + 16;	// + 16 for space at bottom
            this.testConnectionControl1.SetBounds(this.testConnectionControl1.Location.X,
                this.testConnectionControl1.Location.Y + movePosition,
                this.testConnectionControl1.Width,
                this.testConnectionControl1.Height);
            this.collapsiblePanelConfigure.Height = this.collapsiblePanelConfigure.Height + movePosition;
        }


        /// <summary>
        /// Tells the base editor that this editor offers the spatial context control.
        /// </summary>
        public override bool SupportsSpatialContextControl
        {
            get
            {
                return true;
            }
        }
	}
}
