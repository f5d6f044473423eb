namespace Autodesk.Map.IM.Data
{
    using Autodesk.Map.IM.Data.Provider;

    using JetBrains.Annotations;

    /// <summary>
    /// This interface can be used to access the Connection object of a given class that implements the interface.
    /// This is e.g. useful to pass the Connection to PLSQL methods in tb3Util and keep a consistent transaction.
    /// </summary>
    public interface IExposeConnection
    {
        /// <summary>
        /// Gets the Connection object of the class that implements this expose interface.
        /// </summary>
        [CanBeNull]
        Connection Connection { get; }
    }
}
