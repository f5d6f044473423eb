namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
	partial class DocumentOptionPage
	{
		/// <summary>
		/// Builds the page: an outer group box holding a heading label at the top and the tab control
		/// that the constructor fills with the module's tab pages; the page loads and saves its options
		/// on the option dialog's Load and Unload.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxOuter = new Autodesk.Map.IM.Forms.GroupBox();
			this.tabControlOptions = new Autodesk.Map.IM.Forms.TabControl();
			this.label1 = new Autodesk.Map.IM.Forms.Label();
			// 
			// tabControlOptions
			// 
			this.tabControlOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			// 
			// groupBoxOuter
			// 
			this.groupBoxOuter.Controls.Add(this.tabControlOptions);
			this.groupBoxOuter.Controls.Add(this.label1);
			this.groupBoxOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// DocumentOptionPage
			// 
			this.ContainerName = "tabControlOptions";
			this.Controls.Add(this.groupBoxOuter);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Load += new System.EventHandler(this.DocumentOptionPageLoad);
			this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.DocumentOptionPageUnload);
		}
	}
}
