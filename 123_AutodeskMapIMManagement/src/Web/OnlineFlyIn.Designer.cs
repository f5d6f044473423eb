using System;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Management.Web
{
	/// <summary>
	/// DocumentFlyIn holds documents explorer in desktop mode.
	/// </summary>
	public partial class OnlineFlyIn : DocumentFlyIn
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public OnlineFlyIn()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Text = Properties.Resources.DocumentExplorerWeb;
		}
		#endregion

		#region Static methods	

		/// <summary>
		/// Gets document view DocumentViewFlyIn instance of document.
		/// </summary>
		/// <param name="document">
		/// Document.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// document = null.
		/// </exception>
		public static OnlineFlyIn GetInstance(Autodesk.Map.IM.Forms.Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			foreach (Autodesk.Map.IM.Forms.PlugIn br in document.PlugIns)
			{
				var r = br.PlugInObject as OnlineFlyIn;
				if (r != null)
				{
					return r;
				}
			}
			return null;
		}

		public override string PictureFile()
		{
			return "DocumentExplorer";
		}

		private void OnlineFlyIn_Load(object sender, EventArgs e)
		{
			if (IsDesktop)
			{
				Dock = System.Windows.Forms.DockStyle.Fill;
			}
			Fill = true;

			var d = Application.Connection.Documents[Document.Name];
			if (d != null)
			{
				d.TBConnection = Document.Connection;
				dvc.Document = Document;
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineFlyIn));
			this.dvc = new OnlineDocumentViewControl();
			// 
			// dvc
			// 
			this.dvc.AutoScroll = false;
			this.dvc.ContainerName = "Panel";
			this.dvc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dvc.Document = null;
			this.dvc.Enabled = false;
			this.dvc.Init = false;
			resources.ApplyResources(this.dvc, "dvc");
			this.dvc.TabIndex = 1;
			this.dvc.TabStop = false;
			this.dvc.UserRelevant = true;
			// 
			// OnlineFlyIn
			// 
			this.ContainerName = "OnlineFlyIn";
			this.Controls.Add(this.dvc);
			this.Exclusive = true;
			this.Fill = true;
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.OnlineFlyIn_Load);
		}
		#endregion

		private OnlineDocumentViewControl dvc;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	}
}
