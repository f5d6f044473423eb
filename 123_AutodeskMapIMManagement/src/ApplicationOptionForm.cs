/*
 * An options page for two per-user flags: the generic double-click and the feature-class info
 * display. On Load it copies both stored values from Settings into the check boxes. On Unload,
 * unless the unload was cancelled, it writes the check box states back. The CheckedChanged handler
 * is attached only after the stored value has been loaded, so filling the box from storage does
 * not raise the reopen hint.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Management
{
	/// <summary>
	/// Summary description for ApplicationOptionForm.
	/// </summary>
	public partial class ApplicationOptionForm : ApplicationOptionPage
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public ApplicationOptionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Declares the layout as designed at the standard DPI and scales by DPI, then lays out
			// again so the scaled sizes take effect.
			AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			PerformLayout();

			// The page title is taken from the resources and reused as the group box caption.
			Text = Properties.Resources.DocumentExplorer;
			groupBoxMain.Text = Text;

			this.HelpContext = Properties.Resources.help_ApplicationOptionForm;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationOptionForm));
			this.cbxDoubleClickGeneric = new System.Windows.Forms.CheckBox();
			this.groupBoxMain = new System.Windows.Forms.GroupBox();
			this.cbxDisplayFCInfo = new System.Windows.Forms.CheckBox();
			this.groupBoxMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxDoubleClickGeneric
			// 
			resources.ApplyResources(this.cbxDoubleClickGeneric, "cbxDoubleClickGeneric");
			this.cbxDoubleClickGeneric.Name = "cbxDoubleClickGeneric";
			// 
			// groupBoxMain
			// 
			this.groupBoxMain.Controls.Add(this.cbxDisplayFCInfo);
			this.groupBoxMain.Controls.Add(this.cbxDoubleClickGeneric);
			resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
			this.groupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxMain.Name = "groupBoxMain";
			this.groupBoxMain.TabStop = false;
			// 
			// cbxDisplayFCInfo
			// 
			resources.ApplyResources(this.cbxDisplayFCInfo, "cbxDisplayFCInfo");
			this.cbxDisplayFCInfo.Checked = true;
			this.cbxDisplayFCInfo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxDisplayFCInfo.Name = "cbxDisplayFCInfo";
			// 
			// ApplicationOptionForm
			// 
			this.Controls.Add(this.groupBoxMain);
			this.MinimumSize = new System.Drawing.Size(505, 107);
			this.Name = "ApplicationOptionForm";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(ApplicationOptionForm_Load);
			this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(ApplicationOptionForm_Unload);
			this.groupBoxMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Events

		private void ApplicationOptionForm_Load(object sender, System.EventArgs e)
		{
			cbxDoubleClickGeneric.Checked = Settings.GenericDoubleClick(Application);
			cbxDisplayFCInfo.Checked = Settings.DisplayFCInfo(Application);
			// Attached after the assignment above, so only later changes reach the handler.
			cbxDisplayFCInfo.CheckedChanged += new System.EventHandler(cbxDisplayFCInfo_CheckedChanged);
		}

		private void ApplicationOptionForm_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
		{
			// A cancelled unload writes nothing and leaves both stored settings as they were.
			if(!e.Cancel)
			{
				Settings.GenericDoubleClick(Application, cbxDoubleClickGeneric.Checked);
				Settings.DisplayFCInfo(Application, cbxDisplayFCInfo.Checked);
			}
		}
		#endregion

		#region Private members

		private System.Windows.Forms.CheckBox cbxDoubleClickGeneric;
		private System.Windows.Forms.GroupBox groupBoxMain;
		private System.Windows.Forms.CheckBox cbxDisplayFCInfo;
		#endregion

		private void cbxDisplayFCInfo_CheckedChanged(object sender, EventArgs e)
		{
			// Asks the base page to show its reopen hint, as the info display change is not
			// applied to what is already open.
			ActivateReopenHint();
		}
	}
}
