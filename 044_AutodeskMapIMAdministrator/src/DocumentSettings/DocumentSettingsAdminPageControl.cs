/*
 * An administrator page that shows document settings beside a panel of connected users. On Load it
 * takes its caption and menu text from resources. On first activation it passes the page's
 * Document to the DocumentSettingsControl and the document's connection to the
 * ConnectedUsersPanel, so neither is bound before the page is shown. On Unload it disposes the
 * settings control. The Saved and Canceled events of the settings control are subscribed with
 * handlers that do nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms;
using Panel = System.Windows.Forms.Panel;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
	public class DocumentSettingsAdminPageControl : DocumentAdminPage
	{
		#region Private member vars
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox;
		private DocumentSettingsControl documentSettingsControl;
        private Panel panelAll;
        private Panel panelContent;
		/// <summary>
		/// InitializeComponent sets its TBConnection to null; it stays null until first activation.
		/// </summary>
		private ConnectedUsersPanel connectedUsersPanel;
		#endregion

		#region Constructor
		public DocumentSettingsAdminPageControl()
		{
			// set doc setting changed event
			InitializeComponent();

			// Both handlers have empty bodies, so saving or cancelling in the settings control
			// changes nothing on this page.
			documentSettingsControl.Saved += new EventHandler(documentSettingsControl1_Saved);
			documentSettingsControl.Canceled += new EventHandler(documentSettingsControl1_Canceled);
		}
		#endregion

		#region DocumentSettingsControl event handler methods

		void documentSettingsControl1_Canceled(object sender, EventArgs e)
		{
		}

		void documentSettingsControl1_Saved(object sender, EventArgs e)
		{
		}

		#endregion

		private void DocumentAdminMainPageControl_Load(object sender, System.EventArgs e)
		{
			this.Text = Autodesk.Map.IM.Administrator.Properties.Resources.Settings;
			this.MenuItemText = Autodesk.Map.IM.Administrator.Properties.Resources.MenuItemSettings;
		}

		/// <summary>
		/// Initializes the rest - on first activation.
		/// </summary>
		private void DocumentAdminMainPageControl_ActivatedFirstTime(object sender, System.EventArgs e)
		{
			// Binding waits for first activation rather than the constructor; the Document used
			// here is the page's own.
			documentSettingsControl.Init(Document);
			connectedUsersPanel.TBConnection = Document.Connection;
		}

		
		private void DocumentAdminMainPageControl_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
		{
			// The settings control is disposed when the page unloads, separately from the Dispose
			// override below.
			documentSettingsControl.Dispose();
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

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentSettingsAdminPageControl));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.panelAll = new System.Windows.Forms.Panel();
			this.panelContent = new System.Windows.Forms.Panel();
			this.documentSettingsControl = new Autodesk.Map.IM.Administrator.DocumentSettings.DocumentSettingsControl();
			this.connectedUsersPanel = new Autodesk.Map.IM.Administrator.ConnectedUsersPanel();
			this.groupBox.SuspendLayout();
			this.panelAll.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.panelAll);
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// panelAll
			// 
			resources.ApplyResources(this.panelAll, "panelAll");
			this.panelAll.Controls.Add(this.panelContent);
			this.panelAll.Controls.Add(this.connectedUsersPanel);
			this.panelAll.Name = "panelAll";
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.documentSettingsControl);
			resources.ApplyResources(this.panelContent, "panelContent");
			this.panelContent.Name = "panelContent";
			// 
			// documentSettingsControl
			// 
			resources.ApplyResources(this.documentSettingsControl, "documentSettingsControl");
			this.documentSettingsControl.Name = "documentSettingsControl";
			// 
			// connectedUsersPanel
			// 
			resources.ApplyResources(this.connectedUsersPanel, "connectedUsersPanel");
			this.connectedUsersPanel.Name = "connectedUsersPanel";
			this.connectedUsersPanel.TBConnection = null;
			// 
			// DocumentSettingsAdminPageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.groupBox);
			this.Name = "DocumentSettingsAdminPageControl";
			this.Load += new System.EventHandler(this.DocumentAdminMainPageControl_Load);
			this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.DocumentAdminMainPageControl_Unload);
			this.ActivatedFirstTime += new System.EventHandler(this.DocumentAdminMainPageControl_ActivatedFirstTime);
			this.groupBox.ResumeLayout(false);
			this.panelAll.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
