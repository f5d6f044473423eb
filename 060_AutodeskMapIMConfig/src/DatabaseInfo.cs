using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using log4net;
using Microsoft.Win32;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Provides access to information about the database, e.g. Oracle home directory.
    /// </summary>
    public static class DatabaseInfo
    {
        /// <summary>
        /// The logger.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private static readonly ILog logger = LogManager.GetLogger(typeof(DatabaseInfo));

        /// <summary>
        /// Relative path to the Oracle base directory in the Windows registry.
        /// </summary>
        private const string ORACLE_BASE = @"SOFTWARE\ORACLE\";
        /// <summary>
        /// Value name for the home directory in the Oracle base key(s).
        /// </summary>
        private const string ORACLE_HOME = @"ORACLE_HOME";
        /// <summary>
        /// Environment variable to look in for a path to an Oracle installation
        /// </summary>
        private const string ENVIRONMENT_VARIABLE = @"PATH";
        /// <summary>  
        /// PATH contains the directory of each binary not the bin directory itself.
        /// The registry entry for each oracle installation stores the oracle home path
        /// </summary>
        private const string ORACLE_BIN = @"\bin";
        /// <summary>
        /// Gets the Oracle home directory found in the PATH variable if the given System Path is defined and the corresponding oracle home registry entry exists.
        /// Oracle installations and system paths are compared in reverse (oracle is searched in HKLM/SOFTWARE/ORACLE/)
        /// </summary>
        /// <returns>Oracle home directory or <c>null</c>, if the PATH variable or oracle home registry entry is/are not set or the directory is/are not found.</returns>
        /// <seealso href="http://msdn.microsoft.com/en-us/library/microsoft.win32.registry.localmachine.aspx"/>
        [CanBeNull]
        public static DirectoryInfo GetOracleHomeDirectory()
        {
            // Stays null throughout, so every early exit and the final fallback return null.
            DirectoryInfo oracleHome = null;
            List<DirectoryInfo> oracleBins = new List<DirectoryInfo>();
            string systemPath;
            try
            {
                // PATH is read for the current process; a SecurityException means no Oracle home
                // can be matched, so null is returned instead of failing.
                systemPath = Environment.GetEnvironmentVariable(ENVIRONMENT_VARIABLE);
            }
            catch (SecurityException e)
            {
                logger.Error(Properties.Resources.GetEnvironmentVariableError, e);
                // Assume there is no Oracle installation.
                return oracleHome;
            }

            if (!string.IsNullOrEmpty(systemPath))
            {
                // Entries are split on ';' with no trimming, so an entry with surrounding spaces
                // or quotes will not match a registry home below.
                string[] paths = systemPath.Split(';');
                if (paths != null && paths.Length > 0)
                {
                    foreach (var binPath in paths)
                    {
                        try
                        {
                            // Empty entries come from doubled or trailing separators, e.g. "a;;b;"
                            // gives two empty strings, and are skipped.
                            if (!string.IsNullOrEmpty(binPath))
                            {
                                // An entry with invalid path characters makes DirectoryInfo throw;
                                // it is logged and the remaining entries are still collected.
                                oracleBins.Add(new DirectoryInfo(binPath));
                            }
                        }
                        catch (Exception exception)
                        {
                            logger.Error(Properties.Resources.GetEnvironmentVariableError, exception);
                        }
                    }
                }
            }

            //get oracle installations from registry
            List<DirectoryInfo> oracleInstallations = new List<DirectoryInfo>();
            // Each subkey of SOFTWARE\ORACLE is treated as one installation; a missing base key
            // leaves the list empty and the result null.
            using (RegistryKey registryOracleBase = Registry.LocalMachine.OpenSubKey(ORACLE_BASE))
            {
                if (registryOracleBase != null)
                {
                    foreach (var oracleInstallationFolder in registryOracleBase.GetSubKeyNames())
                        if (oracleInstallationFolder != null)
                            using (RegistryKey registryOracleInstallation = registryOracleBase.OpenSubKey(
                                oracleInstallationFolder))
                            {
                                if (registryOracleInstallation != null)
                                {
                                    // A non-string ORACLE_HOME value makes this cast throw, which
                                    // is not caught here.
                                    string registryValueOracleHome = (string)registryOracleInstallation.GetValue(ORACLE_HOME);
                                    // Only homes whose folder exists on disk are candidates for
                                    // the PATH comparison.
                                    if (!string.IsNullOrEmpty(registryValueOracleHome) && Directory.Exists(registryValueOracleHome))
                                        oracleInstallations.Add(new DirectoryInfo(registryValueOracleHome));
                                }
                            }
                }
            }

            //compare oracle installations and the path variable
            //loop over results
            foreach (var oracleBin in oracleBins)
                foreach (var oracleInstallation in oracleInstallations)
                {
                    // The home path plus "\bin" is compared with a PATH entry, e.g. home
                    // C:\oracle\db1 matches the entry C:\oracle\db1\bin.
                    var fullOracleBinPath = (oracleInstallation.FullName + ORACLE_BIN);
                    // The comparison ignores case and PATH order decides the winner: the first
                    // PATH entry that matches any registered home is returned, whatever order the
                    // registry lists them in.
                    if (oracleBin.FullName.ToUpper() == fullOracleBinPath.ToUpper())
                        return oracleInstallation;
                }

            //fallback - no oracle found
            return oracleHome;
        }
    }
}
