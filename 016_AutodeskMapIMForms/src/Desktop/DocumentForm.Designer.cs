using Autodesk.Map.IM.ImageResources.Desktop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public class DocumentForm : ApplicationForm
    {
        #region "Private Declarations"
        private Document mDocument;
        #endregion

        #region "Public Members"
        [Obsolete("Use Constructor New(document)! This Constructor is only for Designtime behavior.", true)]
        public DocumentForm() : this(null)
        {}
        
        public DocumentForm(Document document) : base(Equals(null, document) ? null : document.ApplicationObject)
        { 
            if (!ReferenceEquals(null, document))   // not in designer
            {
                mDocument = document;
                Init();
            }
        }

        public Document Document
        {
            get { return mDocument; }
            protected set
            {
                mDocument = value;
                if (!Equals(null, value))   // not in designer
                {
                    Application = value.ApplicationObject;
                    Init();
                }
            }
        }

        private void Init()
        {
            if (!DesignMode) // not in designer
            {
                // remove wenn key does exist already
                if (mDocument.Forms.ContainsKey(Guid))
                {
                    mDocument.Forms.Remove(Guid);
                }
                mDocument.Forms.Add(Guid, this);
            }
        }
        #endregion
        
        #region "Public Methods and Events"
        public new void Close()
        {
            mDocument.Forms.Remove(Guid);
            base.Close();
        }
        #endregion

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DocumentForm));

            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            base.KeyPreview = true;
            base.Name = "DocumentForm";
            this.ResumeLayout(false);
            Icon = ImageResources.Desktop.Icons.GetWindowIcon(ImageResources.Desktop.IconNames.PreviewWindow);
        }
        #endregion
    }
}
