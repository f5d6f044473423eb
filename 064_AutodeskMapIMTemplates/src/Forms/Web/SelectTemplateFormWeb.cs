/*
 * Lists the templates linked to one or more feature classes and lets the user pick one. The
 * constructor walks the connection's template explorers for each class, drops duplicate templates,
 * sorts them by name and fills the list box. The dialog closes with OK from the OK button or a
 * double-click on the list, and the caller then reads the choice through the Template property.
 */
using System;
using System.Collections.Generic;
using AMF = Autodesk.Map.IM.Forms;
using SWF = System.Windows.Forms;
using AMD = Autodesk.Map.IM.Data;
using AMDD = Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Templates.Forms.Web
{
    public class SelectTemplateFormWeb : AMF.DocumentForm
    {
        #region private components
        private System.ComponentModel.IContainer components;
        private AMF.ListBox lstBoxTemplates;
        private AMF.Label lblText;
        private AMF.Button btnCancel;
        private AMF.Button btnOk;
        /// <summary>
        /// Classes whose templates are offered; it must be set before UpdateListBox runs, because
        /// that method reads it.
        /// </summary>
        ICollection<AMD.FeatureClass> featureClasses;
        #endregion

        /// <summary>
        /// The ternary keeps the chained constructor from getting a null element. Because that
        /// constructor runs first, a null class fills the list from an empty collection before this
        /// body throws ArgumentNullException.
        /// </summary>
        public SelectTemplateFormWeb(AMF.Document document, AMD.FeatureClass featureClass)
            : this(document, featureClass == null ? new AMD.FeatureClass[0] : new AMD.FeatureClass[] { featureClass })
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
        }

        public SelectTemplateFormWeb(AMF.Document document, ICollection<AMD.FeatureClass> featureClasses)
          : base(document)
        {

            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }

            InitializeComponent();
            
            this.featureClasses = featureClasses;
            UpdateListBox();
            this.lstBoxTemplates.AllowDoubleClickEvent = true;
        }

        public AMDD.Templates.Template Template
        {
            get 
            {
                // A negative index means nothing is selected, so callers get null; this can happen
                // when OK or a double-click arrives with no selection.
                if (lstBoxTemplates.Items.SelectedIndex < 0)
                {
                    return null;
                }
                return lstBoxTemplates.Items.SelectedTag as AMDD.Templates.Template;
            }
        }

        #region private methods
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close(SWF.DialogResult.Cancel);
        }

        private void UpdateListBox()
        {
            List<AMDD.Templates.Template> availableTemplates = new List<Autodesk.Map.IM.Data.Doc.Templates.Template>();
            foreach (AMD.FeatureClass statement in featureClasses)
            {
                foreach (AMDD.Templates.TemplateExplorer id in Document.Connection.TemplateExplorers[statement.ID])
                {
                    AMDD.Templates.Template template = Document.Connection.Templates[id.TemplateId];
                    // A template can be reached from several classes or explorers, and the
                    // Contains check keeps one copy. For example, a template linked to both Pipe
                    // and Valve appears once.
                    if (template != null && !availableTemplates.Contains(template))
                    {
                        availableTemplates.Add(template);
                    }
                }
            }
            // Sorting happens after all classes are collected, so the whole list is ordered by
            // name rather than class by class.
            availableTemplates.Sort(new AMDD.Templates.Template.TemplateNameComparer());
            foreach (AMDD.Templates.Template template in availableTemplates)
            {
                this.lstBoxTemplates.Items.Add(template.ID.ToString(), template.Name, template);
            }
            // With no templates found, OK is disabled so the empty list cannot be confirmed
            // through that button.
            if (this.lstBoxTemplates.Items.Count < 1)
            {
                this.btnOk.Enabled = false;
            }
        }

        private void lstBoxTemplates_DoubleClick(object sender, EventArgs e)
        {
            Close(SWF.DialogResult.OK);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close(SWF.DialogResult.OK);
        }
        #endregion

        #region Windows-generated code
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTemplateFormWeb));
            this.lstBoxTemplates = new Autodesk.Map.IM.Forms.ListBox();
            this.lblText = new Autodesk.Map.IM.Forms.Label();
            this.btnCancel = new Autodesk.Map.IM.Forms.Button();
            this.btnOk = new Autodesk.Map.IM.Forms.Button();
            resources.ApplyResources(this.lstBoxTemplates, "lstBoxTemplates");
            this.lstBoxTemplates.DoubleClick += new System.EventHandler(this.lstBoxTemplates_DoubleClick);
            resources.ApplyResources(this.lblText, "lblText");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.ContainerName = "btnOk";
            this.Controls.Add(this.lstBoxTemplates);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            resources.ApplyResources(this, "$this");

        }
        #endregion
    }
}
