/*
 * A placeholder user control that fills its area with a group box holding one anchored label, with
 * texts and layout taken from the control's resources. It has no behaviour beyond building those
 * controls in the constructor and releasing them on disposal.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using OSGeo.FDO.Connections;

using Autodesk.Gis.Map;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;

#endregion //Using directives

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// This control shows a generic provider connection info.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false) ]
    public class DefaultExtension : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// This is the designer component container, which Dispose releases only when it is not
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxNewExtension;
        private Label labelNewExtension;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit Dispose, before the base class
            // releases the rest of the control.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultExtension));
            this.groupBoxNewExtension = new System.Windows.Forms.GroupBox();
            this.labelNewExtension = new System.Windows.Forms.Label();
            this.groupBoxNewExtension.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxNewExtension
            // 
            this.groupBoxNewExtension.Controls.Add(this.labelNewExtension);
            this.groupBoxNewExtension.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxNewExtension.Location = new System.Drawing.Point(0, 0);
            this.groupBoxNewExtension.Name = "groupBoxNewExtension";
            this.groupBoxNewExtension.Size = new System.Drawing.Size(453, 235);
            this.groupBoxNewExtension.TabIndex = 0;
            this.groupBoxNewExtension.TabStop = false;
            resources.ApplyResources(this.groupBoxNewExtension, "groupBoxNewExtension");
            // 
            // labelNewExtension
            // 
            this.labelNewExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNewExtension.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelNewExtension.Location = new System.Drawing.Point(19, 27);
            this.labelNewExtension.Name = "labelNewExtension";
            this.labelNewExtension.Size = new System.Drawing.Size(407, 188);
            this.labelNewExtension.TabIndex = 0;
            resources.ApplyResources(this.labelNewExtension, "labelNewExtension");
            // 
            // DefaultExtension
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxNewExtension);
            this.Name = "DefaultExtension";
            this.Size = new System.Drawing.Size(453, 235);
            this.groupBoxNewExtension.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion //Component Designer generated code

        /// <summary>
        /// Construct the DefaultExtension
        /// </summary>
        public DefaultExtension()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
    }
}
