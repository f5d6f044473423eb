using Autodesk.DataManagement.Client.Framework.Services;
using Autodesk.DataManagement.Client.Framework.Services.Implementation;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework
{
    /// <summary>
    /// This class holds environmental parameters when executing. Defines global behavior
    /// with respect to the operating system, graphical user interface, and application lifetime
    /// issues
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class Runtime
    {
        /// <summary>
        /// Created on first access. Library's static constructor reaches this before it registers
        /// any services.
        /// </summary>
        private static Runtime m_instance = null;

        /// <summary>
        /// Creates an instance of the global environment execution settings.
        /// </summary>
        private Runtime()
        {
        }

        /// <summary>
        /// Fetch the only allowable instance of this singleton class
        /// </summary>
        static public Runtime Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new Runtime();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// The single service registry for the process. Every Runtime.Instance.Services call sees
        /// the same manager.
        /// </summary>
        IServiceManager m_serviceManager = new ServiceManager();
        public IServiceManager Services
        {
            get { return m_serviceManager; }
        }
    }
}
