namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The review state of a Comment, as the native comment holds it.
    /// </summary>
    public enum CommentStatus
    {
    }
}
