/*
 * A user control shows a collection of resource records in a three-column details list: name,
 * localized type and folder name. Assigning Resources clears the list and rebuilds it from the new
 * collection. ConnectionEventArgs wraps one SiteConnection given to its constructor and exposes it
 * read-only.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	[ToolboxItem (false)]
	public class ResourceListView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeaderResourceName;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.ComponentModel.Container components = null;

		private System.Collections.ICollection	resources;

		public ResourceListView()
		{
			InitializeComponent();
		}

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

		#region Designer Generated Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResourceListView));
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeaderResourceName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.AccessibleDescription = resources.GetString("listView1.AccessibleDescription");
			this.listView1.AccessibleName = resources.GetString("listView1.AccessibleName");
			this.listView1.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView1.Alignment")));
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView1.Anchor")));
			this.listView1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView1.BackgroundImage")));
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderResourceName,
																						this.columnHeaderType,
																						this.columnHeaderLocation});
			this.listView1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView1.Dock")));
			this.listView1.Enabled = ((bool)(resources.GetObject("listView1.Enabled")));
			this.listView1.Font = ((System.Drawing.Font)(resources.GetObject("listView1.Font")));
			this.listView1.GridLines = true;
			this.listView1.HideSelection = false;
			this.listView1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView1.ImeMode")));
			this.listView1.LabelWrap = ((bool)(resources.GetObject("listView1.LabelWrap")));
			this.listView1.Location = ((System.Drawing.Point)(resources.GetObject("listView1.Location")));
			this.listView1.Name = "listView1";
			this.listView1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView1.RightToLeft")));
			this.listView1.Size = ((System.Drawing.Size)(resources.GetObject("listView1.Size")));
			this.listView1.TabIndex = ((int)(resources.GetObject("listView1.TabIndex")));
			this.listView1.Text = resources.GetString("listView1.Text");
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.Visible = ((bool)(resources.GetObject("listView1.Visible")));
			// 
			// columnHeaderResourceName
			// 
			this.columnHeaderResourceName.Text = resources.GetString("columnHeaderResourceName.Text");
			this.columnHeaderResourceName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderResourceName.TextAlign")));
			this.columnHeaderResourceName.Width = ((int)(resources.GetObject("columnHeaderResourceName.Width")));
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = resources.GetString("columnHeaderType.Text");
			this.columnHeaderType.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderType.TextAlign")));
			this.columnHeaderType.Width = ((int)(resources.GetObject("columnHeaderType.Width")));
			// 
			// columnHeaderLocation
			// 
			this.columnHeaderLocation.Text = resources.GetString("columnHeaderLocation.Text");
			this.columnHeaderLocation.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderLocation.TextAlign")));
			this.columnHeaderLocation.Width = ((int)(resources.GetObject("columnHeaderLocation.Width")));
			// 
			// ResourceListView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.listView1);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ResourceListView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		[DefaultValue(null)]
		[Description("The list of resources")]
		public System.Collections.ICollection Resources
		{
			get { return this.resources;}
			set
			{ 
				this.resources = value;
				// The list is cleared before the null check, so assigning null leaves it empty.
				this.listView1.Items.Clear();

				if (this.resources != null)
				{
					// foreach casts every element to ResourceInfo, so the collection must hold
					// only that type.
					foreach (ResourceInfo info in this.resources)
					{
						ListViewItem item = new ListViewItem(info.Name);
						// The type column is looked up by the key "SiteExplorer.ResourceType" with
						// the ResourceType's ToString text appended directly, with no separator.
						item.SubItems.Add(SiteLocalizedStrings.GetString("SiteExplorer.ResourceType"
							+ info.ResourceType.ToString()));
						item.SubItems.Add(info.FolderName);
						this.listView1.Items.Add(item);
					}
				}
			}
		}

	}

	/// <summary>
	/// The arguments passed in a ConnectionChanged event.
	/// </summary>
	public class ConnectionEventArgs
	{
		public ConnectionEventArgs(SiteConnection connection)
		{
			this.connection = connection;
		}

		public SiteConnection SiteConnection
		{
			get { return this.connection;}
		}

		private SiteConnection connection;
	}
}
