/*
 * Configures log4net from Config/log4net.conf in the parent of the folder holding this assembly,
 * and watches that file for changes. For an assembly in root/bin, the file read is
 * root/Config/log4net.conf. Configuration is skipped when that parent folder does not exist.
 * PRODUCT is always set as a global context property.
 */
namespace Autodesk.Map.IM.Logging
{
    using System;
    using System.IO;
    using log4net.Config;
    using log4net;

    /// <summary>
    /// Configures log4net
    /// </summary>
    public static class Log4Net
    {
        public static void Configure(string productName)
        {
            string log4NetString = Environment.CurrentDirectory;

            FileInfo log4NetSource = new FileInfo(typeof(Log4Net).Assembly.Location);
            string log4netDir = log4NetSource.Directory.FullName;
            if (log4NetSource.Directory.Parent.Exists)
            {
                // The current directory is the assembly folder only while configuring, and the
                // finally restores the caller's directory even if configuration throws.
                Environment.CurrentDirectory = log4netDir;

                try
                {
                    FileInfo fInfo = new FileInfo(Path.Combine(log4NetSource.Directory.Parent.FullName, "Config", "log4net.conf"));
                    XmlConfigurator.ConfigureAndWatch(fInfo);
                }
                finally
                {
                    Environment.CurrentDirectory = log4NetString;
                }
            }

            GlobalContext.Properties["PRODUCT"] = productName;

        }
    }
}
