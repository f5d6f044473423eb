namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    partial class ThemeSymbolizationCollectionEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                IdleManager.Instance().RemoveIdle(this);
                if( components != null )
                    components.Dispose();
                
                if (fts != null)
                {
                    fts.ModelChanged -= OnFtsChanged;
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ThemeSymbolizationCollectionEditor));
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.newButton = new System.Windows.Forms.ToolStripButton();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.duplicateButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.upButton = new System.Windows.Forms.ToolStripButton();
            this.downButton = new System.Windows.Forms.ToolStripButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.listBox = new System.Windows.Forms.ListBox();
            this.captionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AccessibleDescription = resources.GetString("toolBar.AccessibleDescription");
            this.toolBar.AccessibleName = resources.GetString("toolBar.AccessibleName");
            this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar.Anchor")));
            this.toolBar.AutoSize = ((bool)(resources.GetObject("toolBar.AutoSize")));
            this.toolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar.BackgroundImage")));
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton,
            this.separator2,
            this.upButton,
            this.downButton});
            this.toolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar.Dock")));
            this.toolBar.Enabled = ((bool)(resources.GetObject("toolBar.Enabled")));
            this.toolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.Font")));
            this.toolBar.ImageList = this.imageList;
            this.toolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.ImeMode")));
            this.toolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.Location")));
            this.toolBar.Name = "toolBar";
            this.toolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar.RightToLeft")));
            this.toolBar.ShowItemToolTips = ((bool)(resources.GetObject("toolBar.ShowItemToolTips")));
            this.toolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.Size")));
            this.toolBar.TabIndex = ((int)(resources.GetObject("toolBar.TabIndex")));
            this.toolBar.TabStop = true;
            this.toolBar.Visible = ((bool)(resources.GetObject("toolBar.Visible")));
            this.toolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolBar_ButtonClick);
            // 
            // newButton
            // 
            this.newButton.Enabled = ((bool)(resources.GetObject("newButton.Enabled")));
            this.newButton.ImageIndex = ((int)(resources.GetObject("newButton.ImageIndex")));
            this.newButton.Text = resources.GetString("newButton.Text");
            this.newButton.ToolTipText = resources.GetString("newButton.ToolTipText");
            this.newButton.Visible = ((bool)(resources.GetObject("newButton.Visible")));
            // 
            // separator1
            // 
            this.separator1.Enabled = ((bool)(resources.GetObject("separator1.Enabled")));
            this.separator1.ImageIndex = ((int)(resources.GetObject("separator1.ImageIndex")));
            this.separator1.Text = resources.GetString("separator1.Text");
            this.separator1.ToolTipText = resources.GetString("separator1.ToolTipText");
            this.separator1.Visible = ((bool)(resources.GetObject("separator1.Visible")));
            // 
            // duplicateButton
            // 
            this.duplicateButton.Enabled = ((bool)(resources.GetObject("duplicateButton.Enabled")));
            this.duplicateButton.ImageIndex = ((int)(resources.GetObject("duplicateButton.ImageIndex")));
            this.duplicateButton.Text = resources.GetString("duplicateButton.Text");
            this.duplicateButton.ToolTipText = resources.GetString("duplicateButton.ToolTipText");
            this.duplicateButton.Visible = ((bool)(resources.GetObject("duplicateButton.Visible")));
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = ((bool)(resources.GetObject("deleteButton.Enabled")));
            this.deleteButton.ImageIndex = ((int)(resources.GetObject("deleteButton.ImageIndex")));
            this.deleteButton.Text = resources.GetString("deleteButton.Text");
            this.deleteButton.ToolTipText = resources.GetString("deleteButton.ToolTipText");
            this.deleteButton.Visible = ((bool)(resources.GetObject("deleteButton.Visible")));
            // 
            // separator2
            // 
            this.separator2.Enabled = ((bool)(resources.GetObject("separator2.Enabled")));
            this.separator2.ImageIndex = ((int)(resources.GetObject("separator2.ImageIndex")));
            this.separator2.Text = resources.GetString("separator2.Text");
            this.separator2.ToolTipText = resources.GetString("separator2.ToolTipText");
            this.separator2.Visible = ((bool)(resources.GetObject("separator2.Visible")));
            // 
            // upButton
            // 
            this.upButton.Enabled = ((bool)(resources.GetObject("upButton.Enabled")));
            this.upButton.ImageIndex = ((int)(resources.GetObject("upButton.ImageIndex")));
            this.upButton.Text = resources.GetString("upButton.Text");
            this.upButton.ToolTipText = resources.GetString("upButton.ToolTipText");
            this.upButton.Visible = ((bool)(resources.GetObject("upButton.Visible")));
            // 
            // downButton
            // 
            this.downButton.Enabled = ((bool)(resources.GetObject("downButton.Enabled")));
            this.downButton.ImageIndex = ((int)(resources.GetObject("downButton.ImageIndex")));
            this.downButton.Text = resources.GetString("downButton.Text");
            this.downButton.ToolTipText = resources.GetString("downButton.ToolTipText");
            this.downButton.Visible = ((bool)(resources.GetObject("downButton.Visible")));
            // 
            // imageList
            // 
            this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listBox
            // 
            this.listBox.AccessibleDescription = resources.GetString("listBox.AccessibleDescription");
            this.listBox.AccessibleName = resources.GetString("listBox.AccessibleName");
            this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBox.Anchor")));
            this.listBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBox.BackgroundImage")));
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBox.ColumnWidth = ((int)(resources.GetObject("listBox.ColumnWidth")));
            this.listBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBox.Dock")));
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.Enabled = ((bool)(resources.GetObject("listBox.Enabled")));
            this.listBox.Font = ((System.Drawing.Font)(resources.GetObject("listBox.Font")));
            this.listBox.HorizontalExtent = ((int)(resources.GetObject("listBox.HorizontalExtent")));
            this.listBox.HorizontalScrollbar = ((bool)(resources.GetObject("listBox.HorizontalScrollbar")));
            this.listBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBox.ImeMode")));
            this.listBox.IntegralHeight = ((bool)(resources.GetObject("listBox.IntegralHeight")));
            this.listBox.ItemHeight = ((int)(resources.GetObject("listBox.ItemHeight")));
            this.listBox.Location = ((System.Drawing.Point)(resources.GetObject("listBox.Location")));
            this.listBox.Name = "listBox";
            this.listBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBox.RightToLeft")));
            this.listBox.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBox.ScrollAlwaysVisible")));
            this.listBox.Size = ((System.Drawing.Size)(resources.GetObject("listBox.Size")));
            this.listBox.TabIndex = ((int)(resources.GetObject("listBox.TabIndex")));
            this.listBox.Visible = ((bool)(resources.GetObject("listBox.Visible")));
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // captionBar
            // 
            this.captionBar.AccessibleDescription = resources.GetString("captionBar.AccessibleDescription");
            this.captionBar.AccessibleName = resources.GetString("captionBar.AccessibleName");
            this.captionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("captionBar.Anchor")));
            this.captionBar.AutoScroll = ((bool)(resources.GetObject("captionBar.AutoScroll")));
            this.captionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("captionBar.AutoScrollMargin")));
            this.captionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("captionBar.AutoScrollMinSize")));
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("captionBar.BackgroundImage")));
            this.captionBar.CaptionText = resources.GetString("captionBar.CaptionText");
            this.captionBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("captionBar.Dock")));
            this.captionBar.Enabled = ((bool)(resources.GetObject("captionBar.Enabled")));
            this.captionBar.Font = ((System.Drawing.Font)(resources.GetObject("captionBar.Font")));
            this.captionBar.HelpKeyword = null;
            this.captionBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("captionBar.ImeMode")));
            this.captionBar.Location = ((System.Drawing.Point)(resources.GetObject("captionBar.Location")));
            this.captionBar.Name = "captionBar";
            this.captionBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("captionBar.RightToLeft")));
            this.captionBar.Size = ((System.Drawing.Size)(resources.GetObject("captionBar.Size")));
            this.captionBar.TabIndex = ((int)(resources.GetObject("captionBar.TabIndex")));
            this.captionBar.TabStop = false;
            this.captionBar.Visible = ((bool)(resources.GetObject("captionBar.Visible")));
            // 
            // ThemeSymbolizationCollectionEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.captionBar);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.toolBar);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ThemeSymbolizationCollectionEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ToolStripButton newButton;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripButton duplicateButton;
        private System.Windows.Forms.ToolStripButton deleteButton;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripButton upButton;
        private System.Windows.Forms.ToolStripButton downButton;
        private System.Windows.Forms.ListBox listBox;
        #endregion
        private System.Windows.Forms.ImageList imageList;
    }
}
