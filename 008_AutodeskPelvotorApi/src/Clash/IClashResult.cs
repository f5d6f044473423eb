namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// What a clash result and a group of clash results share: each can be copied, with or
    /// without its children.
    /// </summary>
    public interface IClashResult
    {
        IClashResult CreateCopy();

        IClashResult CreateCopyWithoutChildren();
    }
}
