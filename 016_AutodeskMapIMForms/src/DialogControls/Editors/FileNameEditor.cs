/*
 * Property-grid editor that lets a user pick a file for a string property of the edited control.
 * GetEditStyle asks for a modal editor, so the grid calls EditValue. EditValue reads the control's
 * DefaultDirectory by late binding and opens a file dialog in that directory. It writes the chosen
 * path straight into the property named by the grid's descriptor: a path under the default
 * directory is stored relative to it, and any other path is stored in full. EditValue then calls
 * DesignTimePropertyChanged on the control and returns null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    /// -----------------------------------------------------------------------------
    /// <summary>
    /// A File name editor
    /// </summary>
    /// -----------------------------------------------------------------------------
    public class FileNameEditor : UITypeEditor
    {

        #region  Default implementation 

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Constructor.
        /// </summary>
        /// -----------------------------------------------------------------------------
        public FileNameEditor() : base()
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
            // Modal makes the property grid show an ellipsis button, and a click on it calls
            // EditValue.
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
            
            
            // A new dialog is built on every edit, so nothing from an earlier pick carries over
            // except the initial directory set below.
            OpenFileDialog myFileDlg = new OpenFileDialog();
            Control? ctr = null;
            // context.Instance is both the object whose property gets written and the control
            // notified at the end, so it must be a Control.
            ctr = (Control)context.Instance;
            string myDefaultDir = null;
            try
            {
                // Late-bound read of DefaultDirectory. Concatenating with an empty string turns a
                // missing value into an empty string. Any exception, such as the instance having
                // no such property, is caught below and also yields an empty string.
                myDefaultDir = Conversions.ToString(Operators.ConcatenateObject(Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), "DefaultDirectory", CallType.Get), ""));
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                myDefaultDir = "";
                ProjectData.ClearProjectError();
            }
            // Any non-empty string compares greater than the empty string, so this is a non-empty
            // check.
            if (Operators.CompareString(myDefaultDir, "", false) > 0)
            {
                myFileDlg.InitialDirectory = myDefaultDir;
            }


            if (myFileDlg.ShowDialog() == DialogResult.OK)
            {
                string sFileName = null;
                if (Operators.CompareString(myDefaultDir, "", false) > 0)
                {
                    // Case-insensitive prefix test: both sides are uppercased, and only the first
                    // Len(myDefaultDir) characters of the chosen path are compared.
                    if (Operators.CompareString(Strings.Left(myFileDlg.FileName.ToUpper(), Strings.Len(myDefaultDir)), myDefaultDir.ToUpper(), false) != 0)
                    {
                        sFileName = myFileDlg.FileName;
                        // The file lies outside the default directory, so the full path is written
                        // into the property named by the grid's descriptor.
                        Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), context.PropertyDescriptor.Name, CallType.Let, new object[] { sFileName });
                    }
                    else
                    {
                        // Strips the prefix. With DefaultDirectory C:\Data\ (8 characters) and
                        // file c:\data\maps\a.dwg, Mid from position 9 stores maps\a.dwg. Without
                        // a trailing separator, C:\Data gives \maps\a.dwg.
                        sFileName = Strings.Mid(myFileDlg.FileName, Strings.Len(myDefaultDir) + 1);
                        Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), context.PropertyDescriptor.Name, CallType.Let, new object[] { sFileName });
                    }
                }
                else
                {
                    sFileName = myFileDlg.FileName;
                    // With no default directory, the full path is always stored.
                    Versioned.CallByName(RuntimeHelpers.GetObjectValue(context.Instance), context.PropertyDescriptor.Name, CallType.Let, new object[] { sFileName });
                }
            }
            
            // The property was already written through CallByName, so null is returned whether the
            // dialog was confirmed or cancelled.
            editValueRet = null;
            
            // Calling DesignTimePropertyChanged 
            ctr.DesignTimePropertyChanged();
            
            return editValueRet;
        }

        #endregion  Public methods 
    }
}
