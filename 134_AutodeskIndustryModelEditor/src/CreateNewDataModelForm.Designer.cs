namespace Autodesk.IndustryModelEditor
{
    internal partial class CreateNewDataModelForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateNewDataModelForm));
            this.comboBoxExistingDataModels = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.checkBoxExtendDataModel = new System.Windows.Forms.CheckBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxDataModelCode = new System.Windows.Forms.TextBox();
            this.errorProviderDataModelCode = new System.Windows.Forms.ErrorProvider(this.components);
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDataModelCode)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // comboBoxExistingDataModels
            // 
            resources.ApplyResources(this.comboBoxExistingDataModels, "comboBoxExistingDataModels");
            this.comboBoxExistingDataModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExistingDataModels.FormattingEnabled = true;
            this.comboBoxExistingDataModels.Name = "comboBoxExistingDataModels";
            this.comboBoxExistingDataModels.Sorted = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.MinimumSize = new System.Drawing.Size(75, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.MinimumSize = new System.Drawing.Size(75, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxExtendDataModel
            // 
            resources.ApplyResources(this.checkBoxExtendDataModel, "checkBoxExtendDataModel");
            this.checkBoxExtendDataModel.Name = "checkBoxExtendDataModel";
            this.checkBoxExtendDataModel.UseVisualStyleBackColor = true;
            this.checkBoxExtendDataModel.CheckedChanged += new System.EventHandler(this.checkBoxExtendDataModel_CheckedChanged);
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.MinimumSize = new System.Drawing.Size(250, 4);
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // textBoxDataModelCode
            // 
            resources.ApplyResources(this.textBoxDataModelCode, "textBoxDataModelCode");
            this.textBoxDataModelCode.Name = "textBoxDataModelCode";
            this.textBoxDataModelCode.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDataModelCode_Validating);
            // 
            // errorProviderDataModelCode
            // 
            this.errorProviderDataModelCode.ContainerControl = this;
            // 
            // CreateNewDataModelForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.textBoxDataModelCode);
            this.Controls.Add(label2);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(label1);
            this.Controls.Add(this.checkBoxExtendDataModel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.comboBoxExistingDataModels);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateNewDataModelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CreateNewDataModelForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderDataModelCode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxExistingDataModels;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox checkBoxExtendDataModel;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.TextBox textBoxDataModelCode;
        private System.Windows.Forms.ErrorProvider errorProviderDataModelCode;
    }
}
