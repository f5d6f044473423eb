/*
 * Shows one base map layer group in a Windows Forms panel and lets the user edit its name, legend
 * label, visibility, legend visibility and legend expansion. Setting MapDefInfo or Group reloads
 * the controls through UpdateProperties. Edits go out as commands: the two text boxes are
 * registered with the CommandHandler found for this control, and each checkbox handler adds a
 * SetPropertyCommand. Model changes come back through MapDefChanged, which refreshes only the
 * control for the property that changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
	[ToolboxItem(false)]
	public class BaseMapGroupProperties : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox comboboxGroupGroup;
        private System.Windows.Forms.GroupBox groupBoxGroupSettings;
        private System.Windows.Forms.CheckBox checkboxLegendExpanded;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelLegendLabel;
        private System.Windows.Forms.CheckBox checkboxGroupVisibleInLegend;
        private System.Windows.Forms.CheckBox checkboxGroupVisible;
        private System.Windows.Forms.TextBox textboxGroupName;
        private System.Windows.Forms.TextBox textBoxLegendLabel;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Map whose ModelChanged event this control listens to; it is also asked to validate group
		/// renames.
		/// </summary>
		private MapDefInfo mapDefInfo = null;
		/// <summary>
		/// Group being shown; while it is null, UpdateProperties leaves the controls holding
		/// whatever they showed before.
		/// </summary>
		private MdfBaseMapLayerGroup group = null;

		public BaseMapGroupProperties()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
		#region Component Designer generated code


        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BaseMapGroupProperties));
            this.comboboxGroupGroup = new System.Windows.Forms.ComboBox();
            this.groupBoxGroupSettings = new System.Windows.Forms.GroupBox();
            this.checkboxLegendExpanded = new System.Windows.Forms.CheckBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelLegendLabel = new System.Windows.Forms.Label();
            this.checkboxGroupVisibleInLegend = new System.Windows.Forms.CheckBox();
            this.checkboxGroupVisible = new System.Windows.Forms.CheckBox();
            this.textboxGroupName = new System.Windows.Forms.TextBox();
            this.textBoxLegendLabel = new System.Windows.Forms.TextBox();
            this.groupBoxGroupSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboboxGroupGroup
            // 
            this.comboboxGroupGroup.AccessibleDescription = resources.GetString("comboboxGroupGroup.AccessibleDescription");
            this.comboboxGroupGroup.AccessibleName = resources.GetString("comboboxGroupGroup.AccessibleName");
            this.comboboxGroupGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboboxGroupGroup.Anchor")));
            this.comboboxGroupGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboboxGroupGroup.BackgroundImage")));
            this.comboboxGroupGroup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboboxGroupGroup.Dock")));
            this.comboboxGroupGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxGroupGroup.Enabled = ((bool)(resources.GetObject("comboboxGroupGroup.Enabled")));
            this.comboboxGroupGroup.Font = ((System.Drawing.Font)(resources.GetObject("comboboxGroupGroup.Font")));
            this.comboboxGroupGroup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboboxGroupGroup.ImeMode")));
            this.comboboxGroupGroup.IntegralHeight = ((bool)(resources.GetObject("comboboxGroupGroup.IntegralHeight")));
            this.comboboxGroupGroup.ItemHeight = ((int)(resources.GetObject("comboboxGroupGroup.ItemHeight")));
            this.comboboxGroupGroup.Items.AddRange(new object[] {
            resources.GetString("comboboxGroupGroup.Items"),
            resources.GetString("comboboxGroupGroup.Items1")});
            this.comboboxGroupGroup.Location = ((System.Drawing.Point)(resources.GetObject("comboboxGroupGroup.Location")));
            this.comboboxGroupGroup.MaxDropDownItems = ((int)(resources.GetObject("comboboxGroupGroup.MaxDropDownItems")));
            this.comboboxGroupGroup.MaxLength = ((int)(resources.GetObject("comboboxGroupGroup.MaxLength")));
            this.comboboxGroupGroup.Name = "comboboxGroupGroup";
            this.comboboxGroupGroup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboboxGroupGroup.RightToLeft")));
            this.comboboxGroupGroup.Size = ((System.Drawing.Size)(resources.GetObject("comboboxGroupGroup.Size")));
            this.comboboxGroupGroup.TabIndex = ((int)(resources.GetObject("comboboxGroupGroup.TabIndex")));
            this.comboboxGroupGroup.Text = resources.GetString("comboboxGroupGroup.Text");
            this.comboboxGroupGroup.Visible = ((bool)(resources.GetObject("comboboxGroupGroup.Visible")));
            // 
            // groupBoxGroupSettings
            // 
            this.groupBoxGroupSettings.AccessibleDescription = resources.GetString("groupBoxGroupSettings.AccessibleDescription");
            this.groupBoxGroupSettings.AccessibleName = resources.GetString("groupBoxGroupSettings.AccessibleName");
            this.groupBoxGroupSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxGroupSettings.Anchor")));
            this.groupBoxGroupSettings.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxGroupSettings.BackgroundImage")));
            this.groupBoxGroupSettings.Controls.Add(this.checkboxLegendExpanded);
            this.groupBoxGroupSettings.Controls.Add(this.labelName);
            this.groupBoxGroupSettings.Controls.Add(this.labelLegendLabel);
            this.groupBoxGroupSettings.Controls.Add(this.checkboxGroupVisibleInLegend);
            this.groupBoxGroupSettings.Controls.Add(this.checkboxGroupVisible);
            this.groupBoxGroupSettings.Controls.Add(this.textboxGroupName);
            this.groupBoxGroupSettings.Controls.Add(this.textBoxLegendLabel);
            this.groupBoxGroupSettings.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxGroupSettings.Dock")));
            this.groupBoxGroupSettings.Enabled = ((bool)(resources.GetObject("groupBoxGroupSettings.Enabled")));
            this.groupBoxGroupSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGroupSettings.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxGroupSettings.Font")));
            this.groupBoxGroupSettings.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxGroupSettings.ImeMode")));
            this.groupBoxGroupSettings.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxGroupSettings.Location")));
            this.groupBoxGroupSettings.Name = "groupBoxGroupSettings";
            this.groupBoxGroupSettings.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxGroupSettings.RightToLeft")));
            this.groupBoxGroupSettings.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxGroupSettings.Size")));
            this.groupBoxGroupSettings.TabIndex = ((int)(resources.GetObject("groupBoxGroupSettings.TabIndex")));
            this.groupBoxGroupSettings.TabStop = false;
            this.groupBoxGroupSettings.Text = resources.GetString("groupBoxGroupSettings.Text");
            this.groupBoxGroupSettings.Visible = ((bool)(resources.GetObject("groupBoxGroupSettings.Visible")));
            // 
            // checkboxLegendExpanded
            // 
            this.checkboxLegendExpanded.AccessibleDescription = resources.GetString("checkboxLegendExpanded.AccessibleDescription");
            this.checkboxLegendExpanded.AccessibleName = resources.GetString("checkboxLegendExpanded.AccessibleName");
            this.checkboxLegendExpanded.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkboxLegendExpanded.Anchor")));
            this.checkboxLegendExpanded.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkboxLegendExpanded.Appearance")));
            this.checkboxLegendExpanded.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkboxLegendExpanded.BackgroundImage")));
            this.checkboxLegendExpanded.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxLegendExpanded.CheckAlign")));
            this.checkboxLegendExpanded.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkboxLegendExpanded.Dock")));
            this.checkboxLegendExpanded.Enabled = ((bool)(resources.GetObject("checkboxLegendExpanded.Enabled")));
            this.checkboxLegendExpanded.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkboxLegendExpanded.FlatStyle")));
            this.checkboxLegendExpanded.Font = ((System.Drawing.Font)(resources.GetObject("checkboxLegendExpanded.Font")));
            this.checkboxLegendExpanded.Image = ((System.Drawing.Image)(resources.GetObject("checkboxLegendExpanded.Image")));
            this.checkboxLegendExpanded.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxLegendExpanded.ImageAlign")));
            this.checkboxLegendExpanded.ImageIndex = ((int)(resources.GetObject("checkboxLegendExpanded.ImageIndex")));
            this.checkboxLegendExpanded.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkboxLegendExpanded.ImeMode")));
            this.checkboxLegendExpanded.Location = ((System.Drawing.Point)(resources.GetObject("checkboxLegendExpanded.Location")));
            this.checkboxLegendExpanded.Name = "checkboxLegendExpanded";
            this.checkboxLegendExpanded.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkboxLegendExpanded.RightToLeft")));
            this.checkboxLegendExpanded.Size = ((System.Drawing.Size)(resources.GetObject("checkboxLegendExpanded.Size")));
            this.checkboxLegendExpanded.TabIndex = ((int)(resources.GetObject("checkboxLegendExpanded.TabIndex")));
            this.checkboxLegendExpanded.Text = resources.GetString("checkboxLegendExpanded.Text");
            this.checkboxLegendExpanded.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxLegendExpanded.TextAlign")));
            this.checkboxLegendExpanded.Visible = ((bool)(resources.GetObject("checkboxLegendExpanded.Visible")));
            this.checkboxLegendExpanded.CheckedChanged += new System.EventHandler(this.checkboxLegendExpanded_CheckedChanged);
            // 
            // labelName
            // 
            this.labelName.AccessibleDescription = resources.GetString("labelName.AccessibleDescription");
            this.labelName.AccessibleName = resources.GetString("labelName.AccessibleName");
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelName.Anchor")));
            this.labelName.AutoSize = ((bool)(resources.GetObject("labelName.AutoSize")));
            this.labelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelName.Dock")));
            this.labelName.Enabled = ((bool)(resources.GetObject("labelName.Enabled")));
            this.labelName.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Font")));
            this.labelName.Image = ((System.Drawing.Image)(resources.GetObject("labelName.Image")));
            this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.ImageAlign")));
            this.labelName.ImageIndex = ((int)(resources.GetObject("labelName.ImageIndex")));
            this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelName.ImeMode")));
            this.labelName.Location = ((System.Drawing.Point)(resources.GetObject("labelName.Location")));
            this.labelName.Name = "labelName";
            this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelName.RightToLeft")));
            this.labelName.Size = ((System.Drawing.Size)(resources.GetObject("labelName.Size")));
            this.labelName.TabIndex = ((int)(resources.GetObject("labelName.TabIndex")));
            this.labelName.Text = resources.GetString("labelName.Text");
            this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.TextAlign")));
            this.labelName.Visible = ((bool)(resources.GetObject("labelName.Visible")));
            // 
            // labelLegendLabel
            // 
            this.labelLegendLabel.AccessibleDescription = resources.GetString("labelLegendLabel.AccessibleDescription");
            this.labelLegendLabel.AccessibleName = resources.GetString("labelLegendLabel.AccessibleName");
            this.labelLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelLegendLabel.Anchor")));
            this.labelLegendLabel.AutoSize = ((bool)(resources.GetObject("labelLegendLabel.AutoSize")));
            this.labelLegendLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelLegendLabel.Dock")));
            this.labelLegendLabel.Enabled = ((bool)(resources.GetObject("labelLegendLabel.Enabled")));
            this.labelLegendLabel.Font = ((System.Drawing.Font)(resources.GetObject("labelLegendLabel.Font")));
            this.labelLegendLabel.Image = ((System.Drawing.Image)(resources.GetObject("labelLegendLabel.Image")));
            this.labelLegendLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegendLabel.ImageAlign")));
            this.labelLegendLabel.ImageIndex = ((int)(resources.GetObject("labelLegendLabel.ImageIndex")));
            this.labelLegendLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelLegendLabel.ImeMode")));
            this.labelLegendLabel.Location = ((System.Drawing.Point)(resources.GetObject("labelLegendLabel.Location")));
            this.labelLegendLabel.Name = "labelLegendLabel";
            this.labelLegendLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelLegendLabel.RightToLeft")));
            this.labelLegendLabel.Size = ((System.Drawing.Size)(resources.GetObject("labelLegendLabel.Size")));
            this.labelLegendLabel.TabIndex = ((int)(resources.GetObject("labelLegendLabel.TabIndex")));
            this.labelLegendLabel.Text = resources.GetString("labelLegendLabel.Text");
            this.labelLegendLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelLegendLabel.TextAlign")));
            this.labelLegendLabel.Visible = ((bool)(resources.GetObject("labelLegendLabel.Visible")));
            // 
            // checkboxGroupVisibleInLegend
            // 
            this.checkboxGroupVisibleInLegend.AccessibleDescription = resources.GetString("checkboxGroupVisibleInLegend.AccessibleDescription");
            this.checkboxGroupVisibleInLegend.AccessibleName = resources.GetString("checkboxGroupVisibleInLegend.AccessibleName");
            this.checkboxGroupVisibleInLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkboxGroupVisibleInLegend.Anchor")));
            this.checkboxGroupVisibleInLegend.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkboxGroupVisibleInLegend.Appearance")));
            this.checkboxGroupVisibleInLegend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkboxGroupVisibleInLegend.BackgroundImage")));
            this.checkboxGroupVisibleInLegend.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisibleInLegend.CheckAlign")));
            this.checkboxGroupVisibleInLegend.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkboxGroupVisibleInLegend.Dock")));
            this.checkboxGroupVisibleInLegend.Enabled = ((bool)(resources.GetObject("checkboxGroupVisibleInLegend.Enabled")));
            this.checkboxGroupVisibleInLegend.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkboxGroupVisibleInLegend.FlatStyle")));
            this.checkboxGroupVisibleInLegend.Font = ((System.Drawing.Font)(resources.GetObject("checkboxGroupVisibleInLegend.Font")));
            this.checkboxGroupVisibleInLegend.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.checkboxGroupVisibleInLegend.Image = ((System.Drawing.Image)(resources.GetObject("checkboxGroupVisibleInLegend.Image")));
            this.checkboxGroupVisibleInLegend.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisibleInLegend.ImageAlign")));
            this.checkboxGroupVisibleInLegend.ImageIndex = ((int)(resources.GetObject("checkboxGroupVisibleInLegend.ImageIndex")));
            this.checkboxGroupVisibleInLegend.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkboxGroupVisibleInLegend.ImeMode")));
            this.checkboxGroupVisibleInLegend.Location = ((System.Drawing.Point)(resources.GetObject("checkboxGroupVisibleInLegend.Location")));
            this.checkboxGroupVisibleInLegend.Name = "checkboxGroupVisibleInLegend";
            this.checkboxGroupVisibleInLegend.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkboxGroupVisibleInLegend.RightToLeft")));
            this.checkboxGroupVisibleInLegend.Size = ((System.Drawing.Size)(resources.GetObject("checkboxGroupVisibleInLegend.Size")));
            this.checkboxGroupVisibleInLegend.TabIndex = ((int)(resources.GetObject("checkboxGroupVisibleInLegend.TabIndex")));
            this.checkboxGroupVisibleInLegend.Text = resources.GetString("checkboxGroupVisibleInLegend.Text");
            this.checkboxGroupVisibleInLegend.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisibleInLegend.TextAlign")));
            this.checkboxGroupVisibleInLegend.Visible = ((bool)(resources.GetObject("checkboxGroupVisibleInLegend.Visible")));
            this.checkboxGroupVisibleInLegend.CheckedChanged += new System.EventHandler(this.checkboxGroupVisibleInLegend_CheckedChanged);
            // 
            // checkboxGroupVisible
            // 
            this.checkboxGroupVisible.AccessibleDescription = resources.GetString("checkboxGroupVisible.AccessibleDescription");
            this.checkboxGroupVisible.AccessibleName = resources.GetString("checkboxGroupVisible.AccessibleName");
            this.checkboxGroupVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkboxGroupVisible.Anchor")));
            this.checkboxGroupVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkboxGroupVisible.Appearance")));
            this.checkboxGroupVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkboxGroupVisible.BackgroundImage")));
            this.checkboxGroupVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisible.CheckAlign")));
            this.checkboxGroupVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkboxGroupVisible.Dock")));
            this.checkboxGroupVisible.Enabled = ((bool)(resources.GetObject("checkboxGroupVisible.Enabled")));
            this.checkboxGroupVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkboxGroupVisible.FlatStyle")));
            this.checkboxGroupVisible.Font = ((System.Drawing.Font)(resources.GetObject("checkboxGroupVisible.Font")));
            this.checkboxGroupVisible.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.checkboxGroupVisible.Image = ((System.Drawing.Image)(resources.GetObject("checkboxGroupVisible.Image")));
            this.checkboxGroupVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisible.ImageAlign")));
            this.checkboxGroupVisible.ImageIndex = ((int)(resources.GetObject("checkboxGroupVisible.ImageIndex")));
            this.checkboxGroupVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkboxGroupVisible.ImeMode")));
            this.checkboxGroupVisible.Location = ((System.Drawing.Point)(resources.GetObject("checkboxGroupVisible.Location")));
            this.checkboxGroupVisible.Name = "checkboxGroupVisible";
            this.checkboxGroupVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkboxGroupVisible.RightToLeft")));
            this.checkboxGroupVisible.Size = ((System.Drawing.Size)(resources.GetObject("checkboxGroupVisible.Size")));
            this.checkboxGroupVisible.TabIndex = ((int)(resources.GetObject("checkboxGroupVisible.TabIndex")));
            this.checkboxGroupVisible.Text = resources.GetString("checkboxGroupVisible.Text");
            this.checkboxGroupVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkboxGroupVisible.TextAlign")));
            this.checkboxGroupVisible.Visible = ((bool)(resources.GetObject("checkboxGroupVisible.Visible")));
            this.checkboxGroupVisible.CheckedChanged += new System.EventHandler(this.checkboxGroupVisible_CheckedChanged);
            // 
            // textboxGroupName
            // 
            this.textboxGroupName.AccessibleDescription = resources.GetString("textboxGroupName.AccessibleDescription");
            this.textboxGroupName.AccessibleName = resources.GetString("textboxGroupName.AccessibleName");
            this.textboxGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textboxGroupName.Anchor")));
            this.textboxGroupName.AutoSize = ((bool)(resources.GetObject("textboxGroupName.AutoSize")));
            this.textboxGroupName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textboxGroupName.BackgroundImage")));
            this.textboxGroupName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textboxGroupName.Dock")));
            this.textboxGroupName.Enabled = ((bool)(resources.GetObject("textboxGroupName.Enabled")));
            this.textboxGroupName.Font = ((System.Drawing.Font)(resources.GetObject("textboxGroupName.Font")));
            this.textboxGroupName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textboxGroupName.ImeMode")));
            this.textboxGroupName.Location = ((System.Drawing.Point)(resources.GetObject("textboxGroupName.Location")));
            this.textboxGroupName.MaxLength = ((int)(resources.GetObject("textboxGroupName.MaxLength")));
            this.textboxGroupName.Multiline = ((bool)(resources.GetObject("textboxGroupName.Multiline")));
            this.textboxGroupName.Name = "textboxGroupName";
            this.textboxGroupName.PasswordChar = ((char)(resources.GetObject("textboxGroupName.PasswordChar")));
            this.textboxGroupName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textboxGroupName.RightToLeft")));
            this.textboxGroupName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textboxGroupName.ScrollBars")));
            this.textboxGroupName.Size = ((System.Drawing.Size)(resources.GetObject("textboxGroupName.Size")));
            this.textboxGroupName.TabIndex = ((int)(resources.GetObject("textboxGroupName.TabIndex")));
            this.textboxGroupName.Text = resources.GetString("textboxGroupName.Text");
            this.textboxGroupName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textboxGroupName.TextAlign")));
            this.textboxGroupName.Visible = ((bool)(resources.GetObject("textboxGroupName.Visible")));
            this.textboxGroupName.WordWrap = ((bool)(resources.GetObject("textboxGroupName.WordWrap")));
            this.textboxGroupName.Validating += new System.ComponentModel.CancelEventHandler(this.textboxGroupName_Validating);
            // 
            // textBoxLegendLabel
            // 
            this.textBoxLegendLabel.AccessibleDescription = resources.GetString("textBoxLegendLabel.AccessibleDescription");
            this.textBoxLegendLabel.AccessibleName = resources.GetString("textBoxLegendLabel.AccessibleName");
            this.textBoxLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxLegendLabel.Anchor")));
            this.textBoxLegendLabel.AutoSize = ((bool)(resources.GetObject("textBoxLegendLabel.AutoSize")));
            this.textBoxLegendLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxLegendLabel.BackgroundImage")));
            this.textBoxLegendLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxLegendLabel.Dock")));
            this.textBoxLegendLabel.Enabled = ((bool)(resources.GetObject("textBoxLegendLabel.Enabled")));
            this.textBoxLegendLabel.Font = ((System.Drawing.Font)(resources.GetObject("textBoxLegendLabel.Font")));
            this.textBoxLegendLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxLegendLabel.ImeMode")));
            this.textBoxLegendLabel.Location = ((System.Drawing.Point)(resources.GetObject("textBoxLegendLabel.Location")));
            this.textBoxLegendLabel.MaxLength = ((int)(resources.GetObject("textBoxLegendLabel.MaxLength")));
            this.textBoxLegendLabel.Multiline = ((bool)(resources.GetObject("textBoxLegendLabel.Multiline")));
            this.textBoxLegendLabel.Name = "textBoxLegendLabel";
            this.textBoxLegendLabel.PasswordChar = ((char)(resources.GetObject("textBoxLegendLabel.PasswordChar")));
            this.textBoxLegendLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxLegendLabel.RightToLeft")));
            this.textBoxLegendLabel.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxLegendLabel.ScrollBars")));
            this.textBoxLegendLabel.Size = ((System.Drawing.Size)(resources.GetObject("textBoxLegendLabel.Size")));
            this.textBoxLegendLabel.TabIndex = ((int)(resources.GetObject("textBoxLegendLabel.TabIndex")));
            this.textBoxLegendLabel.Text = resources.GetString("textBoxLegendLabel.Text");
            this.textBoxLegendLabel.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxLegendLabel.TextAlign")));
            this.textBoxLegendLabel.Visible = ((bool)(resources.GetObject("textBoxLegendLabel.Visible")));
            this.textBoxLegendLabel.WordWrap = ((bool)(resources.GetObject("textBoxLegendLabel.WordWrap")));
            // 
            // BaseMapGroupProperties
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.groupBoxGroupSettings);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BaseMapGroupProperties";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.BaseMapGroupProperties_Resize);
            this.groupBoxGroupSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		public MapDefInfo MapDefInfo
		{
			get { return mapDefInfo; }
			set
			{
				// Unsubscribe from the previous map first, so that a replaced map stops calling
				// MapDefChanged on this control.
				if (mapDefInfo != null && mapDefInfo.Map != null)
					mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(MapDefChanged);

				mapDefInfo = value;

				if (mapDefInfo != null && mapDefInfo.Map != null)
					mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(MapDefChanged);

				UpdateProperties();
			}
		}

		public MdfBaseMapLayerGroup Group
		{
			get { return group; }
			set
			{
				group = value;
				UpdateProperties();
			}
		}

		/// <summary>
		/// Deregisters both text boxes, copies the group's values into the controls, then registers
		/// again, so the rename and legend-label commands are always bound to the group now shown.
		/// </summary>
		public void UpdateProperties()
		{
			DeregisterControls();

			if (Group != null)
			{
				textboxGroupName.Text = Group.Name;
                textBoxLegendLabel.Text = Group.LegendLabel;
                groupBoxGroupSettings.Text = string.Format(LocalizedStrings.GetString("GroupProperties.CaptionFormat"), Group.Name);
                
                // Checked raises CheckedChanged only when the value changes, and the value now
                // equals the model, so the checkbox handlers add no command.
                checkboxGroupVisible.Checked = Group.Visible;
                checkboxGroupVisibleInLegend.Checked = Group.ShowInLegend;
                checkboxLegendExpanded.Checked = Group.ExpandInLegend;
			}

			RegisterControls();
		}

		/// <summary>
		/// Reacts only to PropertyData events raised by the same group instance this control shows;
		/// events from other groups and other event kinds are ignored.
		/// </summary>
		private void MapDefChanged(object source, MapDefinitionChangedEventArgs arg)
		{
			if (source is MdfBaseMapLayerGroup && arg.EventData is PropertyData)
			{
				MdfBaseMapLayerGroup group = source as MdfBaseMapLayerGroup;
				PropertyData data = arg.EventData as PropertyData;

				if (group == this.group)
				{
					switch (data.PropertyName)
					{
						case "Name":
							// A rename reloads everything, because the group box caption is built
							// from the name.
							UpdateProperties();
							break;

                        case "ExpandInLegend":
                            checkboxLegendExpanded.Checked = group.ExpandInLegend;
                            break;

						case "LegendLabel":
                            textBoxLegendLabel.Text = group.LegendLabel;
							break;

						case "ShowInLegend":
                            checkboxGroupVisibleInLegend.Checked = group.ShowInLegend;
							break;

						case "Visible":
                            checkboxGroupVisible.Checked = group.Visible;
							break;
					}
				}
			}
		}

		private void RegisterControls()
		{
			if (Group != null)
			{
				// With no handler found, the text boxes stay unregistered and typing in them
				// produces no command.
				CommandHandler hnd = CommandHandler.FindCommandHandler(this);
				if (hnd != null)
				{
					hnd.RegisterTextBoxControl(textboxGroupName, new RenameGroupCommand(Group, LocalizedStrings.GetString("BaseMapGroupProperties.UndoNameChange")));
					hnd.RegisterTextBoxControl(textBoxLegendLabel, new SetPropertyCommand(Group, "LegendLabel", LocalizedStrings.GetString("BaseMapGroupProperties.UndoLegendLabelChange")));
				}
			}
		}

		private void DeregisterControls()
		{
			CommandHandler hnd = CommandHandler.FindCommandHandler(this);
			if (hnd != null)
			{
				hnd.DeregisterControl(textboxGroupName);
                hnd.DeregisterControl(textBoxLegendLabel);
			}
		}

        /// <summary>
        /// A command is added only when the box differs from the model, so refreshing the box from
        /// the model does not record a second edit.
        /// </summary>
        private void checkboxGroupVisibleInLegend_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Group.ShowInLegend != checkboxGroupVisibleInLegend.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(Group, "ShowInLegend", checkboxGroupVisibleInLegend.Checked, LocalizedStrings.GetString("BaseMapGroupProperties.UndoShowInLegendChange")));
            }

            // The legend label and the expand option are enabled only while the group is shown in
            // the legend.
            labelLegendLabel.Enabled = textBoxLegendLabel.Enabled = checkboxLegendExpanded.Enabled = checkboxGroupVisibleInLegend.Checked;
        }

        private void checkboxGroupVisible_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Group.Visible != checkboxGroupVisible.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(Group, "Visible", checkboxGroupVisible.Checked, LocalizedStrings.GetString("BaseMapGroupProperties.UndoVisibleChanged")));
            }
        }

        private void checkboxLegendExpanded_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Group.ExpandInLegend != checkboxLegendExpanded.Checked)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(Group, "ExpandInLegend", checkboxLegendExpanded.Checked, LocalizedStrings.GetString("BaseMapGroupProperties.UndoExpandInLegend")));
            }
        }

        /// <summary>
        /// On a rejected name, the old name is restored and the event is cancelled, so focus stays
        /// in the text box.
        /// </summary>
        private void textboxGroupName_Validating(object sender, CancelEventArgs e)
        {
            if (!mapDefInfo.ValidateGroupNameChange(group.Name, textboxGroupName.Text))
            {
                FormsUtilities.AssertDialogOwner(this);

                MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameMessage"), LocalizedStrings.GetString("LayersByGroup.InvalidGroupNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Stop);

                textboxGroupName.Text = group.Name;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Fits both text boxes to the control's width, clamped between the minimum and maximum
        /// field widths. For example, a 400-wide control with the name box at X 100 and a right
        /// margin of 20 gives 280 before clamping.
        /// </summary>
        private void BaseMapGroupProperties_Resize(object sender, System.EventArgs e)
        {
            int tx = Bounds.Width - MisaLorStudio.TextFieldRightMargin - textboxGroupName.Location.X;

            if (tx > MisaLorStudio.MaxTextFieldWidth)
                tx = MisaLorStudio.MaxTextFieldWidth;
            else if (tx < MisaLorStudio.MinTextFieldWidth)
                tx = MisaLorStudio.MinTextFieldWidth;

            textboxGroupName.Width = textBoxLegendLabel.Width = tx;
        }
	}
}
