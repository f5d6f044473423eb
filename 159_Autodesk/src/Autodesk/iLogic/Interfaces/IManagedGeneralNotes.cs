namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A general note of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedGeneralNote : IManagedDrawingNote
    {
    }

    /// <summary>
    /// The general notes of a sheet that a drawing rule manages, looked up by name.
    /// </summary>
    public interface IManagedGeneralNotes
    {
        bool TryGetItem(string name, out IManagedGeneralNote generalNote);
        IManagedGeneralNote ManagedItem(Inventor.GeneralNote nativeItem);
    }
}
