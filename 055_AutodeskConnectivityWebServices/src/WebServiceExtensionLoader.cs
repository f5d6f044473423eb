/*
 * A single static instance, built over a new ExtensionLoader, finds, loads, creates and starts the
 * extensions, keeping the ones that start in a list. A flag checked under a lock makes the search
 * in LoadExtensions run at most once.
 */
using System;
using System.Collections.Generic;
using Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Starts the IWebServiceExtension extensions of the extension folders once per process, the
    /// first time a service client is created.
    /// </summary>
    internal sealed class WebServiceExtensionLoader
    {
        /// <summary>
        /// Created when the type initializes, so every caller of Instance shares this loader and
        /// its list.
        /// </summary>
        private static readonly WebServiceExtensionLoader m_instance = new WebServiceExtensionLoader(new ExtensionLoader());

        private readonly ExtensionLoader m_loader;
        private readonly List<IWebServiceExtension> m_extensions = new List<IWebServiceExtension>();
        private bool m_loaded;

        internal WebServiceExtensionLoader(ExtensionLoader loader)
        {
            m_loader = loader;
        }

        public static WebServiceExtensionLoader Instance
        {
            get { return m_instance; }
        }

        public IList<IWebServiceExtension> Extensions
        {
            // A read-only wrapper over the live list, so callers see later additions but cannot
            // add or remove entries.
            get { return m_extensions.AsReadOnly(); }
        }

        /// <summary>
        /// An extension that fails to load or start is left out; the others still start.
        /// </summary>
        public void LoadExtensions()
        {
            lock (m_extensions)
            {
                if (m_loaded)
                    return;
                // Set before the search starts, so if FindExtensions throws, later calls still
                // return early and the search is not retried.
                m_loaded = true;
                foreach (Extension<IWebServiceExtension> extension in m_loader.FindExtensions<IWebServiceExtension>())
                {
                    if (!m_loader.LoadExtension(extension))
                        continue;
                    IWebServiceExtension instance = extension.NewInstance();
                    if (instance == null)
                        continue;
                    try
                    {
                        instance.OnLoad();
                        // Added only after OnLoad returns, so an extension whose OnLoad throws is
                        // never listed.
                        m_extensions.Add(instance);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
            }
        }
    }
}
