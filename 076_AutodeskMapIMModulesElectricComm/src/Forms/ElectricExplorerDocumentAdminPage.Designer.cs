using Autodesk.Map.IM.Forms.Desktop;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    partial class ElectricExplorerDocumentAdminPage : DocumentAdminPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControlMain;
        private ElectricExplorerAdminTabPage tabPageElectricExplorer;
        private MetaTablesAdminTabPage tabPageMetaTables;
        private GeneralAdminTabPage tabPageGeneral;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElectricExplorerDocumentAdminPage));
            tabControlMain = new System.Windows.Forms.TabControl();
            tabPageElectricExplorer = new ElectricExplorerAdminTabPage();
            tabPageMetaTables = new MetaTablesAdminTabPage();
            tabPageGeneral = new GeneralAdminTabPage();
            tabControlMain.SuspendLayout();
            SuspendLayout();
            // 
            // tabControlMain
            // 
            tabControlMain.Controls.Add(tabPageElectricExplorer);
            tabControlMain.Controls.Add(tabPageMetaTables);
            tabControlMain.Controls.Add(tabPageGeneral);
            resources.ApplyResources(tabControlMain, "tabControlMain");
            tabControlMain.Name = "tabControlMain";
            tabControlMain.SelectedIndex = 0;
            // 
            // tabPageElectricExplorer
            // 
            tabPageElectricExplorer.Document = null;
            resources.ApplyResources(tabPageElectricExplorer, "tabPageElectricExplorer");
            tabPageElectricExplorer.Name = "tabPageElectricExplorer";
            tabPageElectricExplorer.UseVisualStyleBackColor = true;
            // 
            // tabPageMetaTables
            // 
            tabPageMetaTables.Document = null;
            resources.ApplyResources(tabPageMetaTables, "tabPageMetaTables");
            tabPageMetaTables.Name = "tabPageMetaTables";
            tabPageMetaTables.UseVisualStyleBackColor = true;
            // 
            // tabPageGeneral
            // 
            tabPageGeneral.Document = null;
            resources.ApplyResources(tabPageGeneral, "tabPageGeneral");
            tabPageGeneral.Name = "tabPageGeneral";
            tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(tabControlMain);
            Name = "ElectricExplorerDocumentAdminPage";
            tabControlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
