/*
 * Shows the properties of one comparison result and lets the user rename it. The constructor fills
 * the labels from the result and from the project's section lookup. It stops early when either
 * argument or the source section is missing, which leaves the later labels at their designer text.
 * It stores mResult and mTakeoffInstance, which the OK handler needs to send the rename as the
 * MODIFYSHEETCOMPARENAME command; a canceled command keeps the dialog open. The target file link
 * opens the file through the shell after checking that it exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.Compare.UI
{
    public class ComparePropertiesDlg : BaseDlg
    {
        /// <summary>
        /// Null when the constructor returned before storing it; the OK handler treats that as
        /// nothing to save.
        /// </summary>
        IComparisonResult mResult;
        ITakeoffInstance mTakeoffInstance;

        public ComparePropertiesDlg(ITakeoffProject currentProject, IComparisonResult result)
        {
            InitializeComponent();

            if (currentProject == null || result == null)
            {
                // Both fields stay null on this path, so pressing OK only closes the dialog.
                return;
            }

            mResult = result;
            mTakeoffInstance = currentProject.TakeoffInstance;

            mTxtName.Text = result.ComparisonName;
            // When no section matches the href, the source, target and date labels keep their
            // designer text, but the name box is already filled and renaming still works.
            ISection section = currentProject.DocumentManager.FindSection(result.SourceSectionHref);
            if (section == null)
            {
                return;
            }

            mLabelSourceFileName.Text = Path.GetFileName(currentProject.FilePath);
            // Path and title are joined by a slash, e.g. path "A" and title "B" show as "A/B".
            mLabelSourceSheetName.Text = section.Path + "/" + section.Title;

            if (result.IsProjectInternalComparison)
            {
                mLinkLabelTargetFileName.Text = Path.GetFileName(currentProject.FilePath);
                // A zero-length link leaves no clickable part, so the target name shows as plain
                // text and the LinkClicked handler is not reached from it.
                mLinkLabelTargetFileName.Links[0].Length = 0;
            }
            else
            {
                // The full target path is shown here, and it is this text that the LinkClicked
                // handler checks and opens.
                mLinkLabelTargetFileName.Text = result.TargetPath;
            }
            mLinkLabelTargetFileName.Links[0].Name = Path.GetFileName(currentProject.FilePath);
            mLinkLabelTargetFileName.Links[0].Description = Path.GetFileName(currentProject.FilePath);

            mLabelTargetSheetName.Text = result.TargetSectionName;

            // Formatted with the user's current culture, so the displayed text differs between
            // locales.
            mLabelComparisonDate.Text = result.CompareTime.ToString(CultureInfo.CurrentCulture);
        }

        private void mBtnOK_Click(object sender, EventArgs e)
        {
            // An unchanged name, or a dialog built without a result, closes without running any
            // command.
            if (mResult == null || mTxtName.Text == mResult.ComparisonName)
            {
                Close();
                return;
            }

            ModifyComparisonNameCmdContext context = new ModifyComparisonNameCmdContext(mResult, this.mTxtName.Text);
            mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("MODIFYSHEETCOMPARENAME", context);
            // The command reports refusal through Canceled on the context; the dialog then stays
            // open with the old name restored and selected for another try.
            if (!context.Canceled)
            {
                Close();
            }
            else
            {
                mTxtName.Text = mResult.ComparisonName;
                mTxtName.Focus();
                mTxtName.SelectAll();
            }
        }

        private void mLabelTargetFileName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string sTargetFileName = mLinkLabelTargetFileName.Text;
            // The label text itself is used as the path; a missing file gets a message box instead
            // of a launch.
            if (!File.Exists(sTargetFileName))
            {
                string sMsg = string.Format(Autodesk.Takeoff.Core.Properties.Resources.STR_FILE_NOT_FOUND, sTargetFileName);
                ErrMsgReporter.ShowExcliamMsgBox(sMsg);
                return;
            }

            try
            {
                // UseShellExecute opens the file with the application Windows associates with its
                // type, and ErrorDialog lets Windows show its own error dialog when that fails.
                Process.Start(new ProcessStartInfo(mLinkLabelTargetFileName.Text) { UseShellExecute = true, ErrorDialog = true });
            }
            catch (Win32Exception) //If no app is assigned to open this file type, launches a system dialog to ask the user how to open it.
            {
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label mLblName;
        private System.Windows.Forms.TextBox mTxtName;
        private System.Windows.Forms.TabControl mTbcProperties;
        private System.Windows.Forms.TabPage mTbpGeneral;
        private System.Windows.Forms.Button mBtnOK;
        private System.Windows.Forms.Button mBtnCancel;
        private System.Windows.Forms.GroupBox mGroupTarget;
        private System.Windows.Forms.GroupBox mGroupSource;
        private System.Windows.Forms.Label mLabelSourceSheetName;
        private System.Windows.Forms.Label mLabelSourceSheet;
        private System.Windows.Forms.Label mLabelSourceFileName;
        private System.Windows.Forms.Label mLabelSourceFile;
        private System.Windows.Forms.GroupBox mGroupComparison;
        private System.Windows.Forms.Label mLabelTargetFile;
        private System.Windows.Forms.Label mLabelTargetSheet;
        private System.Windows.Forms.LinkLabel mLinkLabelTargetFileName;
        private System.Windows.Forms.Label mLabelTargetSheetName;
        private System.Windows.Forms.Label mLabelComparisonDate;
        private System.Windows.Forms.Label mLabelComparison;

        /// <summary>
        /// Releases the designer's component container only on an explicit dispose, before the base
        /// class cleans up the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, size and placement mostly come from the resource file under each control's key;
        /// the target link uses the key mLabelTargetFileName, not its field name. OK is the accept
        /// button and Cancel, with a Cancel dialog result, is the cancel button, so Enter runs the
        /// OK handler and Escape closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComparePropertiesDlg));
            this.mLblName = new System.Windows.Forms.Label();
            this.mTxtName = new System.Windows.Forms.TextBox();
            this.mTbcProperties = new System.Windows.Forms.TabControl();
            this.mTbpGeneral = new System.Windows.Forms.TabPage();
            this.mGroupComparison = new System.Windows.Forms.GroupBox();
            this.mLabelComparisonDate = new System.Windows.Forms.Label();
            this.mLabelComparison = new System.Windows.Forms.Label();
            this.mGroupTarget = new System.Windows.Forms.GroupBox();
            this.mLabelTargetSheetName = new System.Windows.Forms.Label();
            this.mLabelTargetSheet = new System.Windows.Forms.Label();
            this.mLinkLabelTargetFileName = new System.Windows.Forms.LinkLabel();
            this.mLabelTargetFile = new System.Windows.Forms.Label();
            this.mGroupSource = new System.Windows.Forms.GroupBox();
            this.mLabelSourceSheetName = new System.Windows.Forms.Label();
            this.mLabelSourceSheet = new System.Windows.Forms.Label();
            this.mLabelSourceFileName = new System.Windows.Forms.Label();
            this.mLabelSourceFile = new System.Windows.Forms.Label();
            this.mBtnOK = new System.Windows.Forms.Button();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.mTbcProperties.SuspendLayout();
            this.mTbpGeneral.SuspendLayout();
            this.mGroupComparison.SuspendLayout();
            this.mGroupTarget.SuspendLayout();
            this.mGroupSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLblName
            // 
            resources.ApplyResources(this.mLblName, "mLblName");
            this.mLblName.Name = "mLblName";
            // 
            // mTxtName
            // 
            resources.ApplyResources(this.mTxtName, "mTxtName");
            this.mTxtName.Name = "mTxtName";
            // 
            // mTbcProperties
            // 
            resources.ApplyResources(this.mTbcProperties, "mTbcProperties");
            this.mTbcProperties.Controls.Add(this.mTbpGeneral);
            this.mTbcProperties.Name = "mTbcProperties";
            this.mTbcProperties.SelectedIndex = 0;
            // 
            // mTbpGeneral
            // 
            this.mTbpGeneral.Controls.Add(this.mGroupComparison);
            this.mTbpGeneral.Controls.Add(this.mGroupTarget);
            this.mTbpGeneral.Controls.Add(this.mGroupSource);
            resources.ApplyResources(this.mTbpGeneral, "mTbpGeneral");
            this.mTbpGeneral.Name = "mTbpGeneral";
            this.mTbpGeneral.UseVisualStyleBackColor = true;
            // 
            // mGroupComparison
            // 
            resources.ApplyResources(this.mGroupComparison, "mGroupComparison");
            this.mGroupComparison.Controls.Add(this.mLabelComparisonDate);
            this.mGroupComparison.Controls.Add(this.mLabelComparison);
            this.mGroupComparison.Name = "mGroupComparison";
            this.mGroupComparison.TabStop = false;
            // 
            // mLabelComparisonDate
            // 
            resources.ApplyResources(this.mLabelComparisonDate, "mLabelComparisonDate");
            this.mLabelComparisonDate.Name = "mLabelComparisonDate";
            // 
            // mLabelComparison
            // 
            resources.ApplyResources(this.mLabelComparison, "mLabelComparison");
            this.mLabelComparison.Name = "mLabelComparison";
            // 
            // mGroupTarget
            // 
            resources.ApplyResources(this.mGroupTarget, "mGroupTarget");
            this.mGroupTarget.Controls.Add(this.mLabelTargetSheetName);
            this.mGroupTarget.Controls.Add(this.mLabelTargetSheet);
            this.mGroupTarget.Controls.Add(this.mLinkLabelTargetFileName);
            this.mGroupTarget.Controls.Add(this.mLabelTargetFile);
            this.mGroupTarget.Name = "mGroupTarget";
            this.mGroupTarget.TabStop = false;
            // 
            // mLabelTargetSheetName
            // 
            resources.ApplyResources(this.mLabelTargetSheetName, "mLabelTargetSheetName");
            this.mLabelTargetSheetName.AutoEllipsis = true;
            this.mLabelTargetSheetName.Name = "mLabelTargetSheetName";
            // 
            // mLabelTargetSheet
            // 
            resources.ApplyResources(this.mLabelTargetSheet, "mLabelTargetSheet");
            this.mLabelTargetSheet.Name = "mLabelTargetSheet";
            // 
            // mLinkLabelTargetFileName
            // 
            resources.ApplyResources(this.mLinkLabelTargetFileName, "mLabelTargetFileName");
            this.mLinkLabelTargetFileName.AutoEllipsis = true;
            this.mLinkLabelTargetFileName.Name = "mLabelTargetFileName";
            this.mLinkLabelTargetFileName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mLabelTargetFileName_LinkClicked);
            // 
            // mLabelTargetFile
            // 
            resources.ApplyResources(this.mLabelTargetFile, "mLabelTargetFile");
            this.mLabelTargetFile.Name = "mLabelTargetFile";
            // 
            // mGroupSource
            // 
            resources.ApplyResources(this.mGroupSource, "mGroupSource");
            this.mGroupSource.Controls.Add(this.mLabelSourceSheetName);
            this.mGroupSource.Controls.Add(this.mLabelSourceSheet);
            this.mGroupSource.Controls.Add(this.mLabelSourceFileName);
            this.mGroupSource.Controls.Add(this.mLabelSourceFile);
            this.mGroupSource.Name = "mGroupSource";
            this.mGroupSource.TabStop = false;
            // 
            // mLabelSourceSheetName
            // 
            resources.ApplyResources(this.mLabelSourceSheetName, "mLabelSourceSheetName");
            this.mLabelSourceSheetName.AutoEllipsis = true;
            this.mLabelSourceSheetName.Name = "mLabelSourceSheetName";
            // 
            // mLabelSourceSheet
            // 
            resources.ApplyResources(this.mLabelSourceSheet, "mLabelSourceSheet");
            this.mLabelSourceSheet.Name = "mLabelSourceSheet";
            // 
            // mLabelSourceFileName
            // 
            resources.ApplyResources(this.mLabelSourceFileName, "mLabelSourceFileName");
            this.mLabelSourceFileName.AutoEllipsis = true;
            this.mLabelSourceFileName.Name = "mLabelSourceFileName";
            // 
            // mLabelSourceFile
            // 
            resources.ApplyResources(this.mLabelSourceFile, "mLabelSourceFile");
            this.mLabelSourceFile.Name = "mLabelSourceFile";
            // 
            // mBtnOK
            // 
            resources.ApplyResources(this.mBtnOK, "mBtnOK");
            this.mBtnOK.Name = "mBtnOK";
            this.mBtnOK.UseVisualStyleBackColor = true;
            this.mBtnOK.Click += new System.EventHandler(this.mBtnOK_Click);
            // 
            // mBtnCancel
            // 
            resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
            this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            // 
            // ComparePropertiesDlg
            // 
            this.AcceptButton = this.mBtnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mBtnCancel;
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mBtnOK);
            this.Controls.Add(this.mTbcProperties);
            this.Controls.Add(this.mTxtName);
            this.Controls.Add(this.mLblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "ComparePropertiesDlg";
            this.mTbcProperties.ResumeLayout(false);
            this.mTbpGeneral.ResumeLayout(false);
            this.mGroupComparison.ResumeLayout(false);
            this.mGroupComparison.PerformLayout();
            this.mGroupTarget.ResumeLayout(false);
            this.mGroupTarget.PerformLayout();
            this.mGroupSource.ResumeLayout(false);
            this.mGroupSource.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
