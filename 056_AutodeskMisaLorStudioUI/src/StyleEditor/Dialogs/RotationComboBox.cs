using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
    /// <summary>
    /// Rotation picker of the symbol editors: a constant angle in degrees (typed or one of the
    /// preset angles) or an expression, kept as the text the symbol stores.
    /// </summary>
    [ToolboxItem(false)]
    public class RotationComboBox : UserControl
    {
        private static readonly int[] presetAngles = new int[] { 0, 30, 45, 60, 90, 180, 270 };

        private ComboBox comboBox;
        private ToolTip toolTip = new ToolTip();
        private VectorLayerDefinition layer;
        private string rotation = "";
        private bool rotationIsConstant = true;
        private bool reactToChanges = true;

        public event EventHandler RotationChanged;

        public RotationComboBox()
        {
            comboBox = new ComboBox();
            comboBox.Dock = DockStyle.Fill;
            comboBox.Name = "comboBox";
            foreach (int angle in presetAngles)
                comboBox.Items.Add(angle.ToString(NumberFormatInfo.CurrentInfo));
            comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            comboBox.Validating += new CancelEventHandler(comboBox_Validating);
            Controls.Add(comboBox);
            Height = comboBox.Height;
        }

        /// <summary>The tooltip shown for the box.</summary>
        [Description("Specifies the tooltip that is displayed for this control")]
        public string Tooltip
        {
            get { return toolTip.GetToolTip(comboBox); }
            set { toolTip.SetToolTip(comboBox, value); }
        }

        /// <summary>The layer whose properties a rotation expression reads.</summary>
        [Browsable(false)]
        public VectorLayerDefinition Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        /// <summary>
        /// The rotation as stored: a number in invariant form, an expression, or "" for none.
        /// Setting it raises no event.
        /// </summary>
        [Browsable(false)]
        public string Rotation
        {
            get { return rotation; }
            set
            {
                rotation = value ?? "";
                double angle;
                rotationIsConstant = rotation.Length == 0 ||
                    double.TryParse(rotation, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out angle);
                reactToChanges = false;
                if (rotationIsConstant && rotation.Length > 0)
                    comboBox.Text = double.Parse(rotation, NumberStyles.Float, NumberFormatInfo.InvariantInfo).ToString(NumberFormatInfo.CurrentInfo);
                else
                    comboBox.Text = rotation;
                reactToChanges = true;
            }
        }

        /// <summary>True when the rotation is a number (or empty), false for an expression.</summary>
        [Browsable(false)]
        public bool RotationIsConstant
        {
            get { return rotationIsConstant; }
        }

        private void SetRotation(string text)
        {
            if (text == rotation)
                return;
            Rotation = text;
            if (RotationChanged != null)
                RotationChanged(this, EventArgs.Empty);
        }

        /// <summary>Typed text: a number in the user's culture is stored in invariant form, anything else as an expression.</summary>
        private string ToStored(string text)
        {
            double angle;
            if (double.TryParse(text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out angle))
                return angle.ToString(NumberFormatInfo.InvariantInfo);
            return text.Trim();
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reactToChanges && comboBox.SelectedIndex >= 0)
                SetRotation(ToStored((string)comboBox.SelectedItem));
        }

        private void comboBox_Validating(object sender, CancelEventArgs e)
        {
            if (reactToChanges)
                SetRotation(ToStored(comboBox.Text));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
