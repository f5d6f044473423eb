using System;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.Result
{
    partial class TracingResultWeb
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl featureExplorer;
        private Button btnClose;
        private Button btnHelp;

        #region Construction and Initialization

        /// <summary>
        /// This method is required by the web forms designer.  
        /// </summary>
        [Obsolete("Do not use this constructor, it is for the designer only.", true)]
        private TracingResultWeb() : base(null)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="TracingResultWeb"/> is reclaimed by garbage collection.
        /// </summary>
        ~TracingResultWeb()
        {
            Dispose(false);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingResultWeb));
            this.featureExplorer = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web.WebFeatureExplorerUserControl();
            this.btnClose = new Button();
            this.btnHelp = new Button();
            label1 = new Label();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            // 
            // featureExplorer
            // 
            this.featureExplorer.ContainerName = "panelZoomOnClick";
            this.featureExplorer.Controller = null;
            this.featureExplorer.Enabled = false;
            resources.ApplyResources(this.featureExplorer, "featureExplorer");
            this.featureExplorer.ShowZoomOnClickButton = true;
            this.featureExplorer.TabStop = false;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // TracingResultWeb
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "btnClose";
            this.Controls.Add(this.featureExplorer);
            this.Controls.Add(label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHelp);
            // Form
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TracingResultWeb_Load);
        }

        #endregion Construction and Initialization
    }
}
