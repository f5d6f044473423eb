// Stands in for the document-server client's licence manager (a native licensing library). No
// licence server can be had: the stand-in holds no licence and refuses every activation.
using System;

namespace Autodesk.Connectivity.LicenseWrapper
{
    public sealed class LicenseManager
    {
        public enum ProductEdition
        {
            Unknown,
            Basic,
            Workgroup,
            Professional
        }

        private static readonly LicenseManager m_instance = new LicenseManager();

        private LicenseManager()
        {
        }

        public static LicenseManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>Activates a licence for the next call: refused, there is none.</summary>
        public void SetActive()
        {
            throw new InvalidOperationException("No licence is available.");
        }
    }
}
