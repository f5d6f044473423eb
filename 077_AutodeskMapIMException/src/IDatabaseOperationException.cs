namespace Autodesk.Map.IM.Exception
{
    /// <summary>
    /// Marks an exception raised by a database operation that the user may retry or abort..
    /// </summary>
    public interface IDatabaseOperationException
    {
    }
}
