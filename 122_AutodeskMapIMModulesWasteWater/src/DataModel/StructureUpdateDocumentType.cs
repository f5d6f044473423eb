/*
 * Flags selecting which documents get a structure update; All combines MainDocument and
 * ImportDocument.
 */
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    [Flags]
    internal enum StructureUpdateDocumentType
    {
        None = 0x0,
        MainDocument = 0x1,
        ImportDocument = 0x2,
        All = 0x3,
    }
}
