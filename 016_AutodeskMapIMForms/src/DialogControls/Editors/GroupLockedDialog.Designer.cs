namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    partial class GroupLockedDialog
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
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupLockedDialog));
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ListGroups = new System.Windows.Forms.CheckedListBox();
            this.PanelButtons = new System.Windows.Forms.Panel();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.PanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            // 
            // ListGroups
            // 
            this.ListGroups.CheckOnClick = true;
            resources.ApplyResources(this.ListGroups, "ListGroups");
            this.ListGroups.Name = "ListGroups";
            // 
            // PanelButtons
            // 
            this.PanelButtons.Controls.Add(this.ButtonHelp);
            this.PanelButtons.Controls.Add(this.ButtonOK);
            this.PanelButtons.Controls.Add(this.ButtonCancel);
            resources.ApplyResources(this.PanelButtons, "PanelButtons");
            this.PanelButtons.Name = "PanelButtons";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            // 
            // GroupLockedDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ListGroups);
            this.Controls.Add(this.PanelButtons);
            this.Name = "GroupLockedDialog";
            this.PanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return this._ButtonHelp;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                System.EventHandler value2 = new System.EventHandler(this.ButtonHelp_Click);
                System.Windows.Forms.Button buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click -= value2;
                }
                this._ButtonHelp = value;
                buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click += value2;
                }
            }
        }
        internal System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return this._ButtonCancel;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                System.EventHandler value2 = new System.EventHandler(this.ButtonCancel_Click);
                System.Windows.Forms.Button buttonCancel = this._ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click -= value2;
                }
                this._ButtonCancel = value;
                buttonCancel = this._ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click += value2;
                }
            }
        }
        internal System.Windows.Forms.CheckedListBox ListGroups
        {
            get
            {
                return this._ListGroups;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                this._ListGroups = value;
            }
        }
        internal System.Windows.Forms.Panel PanelButtons
        {
            get
            {
                return this._PanelButtons;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                this._PanelButtons = value;
            }
        }
        internal System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return this._ButtonOK;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                System.EventHandler value2 = new System.EventHandler(this.ButtonOK_Click);
                System.Windows.Forms.Button buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click -= value2;
                }
                this._ButtonOK = value;
                buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click += value2;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        private System.Windows.Forms.Button _ButtonCancel;

        private System.Windows.Forms.CheckedListBox _ListGroups;

        private System.Windows.Forms.Panel _PanelButtons;

        private System.Windows.Forms.Button _ButtonOK;
    }
}
