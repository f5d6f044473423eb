/*
 * Form that asks whether a segment update should apply to all, the current, or the selected
 * segments, and shows a caller-supplied explanation through Message. Option starts as Cancel and
 * is changed only by OK, which reads the radio buttons. The caller reads Option after the form
 * closes.
 */
using System;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    internal class SegmentUpdateOptionsForm : DocumentForm
    {
        internal SegmentUpdateOption Option
        {
            get { return option; }
        }

        public string Message
        {
            set
            {
                this.message.Text = value;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Closing through Cancel or by any other route leaves this at Cancel.
        /// </summary>
        private SegmentUpdateOption option = SegmentUpdateOption.Cancel;

        public SegmentUpdateOptionsForm(Document document)
            : base(document)
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Checked in order: all, then current, and any other state counts as selected.
            if (updateAll.Checked == true)
            {
                option = SegmentUpdateOption.Update_All;
            }
            else if (updateOne.Checked == true)
            {
                option = SegmentUpdateOption.Update_Current;
            }
            else
            {
                option = SegmentUpdateOption.Update_Selected;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves the option unchanged, so the caller sees Cancel.
            this.Close();
        }

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SegmentUpdateOptionsForm));
            this.updateAll = new RadioButton();
            this.updateOne = new RadioButton();
            this.updateSelected = new RadioButton();
            this.btnOK = new Autodesk.Map.IM.Forms.Button();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.message = new Label();
            this.label1 = new Label();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            // 
            // updateAll
            // 
            this.updateAll.Checked = true;
            resources.ApplyResources(this.updateAll, "updateAll");
            this.updateAll.TabStop = true;
            // 
            // updateOne
            // 
            resources.ApplyResources(this.updateOne, "updateOne");
            // 
            // updateSelected
            // 
            resources.ApplyResources(this.updateSelected, "updateSelected");
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.updateSelected);
            this.groupBox1.Controls.Add(this.updateOne);
            this.groupBox1.Controls.Add(this.updateAll);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.message);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // message
            // 
            resources.ApplyResources(this.message, "message");
            this.message.Text = "";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // segmentUpdateOptionsForm
            //
            this.AutoSize = false;
            this.ContainerName = "btnOK";
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            resources.ApplyResources(this, "$this");
            this.Closed += new System.EventHandler(this.btnCancel_Click);
        }

        private Button btnOK;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private RadioButton updateAll;
        private Label message;
        private RadioButton updateOne;
        private RadioButton updateSelected;
        private Label label1;
        private Autodesk.Map.IM.Forms.Button btnCancel;
    }
}
