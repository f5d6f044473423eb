/*
 * Assigns ten named integer codes running contiguously from zero to nine, with warning 0168
 * switched off.
 */
#pragma warning disable 0168

namespace Autodesk.iLogic.UiBuilder
{
    internal enum DraggableFixedSourceIndex
    {
        Group = 0,
        TabGroup = 1,
        Row = 2,
        Picture = 3,
        PictureFolder = 4,
        FormButton = 5,
        EmptySpace = 6,
        Label = 7,
        Splitter = 8,
        Column = 9
    }
}
