namespace Autodesk.Map.IM.Data.MetaData
{
    /// <summary>
    /// Tells whether a collection works without its database table (changes stay in memory).
    /// </summary>
    public interface IWorkDisconnectedProvider
    {
        bool WorkDisconnected { get; }
    }
}
