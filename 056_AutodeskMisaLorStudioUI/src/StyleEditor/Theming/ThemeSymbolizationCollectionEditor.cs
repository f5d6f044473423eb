using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// The stroke list of the line theming dialog: the strokes of the theme's first rule (every rule
    /// of a theme holds the same strokes in the same order), topmost first as in
    /// SymbolizationCollectionEditor. Choosing one raises SymbolizationSelectionChanged.
    /// </summary>
    [ToolboxItem(false)]
    public class ThemeSymbolizationCollectionEditor : UserControl
    {
        public event EventHandler SymbolizationSelectionChanged;

        private readonly ListBox listBox = new ListBox();
        private LineTypeStyle featureTypeStyle;

        public ThemeSymbolizationCollectionEditor()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.Name = "listBox";
            listBox.SelectedIndexChanged += delegate
            {
                if (SymbolizationSelectionChanged != null)
                    SymbolizationSelectionChanged(this, EventArgs.Empty);
            };
            Controls.Add(listBox);
        }

        /// <summary>The theme whose strokes are listed; the topmost stroke is selected.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public LineTypeStyle FeatureTypeStyle
        {
            get { return featureTypeStyle; }
            set
            {
                featureTypeStyle = value;
                listBox.Items.Clear();
                if (featureTypeStyle != null && featureTypeStyle.LineRules.Count > 0)
                {
                    foreach (Stroke stroke in featureTypeStyle.LineRules[0].LineSymbolization2Ds)
                        listBox.Items.Insert(0, stroke);
                }
                if (listBox.Items.Count > 0)
                    listBox.SelectedIndex = 0;
            }
        }

        [Browsable(false)]
        public Stroke SelectedSymbolization
        {
            get { return listBox.SelectedItem as Stroke; }
        }
    }
}
