namespace Autodesk.Map.IM.Data.MetaData;

/// <summary>
/// Threadsafe, re-enterable object that normalizes an object value for storage in the database
/// </summary>
public interface INormalizer
{
    /// <summary>
    /// Normalize an attribute value
    /// </summary>
    /// <param name="obj">This is the value of the attribute</param>
    /// <returns>This is the normalized value of the attribute</returns>
    object Normalize(object obj);
}
