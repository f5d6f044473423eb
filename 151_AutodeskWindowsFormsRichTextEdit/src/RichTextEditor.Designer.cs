namespace Autodesk.Windows.Forms.RichTextEditor
{
    partial class RichTextEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextEditor));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.RtfEditBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripComboBoxFontName = new System.Windows.Forms.ToolStripComboBox();
            this.ButtonBold = new System.Windows.Forms.ToolStripButton();
            this.ButtonItalic = new System.Windows.Forms.ToolStripButton();
            this.ButtonUnderline = new System.Windows.Forms.ToolStripButton();
            this.ButtonOverline = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBoxFontSize = new System.Windows.Forms.ToolStripComboBox();
            this.DropDownButtonFontColor = new System.Windows.Forms.ToolStripDropDownButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.RtfEditBox);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // RtfEditBox
            // 
            this.RtfEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.RtfEditBox, "RtfEditBox");
            this.RtfEditBox.HideSelection = false;
            this.RtfEditBox.Name = "RtfEditBox";
            this.RtfEditBox.SelectionChanged += new System.EventHandler(this.RftEditBox_SelectionChanged);
            this.RtfEditBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RftEditBox_OnMouseUp);
            this.RtfEditBox.TextChanged += new System.EventHandler(this.RtfEditBox_TextChanged);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxFontName,
            this.ButtonBold,
            this.ButtonItalic,
            this.ButtonUnderline,
            this.ButtonOverline,
            this.toolStripComboBoxFontSize,
            this.DropDownButtonFontColor});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripComboBoxFontName
            // 
            this.toolStripComboBoxFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFontName.Margin = new System.Windows.Forms.Padding(3, 1, 1, 1);
            this.toolStripComboBoxFontName.Name = "toolStripComboBoxFontName";
            resources.ApplyResources(this.toolStripComboBoxFontName, "toolStripComboBoxFontName");
            this.toolStripComboBoxFontName.SelectedIndexChanged += new System.EventHandler(this.FontName_SelectedIndexChanged);
            // 
            // ButtonBold
            // 
            this.ButtonBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonBold.Image = global::Autodesk.Windows.Forms.RichTextEditor.Properties.Resources.Bold_16x16;
            resources.ApplyResources(this.ButtonBold, "ButtonBold");
            this.ButtonBold.Name = "ButtonBold";
            this.ButtonBold.Click += new System.EventHandler(this.BoldButton_Click);
            // 
            // ButtonItalic
            // 
            this.ButtonItalic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonItalic.Image = global::Autodesk.Windows.Forms.RichTextEditor.Properties.Resources.Italic_16x16;
            resources.ApplyResources(this.ButtonItalic, "ButtonItalic");
            this.ButtonItalic.Name = "ButtonItalic";
            this.ButtonItalic.Click += new System.EventHandler(this.ItalicButton_Click);
            // 
            // ButtonUnderline
            // 
            this.ButtonUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonUnderline.Image = global::Autodesk.Windows.Forms.RichTextEditor.Properties.Resources.Underline_16x16;
            resources.ApplyResources(this.ButtonUnderline, "ButtonUnderline");
            this.ButtonUnderline.Name = "ButtonUnderline";
            this.ButtonUnderline.Click += new System.EventHandler(this.UnderlineButton_Click);
            // 
            // ButtonOverline
            // 
            this.ButtonOverline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonOverline.Image = global::Autodesk.Windows.Forms.RichTextEditor.Properties.Resources.Overline_16x16;
            resources.ApplyResources(this.ButtonOverline, "ButtonOverline");
            this.ButtonOverline.Name = "ButtonOverline";
            this.ButtonOverline.Click += new System.EventHandler(this.OverlineButton_Click);
            // 
            // toolStripComboBoxFontSize
            // 
            resources.ApplyResources(this.toolStripComboBoxFontSize, "toolStripComboBoxFontSize");
            this.toolStripComboBoxFontSize.DropDownWidth = 20;
            this.toolStripComboBoxFontSize.Margin = new System.Windows.Forms.Padding(1);
            this.toolStripComboBoxFontSize.Name = "toolStripComboBoxFontSize";
            this.toolStripComboBoxFontSize.TextUpdate += new System.EventHandler(this.FontSize_TextUpdateChanged);
            this.toolStripComboBoxFontSize.SelectedIndexChanged += new System.EventHandler(this.FontSize_SelectedIndexChanged);
            // 
            // DropDownButtonFontColor
            // 
            this.DropDownButtonFontColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DropDownButtonFontColor.Image = global::Autodesk.Windows.Forms.RichTextEditor.Properties.Resources.Font_Color_16x16;
            resources.ApplyResources(this.DropDownButtonFontColor, "DropDownButtonFontColor");
            this.DropDownButtonFontColor.Name = "DropDownButtonFontColor";
            this.DropDownButtonFontColor.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnColorDropDownColorClicked);
            this.DropDownButtonFontColor.Click += new System.EventHandler(this.DropDownButtonFontColor_Click);
            // 
            // RichTextEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "RichTextEditor";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.RichTextBox RtfEditBox;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFontName;
        private System.Windows.Forms.ToolStripButton ButtonBold;
        private System.Windows.Forms.ToolStripButton ButtonItalic;
        private System.Windows.Forms.ToolStripButton ButtonUnderline;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFontSize;
        private System.Windows.Forms.ToolStripButton ButtonOverline;
        private System.Windows.Forms.ToolStripDropDownButton DropDownButtonFontColor;
    }
}
