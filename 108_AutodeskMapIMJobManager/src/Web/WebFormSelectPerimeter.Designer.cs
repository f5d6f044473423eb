using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.ImageResources.Web;

namespace Autodesk.Map.IM.JobManager.Web
{
    partial class WebFormSelectPerimeter
    {
        System.ComponentModel.IContainer components;
        Autodesk.Map.IM.Forms.GroupBox grpBoxPolygon;
        Autodesk.Map.IM.Forms.Button btnSelectPolygon;
        Autodesk.Map.IM.Forms.Button btnDigitizePolygon;
        Autodesk.Map.IM.Forms.Label lblPolygonSelect;
        Autodesk.Map.IM.Forms.Button btnHighlight;
        Autodesk.Map.IM.Forms.ComboBox cbxPolygon;
        Autodesk.Map.IM.Forms.Label lblJobPerimeter;
        Autodesk.Map.IM.Forms.Label lblCreatJob;
        Autodesk.Map.IM.Forms.Label lblJobName;
        Autodesk.Map.IM.Forms.Button btnHelp;
        Autodesk.Map.IM.Forms.Button btnOK;
        Autodesk.Map.IM.Forms.Label label1;
        Autodesk.Map.IM.Forms.Button btnDeletePerimeter;
        Autodesk.Map.IM.Forms.GroupBox grpBoxTopologyPerimeter;
        Autodesk.Map.IM.Forms.ComboBox cbxTopologyPerimeter;
        Autodesk.Map.IM.Forms.Label lblTopologyPerimeterSelect;
        Autodesk.Map.IM.Forms.Button btnSelectTopologyPerimeter;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebFormSelectPerimeter));
            this.grpBoxTopologyPerimeter = new Autodesk.Map.IM.Forms.GroupBox();
            this.cbxTopologyPerimeter = new Autodesk.Map.IM.Forms.ComboBox();
            this.lblTopologyPerimeterSelect = new Autodesk.Map.IM.Forms.Label();
            this.btnSelectTopologyPerimeter = new Autodesk.Map.IM.Forms.Button();
            this.lblCreatJob = new Autodesk.Map.IM.Forms.Label();
            this.lblJobName = new Autodesk.Map.IM.Forms.Label();
            this.grpBoxPolygon = new Autodesk.Map.IM.Forms.GroupBox();
            this.lblPolygonSelect = new Autodesk.Map.IM.Forms.Label();
            this.cbxPolygon = new Autodesk.Map.IM.Forms.ComboBox();
            this.btnSelectPolygon = new Autodesk.Map.IM.Forms.Button();
            this.btnDigitizePolygon = new Autodesk.Map.IM.Forms.Button();
            this.btnHighlight = new Autodesk.Map.IM.Forms.Button();
            this.lblJobPerimeter = new Autodesk.Map.IM.Forms.Label();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.btnOK = new Autodesk.Map.IM.Forms.Button();
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            this.btnDeletePerimeter = new Autodesk.Map.IM.Forms.Button();
            // 
            // grpBoxTopologyPerimeter
            // 
            this.grpBoxTopologyPerimeter.Controls.Add(this.cbxTopologyPerimeter);
            this.grpBoxTopologyPerimeter.Controls.Add(this.lblTopologyPerimeterSelect);
            this.grpBoxTopologyPerimeter.Controls.Add(this.btnSelectTopologyPerimeter);
            resources.ApplyResources(this.grpBoxTopologyPerimeter, "grpBoxTopologyPerimeter");
            // 
            // cbxTopologyPerimeter
            // 
            this.cbxTopologyPerimeter.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxTopologyPerimeter, "cbxTopologyPerimeter");
            // 
            // lblTopologyPerimeterSelect
            // 
            resources.ApplyResources(this.lblTopologyPerimeterSelect, "lblTopologyPerimeterSelect");
            // 
            // btnSelectTopologyPerimeter
            // 
            this.btnSelectTopologyPerimeter.Enabled = false;
            resources.ApplyResources(this.btnSelectTopologyPerimeter, "btnSelectTopologyPerimeter");
            this.btnSelectTopologyPerimeter.Click += new System.EventHandler(this.btnSelectTopologyPolygon_Click);
            // 
            // lblCreatJob
            // 
            resources.ApplyResources(this.lblCreatJob, "lblCreatJob");
            // 
            // lblJobName
            // 
            resources.ApplyResources(this.lblJobName, "lblJobName");
            // 
            // grpBoxPolygon
            // 
            this.grpBoxPolygon.Controls.Add(this.lblPolygonSelect);
            this.grpBoxPolygon.Controls.Add(this.cbxPolygon);
            this.grpBoxPolygon.Controls.Add(this.btnSelectPolygon);
            this.grpBoxPolygon.Controls.Add(this.btnDigitizePolygon);
            resources.ApplyResources(this.grpBoxPolygon, "grpBoxPolygon");
            // 
            // lblPolygonSelect
            // 
            resources.ApplyResources(this.lblPolygonSelect, "lblPolygonSelect");
            // 
            // cbxPolygon
            // 
            this.cbxPolygon.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxPolygon, "cbxPolygon");
            // 
            // btnSelectPolygon
            // 
            this.btnSelectPolygon.Enabled = false;
            resources.ApplyResources(this.btnSelectPolygon, "btnSelectPolygon");
            this.btnSelectPolygon.Click += new System.EventHandler(this.btnSelectPolygon_Click);
            // 
            // btnDigitizePolygon
            // 
            this.btnDigitizePolygon.Enabled = false;
            resources.ApplyResources(this.btnDigitizePolygon, "btnDigitizePolygon");
            this.btnDigitizePolygon.Click += new System.EventHandler(this.btnDigitizePolygon_Click);
            // 
            // btnHighlight
            // 
            this.btnHighlight.Enabled = false;
            resources.ApplyResources(this.btnHighlight, "btnHighlight");
            this.btnHighlight.Click += new System.EventHandler(this.btnHightlight_Click);
            // 
            // lblJobPerimeter
            // 
            resources.ApplyResources(this.lblJobPerimeter, "lblJobPerimeter");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // btnDeletePerimeter
            // 
            resources.ApplyResources(this.btnDeletePerimeter, "btnDeletePerimeter");
            this.btnDeletePerimeter.Click += new System.EventHandler(this.btnDeletePerimeter_Click);
            // 
            // WebFormSelectPerimeter
            // 
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "btnHighlight";
            this.Controls.Add(this.grpBoxTopologyPerimeter);
            this.Controls.Add(this.lblCreatJob);
            this.Controls.Add(this.lblJobName);
            this.Controls.Add(this.grpBoxPolygon);
            this.Controls.Add(this.btnHighlight);
            this.Controls.Add(this.lblJobPerimeter);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDeletePerimeter);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.WebFormSelectPerimeter_Load);
            this.Closed += new System.EventHandler(this.WebFormSelectPerimeter_Closed);
        }

        #endregion
    }
}
