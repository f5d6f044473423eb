/*
 * A toolbar text box that edits a plain string for the style editor's ValueEditor contract.
 * Setting Value updates both the stored string and the shown text without raising ValueChanged.
 * Typed edits are committed only when focus leaves the box, where the stored value is compared
 * with the text and ValueChanged fires if they differ.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
	class StringEditor: ToolStripTextBox, ValueEditor
    {
        public event ValueChangedDelegate ValueChanged;

		private System.ComponentModel.Container components = null;
        private string value = "";

        public StringEditor()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();			
		}

        public LengthUnit Unit
        {
            // The unit passed in is discarded; nothing in this editor depends on it.
            set
            {
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                Text = value;
            }
        }

        private void StringEditor_Leave(object sender, EventArgs e)
        {
            // Comparing first means leaving without an edit raises no event.
            if (value != Text)
            {
                value = Text;
                if (ValueChanged != null) ValueChanged(this);
            }
        }

        protected override void Dispose( bool disposing )
		{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringEditor));
			resources.ApplyResources(this, "$this");
			this.Leave += new System.EventHandler(this.StringEditor_Leave);
		}
		#endregion
    }
}
