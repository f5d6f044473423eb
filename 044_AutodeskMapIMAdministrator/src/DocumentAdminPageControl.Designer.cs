namespace Autodesk.Map.IM.Administrator
{
    partial class DocumentAdminPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Administrator.DocumentAdminPageControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.connectedUsersPanel = new Autodesk.Map.IM.Administrator.ConnectedUsersPanel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.panelContent);
            this.groupBox1.Controls.Add(this.panelHeader);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            //
            // panelContent
            //
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.panelContainer);
            this.panelContent.Controls.Add(this.connectedUsersPanel);
            this.panelContent.Name = "panelContent";
            //
            // panelContainer
            //
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            //
            // connectedUsersPanel
            //
            this.connectedUsersPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.connectedUsersPanel, "connectedUsersPanel");
            this.connectedUsersPanel.Name = "connectedUsersPanel";
            this.connectedUsersPanel.TBConnection = null;
            //
            // panelHeader
            //
            this.panelHeader.Controls.Add(this.buttonHelp);
            this.panelHeader.Controls.Add(this.label1);
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Name = "panelHeader";
            //
            // buttonHelp
            //
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // DocumentAdminPageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox1);
            this.Name = "DocumentAdminPageControl";
            this.Load += new System.EventHandler(this.DocumentAdminPageControl_Load);
            this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.DocumentAdminPageControl_Unload);
            this.ActivatedFirstTime += new System.EventHandler(this.DocumentAdminPageControl_ActivatedFirstTime);
            this.groupBox1.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonHelp;
        private ConnectedUsersPanel connectedUsersPanel;
        private MainForm _mainControl;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelContainer;
    }
}
