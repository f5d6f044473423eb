namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The ThisDoc object of a rule: the document the rule runs in, its file name and folder.
    /// </summary>
    public interface ICadDoc
    {
        Inventor.Document Document { get; }
        string FileName(bool withExtension);
        string Path { get; }
        string PathAndFileName(bool withExtension);
    }
}
