using Autodesk.Map.IM.Forms;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.GroupAdmin
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal partial class DocMenuControl : System.Windows.Forms.UserControl
    {
        
        // UserControl überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // wenn das ImageList-Control entfernt wird, verliert die TreeView
                // ihre Icons, deswegen muss die Zuweisung sofort entfernt werden -
                // noch VOR dem eigentlichen Disposing
                this.TreeMenus.ImageList = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocMenuControl));
            this.PanelMain = new System.Windows.Forms.Panel();
            this.TreeMenus = new System.Windows.Forms.TreeView();
            this.PanelButtons = new System.Windows.Forms.Panel();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.LabelMenus = new System.Windows.Forms.Label();
            this.ButtonInfo = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //PanelMain
            //
            this.PanelMain.Controls.Add(this.TreeMenus);
            this.PanelMain.Controls.Add(this.PanelButtons);
            this.PanelMain.Controls.Add(this.Panel1);
            resources.ApplyResources(this.PanelMain, "PanelMain");
            this.PanelMain.Name = "PanelMain";
            //
            //TreeMenus
            //
            resources.ApplyResources(this.TreeMenus, "TreeMenus");
            this.TreeMenus.ItemHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(18);
            this.TreeMenus.Name = "TreeMenus";
            //
            //PanelButtons
            //
            resources.ApplyResources(this.PanelButtons, "PanelButtons");
            this.PanelButtons.Name = "PanelButtons";
            //
            //Panel1
            //
            this.Panel1.Controls.Add(this.LabelMenus);
            this.Panel1.Controls.Add(this.ButtonInfo);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            //
            //LabelMenus
            //
            resources.ApplyResources(this.LabelMenus, "LabelMenus");
            this.LabelMenus.Name = "LabelMenus";
            //
            //ButtonInfo
            //
            resources.ApplyResources(this.ButtonInfo, "ButtonInfo");
            this.ButtonInfo.Name = "ButtonInfo";
            //
            //$this
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.PanelMain);
            this.Name = "DocMenuControl";
            this.PanelMain.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        
        [System.NonSerialized()]
        private System.ComponentModel.IContainer components;
        
        internal virtual System.Windows.Forms.Panel PanelMain
        {
            get
            {
                return this._PanelMain;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelMain = value;
            }
        }
        private System.Windows.Forms.Panel _PanelMain;
        
        internal virtual System.Windows.Forms.TreeView TreeMenus
        {
            get
            {
                return this._TreeMenus;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler value_MouseUp = new MouseEventHandler(this.TreeMenus_MouseUp);
                if (this._TreeMenus != null)
                {
                    this._TreeMenus.MouseUp -= value_MouseUp;
                }
                this._TreeMenus = value;
                if (this._TreeMenus != null)
                {
                    this._TreeMenus.MouseUp += value_MouseUp;
                }
            }
        }
        private System.Windows.Forms.TreeView _TreeMenus;
        
        internal virtual System.Windows.Forms.Panel PanelButtons
        {
            get
            {
                return this._PanelButtons;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelButtons = value;
            }
        }
        private System.Windows.Forms.Panel _PanelButtons;
        
        internal virtual System.Windows.Forms.Panel Panel1
        {
            get
            {
                return this._Panel1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Panel1 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel1;
        
        internal virtual System.Windows.Forms.Button ButtonInfo
        {
            get
            {
                return this._ButtonInfo;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = new EventHandler(this.ButtonInfo_Click);
                if (this._ButtonInfo != null)
                {
                    this._ButtonInfo.Click -= value_Click;
                }
                this._ButtonInfo = value;
                if (this._ButtonInfo != null)
                {
                    this._ButtonInfo.Click += value_Click;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonInfo;
        
        internal virtual System.Windows.Forms.Label LabelMenus
        {
            get
            {
                return this._LabelMenus;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._LabelMenus = value;
            }
        }
        private System.Windows.Forms.Label _LabelMenus;
    }
}
