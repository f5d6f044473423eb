namespace Autodesk.Map.IM.Forms.Designer
{
    using global::System;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using global::Microsoft.VisualBasic;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::Autodesk.Map.IM.Data;
    using global::Autodesk.Map.IM.Data.DataValidation;
    using global::Autodesk.Map.IM.Data.Doc.Forms;
    using global::Autodesk.Map.IM.Data.Tools;
    using global::Autodesk.Map.IM.Forms.Desktop;
    using global::Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
    using global::Autodesk.Map.IM.Config;
    using global::Autodesk.Map.IM.SqlSheet;
    using global::Autodesk.Map.IM.Tools;
    using global::Autodesk.Map.IM.Tools.DataValidation;
    using Dialog = global::Autodesk.Map.IM.Forms.Dialog;
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGeneratedAttribute()]
    public partial class HighlightRelatedEdit : System.Windows.Forms.Form
    {

        private System.ComponentModel.IContainer components;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components is not null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(HighlightRelatedEdit));
            this.TextBox1 = new global::System.Windows.Forms.TextBox();
            this.Label1 = new global::System.Windows.Forms.Label();
            this.Label2 = new global::System.Windows.Forms.Label();
            this.ComboBox1 = new global::System.Windows.Forms.ComboBox();
            this.ButtonSqlAssistent = new global::System.Windows.Forms.Button();
            this.ButtonSave = new global::System.Windows.Forms.Button();
            this.Button3 = new global::System.Windows.Forms.Button();
            this.ErrorProviderHighlightRelated = new global::System.Windows.Forms.ErrorProvider(this.components);
            ((global::System.ComponentModel.ISupportInitialize)this.ErrorProviderHighlightRelated).BeginInit();
            this.SuspendLayout();
            // 
            // TextBox1
            // 
            resources.ApplyResources(this.TextBox1, "TextBox1");
            this.TextBox1.Name = "TextBox1";
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // ComboBox1
            // 
            this.ComboBox1.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.ComboBox1, "ComboBox1");
            this.ComboBox1.Name = "ComboBox1";
            // 
            // ButtonSqlAssistent
            // 
            resources.ApplyResources(this.ButtonSqlAssistent, "ButtonSqlAssistent");
            this.ButtonSqlAssistent.Name = "ButtonSqlAssistent";
            this.ButtonSqlAssistent.UseVisualStyleBackColor = true;
            // 
            // ButtonSave
            // 
            this.ButtonSave.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.ButtonSave, "ButtonSave");
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.UseVisualStyleBackColor = true;
            // 
            // Button3
            // 
            this.Button3.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.Button3, "Button3");
            this.Button3.Name = "Button3";
            this.Button3.UseVisualStyleBackColor = true;
            // 
            // ErrorProviderHighlightRelated
            // 
            this.ErrorProviderHighlightRelated.ContainerControl = this;
            // 
            // HighlightRelatedEdit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96.0f, 96.0f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.TextBox1);
            this.Controls.Add(this.ComboBox1);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.ButtonSave);
            this.Controls.Add(this.ButtonSqlAssistent);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.Label2);
            this.Name = "HighlightRelatedEdit";
            this.ShowIcon = false;
            ((global::System.ComponentModel.ISupportInitialize)this.ErrorProviderHighlightRelated).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual global::System.Windows.Forms.TextBox TextBox1
        {
            get
            {
                return this._TextBox1;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._TextBox1 = value;
            }
        }
        private global::System.Windows.Forms.TextBox _TextBox1;

        internal virtual global::System.Windows.Forms.Label Label1
        {
            get
            {
                return this._Label1;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Label1 = value;
            }
        }
        private global::System.Windows.Forms.Label _Label1;

        internal virtual global::System.Windows.Forms.Label Label2
        {
            get
            {
                return this._Label2;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Label2 = value;
            }
        }
        private global::System.Windows.Forms.Label _Label2;

        internal virtual global::System.Windows.Forms.ComboBox ComboBox1
        {
            get
            {
                return this._ComboBox1;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._ComboBox1 = value;
            }
        }
        private global::System.Windows.Forms.ComboBox _ComboBox1;

        internal virtual global::System.Windows.Forms.Button ButtonSqlAssistent
        {
            get
            {
                return this._ButtonSqlAssistent;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value1 = this.ButtonSqlAssistent_Click;
                if (this._ButtonSqlAssistent is not null)
                {
                    this._ButtonSqlAssistent.Click -= value1;
                }

                this._ButtonSqlAssistent = value;
                if (this._ButtonSqlAssistent is not null)
                {
                    this._ButtonSqlAssistent.Click += value1;
                }
            }
        }
        private global::System.Windows.Forms.Button _ButtonSqlAssistent;

        internal virtual global::System.Windows.Forms.Button ButtonSave
        {
            get
            {
                return this._ButtonSave;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value1 = this.ButtonSave_Click;
                if (this._ButtonSave is not null)
                {
                    this._ButtonSave.Click -= value1;
                }

                this._ButtonSave = value;
                if (this._ButtonSave is not null)
                {
                    this._ButtonSave.Click += value1;
                }
            }
        }
        private global::System.Windows.Forms.Button _ButtonSave;

        internal virtual global::System.Windows.Forms.Button Button3
        {
            get
            {
                return this._Button3;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Button3 = value;
            }
        }
        private global::System.Windows.Forms.Button _Button3;

        internal virtual global::System.Windows.Forms.ErrorProvider ErrorProviderHighlightRelated
        {
            get
            {
                return this._ErrorProviderHighlightRelated;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._ErrorProviderHighlightRelated = value;
            }
        }
        private global::System.Windows.Forms.ErrorProvider _ErrorProviderHighlightRelated;
        private Dialog mDialog;
        private DialogHighlight mHighlightItem;
        private DynamicValidationBaseNotifyWrapper<HighlightRelatedEditValidator> mHighlightRelatedEditWrapper;
    }
}
