/*
 * Options page that adds a cross-section tab to its tab control and shows itself only when an
 * electric explorer is registered with the ElectricHelper for the document's connection, which the
 * NA fly-in does in its load handler. The explorer, the settings object and the tab page are each
 * looked up or created on first access and then cached. The settings are the all-users set:
 * unloading the page saves them and resetting reloads them.
 */
using System;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Settings;
#pragma warning disable 618
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms.OptionsPage
{
	public class ElectricExplorerDocumentOptionPage : DocumentOptionPage
	{
		#region Fields

		private Autodesk.Map.IM.Forms.TabPage crossSectionTab;
		private IElectricExplorer electricExplorer;
		private ElectricNASettings settings;
		private Autodesk.Map.IM.Forms.Label label2;
		private Autodesk.Map.IM.Forms.GroupBox groupBox1;
		private Autodesk.Map.IM.Forms.TabControl tabControl;

		#endregion

		#region Properties

		internal Autodesk.Map.IM.Forms.TabPage CrossSectionTab
		{
			get
			{
				if (this.crossSectionTab == null)
				{
					this.crossSectionTab = new ElectricExplorerCrossSectionTabPage(this);
				}
				return this.crossSectionTab;
			}
		}

		internal IElectricExplorer ElectricExplorer
		{
			get
			{
				// A null lookup is not cached, so each later access asks the helper again until an
				// explorer has been registered.
				if (this.electricExplorer == null)
				{
					// this OptionPage should only be called for WebElectricExplorerDocumentFlyIn
					ElectricHelper helper = ElectricHelper.GetInstance(this.Document.Connection);
					this.electricExplorer = helper.ElectricExplorer;
				}
				return this.electricExplorer;
			}
		}

		internal ElectricNASettings Settings
		{
			get
			{
				// Fetched lazily, so the constructor never touches the document connection; the
				// all-users scope here matches the Save and LoadSettings calls below.
				if (this.settings == null)
				{
					this.settings = ElectricNASettings.GetInstance(Document.Connection, Dependency.AllUsers);
				}
				return this.settings;
			}
		}

		#endregion

		#region Constructor

		public ElectricExplorerDocumentOptionPage()
		{
			this.InitializeComponent();

			// Reading CrossSectionTab here creates the tab page once, passing this page to its
			// constructor.
			this.tabControl.TabPages.Add(this.CrossSectionTab);

			this.Load += new System.EventHandler(this.ElectricExplorerDocumentOptionPage_Load);
			this.Reset += new System.EventHandler(this.ElectricExplorerDocumentOptionPage_Reset);
			this.Unload += new UnloadEventHandler(this.ElectricExplorerDocumentOptionPage_Unload);
		}

		#endregion

		public override bool LicenseAvailable()
		{
			return this.ElectricExplorer != null;
		}

		#region Events

		private void ElectricExplorerDocumentOptionPage_Load(object sender, System.EventArgs e)
		{
			this.ReLayoutUnderHiPPI();

            Text = Resources.ElectricNAOptionPageTitle;

            // The page is hidden rather than failing when no explorer is registered;
            // LicenseAvailable uses the same test.
            this.Visible = (this.ElectricExplorer != null);

            this.HelpContext = Resources.help_ElectricNAOptionPage;
            this.HelpUrl = Resources.help_ElectricNAOptionPage;
		}

		private void ElectricExplorerDocumentOptionPage_Unload(object sender, CancelEventArgs e)
		{
			this.Settings.Save(Dependency.AllUsers);
		}

		private void ElectricExplorerDocumentOptionPage_Reset(object sender, EventArgs e)
		{
			this.Settings.LoadSettings(Dependency.AllUsers);
		}
		#endregion

		#region Windows Forms Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerDocumentOptionPage));
			this.tabControl = new Autodesk.Map.IM.Forms.TabControl();
			this.label2 = new Autodesk.Map.IM.Forms.Label();
			this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
			// 
			// tabControl
			// 
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.tabControl, "tabControl");
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			resources.ApplyResources(this.label2, "label2");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tabControl);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this.groupBox1, "groupBox1");

			this.ContainerName = "tabControl";
			this.Controls.Add(this.groupBox1);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(this, "$this");
		}
		#endregion
	}
}
