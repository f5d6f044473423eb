/*
 * Shows a modal dialog that asks for a document name and a SQLite file to open, and exposes both
 * as FileName and DocumentName for the caller to read after ShowDialog returns. The Import button
 * starts disabled. The constructor hooks TextModified to the file box's inner text box, and that
 * handler enables Import once the path is non-empty. Import closes the dialog with OK and Cancel
 * closes it with Cancel, through the form's AcceptButton and CancelButton.
 */
using Autodesk.Map.IM.Forms.Ui.Desktop;
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Manager
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class SqLiteDocumentSelection : System.Windows.Forms.Form
    {
        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Label1 = new System.Windows.Forms.Label();
            cancelBtn = new System.Windows.Forms.Button();
            importBtn = new System.Windows.Forms.Button();
            fileTextBox = new Autodesk.Map.IM.Forms.Desktop.Controls.FileTextBox();
            Label2 = new System.Windows.Forms.Label();
            documentNameTxt = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(13, 60);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(55, 13);
            Label1.TabIndex = 0;
            Label1.Text = "File name:";
            // 
            // cancelBtn
            // 
            cancelBtn.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelBtn.Location = new System.Drawing.Point(347, 117);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new System.Drawing.Size(75, 23);
            cancelBtn.TabIndex = 2;
            cancelBtn.Text = "Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            // 
            // importBtn
            // 
            importBtn.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            importBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            importBtn.Enabled = false;
            importBtn.Location = new System.Drawing.Point(266, 117);
            importBtn.Name = "importBtn";
            importBtn.Size = new System.Drawing.Size(75, 23);
            importBtn.TabIndex = 3;
            importBtn.Text = "Import";
            importBtn.UseVisualStyleBackColor = true;
            // 
            // fileTextBox
            // 
            fileTextBox.Filename = "";
            fileTextBox.Filter = "";
            fileTextBox.FilterIndex = 0;
            fileTextBox.InitialDirectory = null;
            fileTextBox.Location = new System.Drawing.Point(12, 76);
            fileTextBox.Mode = Autodesk.Map.IM.Forms.FileTextBox.FileTextBoxMode.Open;
            fileTextBox.Name = "fileTextBox";
            fileTextBox.Size = new System.Drawing.Size(409, 28);
            fileTextBox.TabIndex = 1;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new System.Drawing.Point(13, 13);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(88, 13);
            Label2.TabIndex = 4;
            Label2.Text = "Document name:";
            // 
            // documentNameTxt
            // 
            documentNameTxt.Location = new System.Drawing.Point(13, 30);
            documentNameTxt.Name = "documentNameTxt";
            documentNameTxt.Size = new System.Drawing.Size(408, 20);
            documentNameTxt.TabIndex = 5;
            // 
            // SqLiteDocumentSelection
            // 
            AcceptButton = importBtn;
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = cancelBtn;
            ClientSize = new System.Drawing.Size(434, 152);
            Controls.Add(documentNameTxt);
            Controls.Add(Label2);
            Controls.Add(importBtn);
            Controls.Add(cancelBtn);
            Controls.Add(fileTextBox);
            Controls.Add(Label1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SqLiteDocumentSelection";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Import SqLite document";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The designer-style property pairs below wrap private fields, and each setter is marked
        /// Synchronized, so it locks on the form instance while it assigns.
        /// </summary>
        internal virtual System.Windows.Forms.Label Label1
        {
            get => _Label1;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label1 = value;
        }

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Button cancelBtn
        {
            get => _cancelBtn;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _cancelBtn = value;
        }

        private System.Windows.Forms.Button _cancelBtn;

        internal virtual System.Windows.Forms.Button importBtn
        {
            get => _importBtn;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _importBtn = value;
        }

        private System.Windows.Forms.Button _importBtn;

        internal virtual Autodesk.Map.IM.Forms.Desktop.Controls.FileTextBox fileTextBox
        {
            get => _fileTextBox;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _fileTextBox = value;
        }

        private Autodesk.Map.IM.Forms.Desktop.Controls.FileTextBox _fileTextBox;

        internal virtual System.Windows.Forms.Label Label2
        {
            get => _Label2;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Label2 = value;
        }

        private System.Windows.Forms.Label _Label2;

        internal virtual System.Windows.Forms.TextBox documentNameTxt
        {
            get => _documentNameTxt;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _documentNameTxt = value;
        }

        private System.Windows.Forms.TextBox _documentNameTxt;

        public SqLiteDocumentSelection()
        {
            InitializeComponent();
            // Sets the inner path text box to read-only. The path then changes only through the
            // control itself, and its TextChanged event is what drives the Import button.
            fileTextBox.Control.Desktop.TextBoxReadOnly = true;
            // This must run after InitializeComponent, because fileTextBox is null until that call
            // creates it.
            fileTextBox.Control.Desktop.TextChanged += TextModified;
        }

        private void TextModified(object sender, EventArgs e)
        {
            // Only a sender that matches FileTextBox toggles the button. For any other sender the
            // handler does nothing, and Import keeps its current state.
            if (sender is FileTextBox tempBox)
            {
                // Empty or null text disables Import again, so clearing the path turns the button
                // back off.
                importBtn.Enabled = !string.IsNullOrEmpty(tempBox.Text);
            }
        }

        public string FileName
        {
            get
            {
                // Returns the box's current text, which may be empty if the dialog was cancelled.
                return fileTextBox.Text;
            }
        }

        public string DocumentName
        {
            get
            {
                // May be empty. The import handler then falls back to the file's own name.
                return documentNameTxt.Text;
            }
        }
    }
}
