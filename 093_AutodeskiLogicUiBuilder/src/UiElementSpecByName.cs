/*
 * Creates a new element spec from the text name of a drag source and gives it a name that the
 * registry makes unique from a localized base name. Each branch compares typeName with the
 * ToString text of a DraggableFixedSourceIndex member, so the match is exact and case-sensitive. A
 * name that matches no branch yields null.
 */
namespace Autodesk.iLogic.UiBuilder
{
    static class UiElementSpecByName
    {
        internal static UiElementSpec CreateUiSpec( string typeName, ItemNameRegistry nameRegistry)
        {
            // Example: passing DraggableFixedSourceIndex.Row.ToString() reaches the Row branch and
            // returns a ControlRowSpec named from UiElementNames.Row.
            if (typeName == DraggableFixedSourceIndex.Group.ToString())
            {
                ControlGroupSpec spec = new ControlGroupSpec();
                // Every branch calls nameRegistry, so a null registry fails as soon as a type name
                // matches.
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Group);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.TabGroup.ToString())
            {
                ControlTabGroupSpec spec = new ControlTabGroupSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.TabGroup);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.Row.ToString())
            {
                ControlRowSpec spec = new ControlRowSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Row);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.Column.ToString())
            {
                ControlColumnSpec spec = new ControlColumnSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Column);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.Picture.ToString())
            {
                PictureControlSpec spec = new PictureControlSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Picture);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.PictureFolder.ToString())
            {
                PictureFolderSpec spec = new PictureFolderSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.PictureFolder);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.FormButton.ToString())
            {
                FormButtonControlSpec spec = new FormButtonControlSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Form);
                return spec;
            }
            // Empty space, label and splitter specs made here build their layout items later
            // through CreateItem.
            if (typeName == DraggableFixedSourceIndex.EmptySpace.ToString())
            {
                EmptySpaceSpec spec = new EmptySpaceSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.EmptySpace);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.Label.ToString())
            {
                LabelSpec spec = new LabelSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Label);
                return spec;
            }
            if (typeName == DraggableFixedSourceIndex.Splitter.ToString())
            {
                SplitterSpec spec = new SplitterSpec();
                spec.Name = nameRegistry.UniqueName(Resources.UiElementNames.Splitter);
                return spec;
            }
            // A null typeName also ends here, because no branch compares equal to it.
            return null;
        }
    }
}
