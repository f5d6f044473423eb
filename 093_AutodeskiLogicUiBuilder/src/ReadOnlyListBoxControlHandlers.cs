using DevExpress.XtraEditors;
using System;
using System.Drawing;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Manages a listbox control so that it doesn't seem readonly,
    /// because using the ReadOnly property makes
    /// the turned off colors seem wrong with the rest of the controls.
    /// </summary>
    internal class ReadOnlyListBoxControlHandlers
    {
        /// <summary>
        /// Captured on Enter. Every selection change while the box has focus is reset to this
        /// index.
        /// </summary>
        private int readOnlySelectedIndex;
        private bool userInControl;

        internal ReadOnlyListBoxControlHandlers(ListBoxControl listBox, Color backColor)
        {
            listBox.Enter += Enter;
            listBox.SelectedIndexChanged += SelectedIndexChanged;
            listBox.Leave += Leave;
            // The back color is set directly instead of using ReadOnly, which would grey the box.
            listBox.Appearance.BackColor = backColor;
        }

        private void Enter(object sender, EventArgs e)
        {
            readOnlySelectedIndex = ((ListBoxControl)sender).SelectedIndex;
            userInControl = true;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes made while the box is not focused, such as selection set from code, are let
            // through.
            if (userInControl)
            {
                ((ListBoxControl)sender).SelectedIndex = readOnlySelectedIndex;
            }
        }

        private void Leave(object sender, EventArgs e)
        {
            userInControl = false;
        }
    }
}
