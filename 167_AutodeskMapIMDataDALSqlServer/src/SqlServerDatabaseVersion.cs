/*
 * Holds a SQL Server version as the full text, a short product string and the numeric parts of the
 * product version. Only the major number is checked: below 10 the version counts as old and is
 * refused for industry models, and exactly 10 is treated as SQL Server 2008. An empty array of
 * parts counts as old but is not refused here.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.SqlServer.Properties;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerDatabaseVersion : CommonDatabaseVersion
    {
        private readonly string shortVersion;
        private readonly int[] versionNumbers;

        /// <summary>
        /// Null or empty short or number strings throw ArgumentNullException; the number string is
        /// split into integers by ExtractVersionNumbers.
        /// </summary>
        public SqlServerDatabaseVersion([NotNull] string fullVersion, [NotNull] string shortVersion,
                                        [NotNull] string versionNumbers)
            : base(fullVersion)
        {
            if (string.IsNullOrEmpty(shortVersion))
                throw new ArgumentNullException("shortVersion");

            if (string.IsNullOrEmpty(versionNumbers))
                throw new ArgumentNullException("versionNumbers");

            this.shortVersion = shortVersion;
            this.versionNumbers = ExtractVersionNumbers(versionNumbers);
        }

        public override string ShortVersionString
        {
            get { return shortVersion; }
        }

        public override int[] VersionNumbers
        {
            // A copy is returned so callers cannot change the stored numbers.
            get { return (int[]) versionNumbers.Clone(); }
        }

        public override bool SupportsIndustryModels(out string errorMessage)
        {
            // compares only major version
            if (versionNumbers.Length != 0
                && versionNumbers[0] < 10)
            {
                errorMessage = Resources.ErrorMinDatabaseVersionNotMet;
                return false;
            }

            // A major version of 10 or more, or an empty array, falls through to the base class
            // rules.
            return base.SupportsIndustryModels(out errorMessage);
        }

        /// <summary>
        /// Version is bellow SQL Server 2008
        /// </summary>
        public bool IsOldVersion
        {
            get { return (VersionNumbers.Length == 0) || (versionNumbers[0] < 10); }
        }

        public bool IsSqlServer2008
        {
            get { return versionNumbers.Length != 0 && versionNumbers[0] == 10; }
        }
    }
}
