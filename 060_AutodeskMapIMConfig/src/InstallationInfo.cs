using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using log4net;
using Microsoft.Win32;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Provides access to various installation information.
    /// </summary>
    public static class InstallationInfo
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILog logger = LogManager.GetLogger(typeof (InstallationInfo));

        /// <summary>
        /// The client section identifier in the identity file.
        /// </summary>
        private const string ClientProductIdentity = "[IMProductIdentity]";

        /// <summary>
        /// The admin section identifier in the identity file.
        /// </summary>
        private const string AdminProductIndentity = "[IMAdminProductIdentity]";

        /// <summary>
        /// The name of the file where the identity information is stored.
        /// </summary>
        private const string IdentityFileName = "Identityver.ini";

        /// <summary>
        /// The locale id key name.
        /// </summary>
        private const string LocaleId = "LocaleId";

        /// <summary>
        /// The Release Year. default "1900" is for invalid release year.
        /// </summary>
        private const string ReleaseIn = "ReleaseIn";

        static InstallationInfo()
        {
            // Going through Uri turns the assembly location into a local file system path before
            // the folders are taken.
            string location = new Uri(Assembly.GetExecutingAssembly().Location).LocalPath;
            DirectoryInfo currentDirectory = new FileInfo(location).Directory;
            // BinDirectory is the folder of this assembly and RootDirectory is its parent; the
            // identity file is looked up in RootDirectory.
            BinDirectory = currentDirectory;
            RootDirectory = BinDirectory.Parent;
        }

        /// <summary>
        /// Checks whether the admin is installed.
        /// </summary>
        /// <returns><c>true</c> if the registry settings are available, else <c>false</c>
        /// </returns>
        /// <seealso cref="InstallationInfo.AdminLocation"/>
        public static bool AdminIsInstalled
        {
            get
            {
                try
                {
                    // A missing identity file or section makes AdminLocation return null rather
                    // than throw, so only a read failure reaches the handler below.
                    return AdminLocation != null;
                }
                catch (InstallationInfoException)
                {
                    // An identity file that cannot be read counts as "admin not installed"; any
                    // other error is logged and rethrown.
                    return false;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.CheckAdminInstallErrorLog, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the installation directory of the admin. If admin is not installed the client directory is returned.
        /// </summary>
        /// <remarks>
        /// The location is either defined by the registry entry 'HKLM/Software/Autodesk/PridaZa 2010[.x]/Admin[-VersionInfo]/Location' or
        /// the entry does not exist, if client installation is the current installation.
        /// </remarks>
        /// <returns>
        /// The folder where the admin is installed or <c>null</c>, if the directory is not set in the settings.
        /// </returns>
        [CanBeNull]
        public static DirectoryInfo AdminLocation
        {
            get
            {
                string adminRegistryRoot;
                // The identity file is read from the install root, so the admin section is found
                // only when this root contains an admin identity.
                if (!TryGetRegistryRootFromIdentityFile(IdentityFileName, AdminProductIndentity, RootDirectory, out adminRegistryRoot))
                {
                    //assume client running only
                    return null;
                }
                return GetLocationRegistryValue(adminRegistryRoot);
            }
        }

        /// <summary>
        /// Gets the installation directory of the admin. If admin is not installed the client directory is returned.
        /// </summary>
        /// <remarks>
        /// The location is either defined by the registry entry 'HKLM/Software/Autodesk/PridaZa 2010[.x]/Admin[-VersionInfo]/Location' or
        /// the entry does not exist, if client installation is the current installation.
        /// </remarks>
        /// <returns>
        /// The folder where the admin is installed or <c>null</c>, if the directory is not set in the settings.
        /// </returns>
        [CanBeNull]
        public static DirectoryInfo AdminLocationFromVertical
        {
            get
            {
                // Without a vertical product this falls back to AdminLocation, which reads the
                // identity file from RootDirectory.
                if (VerticalProductDirectory != null)
                {
                    string adminRegistryRoot;
                    // The vertical folder's own identity file decides the admin registry root when
                    // a vertical product is active.
                    if (!TryGetRegistryRootFromIdentityFile(IdentityFileName, AdminProductIndentity, VerticalProductDirectory, out adminRegistryRoot))
                    {
                        //assume client running only
                        return null;
                    }
                    return GetLocationRegistryValue(adminRegistryRoot);
                }
                else
                {
                    return AdminLocation;
                }
            }
        }

        /// <summary>
        /// Gets the installation directory of the currently running product instance.
        /// </summary>
        /// <returns>The folder where the current product instance is installed or <c>null</c>, if the directory is not set
        /// in the settings.</returns>
        [CanBeNull]
        public static DirectoryInfo CurrentProductInstallLocation
        {
            get
            {
                // The admin location is tried first when an admin product is running; a null
                // result falls through to the client identity below.
                if (ProductInfo.IsCurrentlyRunningAdminProduct)
                {
                    var admin = AdminLocation;
                    if (admin != null)
                    {
                        return AdminLocation;
                    }

                    // We're in a development environment where the admin product has not been installed.
                    // We can fallback to the client's info, which will have been at least installed grabbing a string from the AdminAPI.
                    logger.Debug("Development environment with no Admin registry keys detected. Using fallback with client product identity.");
                }
                // TryGetRegistryRoot honours the RegistryRoot override before it reads the
                // identity file.
                if (TryGetRegistryRoot(IdentityFileName, ClientProductIdentity, out var clientRegistryRoot))
                {
                    // Returns null when the Location value is missing or its folder does not
                    // exist; the exception below is thrown only when no registry root was found.
                    return GetLocationRegistryValue(clientRegistryRoot);
                }
                throw new InstallationInfoException(Properties.Resources.Exception_GetLocationFromRegistry);
            }
        }

        /// <summary>
        /// Gets the language of the admin product.
        /// </summary>
        /// <returns><see cref="CultureInfo" /> for the system language.</returns>
        [NotNull]
        public static CultureInfo AdminCultureInfo
        {
            get
            {
                return GetCultureInfo(IdentityFileName, AdminProductIndentity);
            }
        }

        /// <summary>
        /// Gets the release year of the admin product.
        /// </summary>
        /// <returns>The release year, or "1900" if it could not be read from the registry.</returns>
        public static string AdminReleaseYear
        {
            get
            {
                // ReleaseIn is read from the registry root with the text after its last ':'
                // removed; see TryGetRegistryRootWithoutLocale.
                if(TryGetRegistryRootWithoutLocale(IdentityFileName, AdminProductIndentity, out var adminRegistryRootWithoutLocale) 
                    && TryGetRegistryValue(Registry.LocalMachine, adminRegistryRootWithoutLocale, ReleaseIn, out var releaseIn))
                {
                    return releaseIn;
                }
                // "1900" marks a release year that could not be read.
                return "1900";
            }
        }

        /// <summary>
        /// Gets the language of the client product.
        /// </summary>
        /// <returns><see cref="CultureInfo" /> for the system language.</returns>
        [NotNull]
        public static CultureInfo ClientCultureInfo
        {
            get
            {
                return GetCultureInfo(IdentityFileName, ClientProductIdentity);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this installation of product is a network license client.
        /// </summary>
        /// <value><c>true</c> if the product is a network license client; otherwise, <c>false</c>.</value>
        public static bool ClientIsNetwork
        {
            get
            {
                try
                {
                    // No client identity counts as "not a network client" rather than an error.
                    if (!TryGetRegistryRoot(IdentityFileName, ClientProductIdentity, out var rootKey))
                    {
                        return false;
                    }
                    // The AdLM subkey under the client root holds the license type; only the exact
                    // string "1" means network.
                    if (!TryGetRegistryValue(Registry.LocalMachine, rootKey + @"\AdLM", "Type", out var adLmType))
                    {
                        return false;
                    }
                    return string.Equals(adLmType, "1");
                }
                catch (InstallationInfoException)
                {
                    // Identity file read errors pass through unchanged; other errors are logged
                    // and rethrown as they are, not wrapped.
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.CheckClientNetworkErrorLog, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the path to root folder that can be shared between multiple computers on the same domain.
        /// </summary>
        /// <value>The path to root folder that can be shared between multiple computers on the same domain.</value>
        [NotNull]
        public static string RoamableRootFolder
        {
            get
            {
                try
                {
                    // The per-user folder values live under HKCU at the same root path that
                    // machine values use under HKLM.
                    if (TryGetRegistryRoot(IdentityFileName, ClientProductIdentity, out var rootStructure) 
                        && TryGetRegistryValue(Registry.CurrentUser, rootStructure, "RoamableRootFolder", out var roamableRoot))
                    {
                        return roamableRoot;
                    }
                }
                catch (InstallationInfoException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.GetRoamableRootFolderErrorLog, e);
                    throw new InstallationInfoException(Properties.Resources.GetRoamableRootFolderErrorLog, e);
                }
                //otherwise the user might not have the roamable root folder registry key and string.Empty is reached
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the path to root folder on the current computer where a copy of roamable data will be stored.
        /// </summary>
        /// <value>The path to root folder on the current computer where a copy of roamable data will be stored.</value>
        [NotNull]
        public static string LocalRootFolder
        {
            get
            {
                try
                {
                    if (TryGetRegistryRoot(IdentityFileName, ClientProductIdentity, out var rootStructure) 
                        && TryGetRegistryValue(Registry.CurrentUser, rootStructure, "LocalRootFolder", out var localRoot))
                    {
                        return localRoot;
                    }
                }
                catch (InstallationInfoException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.GetLocalRootFolderErrorLog, e);
                    throw new InstallationInfoException(Properties.Resources.GetLocalRootFolderErrorLog, e);
                }
                // A missing root or value gives an empty string, so the folder paths built from
                // LocalRootFolder come out relative, e.g. "Log\".
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the path to the folder containing data for all users on the current computer.
        /// </summary>
        /// <value>The path to the folder containing data for all users on the current computer.</value>
        [NotNull]
        public static string AllUsersFolder
        {
            get
            {
                try
                {
                    if (TryGetRegistryRoot(IdentityFileName, ClientProductIdentity, out var rootStructure) 
                        && TryGetRegistryValue(Registry.CurrentUser, rootStructure, "AllUsersFolder", out var pathVariableValue))
                    {
                        return pathVariableValue;
                    }
                }
                catch (InstallationInfoException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.GetAllUsersFolderErrorLog, e);
                    throw new InstallationInfoException(Properties.Resources.GetAllUsersFolderErrorLog, e);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The root path of the registry structure to be used. Normally this shouldn't be set by product technology,
        /// only settable for testing purposes.
        /// </summary>
        [NotNull]
        public static string RegistryRoot
        {
            get
            {
                // A non-empty override short-circuits the lookup and also takes precedence inside
                // TryGetRegistryRoot.
                var overrideValue = _registryRootOverride;
                if(!string.IsNullOrEmpty(overrideValue))
                    return overrideValue;

                try
                {
                    // Which identity section is used follows the running product, so
                    // SetCurrentlyRunningProduct must already have been called.
                    string productSection = ProductInfo.IsCurrentlyRunningAdminProduct ? AdminProductIndentity : ClientProductIdentity;
                    if (TryGetRegistryRoot(IdentityFileName, productSection, out var rootStructure))
                    {
                        return rootStructure;
                    }
                }
                catch (InstallationInfoException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    logger.Error(Properties.Resources.GetRegistryRootErrorLog, e);
                    throw new InstallationInfoException(Properties.Resources.GetRegistryRootErrorLog, e);
                }
                return string.Empty;
            }
            set
            {
                _registryRootOverride = value;
            }
        }
        #region Vertical Support
        private static string _registryRootOverride;
        private static DirectoryInfo _verticalProductDirectory;
        /// <summary>
        /// Returns the Vertical Product path if applicable.  If no vertical product is specified, the Root path is returned.
        /// </summary>
        public static DirectoryInfo VerticalProductDirectory
        {
            get
            {
                // Worked out once and cached; later changes to the command line or folders are not
                // picked up.
                if (_verticalProductDirectory == null)
                {
                    // We only care about the first argument to the program that gets called.
                    string[] args = Environment.GetCommandLineArgs();

                    // Check if we don't have enough to be a vertical
                    if (args.Length < 3)
                    {
                        _verticalProductDirectory = RootDirectory;
                    }
                    else
                    {
                        bool verticalFlag = false;
                        string verticalName = string.Empty;
                        foreach (string extendedArgument in args)
                        {
                            // Check if we are past the vertical,
                            // We only want the first argument
                            if (verticalFlag)
                            {
                                // Only the argument right after the first "/product" is taken;
                                // later "/product" flags are ignored.
                                verticalName = extendedArgument;
                                break;
                            }
                            // The flag is matched ignoring case, so "/PRODUCT" also works.
                            if (string.Compare("/product", extendedArgument, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                verticalFlag = true;
                            }
                        }
                        if (verticalFlag && !string.IsNullOrEmpty(verticalName))
                        {
                            // The vertical name is resolved relative to the folder of the
                            // executable path in args[0], not the current working directory.
                            string rootWorkingDirectory = Path.GetDirectoryName(args[0]);
                            string combinedVerticalName = Path.Combine(rootWorkingDirectory, verticalName);
                            // A name whose folder does not exist falls back to RootDirectory
                            // silently.
                            if (!Directory.Exists(combinedVerticalName))
                            {
                                _verticalProductDirectory = RootDirectory;
                            }
                            else
                            {
                                _verticalProductDirectory = new DirectoryInfo(combinedVerticalName);
                            }
                        }
                        else
                        {
                            _verticalProductDirectory = RootDirectory;
                        }
                    }
                }
                return _verticalProductDirectory;
            }
        }
        private static DirectoryInfo _verticalBinDirectory;
        /// <summary>
        /// Returns the Vertical Product bin path if applicable.  If none is set or it does not exist, the bin path is returned.
        /// </summary>
        public static DirectoryInfo VerticalBinDirectory
        {
            get
            {
                // The setter's value is used only while its folder exists; otherwise BinDirectory
                // is returned, so a null assignment resets it.
                if (_verticalBinDirectory == null || !_verticalBinDirectory.Exists)
                {
                    return BinDirectory;
                }
                else
                {
                    return _verticalBinDirectory;
                }
            }
            set => _verticalBinDirectory = value;
        }
        #endregion
        #region application paths
        /// <summary>
        /// Gets the bin directory of the currently running product instance EXE.
        /// </summary>
        [NotNull]
        public static DirectoryInfo BinDirectory { get; private set; }

        /// <summary>
        /// Gets the root directory of the currently running product instance EXE.
        /// </summary>
        [NotNull]
        public static DirectoryInfo RootDirectory { get; private set; }

        /// <summary>
        /// Gets the path to the temporary folder for the current user. 
        /// </summary>
        [NotNull]
        public static string TempDirectory
        {
            get
            {
                string tempDirectory = null;

                // The web product keeps its temp files under the install root; other products get
                // a per-product folder under the user temp path.
                if (ProductInfo.CurrentlyRunning == Product.Web)
                {
                    tempDirectory = Path.Combine(RootDirectory.FullName, "Temp\\");
                }
                else
                {
                    // The folder name comes from CurrentProductName, which defaults to the client
                    // name when no product is set.
                    tempDirectory = Path.Combine(Path.GetTempPath(), ProductInfo.CurrentProductName);
                }

                // Create if not existing.
                if (!Directory.Exists(tempDirectory))
                {
                    // If the folder cannot be created, the shared user temp path is used, so
                    // callers must not rely on a product-specific folder.
                    try
                    {
                        Directory.CreateDirectory(tempDirectory);
                    }
                    catch (Exception)
                    {
                        // Use general temp directory instead.
                        return Path.GetTempPath();
                    }
                }
                return tempDirectory;
            }
        }

        /// <summary>
        /// Gets the path to the logging folder under the current users data.
        /// </summary>
        /// <value>The path to the logging folder under the current users data.</value>
        public static string LogDirectory
        {
            get { return Path.Combine(LocalRootFolder, "Log\\"); }
        }

        /// <summary>
        /// Gets the path to the picutres folder under the current users data.
        /// </summary>
        /// <value>The path to the picutres folder under the current users data.</value>
        public static string PicsDirectory
        {
            get { return Path.Combine(LocalRootFolder, "Pics\\"); }
        }

        /// <summary>
        /// Gets the path to the Data folder under the current users data.
        /// </summary>
        /// <value>The path to the Data folder under the current users data.</value>
        public static string DataDirectory
        {
            get { return Path.Combine(LocalRootFolder, "Data\\"); }
        }

        /// <summary>
        /// Gets the path to the Reports folder under the current users data.
        /// </summary>
        /// <value>The path to the Reports folder under the current users data.</value>
        public static string ReportDirectory
        {
            get { return Path.Combine(LocalRootFolder, "Reports\\"); }
        }

        #endregion

        #region helper method

        /// <summary>
        /// Gets the string stored in the registry for the given registry key and key name.
        /// </summary>
        /// <param name="baseKey">The base Registry key (for instance HKEY_LOCAL_MACHINE).</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <param name="registryValue">The registry string value.</param>
        /// <returns><c>true</c> if the registry value could be read, else <c>false</c>.</returns>
        private static bool TryGetRegistryValue(
            [NotNull] RegistryKey baseKey,
            [NotNull] string keyName,
            [NotNull] string valueName,
            [CanBeNull] out string registryValue)
        {
            // keyName is relative to baseKey; the key is disposed after the value has been read.
            using (var key = baseKey.OpenSubKey(keyName))
            {
                if (key == null)
                {
                    logger.ErrorFormat("Registry key '{0}' not found", keyName);
                    registryValue = null;
                    return false;
                }
                
                var value = key.GetValue(valueName);
                if (value == null)
                {
                    logger.ErrorFormat("No value for name '{0}' found. (Registry key = '{1}')", valueName, key.Name);
                    registryValue = null;
                    return false;
                }
                // Non-string registry values are converted with ToString, so a DWORD comes back as
                // its decimal text.
                registryValue = value.ToString();
            }
            return true;
        }

        /// <summary>
        /// Reads the root registry structure from the Identity file in the bin directory, root part of the current execution assembly
        /// </summary>
        /// <param name="iniFileName">Name of the ini file.</param>
        /// <param name="productIdentity">The product identity token.</param>
        /// <param name="rootPath">The root path registry string.</param>
        /// <returns><c>true</c> if the registry root could be found, else <c>false</c>.</returns>
        private static bool TryGetRegistryRoot(
            [NotNull] string iniFileName,
            [NotNull] string productIdentity,
            [CanBeNull]out string rootPath)
        {
            // The override wins for every product section, so both admin and client lookups return
            // the same root while it is set.
            if (!string.IsNullOrEmpty(_registryRootOverride))
            {
                rootPath = _registryRootOverride;
                return true;
            }

            // For the demo admin product this has to be HKCU, for the client product it needs to be HKLM.
            return TryGetRegistryRootFromIdentityFile(iniFileName, productIdentity, RootDirectory, out rootPath);
        }

        private static bool TryGetRegistryRootWithoutLocale(
            [NotNull] string iniFileName,
            [NotNull] string productIdentity,
            [CanBeNull]out string rootPath
            )
        {
            if (!string.IsNullOrEmpty(_registryRootOverride))
            {
                // The root is cut at its last ':', e.g. "Software\X\R1:409" becomes
                // "Software\X\R1"; a root with no ':' makes Substring throw.
                rootPath = _registryRootOverride.Substring(0, _registryRootOverride.LastIndexOf(":", StringComparison.OrdinalIgnoreCase));
                return true;
            }

            // For the demo admin product this has to be HKCU, for the client product it needs to be HKLM.
            bool returnValue = TryGetRegistryRootFromIdentityFile(iniFileName, productIdentity, RootDirectory, out rootPath);
            if (returnValue)
                rootPath = rootPath.Substring(0, rootPath.LastIndexOf(":", StringComparison.OrdinalIgnoreCase));
            return returnValue;
        }

        /// <summary>
        /// Reads the root registry structure from the Identity file.
        /// </summary>
        /// <param name="iniFileName">Name of the ini file.</param>
        /// <param name="productIdentity">The product identity token.</param>
        /// <param name="rootDirectory">The root directory.</param>
        /// <param name="rootPath">The root path registry string.</param>
        /// <returns><c>true</c> if the registry root could be found, else <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Occurs when one of the parameters is <c>null</c> or empty</exception>
        /// <exception cref="InstallationInfoException">Occurs when an IO error occurs while reading from the ini file.</exception>
        private static bool TryGetRegistryRootFromIdentityFile(
            [NotNull] string iniFileName,
            [NotNull] string productIdentity,
            [NotNull] DirectoryInfo rootDirectory,
            [CanBeNull]out string rootPath)
        {
            // Argument checks run before the try block, so ArgumentNullException is not wrapped in
            // InstallationInfoException.
            if(string.IsNullOrEmpty(iniFileName)) throw new ArgumentNullException("iniFileName");
            if(string.IsNullOrEmpty(productIdentity)) throw new ArgumentNullException("productIdentity");
            if(rootDirectory == null) throw new ArgumentNullException("rootDirectory");

            // IDM is looking for the registry information in the location where the dll/exe is
            try
            {
                string identityFileName = string.Empty;
                if (!string.IsNullOrEmpty(rootDirectory.FullName))
                {
                    identityFileName = Path.Combine(rootDirectory.FullName, iniFileName);
                }

                // A missing identity file means "not found", not an error.
                if (string.IsNullOrEmpty(identityFileName) || !File.Exists(identityFileName))
                {
                    rootPath = null;
                    return false;
                }
                using (var reader = File.OpenText(identityFileName))
                {
                    string lineData;
                    while ((lineData = reader.ReadLine()) != null)
                    {
                        // The section header must match the whole line exactly; whitespace around
                        // it or different case prevents a match.
                        if (String.Equals(lineData, productIdentity))
                        {
                            while ((lineData = reader.ReadLine()) != null)
                            {
                                string lineDataTrimmed = lineData.Trim();
                                if (!String.IsNullOrEmpty(lineDataTrimmed))
                                {
                                    // The first non-empty line after the section header holds the registry root as "Key=Value".
                                    rootPath = lineDataTrimmed.Substring(lineDataTrimmed.IndexOf("=", StringComparison.Ordinal) + 1);
                                    return true;
                                }
                            }
                            // A section header followed only by blank lines until the end of file
                            // ends the search with "not found".
                            break;
                        }
                    }
                }
                logger.DebugFormat("Could not find the registry root path in file '{0}', for product '{1}'.", identityFileName, productIdentity);
                rootPath = null;
                return false;
            }
            catch (Exception e)
            {
                logger.Error(Properties.Resources.GetRegistryRootErrorLog, e);
                // Any read or parse failure is wrapped, so callers that catch
                // InstallationInfoException treat it as an identity error.
                throw new InstallationInfoException(Properties.Resources.GetRegistryRootErrorLog, e);
            }
        }

        /// <summary>
        /// Gets the location stored in the registry for the given registry root key.
        /// </summary>
        /// <param name="rootKey">The registry root key.</param>
        /// <returns>
        /// The location as defined in the registry or <c>null</c>, if the directory does not exist or the location is 
        /// not defined.
        /// </returns>
        private static DirectoryInfo GetLocationRegistryValue(string rootKey)
        {
            if (!TryGetRegistryValue(Registry.LocalMachine, rootKey, "Location", out var productLocation))
            {
                logger.DebugFormat("Location defined in \"{0}\" not found", rootKey);
                return null;
            }

            // A Location value whose folder is gone counts the same as a missing value, so the
            // result is null.
            if (!Directory.Exists(productLocation))
            {
                logger.ErrorFormat("Location entry found in registry, but path \"{0}\" does not exist", productLocation);
                return null;
            }
            
            return new DirectoryInfo(productLocation);
        }

        /// <summary>
        /// Gets the <see cref="CultureInfo"/> from the registry culture.
        /// </summary>
        /// <param name="iniFileName">Name of the ini file.</param>
        /// <param name="productIdentity">The product identity.</param>
        /// <returns><see cref="CultureInfo" /> for the system language.</returns>
        [NotNull]
        private static CultureInfo GetCultureInfo([NotNull] string iniFileName, [NotNull] string productIdentity)
        {
            try
            {
                string lcid = null;
                if (TryGetRegistryRoot(iniFileName, productIdentity, out var productRootKey))
                {
                    TryGetRegistryValue(Registry.LocalMachine, productRootKey, LocaleId, out lcid);
                }
                // A missing root or LocaleId falls back to en-US instead of throwing.
                if (string.IsNullOrEmpty(lcid))
                {
                    string cultureName = "en-US";
                    logger.InfoFormat("Using the fallback culture '{0}' since '{1}' could not be found in the registry.", cultureName, LocaleId);
                    return new CultureInfo(cultureName);
                }

                // LocaleId is stored as hexadecimal text, e.g. "409" becomes 1033.
                var lcidInt = Convert.ToInt32(lcid, 16);
                return new CultureInfo(lcidInt);
            }
            catch (InstallationInfoException)
            {
                // Identity file errors pass through; bad hex or an unknown LCID is wrapped in
                // InstallationInfoException.
                throw;
            }
            catch (Exception e)
            {
                logger.Error(Properties.Resources.GetClientCultureErrorLog, e);
                throw new InstallationInfoException(Properties.Resources.GetClientCultureErrorLog, e);
            }
        }
        #endregion
    }
}
