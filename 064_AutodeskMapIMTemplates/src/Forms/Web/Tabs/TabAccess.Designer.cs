using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    partial class TabAccess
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabAccess));
            this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
            this.lblText = new Autodesk.Map.IM.Forms.Label();
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            this.lstBoxFeatureClasses = new Autodesk.Map.IM.Forms.CheckedListBox();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblText);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lstBoxFeatureClasses);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // lstBoxFeatureClasses
            // 
            resources.ApplyResources(this.lstBoxFeatureClasses, "lstBoxFeatureClasses");
            // 
            // TabAccess
            // 
            this.ContainerName = "lstBoxFeatureClasses";
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
        }

        #endregion

        private GroupBox groupBox1;
        private Label lblText;
        private Label label1;
        public CheckedListBox lstBoxFeatureClasses;
    }
}
