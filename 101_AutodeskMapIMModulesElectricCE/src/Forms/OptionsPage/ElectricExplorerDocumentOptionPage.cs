/*
 * Lays out the option page: a group box fills the page and holds a top-docked label and a
 * fill-docked tab control. The constructor adds the CE tab pages to that tab control.
 */
using System.ComponentModel;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Modules.ElectricCE.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms.OptionsPage
{
    partial class ElectricExplorerDocumentOptionPage
    {
        /// <summary>
        /// The label is added after the tab control, so it docks first and keeps the top strip.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerDocumentOptionPage));
            this.tabControl = new Autodesk.Map.IM.Forms.TabControl();
            //
            // label2
            //
            this.label2 = new Autodesk.Map.IM.Forms.Label();
            this.label2.Dock = ((System.Windows.Forms.DockStyle)(System.Windows.Forms.DockStyle.Top));
            resources.ApplyResources(this.label2, "label2");

            //
            // tabControl
            //
            this.tabControl.Dock = ((System.Windows.Forms.DockStyle)(System.Windows.Forms.DockStyle.Fill));
            resources.ApplyResources(this.tabControl, "tabControl");

            //
            // groupBox1
            //
            this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
            this.groupBox1.Controls.Add(this.tabControl);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(System.Windows.Forms.DockStyle.Fill));
            resources.ApplyResources(this.groupBox1, "groupBox1");

            //
            // ElectricExplorerDocumentOptionPage
            //
            this.ContainerName = "tabControl";
            this.Controls.Add(this.groupBox1);
            this.Dock = ((System.Windows.Forms.DockStyle)(System.Windows.Forms.DockStyle.Fill));
            resources.ApplyResources(this, "$this");
        }

        private Label label2;
        private GroupBox groupBox1;
        private TabControl tabControl;
    }
}
