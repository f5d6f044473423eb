using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Collections.Generic;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Templates.Forms.Web.Tabs
{
    partial class TabConnectivity
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabConnectivity));
            this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
            this.tbxConnections = new Autodesk.Map.IM.Forms.TextBox();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbxConnections);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // tbxConnections
            // 
            resources.ApplyResources(this.tbxConnections, "tbxConnections");
            this.tbxConnections.MultiLine = true;
            this.tbxConnections.ReadOnly = true;
            // 
            // TabConnectivity
            // 
            this.ContainerName = "tbxConnections";
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
        }

        #endregion

        private GroupBox groupBox1;
        private TextBox tbxConnections;

        public void SetConnectivityTextBox(MultiHashMap<object, object, List<object>> featuresToConnected)
        {
            this.tbxConnections.Text = "";
            foreach (object sourceFeature in featuresToConnected.Keys)
            {
                this.tbxConnections.Text += string.Format(Resources.ConnTextConnected, sourceFeature.ToString());
                this.tbxConnections.Text += System.Environment.NewLine;
                foreach (object targetFeature in featuresToConnected[sourceFeature])
                {
                    this.tbxConnections.Text += targetFeature.ToString();
                    this.tbxConnections.Text += System.Environment.NewLine;
                }
                this.tbxConnections.Text += System.Environment.NewLine;
            }
        }
    }
}
