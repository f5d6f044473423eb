namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// What FileReferenceResolver.Resolve found for a file reference: the response, the file to open
    /// and the reference to store in the model.
    /// </summary>
    public class FileReferenceResolveResult
    {
        public FileResolutionResponse Response { get; internal set; }

        public string FileNameToOpen { get; internal set; }

        public string ResolvedFileReference { get; internal set; }
    }
}
