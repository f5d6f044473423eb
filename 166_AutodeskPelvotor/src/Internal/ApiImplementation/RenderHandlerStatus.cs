namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Whether a render plug-in is drawing: the render handler sets it for the length of a render,
    /// and a Graphics may be written only while it is set.
    /// </summary>
    internal static class RenderHandlerStatus
    {
        internal static bool InRender { get; set; }
    }
}
