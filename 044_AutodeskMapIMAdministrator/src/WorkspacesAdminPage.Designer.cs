namespace Autodesk.Map.IM.Administrator
{
    partial class WorkspacesAdminPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspacesAdminPage));
            this.PanelRight = new System.Windows.Forms.Panel();
            this.refreshButton = new System.Windows.Forms.Button();
            this.listWebSymbolname = new System.Windows.Forms.ComboBox();
            this.listWebSymbolLibrary = new System.Windows.Forms.ComboBox();
            this.listWeblayout = new System.Windows.Forms.ComboBox();
            this.labelSymbolName = new System.Windows.Forms.Label();
            this.WebMsg = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelWebLayout = new System.Windows.Forms.Label();
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.PanelTop = new System.Windows.Forms.Panel();
            this.PanelMiddle = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PanelRight.SuspendLayout();
            this.PanelMiddle.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelRight
            // 
            this.PanelRight.Controls.Add(this.refreshButton);
            this.PanelRight.Controls.Add(this.listWebSymbolname);
            this.PanelRight.Controls.Add(this.listWebSymbolLibrary);
            this.PanelRight.Controls.Add(this.listWeblayout);
            this.PanelRight.Controls.Add(this.labelSymbolName);
            this.PanelRight.Controls.Add(this.WebMsg);
            this.PanelRight.Controls.Add(this.label2);
            this.PanelRight.Controls.Add(this.labelWebLayout);
            resources.ApplyResources(this.PanelRight, "PanelRight");
            this.PanelRight.Name = "PanelRight";
            // 
            // refreshButton
            // 
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // listWebSymbolname
            // 
            this.listWebSymbolname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listWebSymbolname.FormattingEnabled = true;
            resources.ApplyResources(this.listWebSymbolname, "listWebSymbolname");
            this.listWebSymbolname.Name = "listWebSymbolname";
            this.listWebSymbolname.SelectionChangeCommitted += new System.EventHandler(this.list_SelectionChangeCommitted);
            // 
            // listWebSymbolLibrary
            // 
            this.listWebSymbolLibrary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listWebSymbolLibrary.FormattingEnabled = true;
            resources.ApplyResources(this.listWebSymbolLibrary, "listWebSymbolLibrary");
            this.listWebSymbolLibrary.Name = "listWebSymbolLibrary";
            this.listWebSymbolLibrary.SelectionChangeCommitted += new System.EventHandler(this.list_SelectionChangeCommitted);
            this.listWebSymbolLibrary.SelectedIndexChanged += new System.EventHandler(this.listWebSymbolLibrary_SelectedIndexChanged);
            // 
            // listWeblayout
            // 
            this.listWeblayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listWeblayout.FormattingEnabled = true;
            resources.ApplyResources(this.listWeblayout, "listWeblayout");
            this.listWeblayout.Name = "listWeblayout";
            this.listWeblayout.SelectionChangeCommitted += new System.EventHandler(this.list_SelectionChangeCommitted);
            // 
            // labelSymbolName
            // 
            resources.ApplyResources(this.labelSymbolName, "labelSymbolName");
            this.labelSymbolName.Name = "labelSymbolName";
            // 
            // WebMsg
            // 
            resources.ApplyResources(this.WebMsg, "WebMsg");
            this.WebMsg.ForeColor = System.Drawing.Color.Red;
            this.WebMsg.Name = "WebMsg";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelWebLayout
            // 
            resources.ApplyResources(this.labelWebLayout, "labelWebLayout");
            this.labelWebLayout.Name = "labelWebLayout";
            // 
            // PanelBottom
            // 
            resources.ApplyResources(this.PanelBottom, "PanelBottom");
            this.PanelBottom.Name = "PanelBottom";
            // 
            // PanelTop
            // 
            resources.ApplyResources(this.PanelTop, "PanelTop");
            this.PanelTop.Name = "PanelTop";
            // 
            // PanelMiddle
            // 
            this.PanelMiddle.Controls.Add(this.PanelRight);
            resources.ApplyResources(this.PanelMiddle, "PanelMiddle");
            this.PanelMiddle.Name = "PanelMiddle";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PanelMiddle);
            this.groupBox1.Controls.Add(this.PanelBottom);
            this.groupBox1.Controls.Add(this.PanelTop);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // WorkspacesAdminPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox1);
            this.Name = "WorkspacesAdminPage";
            this.Load += new System.EventHandler(this.WorkspacesAdminPage_Load);
            this.Reset += new System.EventHandler(this.WorkspacesAdminPage_Reset);
            this.PanelRight.ResumeLayout(false);
            this.PanelRight.PerformLayout();
            this.PanelMiddle.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        internal System.Windows.Forms.Panel PanelRight;
        internal System.Windows.Forms.Panel PanelBottom;
        internal System.Windows.Forms.Panel PanelTop;
        internal System.Windows.Forms.Panel PanelMiddle;
        private System.Windows.Forms.Label labelWebLayout;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label WebMsg;
        private System.Windows.Forms.Label labelSymbolName;
        private System.Windows.Forms.ComboBox listWebSymbolname;
        private System.Windows.Forms.ComboBox listWebSymbolLibrary;
        private System.Windows.Forms.ComboBox listWeblayout;
        private System.Windows.Forms.Button refreshButton;

    }
}
