using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    public class ExtensionLoaderSettings
    {
		/// <summary>
        /// Constructor with settings
        /// </summary>
		/// <param name="requireAssemblyAttributes">Require extension assembly attributes for extension.  For example, if true and an assembly does not have the required extension attributes defined, it will not be added as an extension.</param>
		/// <param name="configFileExtension">If defined, .config will be replaced with this string for locating config files.  For example, if defined as "myApp" the loader will search for and load AssemblyNameA.myApp.config.  If left blank, it will search for and load AssemblyNameA.config.  Only letters, numbers, underscores and periods are allowed; leading and trailing periods are removed.</param>
        public ExtensionLoaderSettings(bool requireAssemblyAttributes, string configFileExtension = null)
        {
            RequireAssemblyAttributes = requireAssemblyAttributes;
            if (configFileExtension != null)
            {
                // Surrounding whitespace and periods are stripped before validation, so " .myApp.
                // " becomes "myApp" and ends up as ".myApp".
                var configFileExtensionTemp = configFileExtension.Trim().Trim(".".ToCharArray());
                // An empty result, such as from "" or "...", fails this check and throws, since
                // the pattern needs at least one character.
                if (!System.Text.RegularExpressions.Regex.IsMatch(configFileExtensionTemp, "^[a-zA-Z0-9_.]+$"))
                    throw new Exception("configFileExtension can contain only letters, numbers, underscore and periods.");
                // Stays null when no extension was passed, meaning the plain .config suffix is
                // used.
                ConfigFileExtension = "." + configFileExtensionTemp;
            }
        }

        public bool RequireAssemblyAttributes { get; private set; }
        public string ConfigFileExtension { get; private set; }
    }
}
