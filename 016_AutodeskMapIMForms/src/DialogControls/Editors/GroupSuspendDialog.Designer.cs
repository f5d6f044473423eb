using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    partial class GroupSuspendDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        public GroupSuspendDialog()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            this.HelpRequested += new HelpEventHandler(GroupSuspendDialog_HelpRequested);

            switch (Config.ProductInfo.CurrentlyRunning)
            {
                case Config.Product.Client:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Map16x16);
                    break;

                case Config.Product.Web:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.WebMap16x16);
                    break;

                case Config.Product.Address:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Address16x16);
                    break;

                case Config.Product.MapElectric:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapElectricDB16x16);
                    break;

                case Config.Product.MapFire:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapFireDB16x16);
                    break;

                case Config.Product.WebProximity:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapWebMobileProximity16x16);
                    break;

                default:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Map16x16);
                    break;
            }
        }

        #region Windows Form Designer generated code
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupSuspendDialog));
            this.ListGroups = new System.Windows.Forms.CheckedListBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.PanelButtons = new System.Windows.Forms.Panel();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.PanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListGroups
            // 
            this.ListGroups.CheckOnClick = true;
            resources.ApplyResources(this.ListGroups, "ListGroups");
            this.ListGroups.Name = "ListGroups";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            // 
            // PanelButtons
            // 
            this.PanelButtons.Controls.Add(this.ButtonHelp);
            this.PanelButtons.Controls.Add(this.ButtonOK);
            this.PanelButtons.Controls.Add(this.ButtonCancel);
            resources.ApplyResources(this.PanelButtons, "PanelButtons");
            this.PanelButtons.Name = "PanelButtons";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // GroupSuspendDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ListGroups);
            this.Controls.Add(this.PanelButtons);
            this.Name = "GroupSuspendDialog";
            this.PanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.CheckedListBox _ListGroups;

        private System.Windows.Forms.Button _ButtonOK;

        private System.Windows.Forms.Button _ButtonCancel;

        private System.Windows.Forms.Button _ButtonHelp;

        private System.Windows.Forms.Panel _PanelButtons;

        #endregion

    }
}
