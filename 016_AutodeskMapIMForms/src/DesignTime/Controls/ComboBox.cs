/*
 * Stands in for a drop-down control on the design surface as a white, sunken, double-buffered
 * panel that paints its owner's name.
 */
namespace Autodesk.Map.IM.Forms.DesignTime.Controls
{
    /// <summary>
    /// Design-surface picture of a drop-down control: a box showing the control's name.
    /// </summary>
    internal class ComboBox : System.Windows.Forms.Panel
    {
        private Control mOwner;

        public ComboBox(Control owner)
        {
            mOwner = owner;
            SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            BackColor = System.Drawing.Color.White;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // The name is read on each repaint, so a renamed owner shows after the next paint; it
            // is drawn in black at (-1, 1).
            e.Graphics.DrawString(mOwner.Name, Font, System.Drawing.Brushes.Black, -1, 1);
        }
    }
}
