namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Interface for a progress display which progress can we seen in database with select command.
/// </summary>
public interface IDatabaseStatusDisplay : IStatusDisplay
{
    /// <summary>
    /// Gets the server progress id.
    /// </summary>
    long ServerProgressId { get; }
}
