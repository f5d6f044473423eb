namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// An item of the host that a rule manages: the name the rule gave it and the host's object.
    /// </summary>
    public interface IManagedItem<T>
    {
        string Name { get; }

        T NativeEntity { get; }
    }
}
