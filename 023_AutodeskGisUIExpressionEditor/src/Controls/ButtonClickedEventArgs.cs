using System;

namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    /// <summary>
    /// Tells which of the editor panel's buttons was clicked.
    /// </summary>
    public class ButtonClickedEventArgs : EventArgs
    {
        private ButtonClickedType buttonClickedType;

        public ButtonClickedEventArgs(ButtonClickedType buttonClickedType)
        {
            this.buttonClickedType = buttonClickedType;
        }

        public ButtonClickedType ButtonClickedType
        {
            get { return buttonClickedType; }
        }
    }
}
