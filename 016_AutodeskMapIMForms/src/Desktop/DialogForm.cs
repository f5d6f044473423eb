/*
 * Wraps a Dialog in a document form and keeps the form's Document equal to the dialog's: the
 * constructor hands dialog.Document to the base form, and the Dialog setter copies it again.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public class DialogForm : DocumentForm
    {
        [Obsolete("Use Constructor New(dialog)! This Constructor is only for Designtime behavior.", true)]
        public DialogForm()//Designtime only!
            : this(null)
        {
        }

        /// <summary>
        /// A null dialog gives the base a null document and leaves mDialog null.
        /// </summary>
        public DialogForm(Dialog dialog)
            : base(null == dialog ? null : dialog.Document)
        {
            if (null != dialog)
            {
                mDialog = dialog;
            }
        }

        Autodesk.Map.IM.Forms.Dialog mDialog = null;

        public Autodesk.Map.IM.Forms.Dialog Dialog
        {
            get
            {
                var result = mDialog;
                return result;
            }
            protected set
            {
                mDialog = value;
                // Setting null clears the dialog but keeps the current Document.
                if (null != value)
                {
                    this.Document = this.Dialog.Document;
                }
            }
        }

        private void InitializeComponent()
        {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogForm));
        this.SuspendLayout();
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.KeyPreview = true;
        this.Name = "DialogForm";
        this.ResumeLayout(false);

        }
    }
}
