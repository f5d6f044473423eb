/*
 * Acts as a do-nothing value editor that shows as a tool strip label. It keeps whatever Value
 * string it is given, starting from an empty string, and returns it unchanged.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor 
{
    class EmptyEditor : ToolStripLabel, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;

        private String value = "";

        public EmptyEditor()
        {
            InitializeComponent();
        }

        public String Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Write-only. Any unit assigned here is discarded.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit Unit
        {
            set { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmptyEditor));
            resources.ApplyResources(this, "$this");
        }
    }
}
