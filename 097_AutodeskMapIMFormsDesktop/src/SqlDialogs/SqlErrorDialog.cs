/*
 * Shows an error message as white text on a black, borderless text box, above a panel holding one
 * button. The button's DialogResult is OK, so clicking it closes the dialog when it is shown
 * modally. Text, sizes and positions come from the form's resources. Callers fill in TextError,
 * which is internal.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    internal class SqlErrorDialog : System.Windows.Forms.Form
    {
        #region Members
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Button Button1;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.TextBox TextError;
        #endregion

        #region Constructors
        public SqlErrorDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlErrorDialog));
            this.TextError = new System.Windows.Forms.TextBox();
            this.Button1 = new System.Windows.Forms.Button();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TextError
            // 
            this.TextError.BackColor = System.Drawing.Color.Black;
            this.TextError.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.TextError, "TextError");
            this.TextError.ForeColor = System.Drawing.Color.White;
            this.TextError.Name = "TextError";
            // 
            // Button1
            // 
            this.Button1.BackColor = System.Drawing.SystemColors.Control;
            this.Button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.Button1, "Button1");
            this.Button1.Name = "Button1";
            this.Button1.UseVisualStyleBackColor = false;
            // 
            // Panel1
            // 
            this.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.Panel1.Controls.Add(this.Button1);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // SqlErrorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.TextError);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SqlErrorDialog";
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
