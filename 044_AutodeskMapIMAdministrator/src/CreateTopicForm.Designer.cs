namespace Autodesk.Map.IM.Administrator
{
    partial class CreateTopicForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Administrator.CreateTopicForm));
            this.butCancel = new System.Windows.Forms.Button();
            this.tbxTopicName = new System.Windows.Forms.TextBox();
            this.lblTopicName = new System.Windows.Forms.Label();
            this.butOk = new System.Windows.Forms.Button();
            this.tbxCaption = new System.Windows.Forms.TextBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblParentTopic = new System.Windows.Forms.Label();
            this.cbxTopics = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            //
            // butCancel
            //
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.butCancel, "butCancel");
            this.butCancel.Name = "butCancel";
            //
            // tbxTopicName
            //
            resources.ApplyResources(this.tbxTopicName, "tbxTopicName");
            this.tbxTopicName.Name = "tbxTopicName";
            this.tbxTopicName.Leave += new System.EventHandler(this.tbxTopicName_Leave);
            //
            // lblTopicName
            //
            resources.ApplyResources(this.lblTopicName, "lblTopicName");
            this.lblTopicName.Name = "lblTopicName";
            //
            // butOk
            //
            this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.butOk, "butOk");
            this.butOk.Name = "butOk";
            this.butOk.Click += new System.EventHandler(this.butOK_Click);
            //
            // tbxCaption
            //
            resources.ApplyResources(this.tbxCaption, "tbxCaption");
            this.tbxCaption.Name = "tbxCaption";
            //
            // lblCaption
            //
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            //
            // lblParentTopic
            //
            resources.ApplyResources(this.lblParentTopic, "lblParentTopic");
            this.lblParentTopic.Name = "lblParentTopic";
            //
            // cbxTopics
            //
            this.cbxTopics.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbxTopics, "cbxTopics");
            this.cbxTopics.Name = "cbxTopics";
            //
            // button1
            //
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // CreateTopicForm
            //
            this.AcceptButton = this.butOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.butCancel;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblParentTopic);
            this.Controls.Add(this.cbxTopics);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.tbxCaption);
            this.Controls.Add(this.tbxTopicName);
            this.Controls.Add(this.butOk);
            this.Controls.Add(this.lblTopicName);
            this.Controls.Add(this.butCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateTopicForm";
            this.Load += new System.EventHandler(this.CreateTopicForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Label lblTopicName;
        private System.Windows.Forms.TextBox tbxTopicName;
        private System.Windows.Forms.TextBox tbxCaption;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblParentTopic;
        private System.Windows.Forms.ComboBox cbxTopics;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
