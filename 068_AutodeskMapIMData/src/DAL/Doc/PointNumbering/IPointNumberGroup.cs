namespace Autodesk.Map.IM.Data.DAL.Doc.PointNumbering
{
    /// <summary>
    /// The interface to manage a point number group.
    /// </summary>
    public interface IPointNumberGroup
    {
        /// <summary>
        /// Get the next increment value of a group with specified prefix.
        /// </summary>
        /// <param name="prefix">
        /// Prefix of the group to query the next increment value.
        /// </param>
        /// <returns>
        /// Null if the prefix is not found in the group, otherwise return the next increment value.
        /// </returns>
        long? GetNextIncrementValue(string prefix);

        /// <summary>
        /// Check the prefix and update its next increment value.
        /// </summary>
        /// <param name="prefix">
        /// Prefix of the group to query the next increment value.
        /// </param>
        /// <param name="value">
        /// New value of next increment value.
        /// </param>
        void CheckAndUpdateNextIncrementValue(string prefix, long value);
    }
}
