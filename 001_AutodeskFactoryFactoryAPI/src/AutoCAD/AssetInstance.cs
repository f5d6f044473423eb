using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Factory.AutoCAD.Core.DwgResources;

namespace Autodesk.Factory.AutoCAD.Runtime.Entities
{
    /// <summary>
    /// An asset placed in a drawing: its 2D drawing becomes a block of the document.
    /// </summary>
    public class AssetInstance
    {
        private readonly Document document;
        private readonly string dwgFilePath;

        public AssetInstance(Document document, string dwgFilePath)
        {
            this.document = document;
            this.dwgFilePath = dwgFilePath;
        }

        public AssetInstanceContext AssetContext { get; set; }

        /// <summary>
        /// The block name: the family's name, followed by the variant when one is chosen.
        /// </summary>
        private string BlockName
        {
            get
            {
                string name = AssetContext.AssetFamily.Name;
                if (!string.IsNullOrEmpty(AssetContext.ActiveAssetVariant))
                    name += "-" + AssetContext.ActiveAssetVariant;
                return name;
            }
        }

        /// <summary>
        /// Reads the asset's drawing and defines it as a block of the document (again, when the
        /// block is already there); returns the block's id.
        /// </summary>
        public ObjectId GetAssetBlockId()
        {
            using (var source = new Database(false, true))
            {
                source.ReadDwgFile(dwgFilePath, FileShare.Read, true, string.Empty);
                return document.Database.Insert(BlockName, source, true);
            }
        }
    }
}
