/*
 * Lets the user pick a reference row for one template feature. The constructor fills the list with
 * that feature's available reference rows. The OK handler writes the chosen row straight into the
 * same TemplateFeatureInformation object the caller passed in, so after the dialog closes with OK
 * the caller sees the change through its own reference.
 */
using System;
using AMF = Autodesk.Map.IM.Forms;
using SWF = System.Windows.Forms;
using AMD = Autodesk.Map.IM.Data.Reference;

namespace Autodesk.Map.IM.Templates.Forms.Web
{
    public class SelectReferenceRowFormWeb : Autodesk.Map.IM.Forms.DocumentForm
    {

        #region private components
        private System.ComponentModel.IContainer components;
        private AMF.Label lblText;
        private AMF.Button btnOk;
        private AMF.Button btnCancel;
        private AMF.ListBox listBox;
        /// <summary>
        /// Shared with the opening form; the OK handler changes this object rather than returning a
        /// value.
        /// </summary>
        private TemplateFeatureInformation templateFeature;
        #endregion

        public SelectReferenceRowFormWeb(Autodesk.Map.IM.Forms.Document document, TemplateFeatureInformation templateFeature)
            : base(document)
        {
            InitializeComponent();
            this.templateFeature = templateFeature;
            foreach (AMD.ReferenceRow row in this.templateFeature.AvailableReferenceRows)
            {
                // Each entry keeps the row itself as its tag, which btnOk_Click reads back through
                // SelectedTag.
                listBox.Items.Add(row.ID.ToString(), row.Name, row);
            }
        }

        #region private methods

        private void btnOk_Click(object sender, EventArgs e)
        {
            AMD.ReferenceRow selectedRow = listBox.Items.SelectedTag as AMD.ReferenceRow;
            // With nothing selected the feature keeps its current reference row, yet the dialog
            // still closes with OK.
            if (selectedRow != null)
            {
                templateFeature.ReferenceRow = selectedRow;
            }
            this.Close(SWF.DialogResult.OK);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close(SWF.DialogResult.Cancel);
        }
        #endregion

        #region Windows-generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectReferenceRowFormWeb));
            this.lblText = new Autodesk.Map.IM.Forms.Label();
            this.btnOk = new Autodesk.Map.IM.Forms.Button();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            this.listBox = new Autodesk.Map.IM.Forms.ListBox();
            resources.ApplyResources(this.lblText, "lblText");
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.listBox, "listBox");
            base.ContainerName = "listBox";
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.listBox);
            resources.ApplyResources(this, "$this");

        }
        #endregion

    }
}
