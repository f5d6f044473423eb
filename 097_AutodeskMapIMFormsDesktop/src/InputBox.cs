/*
 * A modal prompt dialog with a label, a text box and OK/Cancel buttons; each button's DialogResult
 * closes the form with that result, and layout and captions come from the form's resources. While
 * DisableOkButtonOnTextEmpty is true, every text change enables OK only when the trimmed text is
 * non-empty. The error icon is loaded DPI-aware after InitializeComponent has created the error
 * provider.
 */
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    internal class InputBox : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button ButtonOk;
        internal System.Windows.Forms.Button ButtonCancel;
        internal System.Windows.Forms.Label LabelText;
        internal System.Windows.Forms.TextBox TextBoxInput;
        internal System.Windows.Forms.ErrorProvider TextBoxErrorProvider;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        /// <summary>
        /// Defaults to true; the data-bound Interaction.InputBox sets it to false so that OK's
        /// Enabled state comes only from its binding.
        /// </summary>
        bool mDisableOkButtonOnTextEmpty = true;

        public InputBox()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because TextBoxErrorProvider is created there.
            HiDpi.LoadErrorIconDPIAware(TextBoxErrorProvider);
        }

        void TextBoxInput_TextChanged(Object sender, EventArgs e)
        {
            if (DisableOkButtonOnTextEmpty == true)
            {
                // For example, "   " trims to length 0 and disables OK, while " a " enables it.
                ButtonOk.Enabled = TextBoxInput.Text.Trim().Length > 0;
            }
        }

        public bool DisableOkButtonOnTextEmpty
        {
            get { return mDisableOkButtonOnTextEmpty; }
            set { mDisableOkButtonOnTextEmpty = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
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

        [System.Diagnostics.DebuggerStepThrough]
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            this.ButtonOk = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.LabelText = new System.Windows.Forms.Label();
            this.TextBoxInput = new System.Windows.Forms.TextBox();
            this.TextBoxErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.TextBoxErrorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // ButtonOk
            //
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.UseVisualStyleBackColor = true;
            //
            // ButtonCancel
            //
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            //
            // LabelText
            //
            resources.ApplyResources(this.LabelText, "LabelText");
            this.LabelText.Name = "LabelText";
            //
            // TextBoxInput
            //
            resources.ApplyResources(this.TextBoxInput, "TextBoxInput");
            this.TextBoxInput.Name = "TextBoxInput";
            this.TextBoxInput.TextChanged += new System.EventHandler(this.TextBoxInput_TextChanged);
            //
            // TextBoxErrorProvider
            //
            this.TextBoxErrorProvider.ContainerControl = this;
            //
            // TableLayoutPanel1
            //
            resources.ApplyResources(this.TableLayoutPanel1, "TableLayoutPanel1");
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            //
            // InputBox
            //
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.LabelText);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.TableLayoutPanel1);
            this.Controls.Add(this.TextBoxInput);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            ((System.ComponentModel.ISupportInitialize)(this.TextBoxErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
