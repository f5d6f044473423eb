/*
 * Turns iLogic event codes and document-type scopes into display text taken from the EventNames
 * resource class. Both lookups are plain switches with no shared state, and each gives back an
 * empty string for any value it does not list, so callers never get an exception from an unknown
 * value.
 */
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.EventsFireRules
{
    /// <summary>
    /// Static and stateless, so it can be called from anywhere without setup or ordering concerns.
    /// </summary>
    internal static class InventorEventNames
    {
        /// <summary>
        /// Evaluates the text for an event in the native language of the user
        /// </summary>
        /// <param name="eventType"></param>
        /// <returns>Returns the known user interface name for a certain event.</returns>
        internal static string GetName(global::iLogic.InventorEventCode eventType)
        {
            // Each listed code returns its own EventNames entry, but the resource name does not
            // always echo the code's name: PartBodyChanged returns
            // TriggerEvents_PartGeometryChange and AfterComponentReplace returns
            // TriggerEvents_AfteriPartChangeMember.
            switch (eventType)
            {
                case global::iLogic.InventorEventCode.AfterDocOpen:
                    return EventNames.TriggerEvents_AfterDocOpen;
                case global::iLogic.InventorEventCode.AfterDocNew:
                    return EventNames.TriggerEvents_AfterDocNew;
                case global::iLogic.InventorEventCode.BeforeDocSave:
                    return EventNames.TriggerEvents_BeforeDocSave;
                case global::iLogic.InventorEventCode.AfterDocSave:
                    return EventNames.TriggerEvents_AfterDocSave;
                case global::iLogic.InventorEventCode.DocClose:
                    return EventNames.TriggerEvents_DocClose;
                case global::iLogic.InventorEventCode.AfterAnyParamChange:
                    return EventNames.TriggerEvents_AfterAnyParamChange;
                case global::iLogic.InventorEventCode.AfterAnyUserParamChange:
                    return EventNames.TriggerEvents_AfterAnyUserParameterChange;
                case global::iLogic.InventorEventCode.AfterAnyiPropertyChange:
                    return EventNames.TriggerEvents_AfteriPropertyChange;
                case global::iLogic.InventorEventCode.PartBodyChanged:
                    return EventNames.TriggerEvents_PartGeometryChange;
                case global::iLogic.InventorEventCode.AfterMaterialChange:
                    return EventNames.TriggerEvents_AfterMaterialChange;
                case global::iLogic.InventorEventCode.AfterFeatureSuppressionChange:
                    return EventNames.TriggerEvents_AfterFeatureSuppressionChange;
                case global::iLogic.InventorEventCode.AfterComponentSuppressionChange:
                    return EventNames.TriggerEvents_AfterComponentSuppression;
                case global::iLogic.InventorEventCode.AfterComponentReplace:
                    return EventNames.TriggerEvents_AfteriPartChangeMember;
                case global::iLogic.InventorEventCode.AfterDrawingViewsUpdate:
                    return EventNames.TriggerEvents_AfterDrawingViewsUpdate;
                case global::iLogic.InventorEventCode.AfterModelStateActivated:
                    return EventNames.TriggerEvents_AfterModelStateActivated;
                case global::iLogic.InventorEventCode.BeforeVaultCheckIn:
                    return EventNames.TriggerEvents_BeforeVaultCheckIn;
                // Codes not listed above yield an empty string rather than an exception, so
                // callers must treat "" as "no display name".
                default :
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the document-type scope that an event rule applies to onto its scope label, using
        /// the same switch-with-empty-default pattern as GetName.
        /// </summary>
        internal static string GetEventScopeName(global::iLogic.InventorDocumentTypes docTypes)
        {
            switch (docTypes)
            {
                // None stands for the current document alone, not for no documents: it maps to
                // EventScope_ThisDocument, while All maps to the all-documents label.
                case global::iLogic.InventorDocumentTypes.None:
                    return EventNames.EventScope_ThisDocument;
                case global::iLogic.InventorDocumentTypes.Part:
                    return EventNames.EventScope_AllParts;
                case global::iLogic.InventorDocumentTypes.Assembly:
                    return EventNames.EventScope_AllAssemblies;
                case global::iLogic.InventorDocumentTypes.Drawing:
                    return EventNames.EventScope_AllDrawings;
                case global::iLogic.InventorDocumentTypes.All:
                    return EventNames.EventScope_AllDocuments;
                // Any value that matches none of the five cases exactly gets an empty string.
                default:
                    return string.Empty;
            }
        }

    }
}
