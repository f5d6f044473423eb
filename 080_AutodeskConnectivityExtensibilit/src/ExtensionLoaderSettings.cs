using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Determines how extensions are loaded.
    /// </summary>
    public class ExtensionLoaderSettings
    {
        /// <summary>
        /// Initializes a new instance of the ExtensionLoaderSettings class.
        /// </summary>
        /// <param name="requireAssemblyAttributes">Set this to require explicit mention of an assembly's id</param>
        /// <param name="configFileExtension">Extension of the config file to use such as .extension.config.  When this is null, use .exe.config or .dll.config, depending on the extension file suffix.</param>
        public ExtensionLoaderSettings(bool requireAssemblyAttributes, string configFileExtension = null)
        {
            this.RequireAssemblyAttributes = requireAssemblyAttributes;

            // When null, ConfigFileExtension stays null.
            if (configFileExtension != null)
            {
                // Surrounding spaces and leading or trailing periods are stripped, and one period
                // is added back below, so " .extension.config. " becomes ".extension.config".
                string trimmed = configFileExtension.Trim().Trim('.');
                // An input of only periods or spaces trims to empty, fails this match and throws.
                if (!System.Text.RegularExpressions.Regex.IsMatch(trimmed, "^[a-zA-Z0-9_.]+$"))
                    throw new Exception("configFileExtension can contain only letters, numbers, underscore and periods.");
                this.ConfigFileExtension = "." + trimmed;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an assembly's id must be mentioned explicitly.
        /// </summary>
        public bool RequireAssemblyAttributes { get; private set; }
        /// <summary>
        /// Gets the extension of the config file to look for in extension folders such as .extension.config
        /// </summary>
        public string ConfigFileExtension { get; private set; }
    }
}
