namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// How a file reference that was looked for is answered: the resolution is cancelled, the
    /// reference is updated to the file found, or every remaining reference is ignored.
    /// </summary>
    public enum FileResolutionResponse
    {
        Cancel,
        UpdateReference,
        IgnoreAll,
    }
}
