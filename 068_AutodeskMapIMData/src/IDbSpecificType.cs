namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Marks a type whose instances are made for one kind of database (by its factory).
    /// </summary>
    public interface IDbSpecificType
    {
    }
}
