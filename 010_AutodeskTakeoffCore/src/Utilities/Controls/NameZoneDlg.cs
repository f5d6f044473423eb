using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Asks for the name of a zone just drawn on the canvas. It opens with the name proposed by the
    /// caller; OK keeps the text typed, Cancel drops the zone.
    /// </summary>
    public class NameZoneDlg : BaseDlg
    {
        private TextBox mZoneNameTextBox;

        public NameZoneDlg(ITakeoffInstance takeoffInstance)
        {
            Text = "Zone";
            ClientSize = new Size(300, 80);

            mZoneNameTextBox = new TextBox { Location = new Point(12, 12), Width = 276 };
            Font = takeoffInstance.TakeoffSettings.DefaultFont;
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 45) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 45) };
            Controls.AddRange(new Control[] { mZoneNameTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string ZoneName
        {
            get { return mZoneNameTextBox.Text; }
            set { mZoneNameTextBox.Text = value; }
        }
    }
}
