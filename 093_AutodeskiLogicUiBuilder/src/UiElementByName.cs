/*
 * Builds a new, empty UI element from a type name for copy and paste, giving it a name that is
 * unique within the given registry.
 */
using System;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    static class UiElementByName
    {
        // Clone control reference an element, used for copy and paste
        internal static UiElement CreateUiElement(string typeName, ItemNameRegistry nameRegistry)
        {
            // The name is matched case-insensitively against DraggableFixedSourceIndex members,
            // and an unmatched name returns null. Enum.TryParse also accepts numeric strings.
            if (!Enum.TryParse<DraggableFixedSourceIndex>(typeName, true, out var elementType))
            {
                return null;
            }

            switch (elementType)
            {
                case DraggableFixedSourceIndex.Group:
                    return new ControlGroup() { Name = nameRegistry.UniqueName(UiElementNames.Group) };
                case DraggableFixedSourceIndex.TabGroup:
                    return new ControlTabGroup() { Name = nameRegistry.UniqueName(UiElementNames.TabGroup) };
                case DraggableFixedSourceIndex.Row:
                    return new ControlRow() { Name = nameRegistry.UniqueName(UiElementNames.Row) };
                case DraggableFixedSourceIndex.Picture:
                    return new PictureControl() { Name = nameRegistry.UniqueName(UiElementNames.Picture) };
                case DraggableFixedSourceIndex.PictureFolder:
                    return new PictureFolder() { Name = nameRegistry.UniqueName(UiElementNames.PictureFolder) };
                case DraggableFixedSourceIndex.FormButton:
                    // Form buttons take their base name from UiElementNames.Form.
                    return new FormButtonControl() { Name = nameRegistry.UniqueName(UiElementNames.Form) };
                case DraggableFixedSourceIndex.EmptySpace:
                    return new EmptySpaceElement() { Name = nameRegistry.UniqueName(UiElementNames.EmptySpace) };
                case DraggableFixedSourceIndex.Label:
                    return new LabelElement() { Name = nameRegistry.UniqueName(UiElementNames.Label) };
                case DraggableFixedSourceIndex.Splitter:
                    return new SplitterElement() { Name = nameRegistry.UniqueName(UiElementNames.Splitter) };
            }

            // Any parsed value without a case above, including a numeric value outside the listed
            // members, also returns null.
            return null;
        }
    }
}
