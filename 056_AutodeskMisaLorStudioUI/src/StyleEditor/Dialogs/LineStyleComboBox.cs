using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
    /// <summary>
    /// A combo box that lists the line styles (the LineStyle names, in declaration order), in the
    /// shape of FillPatternComboBox.
    /// </summary>
    [ToolboxItem(false)]
    public class LineStyleComboBox : UserControl
    {
        private ComboBox comboBox;
        private ToolTip tooltip = new ToolTip();

        public event EventHandler SelectedIndexChanged;

        public LineStyleComboBox()
        {
            comboBox = new ComboBox();
            comboBox.Dock = DockStyle.Fill;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Name = "comboBox";
            comboBox.Items.AddRange(Enum.GetNames(typeof(LineStyle)));
            comboBox.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            Controls.Add(comboBox);
            Height = comboBox.Height;
        }

        /// <summary>
        /// The selected line style; "" when none. Setting matches a style name ignoring case and
        /// selects it (raising SelectedIndexChanged when the selection moves); "" or an unknown name
        /// clears the selection.
        /// </summary>
        [Browsable(false)]
        public string Style
        {
            get { return comboBox.SelectedIndex == -1 ? "" : (string)comboBox.SelectedItem; }
            set
            {
                string match = null;
                foreach (string style in comboBox.Items)
                {
                    if (string.Compare(style, value ?? "", true, CultureInfo.InvariantCulture) == 0)
                    {
                        match = style;
                        break;
                    }
                }
                if (match != null)
                    comboBox.SelectedItem = match;
                else
                    comboBox.SelectedIndex = -1;
                tooltip.SetToolTip(comboBox, match ?? "");
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            tooltip.SetToolTip(comboBox, Style);
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                tooltip.Dispose();
            base.Dispose(disposing);
        }
    }
}
