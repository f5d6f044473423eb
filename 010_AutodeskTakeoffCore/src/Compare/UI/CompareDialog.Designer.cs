namespace Autodesk.Takeoff.Core.Compare.UI
{
    partial class CompareDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareDialog));
            this.mLabelSelectFile = new System.Windows.Forms.Label();
            this.mRadioCurrentProject = new System.Windows.Forms.RadioButton();
            this.mRadioExternalFile = new System.Windows.Forms.RadioButton();
            this.mTextBoxFilePath = new System.Windows.Forms.TextBox();
            this.mButtonBrowse = new System.Windows.Forms.Button();
            this.mLabelSelectSheet = new System.Windows.Forms.Label();
            this.mButtonOptions = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mContentView = new Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip();
            this.mSheetListCtrl = new Autodesk.Takeoff.Interop.SheetListCtrl();
            this.mThumbnailCtrl = new Autodesk.Takeoff.Interop.ThumbnailCtrl();
            this.mProgressWindow = new Autodesk.Takeoff.Utilities.Controls.ProgressWindow();
            this.SuspendLayout();
            // 
            // mLabelSelectFile
            // 
            resources.ApplyResources(this.mLabelSelectFile, "mLabelSelectFile");
            this.mLabelSelectFile.Name = "mLabelSelectFile";
            // 
            // mRadioCurrentProject
            // 
            resources.ApplyResources(this.mRadioCurrentProject, "mRadioCurrentProject");
            this.mRadioCurrentProject.Name = "mRadioCurrentProject";
            this.mRadioCurrentProject.TabStop = true;
            this.mRadioCurrentProject.UseVisualStyleBackColor = true;
            // 
            // mRadioExternalFile
            // 
            resources.ApplyResources(this.mRadioExternalFile, "mRadioExternalFile");
            this.mRadioExternalFile.Name = "mRadioExternalFile";
            this.mRadioExternalFile.TabStop = true;
            this.mRadioExternalFile.UseVisualStyleBackColor = true;
            // 
            // mTextBoxFilePath
            // 
            resources.ApplyResources(this.mTextBoxFilePath, "mTextBoxFilePath");
            this.mTextBoxFilePath.Name = "mTextBoxFilePath";
            this.mTextBoxFilePath.ReadOnly = true;
            // 
            // mButtonBrowse
            // 
            resources.ApplyResources(this.mButtonBrowse, "mButtonBrowse");
            this.mButtonBrowse.Name = "mButtonBrowse";
            this.mButtonBrowse.UseVisualStyleBackColor = true;
            this.mButtonBrowse.Click += new System.EventHandler(this.mButtonBrowse_Click);
            // 
            // mLabelSelectSheet
            // 
            resources.ApplyResources(this.mLabelSelectSheet, "mLabelSelectSheet");
            this.mLabelSelectSheet.Name = "mLabelSelectSheet";
            // 
            // mButtonOptions
            // 
            resources.ApplyResources(this.mButtonOptions, "mButtonOptions");
            this.mButtonOptions.Name = "mButtonOptions";
            this.mButtonOptions.UseVisualStyleBackColor = true;
            this.mButtonOptions.Click += new System.EventHandler(this.mButtonOptions_Click);
            // 
            // mButtonCancel
            // 
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // mButtonOK
            // 
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            this.mButtonOK.Click += new System.EventHandler(this.mButtonOK_Click);
            // 
            // mContentView
            // 
            this.mContentView.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mContentView, "mContentView");
            this.mContentView.Name = "mContentView";
            // 
            // mSheetListCtrl
            // 
            this.mSheetListCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.mSheetListCtrl, "mSheetListCtrl");
            this.mSheetListCtrl.Name = "mSheetListCtrl";
            // 
            // mThumbnailCtrl
            // 
            this.mThumbnailCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.mThumbnailCtrl, "mThumbnailCtrl");
            this.mThumbnailCtrl.Name = "mThumbnailCtrl";
            // 
            // mProgressWindow
            // 
            resources.ApplyResources(this.mProgressWindow, "mProgressWindow");
            this.mProgressWindow.Name = "mProgressWindow";
            // 
            // CompareDialog
            // 
            this.AcceptButton = this.mButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonCancel;
            this.Controls.Add(this.mProgressWindow);
            this.Controls.Add(this.mSheetListCtrl);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonOptions);
            this.Controls.Add(this.mLabelSelectSheet);
            this.Controls.Add(this.mButtonBrowse);
            this.Controls.Add(this.mTextBoxFilePath);
            this.Controls.Add(this.mRadioExternalFile);
            this.Controls.Add(this.mRadioCurrentProject);
            this.Controls.Add(this.mLabelSelectFile);
            this.Controls.Add(this.mThumbnailCtrl);
            this.Controls.Add(this.mContentView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompareDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mLabelSelectFile;
        private System.Windows.Forms.RadioButton mRadioCurrentProject;
        private System.Windows.Forms.RadioButton mRadioExternalFile;
        private System.Windows.Forms.TextBox mTextBoxFilePath;
        private System.Windows.Forms.Button mButtonBrowse;
        private System.Windows.Forms.Label mLabelSelectSheet;
        private System.Windows.Forms.Button mButtonOptions;
        private System.Windows.Forms.Button mButtonCancel;
        private System.Windows.Forms.Button mButtonOK;
        private Autodesk.Takeoff.Utilities.Controls.TakeoffToolStrip mContentView;
        private Autodesk.Takeoff.Interop.ThumbnailCtrl mThumbnailCtrl;
        private Autodesk.Takeoff.Interop.SheetListCtrl mSheetListCtrl;
        private Autodesk.Takeoff.Utilities.Controls.ProgressWindow mProgressWindow;
    }
}
