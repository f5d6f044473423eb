/*
 * Combo box that reports Enter and Escape as input keys, so the control itself receives them
 * instead of the surrounding form's dialog-key handling. Every other key is decided by the base
 * class.
 */
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.SpatialContextUI;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class ComboBoxInputKey : ComboBoxEx
    {
        public ComboBoxInputKey()
            : base()
        { }

        protected override bool IsInputKey(Keys keyData)
        {
            bool bHandled = true;
            
            switch (keyData)
            {
                case Keys.Enter:
                    break;

                case Keys.Escape:
                    break;
                
                default:
                    bHandled = base.IsInputKey(keyData);
                    break;
            }
            
            return bHandled;
        }
    }
}
