using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public partial class ConnectionControl
    {
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("tableLayoutPanel")]
        private TableLayoutPanel _tableLayoutPanel;

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ConnectionControl));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // ConnectionControl
            //             
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(Convert.ToSingle(Math.Round(Forms.ControlHiPPIHelper.StandardDPIX)), Convert.ToSingle(Math.Round(Forms.ControlHiPPIHelper.StandardDPIY)));
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ConnectionControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual TableLayoutPanel tableLayoutPanel
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tableLayoutPanel;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tableLayoutPanel = value;
            }
        }
        [AccessedThroughProperty("cmbDatabase")]
        private System.Windows.Forms.ComboBox _cmbDatabase;

        private System.Windows.Forms.ComboBox cmbDatabase
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmbDatabase;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = cmbDatabase_SelectedIndexChanged;
                if (_cmbDatabase != null)
                {
                    _cmbDatabase.SelectedIndexChanged -= handler;
                }

                _cmbDatabase = value;
                if (_cmbDatabase != null)
                {
                    _cmbDatabase.SelectedIndexChanged += handler;
                }
            }
        }
        [AccessedThroughProperty("cmbAuthenticationModes")]
        private System.Windows.Forms.ComboBox _cmbAuthenticationModes;

        private System.Windows.Forms.ComboBox cmbAuthenticationModes
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmbAuthenticationModes;
            }
            [System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = cmbAuthenticationModes_SelectedIndexChanged;
                if (_cmbAuthenticationModes != null)
                {
                    _cmbAuthenticationModes.SelectedIndexChanged -= handler;
                }

                _cmbAuthenticationModes = value;
                if (_cmbAuthenticationModes != null)
                {
                    _cmbAuthenticationModes.SelectedIndexChanged += handler;
                }
            }
        }
    }
}
