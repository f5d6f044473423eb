/*
 * Imports data from a source database connection into the current document, using a mapping
 * configuration chosen in a combo box. DoShow asks for the source and opens the connection, then
 * calls Init and shows the form. RunBatch instead takes an already opened connection from a batch
 * import, calls Init and runs at once. Init builds the MigrationManager on that connection and
 * subscribes to its events, which update the label, progress bar and message list while Run is
 * working. The cancel button only sets a field, which the progress handler passes back to the
 * manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.OracleDataImport.Events;

namespace Autodesk.Map.IM.OracleDataImport
{
	internal class MigrationForm : Forms.Desktop.DocumentForm
	{
		#region Fields 

		/// <summary>
		/// Source database connection, opened by DoShow or handed in by RunBatch; the form disposes
		/// it in either case.
		/// </summary>
		Autodesk.Map.IM.Data.Provider.Connection _SourceConnection;
		Autodesk.Map.IM.Data.Tools.ConnectionTools _SourceConnectionTools;

		MigrationManager _Manager;
		/// <summary>
		/// Set by the cancel button and reset at the start of each Run; the progress handler hands
		/// it back to the manager through the event's Cancel flag.
		/// </summary>
		bool _ImportCanceled = false;

        /// <summary>
        /// Holds the latest list message so that UpdateListThreadSafe, which takes no arguments,
        /// can read it when it is called through Invoke.
        /// </summary>
        string _DisplayValue = "";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonClose;
		internal System.Windows.Forms.Label LabelTempPath;
		private Autodesk.Map.IM.Forms.Desktop.Controls.DirectoryTextBox TempDirectoryTextBox;
		private System.Windows.Forms.ProgressBar progressBarMain;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.ListBox ListInfo;
		private System.Windows.Forms.Button buttonConfig;
		private System.Windows.Forms.Button buttonTest;
		private System.Windows.Forms.Button buttonDeleteConfiguration;
		private System.Windows.Forms.Button buttonAddConfiguration;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox listConfiguration;
		private System.Windows.Forms.Label label1;
		private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Panel panelInput;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Button buttonCancelImport;
		private System.Windows.Forms.CheckBox checkBoxGatherSchemaStatistics;
		#endregion Fields 

		#region Constructors 

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="document">Target document</param>
		public MigrationForm(Autodesk.Map.IM.Forms.Document document)
            : base(document)
		{
			InitializeComponent();

			labelInfo.Text = "";
			
			// Watches the inner text box so that typing an existing path also makes it the
			// starting folder of the directory picker.
			TempDirectoryTextBox.Control.Desktop.TextChanged += new EventHandler(TempDirectoryTextBox_TextChanged);
		}

		void TempDirectoryTextBox_TextChanged(object sender, EventArgs e)
		{
			if(TempDirectoryTextBox.InitialDirectory != TempDirectoryTextBox.Text)
			{
				// Only existing directories are taken, so a half-typed path keeps the previous
				// starting folder.
				if(System.IO.Directory.Exists(TempDirectoryTextBox.Text))
					TempDirectoryTextBox.InitialDirectory = TempDirectoryTextBox.Text;
			}
		}
		#endregion Constructors 
        

		#region Methods 
		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The source connection belongs to the form, including one handed in by RunBatch,
				// so closing the form closes it.
				if (_SourceConnection != null)
				{
					_SourceConnection.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal void RunBatch(BatchImport batchImport)
		{
			// Init builds the manager on the source connection, so the connection must be set
			// first.
			_SourceConnection = batchImport.SourceConnection;
			this.Init();

			// An empty batch directory keeps the one Init read from the settings.
			if(batchImport.TempDirectory!="")
				TempDirectoryTextBox.Text=batchImport.TempDirectory;

			// An unknown configuration name leaves the selection RefreshConfigList made, which is
			// the first item when nothing was selected before.
			ConfigItem ci=_Manager.ConfigItems.GetItemByName(batchImport.Configuration);
			if(ci!=null)
				listConfiguration.SelectedItem=ci;

            Show();
			// Runs the real import, not a test, and ignores the result, so no message box follows.
			Run(false);
		}
		public  void DoShow()
		{
			//---------------------- Dialog de selection de la source
			DocumentSelectionDialog dlgSource = new DocumentSelectionDialog();

            string sSourceDocumentName = Document.Settings.ReadString("TB2TB", "SourceDocumentName", Dependency.CurrentUser, "");
			Autodesk.Map.IM.Data.Sys.Document selectedSourceDocument=null;
			
			// Item 0 is a placeholder for entering a user name and password instead of picking a
			// document; it is not a Document, and that is how the OK loop tells the two cases
			// apart.
			dlgSource.ListDocument.Items.Add("[" + OracleDataImport.Properties.Resources.SelectDocumentOrEnterUserPassword + "]");
			foreach (Autodesk.Map.IM.Data.Sys.Document doc in Application.Connection.Documents)
				{
					// The target document is left out so it cannot become its own source.
					if (Document.Name != doc.Name)
					{
						dlgSource.ListDocument.Items.Add(doc);
						if (doc.Name == sSourceDocumentName) 
						{
							selectedSourceDocument = doc;
						}
					}
				}
			
			if (dlgSource.ListDocument.Items.Count > 0)
				{
					dlgSource.ListDocument.SelectedIndex = 0;
				}
			// Without a remembered document the placeholder stays selected, and the saved user
			// name and password are filled in.
			if (selectedSourceDocument != null) 
			{
				dlgSource.ListDocument.SelectedIndex = dlgSource.ListDocument.Items.IndexOf(selectedSourceDocument);
			}
			else 
			{
                dlgSource.textBoxUsername.Text = Document.Settings.ReadString("TB2TB", "SourceUsername", Dependency.CurrentUser, "");
                dlgSource.textBoxPassword.Text = Document.Settings.ReadString("TB2TB", "SourcePassword", Dependency.CurrentUser, "");
                try
                {
                    dlgSource.textBoxPassword.Text = Autodesk.Map.IM.Data.Util.Cryptography.Decrypt(dlgSource.textBoxPassword.Text);
                }
                catch (System.Exception)
                {
                    // A password saved before it was kept encrypted is read as it stands.
                }

			}
					
			
			dlgSource.labelTargetDocument.Text = Document.Name;
			bool connected = false;
			// Repeats until a connection opens or the dialog is cancelled; a failed open shows the
			// error and reopens the dialog with the same entries.
			while(dlgSource.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
                // Credentials are saved on every OK, before the connection is tried, with the
                // password encrypted.
                Document.Settings.Write("TB2TB", "SourceUsername", Dependency.CurrentUser,dlgSource.textBoxUsername.Text);
                Document.Settings.Write("TB2TB", "SourcePassword", Dependency.CurrentUser, Autodesk.Map.IM.Data.Util.Cryptography.Encrypt(dlgSource.textBoxPassword.Text));

                Autodesk.Map.IM.Data.Provider.ConnectionIdentifier ci;
				if(dlgSource.ListDocument.SelectedItem is Autodesk.Map.IM.Data.Sys.Document)
				{
					Autodesk.Map.IM.Data.Sys.Document doc=(Autodesk.Map.IM.Data.Sys.Document)dlgSource.ListDocument.SelectedItem;
                    Document.Settings.Write("TB2TB", "SourceDocumentName", Dependency.CurrentUser, doc.Name);
					ci=doc.TBConnection.Identifier.Clone();
				}
				else
				{
					Document.Settings.Write("TB2TB", "SourceDocumentName", Dependency.CurrentUser, "");
					ConnectionIdentifier.Oracle ciOracle;
					// Typed credentials reuse the application's own connection identifier when it
					// is Oracle, changing only the user and password; otherwise a new Oracle
					// identifier is created.
					if(Application.Connection.Identifier.DatabaseType == "Oracle")
					{
                        ciOracle = (ConnectionIdentifier.Oracle)Application.Connection.Identifier.Clone();
					}
					else
					{
                        ciOracle = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
					}
					ciOracle.UserName = dlgSource.textBoxUsername.Text;
					ciOracle.Password = dlgSource.textBoxPassword.Text;
					ci = ciOracle;
				}

				try
				{
					_SourceConnection = new Autodesk.Map.IM.Data.Provider.Connection(ci);
					_SourceConnection.Open();
					connected = true;
					break; // We get our connection

				}
				catch(System.Exception ex)
				{
					Application.MessageBox(Properties.Resources.CanNotOpenConnection + ex.Message);
				}
			}

			// Cancelling the dialog closes the form before any manager is created.
			if(!connected)
			{
				Close();
				return;
			}
			Init();

			Show();
		}

		private void Init()
		{
			//--------------- Creation du gestionnaire
			_SourceConnectionTools = new ConnectionTools(_SourceConnection);
			
			// Fallback chain: the document setting, then the application setting, then the
			// application temp directory.
			string defaultPath = Application.Settings.ReadString("TB2TB", "TempDirectory", Dependency.CurrentUser, Application.TempDirectory);

			TempDirectoryTextBox.Text = Document.Settings.ReadString("TB2TB", "TempDirectory", Dependency.CurrentUser, defaultPath);
			
			// A saved directory that is empty or no longer exists is replaced by the application
			// temp directory.
			if(TempDirectoryTextBox.Text.Length>0)
			{
				if(System.IO.Directory.Exists(TempDirectoryTextBox.Text))
					TempDirectoryTextBox.InitialDirectory = TempDirectoryTextBox.Text;
				else
					TempDirectoryTextBox.Text = Application.TempDirectory;
			}
			else
				TempDirectoryTextBox.Text = Application.TempDirectory;

			_Manager = new MigrationManager(Document, _SourceConnection);
			_Manager.UpdateProgressBar += new ProgressBarInfoEventHandler(Manager_UpdateProgressBar);
			_Manager.UpdateInfo += new DisplayInfoEventHandler(Manager_UpdateInfo);
			_Manager.UpdateList += new DisplayInfoEventHandler(Manager_UpdateList);
			// Errors are shown in the same list as ordinary messages.
			_Manager.Error += new DisplayInfoEventHandler(Manager_UpdateList);
			RefreshConfigList();
		}

		private void RefreshConfigList()
		{
			//------------ Conservation de la selection
			long itemSelectedID = 0;
			if(listConfiguration.SelectedIndex != -1)
			{
				ConfigItem item = (ConfigItem)listConfiguration.SelectedItem;
				itemSelectedID = item.Id;
			}

			//---------------- Rafraichissement
			listConfiguration.Items.Clear();
			foreach(ConfigItem item in _Manager.ConfigItems)
			{
				listConfiguration.Items.Add(item);
				if(item.Id == itemSelectedID)
					listConfiguration.SelectedItem = item;
			}

			if(listConfiguration.Items.Count > 0)
			{
				// If the old selection is gone, for example after a delete, the first
				// configuration is selected.
				if(listConfiguration.SelectedIndex == -1)
					listConfiguration.SelectedIndex = 0;

				buttonConfig.Enabled = true;
			}
			else
			{
				buttonConfig.Enabled = false;
			}
		}
		#endregion Methods 

		#region EventHandlers 

		#region Management Events 
		private void Manager_UpdateInfo(object sender, DisplayInfoEventArgs e)
		{
			labelInfo.Text = e.Value;
			// Run calls the manager synchronously from a button click, so pumping messages here
			// lets the label repaint and the cancel button receive clicks.
			System.Windows.Forms.Application.DoEvents();
		}
	
		private void Manager_UpdateProgressBar(object sender, ProgressBarInfoEventArgs e)
		{
			// Maximum is set before Value, so a value above the old maximum does not throw.
			if(progressBarMain.Maximum != e.max)
				progressBarMain.Maximum  = e.max;
			progressBarMain.Value = e.value;
			e.Cancel = _ImportCanceled;
			System.Windows.Forms.Application.DoEvents();
		}

        private void Manager_UpdateList(object sender, DisplayInfoEventArgs e)
        {
            _DisplayValue = e.Value;

            // Marshals to the UI thread when the event is raised from another thread;
            // _DisplayValue is written before the call.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateListThreadSafe));
            }
            else
            {
                this.UpdateListThreadSafe();
            }
        }

        private void UpdateListThreadSafe()
        {
            ListInfo.Items.Add(_DisplayValue);
            // Selecting the last item scrolls the list to the newest message.
            ListInfo.SelectedIndex = ListInfo.Items.Count - 1;
            ListInfo.Refresh();
            System.Windows.Forms.Application.DoEvents();
        }
		#endregion

		private void buttonImport_Click(object sender, EventArgs e)
		{
			if(SelectedConfiguration == null)
			{
				MessageBox.Show(this, Properties.Resources.NoConfigurationSelected, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (MessageBox.Show(Properties.Resources.ImportData,Properties.Resources.Information,MessageBoxButtons.YesNo)==DialogResult.Yes)
			{
				// A true result from Run is reported as cancelled, and false as done.
				if (Run(false)==true)
					Application.MessageBox(Properties.Resources.MigrationCancelled);
				else
					Application.MessageBox(Properties.Resources.MigrationDone);
			}
		}

		private void buttonTest_Click(object sender, EventArgs e)
		{
			if(SelectedConfiguration == null)
			{
				MessageBox.Show(this, Properties.Resources.NoConfigurationSelected, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (Run(true)==true)
					Application.MessageBox(Properties.Resources.TestCancelled);
			else
				Application.MessageBox(Properties.Resources.TestDone);
		}

		bool Run(bool testmode)
		{
			_ImportCanceled = false;
			labelInfo.Text = "";
			buttonCancelImport.Visible = true;
			// Disables both panels and the test button; the cancel button sits outside them and
			// stays usable.
			this.Lock(true);

			ListInfo.Items.Clear();

			// The directory is saved to the document settings before the run starts, whatever the
			// run's outcome.
			Document.Settings.Write("TB2TB", "TempDirectory", Dependency.CurrentUser,TempDirectoryTextBox.Text);            

			_Manager.TempDirectory = TempDirectoryTextBox.DirectoryName;
			_Manager.GatherSchemaStatistics = checkBoxGatherSchemaStatistics.Checked;

            // Stays true when HandleException deals with an exception, so the caller reports that
            // run as cancelled.
            bool error = true;
			try
			{
				error = _Manager.Run(SelectedConfiguration, testmode);

			}
				
			catch(System.Exception ex)
			{
				// Exceptions that HandleException does not handle are rethrown once finally has
				// unlocked the form.
				if(!ex.HandleException(_Manager.TargetDocument, this.Text))
					throw;
			}
			finally
			{
				this.Lock(false);
				buttonCancelImport.Visible = false;
			}           
            return error;
		}

		private void Lock(bool status)
		{
			panelInput.Enabled = !status;
			panelButtons.Enabled=!status;
			buttonTest.Enabled=!status;
		}

		/// <summary>
		/// Close the form
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{

			Close();

		}

		/// <summary>
		/// Null when the combo box has no selection.
		/// </summary>
		private ConfigItem SelectedConfiguration
		{
			get
			{
				return (ConfigItem)listConfiguration.SelectedItem;
			}
		}
		private void buttonConfig_Click(object sender, EventArgs e)
		{
			// Passes false here, and true from buttonAddConfiguration for a newly created item.
			Configuration f = new Configuration(_Manager, SelectedConfiguration, false);
			// Rebuilds the list when the dialog closes so that edited items show up.
			f.FormClosed += new FormClosedEventHandler(f_FormClosed);
			f.ShowDialogModalOnlyToOwner(this);
		}

		private void buttonAddConfiguration_Click(object sender, EventArgs e)
		{
			//------------------- Recherche d'un nom unique pour la configuration
			string name = "";
			int count = 0;
			// Tries suffix 1, 2 and so on until the name is free; if the names ending in 1 and 2
			// exist, the new one ends in 3.
			do
			{
				count++;
				name = Properties.Resources.MappingDefinitionXY + count.ToString();
			}while(_Manager.ConfigItems.Contains(name));

			ConfigItem item = _Manager.ConfigItems.Add(name);

			RefreshConfigList();

			// Selects the new item so that SelectedConfiguration hands it to the dialog.
			listConfiguration.SelectedItem = item;

			Configuration f = new Configuration(_Manager, SelectedConfiguration, true);
			f.FormClosed += new FormClosedEventHandler(f_FormClosed);
			f.ShowDialogModalOnlyToOwner(this);
		}

		private void f_FormClosed(object sender, FormClosedEventArgs e)
		{
			RefreshConfigList();
		}

		private void buttonDeleteConfiguration_Click(object sender, EventArgs e)
		{
			// The last remaining configuration cannot be deleted.
			if(listConfiguration.Items.Count > 1)
			{
				ConfigItem Item = (ConfigItem)listConfiguration.SelectedItem;

				if(TaskDialog.Show(Properties.Resources.MsgboxDeleteMappingDefinintionText, Properties.Resources.MsgboxDeleteMappingDefinintionTitle, Forms.Desktop.TaskDialogButtons.YesNo, Forms.Desktop.TaskDialogIcons.None) == Forms.Desktop.TaskDialogResult.Yes)
					_Manager.ConfigItems.Remove(Item);

				RefreshConfigList();
			}
			else
			{
				Application.MessageBox(Properties.Resources.AtLeastOneConfigurationIsNeeded);
			}

		}

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Properties.Resources.help_MigrationForm);
        }

		private void buttonCancelImport_Click(object sender, EventArgs e)
		{
			// Only sets the flag; the manager sees it through Cancel on its next progress event.
			_ImportCanceled = true;
			buttonCancelImport.Visible = false;
		}

		private void MigrationForm_Load(object sender, EventArgs e)
		{
			Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
		}

		#endregion EventHandlers 

		#region Windows Form Designer generated code

		/// <summary>
		/// Layout values come from the form's resources; panelInput and panelButtons hold the
		/// controls that Lock disables during a run.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MigrationForm));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonTest = new System.Windows.Forms.Button();
			this.buttonDeleteConfiguration = new System.Windows.Forms.Button();
			this.buttonAddConfiguration = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.listConfiguration = new System.Windows.Forms.ComboBox();
			this.buttonConfig = new System.Windows.Forms.Button();
			this.LabelTempPath = new System.Windows.Forms.Label();
			this.TempDirectoryTextBox = new Autodesk.Map.IM.Forms.Desktop.Controls.DirectoryTextBox();
			this.ListInfo = new System.Windows.Forms.ListBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.progressBarMain = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
			this.panelInput = new System.Windows.Forms.Panel();
			this.checkBoxGatherSchemaStatistics = new System.Windows.Forms.CheckBox();
			this.buttonCancelImport = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.panelInput.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonImport);
			this.panelButtons.Controls.Add(this.buttonHelp);
			this.panelButtons.Controls.Add(this.buttonClose);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// buttonImport
			// 
			resources.ApplyResources(this.buttonImport, "buttonImport");
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonTest
			// 
			resources.ApplyResources(this.buttonTest, "buttonTest");
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.UseVisualStyleBackColor = true;
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			// 
			// buttonDeleteConfiguration
			// 
			resources.ApplyResources(this.buttonDeleteConfiguration, "buttonDeleteConfiguration");
			this.buttonDeleteConfiguration.Name = "buttonDeleteConfiguration";
			this.buttonDeleteConfiguration.UseVisualStyleBackColor = true;
			this.buttonDeleteConfiguration.Click += new System.EventHandler(this.buttonDeleteConfiguration_Click);
			// 
			// buttonAddConfiguration
			// 
			resources.ApplyResources(this.buttonAddConfiguration, "buttonAddConfiguration");
			this.buttonAddConfiguration.Name = "buttonAddConfiguration";
			this.buttonAddConfiguration.UseVisualStyleBackColor = true;
			this.buttonAddConfiguration.Click += new System.EventHandler(this.buttonAddConfiguration_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// listConfiguration
			// 
			this.listConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listConfiguration.FormattingEnabled = true;
			resources.ApplyResources(this.listConfiguration, "listConfiguration");
			this.listConfiguration.Name = "listConfiguration";
			// 
			// buttonConfig
			// 
			resources.ApplyResources(this.buttonConfig, "buttonConfig");
			this.buttonConfig.Name = "buttonConfig";
			this.buttonConfig.UseVisualStyleBackColor = true;
			this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
			// 
			// LabelTempPath
			// 
			resources.ApplyResources(this.LabelTempPath, "LabelTempPath");
			this.LabelTempPath.Name = "LabelTempPath";
			// 
			// TempDirectoryTextBox
			// 
			this.TempDirectoryTextBox.DirectoryName = "";
			this.TempDirectoryTextBox.InitialDirectory = null;
			resources.ApplyResources(this.TempDirectoryTextBox, "TempDirectoryTextBox");
			this.TempDirectoryTextBox.Name = "TempDirectoryTextBox";
			// 
			// ListInfo
			// 
			this.ListInfo.FormattingEnabled = true;
			resources.ApplyResources(this.ListInfo, "ListInfo");
			this.ListInfo.Name = "ListInfo";
			// 
			// labelInfo
			// 
			resources.ApplyResources(this.labelInfo, "labelInfo");
			this.labelInfo.Name = "labelInfo";
			// 
			// progressBarMain
			// 
			resources.ApplyResources(this.progressBarMain, "progressBarMain");
			this.progressBarMain.Name = "progressBarMain";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lineLabel1
			// 
			resources.ApplyResources(this.lineLabel1, "lineLabel1");
			this.lineLabel1.LineColor = System.Drawing.Color.Gray;
			this.lineLabel1.LineWidth = 1F;
			this.lineLabel1.Name = "lineLabel1";
			this.lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
			this.lineLabel1.TextColor = System.Drawing.Color.Blue;
			// 
			// panelInput
			// 
			this.panelInput.Controls.Add(this.checkBoxGatherSchemaStatistics);
			this.panelInput.Controls.Add(this.buttonConfig);
			this.panelInput.Controls.Add(this.buttonAddConfiguration);
			this.panelInput.Controls.Add(this.TempDirectoryTextBox);
			this.panelInput.Controls.Add(this.LabelTempPath);
			this.panelInput.Controls.Add(this.listConfiguration);
			this.panelInput.Controls.Add(this.buttonDeleteConfiguration);
			this.panelInput.Controls.Add(this.label3);
			resources.ApplyResources(this.panelInput, "panelInput");
			this.panelInput.Name = "panelInput";
			// 
			// checkBoxGatherSchemaStatistics
			// 
			resources.ApplyResources(this.checkBoxGatherSchemaStatistics, "checkBoxGatherSchemaStatistics");
			this.checkBoxGatherSchemaStatistics.Checked = true;
			this.checkBoxGatherSchemaStatistics.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxGatherSchemaStatistics.Name = "checkBoxGatherSchemaStatistics";
			this.checkBoxGatherSchemaStatistics.UseVisualStyleBackColor = true;
			// 
			// buttonCancelImport
			// 
			resources.ApplyResources(this.buttonCancelImport, "buttonCancelImport");
			this.buttonCancelImport.Name = "buttonCancelImport";
			this.buttonCancelImport.UseVisualStyleBackColor = true;
			this.buttonCancelImport.Click += new System.EventHandler(this.buttonCancelImport_Click);
			// 
			// MigrationForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.buttonCancelImport);
			this.Controls.Add(this.panelInput);
			this.Controls.Add(this.progressBarMain);
			this.Controls.Add(this.ListInfo);
			this.Controls.Add(this.lineLabel1);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MigrationForm";
			this.Load += new System.EventHandler(this.MigrationForm_Load);
			this.panelButtons.ResumeLayout(false);
			this.panelInput.ResumeLayout(false);
			this.panelInput.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
