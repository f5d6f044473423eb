/*
 * Hosts the base map editor: a scales control beside a panel that splits a layer tree from a
 * properties area holding separate layer and group editors. Assigning MapDefInfo hands one model
 * object to every child control. Selecting a tree node shows the editor that matches the node's
 * Tag and hides the other. The public methods pass editing and scale-link requests through to the
 * child controls.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Gis.Forms;
using OSG = OSGeo.MisaLor;
namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public class BaseMap : UserControl
    {
        private System.Windows.Forms.Panel panelLayerListAndProperties;
        private System.Windows.Forms.Panel panelBaseMapLayerList;
        private System.Windows.Forms.Splitter splitterListProps;
        private BaseMapScales baseMapScales;
        private BaseMapLayersList baseMapLayersList;
        private System.Windows.Forms.Panel panelProperties;
        private BaseMapGroupProperties baseMapGroupProperties;
        private BaseMapLayerProperties baseMapLayerProperties;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds all the internal model information for this map
		/// </summary>
		private MapDefInfo mapDefInfo;

        public BaseMap()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, since baseMapLayersList is only created there and
            // is null before it.
            baseMapLayersList.LayersTreeView.AfterSelect += new TreeViewEventHandler(LayersTreeView_AfterSelect);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on explicit disposal, not on the finalizer path.
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseMap));
            this.panelLayerListAndProperties = new System.Windows.Forms.Panel();
            this.panelProperties = new System.Windows.Forms.Panel();
            this.baseMapLayerProperties = new Autodesk.MisaLor.Studio.UI.MapEditor.BaseMapLayerProperties();
            this.baseMapGroupProperties = new Autodesk.MisaLor.Studio.UI.MapEditor.BaseMapGroupProperties();
            this.splitterListProps = new System.Windows.Forms.Splitter();
            this.panelBaseMapLayerList = new System.Windows.Forms.Panel();
            this.baseMapLayersList = new Autodesk.MisaLor.Studio.UI.MapEditor.BaseMapLayersList();
            this.baseMapScales = new Autodesk.MisaLor.Studio.UI.MapEditor.BaseMapScales();
            this.panelLayerListAndProperties.SuspendLayout();
            this.panelProperties.SuspendLayout();
            this.panelBaseMapLayerList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLayerListAndProperties
            // 
            this.panelLayerListAndProperties.AccessibleDescription = resources.GetString("panelLayerListAndProperties.AccessibleDescription");
            this.panelLayerListAndProperties.AccessibleName = resources.GetString("panelLayerListAndProperties.AccessibleName");
            this.panelLayerListAndProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelLayerListAndProperties.Anchor")));
            this.panelLayerListAndProperties.AutoScroll = ((bool)(resources.GetObject("panelLayerListAndProperties.AutoScroll")));
            this.panelLayerListAndProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelLayerListAndProperties.AutoScrollMargin")));
            this.panelLayerListAndProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelLayerListAndProperties.AutoScrollMinSize")));
            this.panelLayerListAndProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelLayerListAndProperties.BackgroundImage")));
            this.panelLayerListAndProperties.Controls.Add(this.panelProperties);
            this.panelLayerListAndProperties.Controls.Add(this.splitterListProps);
            this.panelLayerListAndProperties.Controls.Add(this.panelBaseMapLayerList);
            this.panelLayerListAndProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelLayerListAndProperties.Dock")));
            this.panelLayerListAndProperties.Enabled = ((bool)(resources.GetObject("panelLayerListAndProperties.Enabled")));
            this.panelLayerListAndProperties.Font = ((System.Drawing.Font)(resources.GetObject("panelLayerListAndProperties.Font")));
            this.panelLayerListAndProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelLayerListAndProperties.ImeMode")));
            this.panelLayerListAndProperties.Location = ((System.Drawing.Point)(resources.GetObject("panelLayerListAndProperties.Location")));
            this.panelLayerListAndProperties.Name = "panelLayerListAndProperties";
            this.panelLayerListAndProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelLayerListAndProperties.RightToLeft")));
            this.panelLayerListAndProperties.Size = ((System.Drawing.Size)(resources.GetObject("panelLayerListAndProperties.Size")));
            this.panelLayerListAndProperties.TabIndex = ((int)(resources.GetObject("panelLayerListAndProperties.TabIndex")));
            this.panelLayerListAndProperties.Text = resources.GetString("panelLayerListAndProperties.Text");
            this.panelLayerListAndProperties.Visible = ((bool)(resources.GetObject("panelLayerListAndProperties.Visible")));
            // 
            // panelProperties
            // 
            this.panelProperties.AccessibleDescription = resources.GetString("panelProperties.AccessibleDescription");
            this.panelProperties.AccessibleName = resources.GetString("panelProperties.AccessibleName");
            this.panelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelProperties.Anchor")));
            this.panelProperties.AutoScroll = ((bool)(resources.GetObject("panelProperties.AutoScroll")));
            this.panelProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelProperties.AutoScrollMargin")));
            this.panelProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelProperties.AutoScrollMinSize")));
            this.panelProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelProperties.BackgroundImage")));
            this.panelProperties.Controls.Add(this.baseMapLayerProperties);
            this.panelProperties.Controls.Add(this.baseMapGroupProperties);
            this.panelProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelProperties.Dock")));
            this.panelProperties.Enabled = ((bool)(resources.GetObject("panelProperties.Enabled")));
            this.panelProperties.Font = ((System.Drawing.Font)(resources.GetObject("panelProperties.Font")));
            this.panelProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelProperties.ImeMode")));
            this.panelProperties.Location = ((System.Drawing.Point)(resources.GetObject("panelProperties.Location")));
            this.panelProperties.Name = "panelProperties";
            this.panelProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelProperties.RightToLeft")));
            this.panelProperties.Size = ((System.Drawing.Size)(resources.GetObject("panelProperties.Size")));
            this.panelProperties.TabIndex = ((int)(resources.GetObject("panelProperties.TabIndex")));
            this.panelProperties.Text = resources.GetString("panelProperties.Text");
            this.panelProperties.Visible = ((bool)(resources.GetObject("panelProperties.Visible")));
            // 
            // baseMapLayerProperties
            // 
            this.baseMapLayerProperties.AccessibleDescription = resources.GetString("baseMapLayerProperties.AccessibleDescription");
            this.baseMapLayerProperties.AccessibleName = resources.GetString("baseMapLayerProperties.AccessibleName");
            this.baseMapLayerProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("baseMapLayerProperties.Anchor")));
            this.baseMapLayerProperties.AutoScroll = ((bool)(resources.GetObject("baseMapLayerProperties.AutoScroll")));
            this.baseMapLayerProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("baseMapLayerProperties.AutoScrollMargin")));
            this.baseMapLayerProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("baseMapLayerProperties.AutoScrollMinSize")));
            this.baseMapLayerProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("baseMapLayerProperties.BackgroundImage")));
            this.baseMapLayerProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("baseMapLayerProperties.Dock")));
            this.baseMapLayerProperties.Enabled = ((bool)(resources.GetObject("baseMapLayerProperties.Enabled")));
            this.baseMapLayerProperties.Font = ((System.Drawing.Font)(resources.GetObject("baseMapLayerProperties.Font")));
            this.baseMapLayerProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("baseMapLayerProperties.ImeMode")));
            this.baseMapLayerProperties.Layer = null;
			this.baseMapLayerProperties.Location = ((System.Drawing.Point)(resources.GetObject("baseMapLayerProperties.Location")));
            this.baseMapLayerProperties.MapDefInfo = null;
            this.baseMapLayerProperties.Name = "baseMapLayerProperties";
            this.baseMapLayerProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("baseMapLayerProperties.RightToLeft")));
            this.baseMapLayerProperties.Size = ((System.Drawing.Size)(resources.GetObject("baseMapLayerProperties.Size")));
            this.baseMapLayerProperties.TabIndex = ((int)(resources.GetObject("baseMapLayerProperties.TabIndex")));
            this.baseMapLayerProperties.Visible = ((bool)(resources.GetObject("baseMapLayerProperties.Visible")));
            // 
            // baseMapGroupProperties
            // 
            this.baseMapGroupProperties.AccessibleDescription = resources.GetString("baseMapGroupProperties.AccessibleDescription");
            this.baseMapGroupProperties.AccessibleName = resources.GetString("baseMapGroupProperties.AccessibleName");
            this.baseMapGroupProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("baseMapGroupProperties.Anchor")));
            this.baseMapGroupProperties.AutoScroll = ((bool)(resources.GetObject("baseMapGroupProperties.AutoScroll")));
            this.baseMapGroupProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("baseMapGroupProperties.AutoScrollMargin")));
            this.baseMapGroupProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("baseMapGroupProperties.AutoScrollMinSize")));
            this.baseMapGroupProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("baseMapGroupProperties.BackgroundImage")));
            this.baseMapGroupProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("baseMapGroupProperties.Dock")));
            this.baseMapGroupProperties.Enabled = ((bool)(resources.GetObject("baseMapGroupProperties.Enabled")));
            this.baseMapGroupProperties.Font = ((System.Drawing.Font)(resources.GetObject("baseMapGroupProperties.Font")));
            this.baseMapGroupProperties.Group = null;
            this.baseMapGroupProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("baseMapGroupProperties.ImeMode")));
            this.baseMapGroupProperties.Location = ((System.Drawing.Point)(resources.GetObject("baseMapGroupProperties.Location")));
            this.baseMapGroupProperties.MapDefInfo = null;
            this.baseMapGroupProperties.Name = "baseMapGroupProperties";
            this.baseMapGroupProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("baseMapGroupProperties.RightToLeft")));
            this.baseMapGroupProperties.Size = ((System.Drawing.Size)(resources.GetObject("baseMapGroupProperties.Size")));
            this.baseMapGroupProperties.TabIndex = ((int)(resources.GetObject("baseMapGroupProperties.TabIndex")));
            this.baseMapGroupProperties.Visible = ((bool)(resources.GetObject("baseMapGroupProperties.Visible")));
            // 
            // splitterListProps
            // 
            this.splitterListProps.AccessibleDescription = resources.GetString("splitterListProps.AccessibleDescription");
            this.splitterListProps.AccessibleName = resources.GetString("splitterListProps.AccessibleName");
            this.splitterListProps.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterListProps.Anchor")));
            this.splitterListProps.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterListProps.BackgroundImage")));
            this.splitterListProps.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterListProps.Dock")));
            this.splitterListProps.Enabled = ((bool)(resources.GetObject("splitterListProps.Enabled")));
            this.splitterListProps.Font = ((System.Drawing.Font)(resources.GetObject("splitterListProps.Font")));
            this.splitterListProps.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterListProps.ImeMode")));
            this.splitterListProps.Location = ((System.Drawing.Point)(resources.GetObject("splitterListProps.Location")));
            this.splitterListProps.MinExtra = ((int)(resources.GetObject("splitterListProps.MinExtra")));
            this.splitterListProps.MinSize = ((int)(resources.GetObject("splitterListProps.MinSize")));
            this.splitterListProps.Name = "splitterListProps";
            this.splitterListProps.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterListProps.RightToLeft")));
            this.splitterListProps.Size = ((System.Drawing.Size)(resources.GetObject("splitterListProps.Size")));
            this.splitterListProps.TabIndex = ((int)(resources.GetObject("splitterListProps.TabIndex")));
            this.splitterListProps.TabStop = false;
            this.splitterListProps.Visible = ((bool)(resources.GetObject("splitterListProps.Visible")));
            // 
            // panelBaseMapLayerList
            // 
            this.panelBaseMapLayerList.AccessibleDescription = resources.GetString("panelBaseMapLayerList.AccessibleDescription");
            this.panelBaseMapLayerList.AccessibleName = resources.GetString("panelBaseMapLayerList.AccessibleName");
            this.panelBaseMapLayerList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelBaseMapLayerList.Anchor")));
            this.panelBaseMapLayerList.AutoScroll = ((bool)(resources.GetObject("panelBaseMapLayerList.AutoScroll")));
            this.panelBaseMapLayerList.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelBaseMapLayerList.AutoScrollMargin")));
            this.panelBaseMapLayerList.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelBaseMapLayerList.AutoScrollMinSize")));
            this.panelBaseMapLayerList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelBaseMapLayerList.BackgroundImage")));
            this.panelBaseMapLayerList.Controls.Add(this.baseMapLayersList);
            this.panelBaseMapLayerList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelBaseMapLayerList.Dock")));
            this.panelBaseMapLayerList.Enabled = ((bool)(resources.GetObject("panelBaseMapLayerList.Enabled")));
            this.panelBaseMapLayerList.Font = ((System.Drawing.Font)(resources.GetObject("panelBaseMapLayerList.Font")));
            this.panelBaseMapLayerList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelBaseMapLayerList.ImeMode")));
            this.panelBaseMapLayerList.Location = ((System.Drawing.Point)(resources.GetObject("panelBaseMapLayerList.Location")));
            this.panelBaseMapLayerList.Name = "panelBaseMapLayerList";
            this.panelBaseMapLayerList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelBaseMapLayerList.RightToLeft")));
            this.panelBaseMapLayerList.Size = ((System.Drawing.Size)(resources.GetObject("panelBaseMapLayerList.Size")));
            this.panelBaseMapLayerList.TabIndex = ((int)(resources.GetObject("panelBaseMapLayerList.TabIndex")));
            this.panelBaseMapLayerList.Text = resources.GetString("panelBaseMapLayerList.Text");
            this.panelBaseMapLayerList.Visible = ((bool)(resources.GetObject("panelBaseMapLayerList.Visible")));
            // 
            // baseMapLayersList
            // 
            this.baseMapLayersList.AccessibleDescription = resources.GetString("baseMapLayersList.AccessibleDescription");
            this.baseMapLayersList.AccessibleName = resources.GetString("baseMapLayersList.AccessibleName");
            this.baseMapLayersList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("baseMapLayersList.Anchor")));
            this.baseMapLayersList.AutoScroll = ((bool)(resources.GetObject("baseMapLayersList.AutoScroll")));
            this.baseMapLayersList.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("baseMapLayersList.AutoScrollMargin")));
            this.baseMapLayersList.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("baseMapLayersList.AutoScrollMinSize")));
            this.baseMapLayersList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("baseMapLayersList.BackgroundImage")));
            this.baseMapLayersList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("baseMapLayersList.Dock")));
            this.baseMapLayersList.Enabled = ((bool)(resources.GetObject("baseMapLayersList.Enabled")));
            this.baseMapLayersList.Font = ((System.Drawing.Font)(resources.GetObject("baseMapLayersList.Font")));
            this.baseMapLayersList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("baseMapLayersList.ImeMode")));
            this.baseMapLayersList.Location = ((System.Drawing.Point)(resources.GetObject("baseMapLayersList.Location")));
            this.baseMapLayersList.MapDefInfo = null;
            this.baseMapLayersList.Name = "baseMapLayersList";
            this.baseMapLayersList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("baseMapLayersList.RightToLeft")));
            this.baseMapLayersList.Size = ((System.Drawing.Size)(resources.GetObject("baseMapLayersList.Size")));
            this.baseMapLayersList.TabIndex = ((int)(resources.GetObject("baseMapLayersList.TabIndex")));
            this.baseMapLayersList.Visible = ((bool)(resources.GetObject("baseMapLayersList.Visible")));
            // 
            // baseMapScales
            // 
            this.baseMapScales.AccessibleDescription = resources.GetString("baseMapScales.AccessibleDescription");
            this.baseMapScales.AccessibleName = resources.GetString("baseMapScales.AccessibleName");
            this.baseMapScales.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("baseMapScales.Anchor")));
            this.baseMapScales.AutoScroll = ((bool)(resources.GetObject("baseMapScales.AutoScroll")));
            this.baseMapScales.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("baseMapScales.AutoScrollMargin")));
            this.baseMapScales.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("baseMapScales.AutoScrollMinSize")));
            this.baseMapScales.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("baseMapScales.BackgroundImage")));
            this.baseMapScales.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("baseMapScales.Dock")));
            this.baseMapScales.Enabled = ((bool)(resources.GetObject("baseMapScales.Enabled")));
            this.baseMapScales.Font = ((System.Drawing.Font)(resources.GetObject("baseMapScales.Font")));
            this.baseMapScales.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("baseMapScales.ImeMode")));
            this.baseMapScales.Location = ((System.Drawing.Point)(resources.GetObject("baseMapScales.Location")));
            this.baseMapScales.MapDefInfo = null;
            this.baseMapScales.Name = "baseMapScales";
            this.baseMapScales.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("baseMapScales.RightToLeft")));
            this.baseMapScales.Size = ((System.Drawing.Size)(resources.GetObject("baseMapScales.Size")));
            this.baseMapScales.TabIndex = ((int)(resources.GetObject("baseMapScales.TabIndex")));
            this.baseMapScales.Visible = ((bool)(resources.GetObject("baseMapScales.Visible")));
            // 
            // BaseMap
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelLayerListAndProperties);
            this.Controls.Add(this.baseMapScales);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BaseMap";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.panelLayerListAndProperties.ResumeLayout(false);
            this.panelProperties.ResumeLayout(false);
            this.panelBaseMapLayerList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Public Properties

		public BaseMapLayerProperties LayerProperties
		{
			get
			{
				return this.baseMapLayerProperties;
			}
		}

		public BaseMapLayersList LayersList
		{
			get
			{
				return this.baseMapLayersList;
			}
		}

        public MapDefInfo MapDefInfo
		{
			get
			{
				return this.mapDefInfo;
			}
			set
			{
				// The chained assignment gives this field and all four child controls the same
				// reference, so setting null clears them all together.
				this.mapDefInfo = this.baseMapLayerProperties.MapDefInfo = this.baseMapGroupProperties.MapDefInfo = this.baseMapLayersList.MapDefInfo = this.baseMapScales.MapDefInfo = value;
			}
		}
		#endregion Public Properties

        #region Private Event Handlers

		private void LayersTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeView tree = this.baseMapLayersList.LayersTreeView;

            System.Windows.Forms.TreeNode selNode = tree.SelectedNode;

			// With no selected node, both editors keep whatever visibility they already had.
			if (selNode != null)
			{
				// The node's Tag picks the editor to show. BringToFront puts the shown editor
				// above the hidden one, since both sit in panelProperties.
				if (selNode.Tag is Autodesk.MisaLor.Studio.MdfModel.MdfBaseMapLayer)
				{
					this.baseMapLayerProperties.Layer = (Autodesk.MisaLor.Studio.MdfModel.MdfBaseMapLayer)selNode.Tag;
					this.baseMapLayerProperties.Show();
					this.baseMapGroupProperties.Hide();
					this.baseMapLayerProperties.BringToFront();
				}
                else if (selNode.Tag is Autodesk.MisaLor.Studio.MdfModel.MdfBaseMapLayerGroup)
				{
					this.baseMapGroupProperties.Group = (Autodesk.MisaLor.Studio.MdfModel.MdfBaseMapLayerGroup)selNode.Tag;
					this.baseMapGroupProperties.Show();
					this.baseMapLayerProperties.Hide();
					this.baseMapGroupProperties.BringToFront();
				}
				else
				{
					// Any other Tag, including null, hides both editors.
					this.baseMapLayerProperties.Hide();
					this.baseMapGroupProperties.Hide();
				}
			}
		}
        #endregion Private Event Handlers

        #region Public Methods

		/// <summary>
		/// The enable flag is passed straight to the scales control.
		/// </summary>
		public void EnableScaleLinks(bool enable)
		{
			this.baseMapScales.EnableScaleLinks(enable);
		}

		public void EndEditing()
		{
			this.baseMapLayersList.EndEditing();
		}

		/// <summary>
		/// Reports the layer list's node-editing state, which EndEditing can close.
		/// </summary>
		public bool IsEditing()
		{
			return this.baseMapLayersList.IsEditingNode;
		}

        #endregion Public Methods
    }
}
