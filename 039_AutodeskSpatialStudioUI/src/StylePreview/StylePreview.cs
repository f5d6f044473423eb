using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Spatial.Studio.StylePreview
{
    /// <summary>Previews of the studio's styles that come from drawings.</summary>
    public static class StylePreview
    {
        /// <summary>Lists the names of the block definitions of a drawing file, or of the active drawing when
        /// the name is empty (the symbol picker's "no external drawing"). The model and paper spaces and
        /// anonymous blocks (names beginning with '*') are no symbols and are not listed.</summary>
        public static List<string> GetBlockSymbolNames(string drawingName)
        {
            if (string.IsNullOrEmpty(drawingName))
            {
                var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                return document == null ? new List<string>() : GetBlockSymbolNames(document.Database);
            }
            using (var database = new Database(false, true))
            {
                database.ReadDwgFile(drawingName, FileShare.Read, true, "");
                return GetBlockSymbolNames(database);
            }
        }

        private static List<string> GetBlockSymbolNames(Database database)
        {
            var names = new List<string>();
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in blockTable)
                {
                    var record = (BlockTableRecord)transaction.GetObject(id, OpenMode.ForRead);
                    if (!record.Name.StartsWith("*"))
                        names.Add(record.Name);
                }
                transaction.Commit();
            }
            return names;
        }
    }
}
