using Autodesk.iLogic.Common.InventorUtils;

namespace Autodesk.iLogic.Core
{
    internal static class DocumentExtensions
    {
        internal static string DisplayNameExt(this Inventor.Document doc)
        {
            return DocumentUtils.DisplayNameExt(doc);
        }

        /// <summary>
        /// The event scope type of the document; None for the types that events do not serve
        /// (presentations and others).
        /// </summary>
        internal static global::iLogic.InventorDocumentTypes GetDocumentType(this Inventor.Document doc)
        {
            switch (doc.DocumentType)
            {
                case Inventor.DocumentTypeEnum.kPartDocumentObject:
                    return global::iLogic.InventorDocumentTypes.Part;
                case Inventor.DocumentTypeEnum.kAssemblyDocumentObject:
                    return global::iLogic.InventorDocumentTypes.Assembly;
                case Inventor.DocumentTypeEnum.kDrawingDocumentObject:
                    return global::iLogic.InventorDocumentTypes.Drawing;
                default:
                    return global::iLogic.InventorDocumentTypes.None;
            }
        }
    }

    internal static class InventorEventCodeExtensions
    {
        /// <summary>
        /// The document types an event can happen in: geometry, material and feature events in
        /// parts, component events in assemblies, view updates in drawings, model states in
        /// parts and assemblies; the others in every document.
        /// </summary>
        internal static global::iLogic.InventorDocumentTypes AllowedDocumentTypes(this global::iLogic.InventorEventCode eventCode)
        {
            switch (eventCode)
            {
                case global::iLogic.InventorEventCode.PartBodyChanged:
                case global::iLogic.InventorEventCode.AfterMaterialChange:
                case global::iLogic.InventorEventCode.AfterFeatureSuppressionChange:
                    return global::iLogic.InventorDocumentTypes.Part;
                case global::iLogic.InventorEventCode.AfterComponentSuppressionChange:
                case global::iLogic.InventorEventCode.AfterComponentReplace:
                    return global::iLogic.InventorDocumentTypes.Assembly;
                case global::iLogic.InventorEventCode.AfterDrawingViewsUpdate:
                    return global::iLogic.InventorDocumentTypes.Drawing;
                case global::iLogic.InventorEventCode.AfterModelStateActivated:
                    return global::iLogic.InventorDocumentTypes.Part | global::iLogic.InventorDocumentTypes.Assembly;
                default:
                    return global::iLogic.InventorDocumentTypes.All;
            }
        }
    }
}
