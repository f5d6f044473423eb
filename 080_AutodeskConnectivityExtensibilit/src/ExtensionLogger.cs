/*
 * Lazily created singleton that writes framework errors and information to a TraceSource.
 * Listeners start cleared. A file listener is added only if the logging configuration file exists
 * in the default extensions folder and deserializes; otherwise log calls reach no listener. Every
 * log method flushes after each event and swallows its own exceptions, so logging never passes a
 * failure to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    internal class ExtensionLogger
    {
        private static ExtensionLogger m_instance;
        private readonly string SOURCE_NAME = "Autodesk.Connectivity.Extensibility.Framework";
        private TraceSource m_Source;
        private readonly string CONFIG_FILE_NAME = "ExtensionLogConfig.xml";

        public static ExtensionLogger GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new ExtensionLogger();
            }
            return m_instance;
        }

        private ExtensionLogger()
        {
            m_Source = new TraceSource(SOURCE_NAME, SourceLevels.All);
            m_Source.Listeners.Clear();
            string path = Path.Combine(ExtensionLoader.DefaultExtensionsFolder, CONFIG_FILE_NAME);
            if (File.Exists(path))
            {
                XmlSerializer s = new XmlSerializer(typeof(ExtensionLoggerConfigData));

                try
                {
                    // The resolver is cleared so the reader does not fetch external resources
                    // named in the document.
                    XmlTextReader r = new XmlTextReader(path);
                    r.XmlResolver = null;
                    ExtensionLoggerConfigData d = (ExtensionLoggerConfigData)(s.Deserialize(r));
                    ExtensionTraceListener listener = new ExtensionTraceListener(d);
                    m_Source.Listeners.Add(listener);
                }
                catch { }
            }
        }

        public void LogError(Exception ex)
        {
            try
            {
                // Errors use event id 1 and information uses 0; the exception's ToString includes
                // its type, message and stack trace.
                m_Source.TraceEvent(TraceEventType.Error, 1, ex.ToString());
                m_Source.Flush();
            }
            catch { }
        }
        public void LogError(string message)
        {
            try
            {
                m_Source.TraceEvent(TraceEventType.Error, 1, message);
                m_Source.Flush();
            }
            catch { }
        }
        public void LogInformation(string message)
        {
            try
            {
                m_Source.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, message);
                m_Source.Flush();
            }
            catch { }
        }
    }
}
