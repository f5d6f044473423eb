/*
 * Property-grid editor that opens a modal file dialog in the Pics folder under the design-time
 * root directory and returns the chosen file's path relative to that folder. Having no root
 * directory, or picking a file outside the folder, shows a message and yields null. Cancelling the
 * dialog keeps the current value.
 */
using System.ComponentModel;

using System.Drawing.Design;

using Microsoft.VisualBasic;



namespace Autodesk.Map.IM.Forms.Editors
{
    public class PictureBoxFileEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            System.Windows.Forms.OpenFileDialog myDialog = new System.Windows.Forms.OpenFileDialog();

            string Path = Autodesk.Map.IM.Forms.Server.DesignTimeRootDirectory();
            // Without a root there is no Pics folder to anchor relative paths, so the edit is
            // abandoned with null.
            if (string.IsNullOrEmpty(Path))
            {
                Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.My.Resources.Resources.SystemCouldntFindYourBinDirectory + "\r\n" +
                       Autodesk.Map.IM.Forms.My.Resources.Resources.PleaseSetReferencePath, MsgBoxStyle.ApplicationModal);

                return null;
            }
            Path = Path + "Pics\\";
            myDialog.InitialDirectory = Path;
            if (myDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The prefix check ignores case: Left takes as many characters as the folder path
                // has, e.g. for C:\App\Pics\ (12 characters) it compares the first 12 characters
                // of the chosen name.
                if (Microsoft.VisualBasic.Strings.Left(myDialog.FileName.ToUpper(), Microsoft.VisualBasic.Strings.Len(Path)) != Path.ToUpper())
                {
                    Microsoft.VisualBasic.Interaction.MsgBox(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.PleaseSelectAFilelocatedUnder, Path), MsgBoxStyle.ApplicationModal);
                    return null;
                }
                else
                {
                    // Strips the folder prefix, so C:\App\Pics\a\b.png is stored as a\b.png.
                    return myDialog.FileName.Substring(Path.Length);
                }
            }

            // Reached only when the dialog is not confirmed, leaving the property unchanged.
            return value;
        }
    }
}
