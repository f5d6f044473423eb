namespace Autodesk.Map.IM.SqlSheet
{
  /// <summary>
  /// ReplaceForm.
  /// </summary>
	partial class ReplaceForm
	{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button buttonFindNext;
    private System.Windows.Forms.Button buttonReplace;
    private System.Windows.Forms.Button buttonReplaceAll;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.TextBox textBoxFindWhat;
    private System.Windows.Forms.TextBox textBoxReplaceWith;
    private System.Windows.Forms.CheckBox checkBoxMatchCase;
    private System.Windows.Forms.Button buttonOK;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplaceForm));
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.buttonFindNext = new System.Windows.Forms.Button();
      this.buttonReplace = new System.Windows.Forms.Button();
      this.buttonReplaceAll = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.textBoxFindWhat = new System.Windows.Forms.TextBox();
      this.textBoxReplaceWith = new System.Windows.Forms.TextBox();
      this.checkBoxMatchCase = new System.Windows.Forms.CheckBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // buttonFindNext
      // 
      resources.ApplyResources(this.buttonFindNext, "buttonFindNext");
      this.buttonFindNext.Name = "buttonFindNext";
      this.buttonFindNext.UseVisualStyleBackColor = true;
      this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
      // 
      // buttonReplace
      // 
      resources.ApplyResources(this.buttonReplace, "buttonReplace");
      this.buttonReplace.Name = "buttonReplace";
      this.buttonReplace.UseVisualStyleBackColor = true;
      this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
      // 
      // buttonReplaceAll
      // 
      resources.ApplyResources(this.buttonReplaceAll, "buttonReplaceAll");
      this.buttonReplaceAll.Name = "buttonReplaceAll";
      this.buttonReplaceAll.UseVisualStyleBackColor = true;
      this.buttonReplaceAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // textBoxFindWhat
      // 
      resources.ApplyResources(this.textBoxFindWhat, "textBoxFindWhat");
      this.textBoxFindWhat.Name = "textBoxFindWhat";
      // 
      // textBoxReplaceWith
      // 
      resources.ApplyResources(this.textBoxReplaceWith, "textBoxReplaceWith");
      this.textBoxReplaceWith.Name = "textBoxReplaceWith";
      // 
      // checkBoxMatchCase
      // 
      resources.ApplyResources(this.checkBoxMatchCase, "checkBoxMatchCase");
      this.checkBoxMatchCase.Name = "checkBoxMatchCase";
      this.checkBoxMatchCase.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // ReplaceForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ControlBox = false;
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.checkBoxMatchCase);
      this.Controls.Add(this.textBoxReplaceWith);
      this.Controls.Add(this.textBoxFindWhat);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonReplaceAll);
      this.Controls.Add(this.buttonReplace);
      this.Controls.Add(this.buttonFindNext);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "ReplaceForm";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.ReplaceForm_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

	}
}
