namespace Autodesk.Map.IM.Exception
{
    /// <summary>
    /// Marks an exception that only wraps another one: its InnerException is the real cause.
    /// </summary>
    public interface IWrapperException
    {
    }
}
