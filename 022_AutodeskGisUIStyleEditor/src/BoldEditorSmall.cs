using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// A value editor control used for editing the values of boolean items, like bold
    /// </summary>
    public class BoldEditorSmall : ToolStripButton, ValueEditor
    {
        public BoldEditorSmall()
        {
            InitializeComponent();
        }

        public LengthUnit Unit
        {
            set
            {
                // No support for value editors that are unit dependent
            }
        }
        
        public string Value
        {
            // Convert boolean into a string of either true or false
            get { return Checked ? "true" : "false"; }
            // Setting Checked raises CheckedChanged, so assigning Value from the host also raises
            // ValueChanged when the state actually flips.
            set { Checked = DataConversion.StringToBool(value);}
        }

        // Event that is raised when the value in the control has changed
        public event ValueChangedDelegate ValueChanged;

        /// <summary>
        /// With CheckOnClick set, every click toggles Checked and lands here, so each toggle is
        /// reported to the host once.
        /// </summary>
        private void BoldEditorSmall_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this);
        }

    #region Windows designer generated
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoldEditorSmall));

            //
            // BoldEditorSmall
            //
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CheckOnClick = true;
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this, "$this");
            this.CheckedChanged += new System.EventHandler(this.BoldEditorSmall_CheckedChanged);
            //
        }
    #endregion
    }
}
