/*
 * Holds one internal constant, the resource base name for edit-view strings.
 */
namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    static class UiElementSpecEditViewConstants
    {
        internal const string ResourcesName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings";
    }
}
