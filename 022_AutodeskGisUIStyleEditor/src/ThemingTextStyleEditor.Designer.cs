using Autodesk.Gis.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    partial class ThemingTextStyleEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingTextStyleEditor));
            this.borderlessToolStrip1 = new BorderlessToolStrip();
            this.borderlessToolStrip2 = new BorderlessToolStrip();
            this.colorEditorText = new ColorEditorSmall();
            this.colorEditorLine = new ColorEditorSmall();
            this.colorEditorFill = new ColorEditorSmall();
            this.colorEditorGhost = new ColorEditorSmall();
            this.lineSpacingEditor = new LineSpacingEditor();
            this.justificationEditor = new JustificationEditor();
            this.overlineEditor = new BoldEditorSmall();
            this.underlineEditor = new BoldEditorSmall();
            this.italicEditor = new BoldEditorSmall();
            this.boldEditor = new BoldEditorSmall();
            this.borderlessToolStrip1.SuspendLayout();
            this.borderlessToolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderlessToolStrip1
            // 
            this.borderlessToolStrip1.CanOverflow = false;
            this.borderlessToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.borderlessToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.overlineEditor,
            this.underlineEditor,
            this.italicEditor,
            this.boldEditor});
            resources.ApplyResources(this.borderlessToolStrip1, "borderlessToolStrip1");
            this.borderlessToolStrip1.Name = "borderlessToolStrip1";
            this.borderlessToolStrip1.Stretch = true;
            this.borderlessToolStrip1.TabStop = true;
            // 
            // borderlessToolStrip2
            // 
            this.borderlessToolStrip2.CanOverflow = false;
            this.borderlessToolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.borderlessToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colorEditorText,
            this.colorEditorLine,
            this.colorEditorFill,
            this.colorEditorGhost,
            this.lineSpacingEditor,
            this.justificationEditor});
            resources.ApplyResources(this.borderlessToolStrip2, "borderlessToolStrip2");
            this.borderlessToolStrip2.Name = "borderlessToolStrip2";
            this.borderlessToolStrip2.Stretch = true;
            this.borderlessToolStrip2.TabStop = true;
            // 
            // colorEditorText
            // 
            this.colorEditorText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorText, "colorEditorText");
            this.colorEditorText.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorText.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Font_Color_16x16;
            this.colorEditorText.Margin = new System.Windows.Forms.Padding(0, 1, 130, 2);
            this.colorEditorText.Name = "colorEditorText";
            this.colorEditorText.Value = "";
            // 
            // colorEditorLine
            // 
            this.colorEditorLine.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorLine, "colorEditorLine");
            this.colorEditorLine.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorLine.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Text_feature_box_outlinecolor_16x16;
            this.colorEditorLine.Name = "colorEditorLine";
            this.colorEditorLine.Value = "";
            // 
            // colorEditorFill
            // 
            this.colorEditorFill.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorFill, "colorEditorFill");
            this.colorEditorFill.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorFill.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Text_feature_box_fill_color_16x16;
            this.colorEditorFill.Name = "colorEditorFill";
            this.colorEditorFill.Value = "";
            // 
            // colorEditorGhost
            // 
            this.colorEditorGhost.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorGhost, "colorEditorGhost");
            this.colorEditorGhost.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorGhost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorGhost.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Ghosting_16x16;
            this.colorEditorGhost.Name = "colorEditorGhost";
            this.colorEditorGhost.Value = "";
            // 
            // lineSpacingEditor
            // 
            this.lineSpacingEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.lineSpacingEditor, "lineSpacingEditor");
            this.lineSpacingEditor.BackColor = System.Drawing.SystemColors.Control;
            this.lineSpacingEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lineSpacingEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.lineSpacing_16;
            this.lineSpacingEditor.Name = "lineSpacingEditor";
            this.lineSpacingEditor.Value = "NaN";
            // 
            // justificationEditor
            // 
            this.justificationEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.justificationEditor, "justificationEditor");
            this.justificationEditor.BackColor = System.Drawing.SystemColors.Control;
            this.justificationEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.justificationEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.alignJustifyt_16;
            this.justificationEditor.Name = "justificationEditor";
            this.justificationEditor.Value = "";
            // 
            // overlineEditor
            // 
            this.overlineEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.overlineEditor.BackColor = System.Drawing.SystemColors.Control;
            this.overlineEditor.CheckOnClick = true;
            this.overlineEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.overlineEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Overline_16x16;
            resources.ApplyResources(this.overlineEditor, "overlineEditor");
            this.overlineEditor.Margin = new System.Windows.Forms.Padding(0, 1, 130, 2);
            this.overlineEditor.Name = "overlineEditor";
            this.overlineEditor.Value = "false";
            // 
            // underlineEditor
            // 
            this.underlineEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.underlineEditor.BackColor = System.Drawing.SystemColors.Control;
            this.underlineEditor.CheckOnClick = true;
            this.underlineEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.underlineEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Underline_16x16;
            resources.ApplyResources(this.underlineEditor, "underlineEditor");
            this.underlineEditor.Name = "underlineEditor";
            this.underlineEditor.Value = "false";
            // 
            // italicEditor
            // 
            this.italicEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.italicEditor.BackColor = System.Drawing.SystemColors.Control;
            this.italicEditor.CheckOnClick = true;
            this.italicEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.italicEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Italic_16x16;
            resources.ApplyResources(this.italicEditor, "italicEditor");
            this.italicEditor.Name = "italicEditor";
            this.italicEditor.Value = "false";
            // 
            // boldEditor
            // 
            this.boldEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.boldEditor.BackColor = System.Drawing.SystemColors.Control;
            this.boldEditor.CheckOnClick = true;
            this.boldEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.boldEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Bold_16x16;
            resources.ApplyResources(this.boldEditor, "boldEditor");
            this.boldEditor.Name = "boldEditor";
            this.boldEditor.Value = "false";
            // 
            // ThemingTextStyleEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.borderlessToolStrip2);
            this.Controls.Add(this.borderlessToolStrip1);
            this.MinimumSize = new System.Drawing.Size(0, 50);
            this.Name = "ThemingTextStyleEditor";
            this.borderlessToolStrip1.ResumeLayout(false);
            this.borderlessToolStrip1.PerformLayout();
            this.borderlessToolStrip2.ResumeLayout(false);
            this.borderlessToolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private BorderlessToolStrip borderlessToolStrip1;
        private BorderlessToolStrip borderlessToolStrip2;
        private BoldEditorSmall boldEditor;
        private BoldEditorSmall italicEditor;
        private BoldEditorSmall underlineEditor;
        private BoldEditorSmall overlineEditor;
        private ColorEditorSmall colorEditorGhost;
        private ColorEditorSmall colorEditorFill;
        private ColorEditorSmall colorEditorLine;
        private ColorEditorSmall colorEditorText;
        private LineSpacingEditor lineSpacingEditor;
        private JustificationEditor justificationEditor;

        #endregion
    }
}
