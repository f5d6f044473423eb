/*
 * Marks a code element with one StructureUpdateDocumentType, which code in the same assembly reads
 * back through DocumentType.
 */
using Autodesk.Map.IM.Modules.WasteWater.DataModel;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    internal class StructureUpdateDocumentAttribute : System.Attribute
    {
        /// <summary>
        /// Set once by the constructor and never changed afterwards.
        /// </summary>
        private readonly StructureUpdateDocumentType type;

        public StructureUpdateDocumentAttribute(StructureUpdateDocumentType type)
        {
            this.type = type;
        }

        internal StructureUpdateDocumentType DocumentType => type;
    }
}
