using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// The coordinate system cell editor of the spatial-context lists: the coordinate system's code
    /// and a "..." button, whose Click the host handles by opening the coordinate system dialog.
    /// </summary>
    [ToolboxItem(false)]
    public class CSPicker : UserControl
    {
        private readonly TextBox textBox = new TextBox();
        private readonly Button button = new Button();

        public CSPicker()
        {
            button.Text = "...";
            button.Dock = DockStyle.Right;
            button.Width = 24;
            button.Name = "button";
            textBox.Dock = DockStyle.Fill;
            textBox.Name = "textBox";
            Controls.Add(textBox);
            Controls.Add(button);
            Height = textBox.PreferredHeight;
        }

        /// <summary>The button that opens the coordinate system dialog.</summary>
        [Browsable(false)]
        public Button Button
        {
            get { return button; }
        }

        /// <summary>The coordinate system shown.</summary>
        [Browsable(false)]
        public string Value
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? string.Empty; }
        }
    }
}
