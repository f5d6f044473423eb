using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI;

partial class PositionValueDefinitionControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PositionValueDefinitionControl));
        this.tlpMain = new TableLayoutPanel();
        this.tbxEndPos = new TextBox();
        this.tbxStartPos = new TextBox();
        this.cbxActive = new CheckBox();
        this.btnSelect = new Button();
        this.lblTitle = new Label();
        this.tlpMain.SuspendLayout();
        this.SuspendLayout();
        // 
        // tlpMain
        // 
        resources.ApplyResources(this.tlpMain, "tlpMain");
        this.tlpMain.Controls.Add(this.tbxEndPos, 3, 0);
        this.tlpMain.Controls.Add(this.tbxStartPos, 2, 0);
        this.tlpMain.Controls.Add(this.cbxActive, 0, 0);
        this.tlpMain.Controls.Add(this.btnSelect, 4, 0);
        this.tlpMain.Controls.Add(this.lblTitle, 1, 0);
        this.tlpMain.Name = "tlpMain";
        // 
        // tbxEndPos
        // 
        resources.ApplyResources(this.tbxEndPos, "tbxEndPos");
        this.tbxEndPos.Name = "tbxEndPos";
        this.tbxEndPos.TextChanged += new System.EventHandler(this.tbxEndPos_TextChanged);
        // 
        // tbxStartPos
        // 
        resources.ApplyResources(this.tbxStartPos, "tbxStartPos");
        this.tbxStartPos.Name = "tbxStartPos";
        this.tbxStartPos.TextChanged += new System.EventHandler(this.tbxStartPos_TextChanged);
        // 
        // cbxActive
        // 
        resources.ApplyResources(this.cbxActive, "cbxActive");
        this.cbxActive.Name = "cbxActive";
        this.cbxActive.UseVisualStyleBackColor = true;
        // 
        // btnSelect
        // 
        resources.ApplyResources(this.btnSelect, "btnSelect");
        this.btnSelect.Name = "btnSelect";
        this.btnSelect.UseVisualStyleBackColor = true;
        this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
        this.btnSelect.KeyPress += new KeyPressEventHandler(this.btnSelect_KeyPress);
        // 
        // lblTitle
        // 
        resources.ApplyResources(this.lblTitle, "lblTitle");
        this.lblTitle.Name = "lblTitle";
        this.lblTitle.MouseClick += new MouseEventHandler(this.lblTitle_MouseClick);
        // 
        // PositionValueDefinitionControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.Controls.Add(this.tlpMain);
        this.Name = "PositionValueDefinitionControl";
        this.tlpMain.ResumeLayout(false);
        this.tlpMain.PerformLayout();
        this.ResumeLayout(false);
    }

    private TableLayoutPanel tlpMain;
    private TextBox tbxEndPos;
    private TextBox tbxStartPos;
    private Label lblTitle;
    private CheckBox cbxActive;
    private Button btnSelect;
}
