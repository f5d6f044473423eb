namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// An entity that a drawing rule manages: the name the rule gave it and the host's object.
    /// </summary>
    public interface IManagedEntity
    {
        string Name { get; }

        object NativeEntity { get; }
    }
}
