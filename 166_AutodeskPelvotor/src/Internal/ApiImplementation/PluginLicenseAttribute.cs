using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Holds license data for the Pelvotor plugin. 
    /// </summary>
    /// <remarks>
    /// It is understood it has to include an information about the licensee, the plugin itself and licensing data.
    /// No further internal structure yet exists. Not for public use as of now.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PluginLicenseAttribute : Attribute
    {
        /// <summary>
        /// The string is stored as given, null included, and is never parsed here.
        /// </summary>
        private String m_data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Licensing information. Contract specific.</param>
        public PluginLicenseAttribute(String data)
        {
            m_data = data;
        }

        /// <summary>
        /// Get the licensing data.
        /// </summary>
        public String Data
        {
            get { return m_data; }
        }
    }
}
