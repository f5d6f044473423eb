using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// This control is used to edit colors, that define a symbol. It
    /// knows about the (as of 20.Aug.2006) limited set of colors a W2DSymbol
    /// supports.
    /// To edit a Symbol, just set the Symbol property of this control and
    /// the GUI will be updated. When the GUI is changed, the Symbol object
    /// is changed.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class W2DSymbolEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stays null until Symbol is set; the handlers write to it without a check, so Symbol must
        /// be assigned before the user can change a colour.
        /// </summary>
        W2DSymbolX currentSymbol = null;
        /// <summary>
        /// False only while the Symbol setter loads colours into the combos.
        /// </summary>
        bool reactToChanges = true;  // determines whether changes to the GUI should be
                                     // written back to the Symbol


        /// <summary>
        /// Create the W2DSymbolEditor control.
        /// </summary>
        public W2DSymbolEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This property sets the current Symbol that should be edited.
        /// </summary>
        public W2DSymbolX Symbol
        {
            set
            {               
				currentSymbol = value;
                // Setting a combo's Color can raise SelectedIndexChanged; turning reactToChanges
                // off first keeps that from writing the freshly loaded colours back to the symbol.
                reactToChanges = false;
                comboBoxLine.Color = Conversion.StringToColor(currentSymbol.LineColor);
                comboBoxFill.Color = Conversion.StringToColor(currentSymbol.FillColor);
                comboBoxText.Color = Conversion.StringToColor(currentSymbol.TextColor);
                // Only after all three combos show the new symbol do user changes get written back
                // again.
                reactToChanges = true;
            }
        }

        private void comboBoxLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(reactToChanges)
            {
                // The symbol keeps colours as strings, so the picked Color is converted before
                // storing.
                string color = Conversion.ColorToString(comboBoxLine.Color);
                currentSymbol.LineColor = color;
            }
        }

        private void comboBoxFill_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                string color = Conversion.ColorToString(comboBoxFill.Color);
                currentSymbol.FillColor = color;
            }
        }

        private void comboBoxText_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges)
            {
                string color = Conversion.ColorToString(comboBoxText.Color);
                currentSymbol.TextColor = color;
            }
        }
    }
}
