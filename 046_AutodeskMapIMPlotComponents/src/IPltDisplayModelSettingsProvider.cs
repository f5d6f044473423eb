using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// An interface for querying settings for last used display models in recent plots
  /// </summary>
  public interface IPltDisplayModelSettingsProvider
  {
    /// <summary>
    /// Retrieving last used display models for recent plots.
    /// </summary>
    /// <returns>set of key value pairs: key: FID of last plot, value: ResourceID of display model used for that plot</returns>
    IEnumerable<KeyValuePair<string, string>> GetLastUsedDisplayModels();

    /// <summary>
    /// Remove an entry for the given resourceId from the settings store.
    /// </summary>
    /// <param name="resourceId">the resourceId of the display model to be removed this must not be null or empty</param>
    void RemoveEntry(string resourceId);
  }
}
