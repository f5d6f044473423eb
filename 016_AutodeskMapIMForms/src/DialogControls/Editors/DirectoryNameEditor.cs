/*
 * Property-grid editor that lets the user pick a folder and stores it in the property being
 * edited. When the edited object exposes a DefaultDirectory, the folder browser starts there and
 * the choice must lie beneath it. In that case only the part after the base is stored, and without
 * a base the full path is stored. The control is then told that a design-time property changed,
 * and null is returned because the value is set through late binding.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class DirectoryNameEditor : UITypeEditor
{
    public DirectoryNameEditor()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        UITypeEditorEditStyle result = UITypeEditorEditStyle.Modal;
        return result;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
        Control control = (Control)context.Instance;
        string baseDirectory;
        try
        {
            // DefaultDirectory is read by late binding. Any failure, such as the object lacking
            // that member, gives an empty base, and a null value also becomes an empty string.
            baseDirectory = Conversions.ToString(Operators.ConcatenateObject(NewLateBinding.LateGet(RuntimeHelpers.GetObjectValue(context.Instance), null, "DefaultDirectory", new object[0], new string[0], null, null), ""));
        }
        catch (System.Exception projectError)
        {
            ProjectData.SetProjectError(projectError);
            baseDirectory = "";
            ProjectData.ClearProjectError();
        }
        folderBrowserDialog.SelectedPath = baseDirectory;
        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
        {
            string folder;
            // Any non-empty base compares greater than "", so this tests whether a base directory
            // exists.
            if (Operators.CompareString(baseDirectory, "", false) > 0)
            {
                // Case-insensitive prefix test done by upper-casing both strings. For example,
                // base "C:\Data" accepts "c:\data\Maps" but rejects "C:\Other".
                if (Operators.CompareString(Strings.Left(folderBrowserDialog.SelectedPath.ToUpper(), Strings.Len(baseDirectory)), baseDirectory.ToUpper(), false) != 0)
                {
                    // A selection outside the base shows a message and leaves the property
                    // unchanged.
                    control.Dialog.ApplicationObject.MessageBox(string.Format(Resources.msgSelectSubdirectoryOf1, baseDirectory));
                }
                else
                {
                    // For example, base "C:\Data" (7 characters) and selection "C:\Data\Maps"
                    // store "\Maps", the text from position 8 on.
                    folder = Strings.Mid(folderBrowserDialog.SelectedPath, checked(Strings.Len(baseDirectory) + 1));
                    // The property named by the grid context is written by late binding, so the
                    // editor works for whichever property it is attached to.
                    NewLateBinding.LateSet(RuntimeHelpers.GetObjectValue(context.Instance), null, context.PropertyDescriptor.Name, new object[1] { folder }, null, null);
                }
            }
            else
            {
                folder = folderBrowserDialog.SelectedPath;
                NewLateBinding.LateSet(RuntimeHelpers.GetObjectValue(context.Instance), null, context.PropertyDescriptor.Name, new object[1] { folder }, null, null);
            }
        }
        object result = null;
        // Runs whether or not a folder was chosen or accepted.
        control.DesignTimePropertyChanged();
        return result;
    }
}
