using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.SqlSheet {

	/// <summary>
	/// SQL assistent.
	/// </summary>
	partial class SqlAssistentForm
	{

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private SqlSheetControl sqlSheetControl1;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlAssistentForm));
      this.sqlSheetControl1 = new SqlSheetControl();
      this.SuspendLayout();
      // 
      // sqlSheetControl1
      // 
      this.sqlSheetControl1.AllowInputBoxParameters = false;
      this.sqlSheetControl1.AllowUndefinedParameters = false;
      this.sqlSheetControl1.DefaultTable = "";
      resources.ApplyResources(this.sqlSheetControl1, "sqlSheetControl1");
      this.sqlSheetControl1.MinimumSize = new System.Drawing.Size(900, 500);
      this.sqlSheetControl1.Name = "sqlSheetControl1";
      this.sqlSheetControl1.ReadOnly = false;
      this.sqlSheetControl1.ShowAssistentTools = false;
      // 
      // SqlAssistentForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.sqlSheetControl1);
      this.Name = "SqlAssistentForm";
      this.Shown += new System.EventHandler(this.SqlAssistentForm_Shown);
      this.FormClosing += new FormClosingEventHandler(this.SqlAssistentForm_FormClosing);
      this.ResumeLayout(false);

    }

    #endregion

	}
}
