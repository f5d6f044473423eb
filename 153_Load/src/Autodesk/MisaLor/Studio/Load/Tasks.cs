/*
 * Numbers the load stages from Initializing at 0 up to GettingContentList at 4.
 */
namespace Autodesk.MisaLor.Studio.Load
{
    public enum Tasks
    {
        GettingContentList = 4,
        CreatingResourceData = 3,
        LoadingLayerContent = 2,
        OpeningSourceData = 1,
        Initializing = 0
    };
}
