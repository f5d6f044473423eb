/*
 * Limits a grid text-box editor to signed integer typing by filtering key presses. While the box
 * is empty it accepts a plus or minus sign, a digit or Backspace; after that, only digits and
 * Backspace. Only the text length is checked, not the caret position, so a sign can only be typed
 * into an empty box.
 */
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewIntegerEditingControl : DataGridViewTextBoxEditingControl
    {
        public DataGridViewIntegerEditingControl()
            : base()
        {
            KeyPress += new KeyPressEventHandler(DataGridViewIntegerEditingControl_KeyPress);
        }

        void DataGridViewIntegerEditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (First())
            {
                if (e.KeyChar != '+' &&
                    e.KeyChar != '-' &&
                    e.KeyChar != (char)Keys.Back &&
                    (e.KeyChar < '0' || e.KeyChar > '9'))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (e.KeyChar != (char)Keys.Back)
                {
                    if (e.KeyChar < '0' || e.KeyChar > '9')
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// True only for empty text, the one state in which a sign is accepted.
        /// </summary>
        bool First()
        {
            if (Text.Length == 0)
                return true;
            return false;
        }
    }
}
