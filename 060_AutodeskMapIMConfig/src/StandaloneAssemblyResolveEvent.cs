using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Static container class for assembly resolving events.
    /// </summary>
    public static class StandaloneAssemblyResolveEvent
    {
        /// <summary>
        /// Resolves assemblies that may be loaded AFTER the application has been initialized.
        /// This event handler must be set AFTER the ProductInfo have been set otherwise the InstallationInfo calls will fail.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        /// <returns>The correct <see cref="Assembly"/> or <c>null</c>, if resolving fails.</returns>
        /// <example>
        /// <code>
        /// AppDomain.CurrentDomain.AssemblyResolve += StandaloneAssemblyResolveEvent.AssemblyResolveForGISandFDO;
        /// </code>
        /// </example>
        public static Assembly AssemblyResolveForGISandFDO(object sender, ResolveEventArgs args)
        {
            // The Fdo folder is searched before GisPlatform, so when a DLL exists in both, the Fdo
            // copy is loaded.
            List<string> resolvePaths = new List<string>();
            resolvePaths.Add(BinFdoDirectory);
            resolvePaths.Add(BinGisDirectory);
            foreach (var resolvePath in resolvePaths)
            {
                if (resolvePath != null)
                {
                    // Exe and DLL directories do not match (Old Admin)
                    int index = args.Name.IndexOf(',');
                    if (index > 0)
                    {
                        // Only ".dll" files are tried; a request with no ',' in its name is not
                        // resolved.
                        string assemblyName = args.Name.Substring(0, index) + ".dll";
                        string path = Path.Combine(resolvePath, assemblyName);
                        if (File.Exists(path))
                        {
                            Assembly loadedAssembly = Assembly.LoadFrom(path);
                            if (loadedAssembly != null)
                                return loadedAssembly;
                        }
                    }
                }
            }
            // Returning null lets the runtime go on with its own resolution or fail the load.
            return null;
        }


        #region Bin directory support

        // This event handler solve the new structure of Admin and Client product
        // Bin directory of Client product is in the same directory of Admin

        private static string binFdoDirectory;
        private static string binGisDirectory;

        private static string BinFdoDirectory
        {
            get
            {
                // Cached on first use, so a later VerticalBinDirectory assignment does not change
                // where this handler looks.
                if (binFdoDirectory == null)
                    binFdoDirectory = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, "Fdo");
                return binFdoDirectory;
            }
        }
        private static string BinGisDirectory
        {
            get
            {
                if (binGisDirectory == null)
                    binGisDirectory = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, "GisPlatform");
                return binGisDirectory;
            }
        }
        #endregion
    }
}
