using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class OracleCheckInForm : ApplicationForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required by the Windows Form Designer
        /// </summary>
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("Label1")]
        private System.Windows.Forms.Label _Label1;
        [AccessedThroughProperty("ListSchemas")]
        private System.Windows.Forms.CheckedListBox _ListSchemas;
        [AccessedThroughProperty("ButtonOK")]
        private System.Windows.Forms.Button _ButtonOK;
        [AccessedThroughProperty("ButtonCancel")]
        private System.Windows.Forms.Button _ButtonCancel;
        [AccessedThroughProperty("ButtonHelp")]
        private System.Windows.Forms.Button _ButtonHelp;
        [AccessedThroughProperty("CheckBoxTopobaseOnly")]
        private System.Windows.Forms.CheckBox _CheckBoxTopobaseOnly;

        /// <summary>
        /// NOTE: The following procedure is required by the Windows Form Designer
        /// It can be modified using the Windows Form Designer.  
        /// Do not modify it using the code editor.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleCheckInForm));
            Label1 = new System.Windows.Forms.Label();
            ListSchemas = new System.Windows.Forms.CheckedListBox();
            ButtonOK = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonHelp = new System.Windows.Forms.Button();
            CheckBoxTopobaseOnly = new System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // ListSchemas
            // 
            ListSchemas.CheckOnClick = true;
            ListSchemas.FormattingEnabled = true;
            resources.ApplyResources(ListSchemas, "ListSchemas");
            ListSchemas.Name = "ListSchemas";
            // 
            // ButtonOK
            // 
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // CheckBoxTopobaseOnly
            // 
            resources.ApplyResources(CheckBoxTopobaseOnly, "CheckBoxTopobaseOnly");
            CheckBoxTopobaseOnly.Checked = true;
            CheckBoxTopobaseOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            CheckBoxTopobaseOnly.Name = "CheckBoxTopobaseOnly";
            CheckBoxTopobaseOnly.UseVisualStyleBackColor = true;
            // 
            // CheckInForm
            // 
            AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = ButtonCancel;
            ControlBox = false;
            Controls.Add(CheckBoxTopobaseOnly);
            Controls.Add(ButtonHelp);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(ListSchemas);
            Controls.Add(Label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            Name = "CheckInForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual System.Windows.Forms.CheckedListBox ListSchemas
        {
            get
            {
                return _ListSchemas;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var evHandler = new System.Windows.Forms.ItemCheckEventHandler(ListSchemas_ItemCheck);
                var evHandler1 = new System.Windows.Forms.MouseEventHandler(ListSchemas_MouseUp);
                var argcheckedList = _ListSchemas;
                if (argcheckedList is not null)
                {
                    argcheckedList.ItemCheck -= evHandler;
                    argcheckedList.MouseUp -= evHandler1;
                }

                _ListSchemas = value;
                argcheckedList = _ListSchemas;
                if (argcheckedList is not null)
                {
                    argcheckedList.ItemCheck += evHandler;
                    argcheckedList.MouseUp += evHandler1;
                }
            }
        }

        internal virtual System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonOK = value;
            }
        }

        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonCancel = value;
            }
        }

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var evHandler = new System.EventHandler(ButtonHelp_Click);
                var argbutton = _ButtonHelp;
                if (argbutton is not null)
                {
                    argbutton.Click -= evHandler;
                }

                _ButtonHelp = value;
                argbutton = _ButtonHelp;
                if (argbutton is not null)
                {
                    argbutton.Click += evHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.CheckBox CheckBoxTopobaseOnly
        {
            get
            {
                return _CheckBoxTopobaseOnly;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var evHandler = new System.EventHandler(CheckBoxTopobaseOnly_CheckedChanged);
                var argcheckBox = _CheckBoxTopobaseOnly;
                if (argcheckBox is not null)
                {
                    argcheckBox.CheckedChanged -= evHandler;
                }

                _CheckBoxTopobaseOnly = value;
                argcheckBox = _CheckBoxTopobaseOnly;
                if (argcheckBox is not null)
                {
                    argcheckBox.CheckedChanged += evHandler;
                }
            }
        }
    }
}
