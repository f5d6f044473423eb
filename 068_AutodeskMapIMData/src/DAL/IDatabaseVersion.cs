namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// Abstraction for a generic database version.
    /// </summary>
    public interface IDatabaseVersion
    {
        /// <summary>
        /// Version string incl. system data, implementation dependent
        /// </summary>
        string FullVersionString { get; }

        /// <summary>
        /// Version string excl. system data
        /// </summary>
        string ShortVersionString { get; }

        /// <summary>
        /// Array of the database version
        /// </summary>
        int[] VersionNumbers { get; }

        /// <summary>
        /// Returns 0 if running database version equals the specified version string,
        /// negative number if currently database version is less than the specified one,
        /// 1 if greater.
        /// </summary>
        int CompareVersionTo(params int[] versionNumbers);

        /// <summary>
        /// Returns true if this database version supports industry models.
        /// </summary>
        bool SupportsIndustryModels(out string errorMessage);
    }
}
