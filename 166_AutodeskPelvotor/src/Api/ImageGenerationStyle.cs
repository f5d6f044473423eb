namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// How Document.GenerateImage renders the view; the clash report (part 008) takes the same
    /// styles. The numeric values are the native renderer's own.
    /// </summary>
    public enum ImageGenerationStyle
    {
        Scene,
        SceneUsingRayTrace,
        Shaded,
        Image,
        RenderOptions,
    }
}
