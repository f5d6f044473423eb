namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    /// <summary>
    /// A record whose fields dynamic callers read and write by name.
    /// </summary>
    public interface IHasDynamicProperties
    {
        object GetProperty(string name);

        object SetProperty(string name, object value);
    }
}
