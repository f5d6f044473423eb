using System.Data;
using System.IO;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// The forms step of the plot data model update: brings the default plot forms of an exported
    /// forms file into the document, as the forms manager's import does.
    /// </summary>
    internal static class DocumentStructureExtensions
    {
        extension(StructureUpdateExceptionHandling)
        {
            // The name the plot update steps give to stopping the update on an error.
            internal static StructureUpdateExceptionHandling ThrowExceptionAndStop => StructureUpdateExceptionHandling.ThrowException;
        }

        extension(CategoryType)
        {
            // The plot data model is an extension of the industry model.
            internal static CategoryType GreenPack => CategoryType.Extension;
        }

        /// <summary>
        /// Imports the forms of <paramref name="fileName"/> in <paramref name="folder"/>; forms the
        /// document already has are replaced only when <paramref name="overwrite"/> is set. A
        /// missing file throws with <see cref="StructureUpdateExceptionHandling.ThrowException"/>
        /// and is skipped otherwise.
        /// </summary>
        internal static void ImportDialogDefinition(this DocumentStructure structure, StructureUpdateExceptionHandling handling, string folder, string fileName, bool overwrite)
        {
            string path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
            {
                if (handling == StructureUpdateExceptionHandling.ThrowException)
                    throw new FileNotFoundException(path, path);
                return;
            }

            var dataSet = new DataSet();
            dataSet.ReadXml(path);
            new DialogImport(structure.TBConnection).ImportDialog(null, dataSet, null, overwrite, overwrite);
        }
    }
}
