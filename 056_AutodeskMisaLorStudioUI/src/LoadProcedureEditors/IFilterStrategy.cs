/*
 * File filter rules: a dialog filter string and checks for dropped paths, extensions and files.
 */
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    public interface IFilterStrategy
    {
        string GetFilter();
        bool IsDroppable(string[] draggedFilepaths);
        bool IsValidFileExt(string filepath);
        bool IsValidFile(string filepath);
    }
}
