/*
 * Event data carrying one PictureComboBoxItem in its Item field.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class PictureComboBoxEventArgs : EventArgs
    {
        public PictureComboBoxItem Item;
    }
}
