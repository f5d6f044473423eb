namespace Autodesk.Map.IM.JobManager.JobExplorer.Web;

partial class LockFeaturesConfirmFormWeb
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LockFeaturesConfirmFormWeb));
            label1 = new global::Autodesk.Map.IM.Forms.Label();
            lblMessage = new global::Autodesk.Map.IM.Forms.Label();
            tbxErrorMessage = new global::Autodesk.Map.IM.Forms.TextBox();
            btn1 = new global::Autodesk.Map.IM.Forms.Button();
            btn2 = new global::Autodesk.Map.IM.Forms.Button();
            resources.ApplyResources(label1, "label1");
            resources.ApplyResources(lblMessage, "lblMessage");
            resources.ApplyResources(tbxErrorMessage, "tbxErrorMessage");
            tbxErrorMessage.MultiLine = true;
            tbxErrorMessage.ReadOnly = true;
            resources.ApplyResources(btn1, "btn1");
            resources.ApplyResources(btn2, "btn2");
            // 
            // LockFeaturesConfirmFormWeb
            // 
            ContainerName = "btn2";
            Controls.Add(lblMessage);
            Controls.Add(tbxErrorMessage);
            Controls.Add(btn1);
            Controls.Add(btn2);
            resources.ApplyResources(this, "$this");
    }

    #endregion
    private global::Autodesk.Map.IM.Forms.Label label1;
    private global::Autodesk.Map.IM.Forms.Label lblMessage;
    private global::Autodesk.Map.IM.Forms.TextBox tbxErrorMessage;
    private global::Autodesk.Map.IM.Forms.Button btn1;
    private global::Autodesk.Map.IM.Forms.Button btn2;
}
