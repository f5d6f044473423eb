/*
 * Property-grid editor that edits a control's font through the three separate values of
 * IDialogControlFont: a name, an integer size and a style stored as a string. EditValue seeds a
 * FontDialog from those values and, on OK, writes the dialog's font back into them. It then calls
 * DesignTimePropertyChanged on the same instance and returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.VisualBasic.CompilerServices;


namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{

    public class FontEditor : UITypeEditor
    {

        #region  Default implementation 

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Constructor.
        /// </summary>
        /// -----------------------------------------------------------------------------
        public FontEditor() : base()
        {
        }

        #endregion  Default implementation 

        #region  Public methods 

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Get the edit style
        /// </summary>
        /// -----------------------------------------------------------------------------
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            UITypeEditorEditStyle getEditStyleRet = default;
            // Modal makes the grid show an ellipsis button, and a click on it calls EditValue.
            getEditStyleRet = UITypeEditorEditStyle.Modal;
            return getEditStyleRet;
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Open the edit dialog
        /// </summary>
        /// -----------------------------------------------------------------------------
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object editValueRet = default;
            
            // The edited instance is cast both to IDialogControlFont and to Control, so it must
            // implement both.
            Autodesk.Map.IM.Forms.Interfaces.IDialogControlFont fontControl = (Autodesk.Map.IM.Forms.Interfaces.IDialogControlFont)context.Instance;
            Control? ctr = null;
            
            ctr = (Control)context.Instance;

            FontDialog frmFontDialog = new FontDialog();



            FontStyle mystyle = default;
            try
            {
                // Enum.Parse accepts either a style name or a numeric string. This editor writes
                // the numeric form, so Bold|Italic is stored as "3". If parsing or building the
                // font fails, the catch leaves the dialog on its default font.
                mystyle = (FontStyle)Conversions.ToInteger(Enum.Parse(typeof(FontStyle), fontControl.FontStyle));
                frmFontDialog.Font = new System.Drawing.Font(fontControl.FontName, (float)fontControl.FontSize, mystyle);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }



            if (frmFontDialog.ShowDialog() == DialogResult.OK)
            {
                fontControl.FontName = frmFontDialog.Font.Name;
                // Size is stored as a whole number. Math.Round rounds halves to even, so 10.5
                // becomes 10 and 11.5 becomes 12.
                fontControl.FontSize = Convert.ToInt32(Math.Round((double)frmFontDialog.Font.Size));
                // The style is saved as its integer value in text, which the Enum.Parse above
                // reads back on the next edit.
                fontControl.FontStyle = Conversions.ToString((int)frmFontDialog.Font.Style);
            }
            
            // The interface properties are already set, so null is returned whether OK or Cancel
            // was chosen.
            editValueRet = null;
            
            // Calling DesignTimePropertyChanged 
            ctr.DesignTimePropertyChanged();
            
            return editValueRet;
        }

        #endregion  Public methods 
    }
}
