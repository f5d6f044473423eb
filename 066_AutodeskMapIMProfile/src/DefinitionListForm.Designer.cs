using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms;
using System.Windows.Forms;
namespace Autodesk.Map.IM.Profile
{
    partial class DefinitionListForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox definitionListBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label profileTitleLabel;
        private System.Windows.Forms.TextBox profileTitleTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button helpButton;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefinitionListForm));
            this.definitionListBox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.profileTitleLabel = new System.Windows.Forms.Label();
            this.profileTitleTextBox = new System.Windows.Forms.TextBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // definitionListBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.definitionListBox, 3);
            resources.ApplyResources(this.definitionListBox, "definitionListBox");
            this.definitionListBox.FormattingEnabled = true;
            this.definitionListBox.Name = "definitionListBox";
            this.definitionListBox.SelectedIndexChanged += new System.EventHandler(this.DefinitionListSelectedIndexChanged);
            this.definitionListBox.DoubleClick += new System.EventHandler(this.definitionListBox_DoubleClick);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.definitionListBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cancelButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.okButton, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.profileTitleLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.profileTitleTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.helpButton, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // profileTitleLabel
            // 
            resources.ApplyResources(this.profileTitleLabel, "profileTitleLabel");
            this.tableLayoutPanel1.SetColumnSpan(this.profileTitleLabel, 3);
            this.profileTitleLabel.Name = "profileTitleLabel";
            // 
            // profileTitleTextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.profileTitleTextBox, 3);
            resources.ApplyResources(this.profileTitleTextBox, "profileTitleTextBox");
            this.profileTitleTextBox.Name = "profileTitleTextBox";
            this.profileTitleTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ProfileTitleTextBoxKeyUp);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // DefinitionListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DefinitionListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
