using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Sys;
using Autodesk.Map.IM.Config;
using System.Windows;
using ComboBox = System.Windows.Forms.ComboBox;
using Panel = System.Windows.Forms.Panel;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    internal partial class DatabaseSelectionControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel paddingTable;
        private TableLayoutPanel headerTable;
        private Panel panel4;
        private Panel panel1;
        private Label dbSelectionLabel;
        private Panel panel2;
        private ComboBox cmbDatabases;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSelectionControl));
            this.paddingTable = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmbDatabases = new System.Windows.Forms.ComboBox();
            this.headerTable = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dbSelectionLabel = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.paddingTable.SuspendLayout();
            this.panel2.SuspendLayout();
            this.headerTable.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // paddingTable
            // 
            resources.ApplyResources(this.paddingTable, "paddingTable");
            this.paddingTable.Controls.Add(this.panel2, 1, 1);
            this.paddingTable.MinimumSize = new System.Drawing.Size(340, 0);
            this.paddingTable.Name = "paddingTable";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cmbDatabases);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // cmbDatabases
            // 
            this.cmbDatabases.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDatabases.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDatabases, "cmbDatabases");
            this.cmbDatabases.Name = "cmbDatabases";
            this.cmbDatabases.SelectedIndexChanged += new System.EventHandler(this.cmbDatabases_SelectedIndexChanged);
            // 
            // headerTable
            // 
            resources.ApplyResources(this.headerTable, "headerTable");
            this.headerTable.Controls.Add(this.panel1, 0, 0);
            this.headerTable.Controls.Add(this.paddingTable, 0, 1);
            this.headerTable.Name = "headerTable";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dbSelectionLabel);
            this.panel1.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // dbSelectionLabel
            // 
            resources.ApplyResources(this.dbSelectionLabel, "dbSelectionLabel");
            this.dbSelectionLabel.Name = "dbSelectionLabel";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = Color.Gray;
            this.panel4.Name = "panel4";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.headerTable);
            this.Name = "DatabaseSelectionControl";
            this.paddingTable.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.headerTable.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
