namespace Autodesk.Connectivity.WebServices
{
    // The kind of a file association as the document server's services report it.
    public enum AssociationType
    {
        Dependency,
        Attachment,
    }
}
