/*
 * Trace listener that writes to a dated log file named from a base path, the day's date in a
 * configured format, and an extension. Before opening the file it deletes logs in the same folder
 * whose embedded date is older than the keep period. The path is chosen when the listener is
 * constructed. Each traced event is preceded by a line with the current time and a row of
 * asterisks.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    internal class ExtensionTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// MinValue makes the first UpdateOutputPath call go ahead.
        /// </summary>
        private DateTime m_RolloverTime = DateTime.MinValue;
        /// <summary>
        /// Defaults for the parameterless constructor; the configuration constructor replaces all
        /// four.
        /// </summary>
        private string m_BaseFileName = @"c:\vel";
        private string m_Format = "-yyyyMMdd";
        private string m_Ext = ".log";
        /// <summary>
        /// Keep period in whole days, compared with each file's age in RemoveOldLogs.
        /// </summary>
        private int m_KeepLogsFor = -1;

        public ExtensionTraceListener()
        {
            UpdateOutputPath();
        }

        public ExtensionTraceListener(ExtensionLoggerConfigData configData)
        {
            m_BaseFileName = configData.BaseFileName;
            m_Ext = configData.Extension;
            m_Format = configData.Format;
            m_KeepLogsFor = configData.KeepLogsFor;
            UpdateOutputPath();
        }

        /// <summary>
        /// Returns early while the stored rollover time is still ahead of now; otherwise it prunes
        /// old logs, truncates now to midnight and opens the file for that day.
        /// </summary>
        private void UpdateOutputPath()
        {
            DateTime tod = DateTime.Now;
            if (m_RolloverTime > tod)
            {
                return;
            }
            RemoveOldLogs();
            m_RolloverTime = new DateTime(tod.Year, tod.Month, tod.Day, 0, 0, 0);
            m_RolloverTime.AddDays(1);
            // Invariant culture keeps the file name the same whatever the machine's locale.
            string dateFormat = m_RolloverTime.ToString(m_Format, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            this.SetOutputPath(m_BaseFileName + dateFormat + m_Ext);
        }

        private void RemoveOldLogs()
        {
            try
            {
                // The folder is everything before the last backslash of the base name, and the
                // prefix everything after. With no backslash, LastIndexOf gives -1 and Remove
                // throws; the outer catch absorbs that and cleanup is skipped.
                DirectoryInfo di = new DirectoryInfo(m_BaseFileName.Remove(m_BaseFileName.LastIndexOf("\\")));
                string fileName = m_BaseFileName.Substring(m_BaseFileName.LastIndexOf('\\') + 1);
                // Captures the text between the prefix and the extension as the date for
                // ParseExact.
                Regex dateFinder = new Regex(fileName + @"(?<date>.*)\" + m_Ext, RegexOptions.IgnoreCase);
                FileInfo[] files = di.GetFiles(fileName + "*" + m_Ext);
                foreach (FileInfo file in files)
                {
                    try
                    {
                        // With a 7-day keep period, a file dated 10 days back gives span.Days 10 >
                        // 7 and is deleted; a date part that does not parse throws and the file is
                        // left alone.
                        DateTime created = DateTime.ParseExact(dateFinder.Match(file.Name).Groups["date"].Value, m_Format, DateTimeFormatInfo.InvariantInfo);
                        TimeSpan span = DateTime.Now.Subtract(created);
                        if (span.Days > m_KeepLogsFor)
                        {
                            file.Delete();
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Flushes and closes any previous writer, then opens in append mode with read/write
        /// sharing, so later runs on the same day add to that day's file and other processes can
        /// read it.
        /// </summary>
        private void SetOutputPath(string outputFile)
        {
            if (this.Writer != null)
            {
                this.Writer.Flush();
                this.Writer.Close();
            }
            EnsureDirectoryExists(Path.GetDirectoryName(outputFile));
            try
            {
                FileStream log = new FileStream(outputFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                this.Writer = new StreamWriter(log);
            }
            catch { }
        }

        /// <summary>
        /// A folder that cannot be created is ignored; the open in SetOutputPath then fails and is
        /// ignored as well.
        /// </summary>
        private void EnsureDirectoryExists(string path)
        {
            if (Directory.Exists(path))
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(path);
            }
            catch { }
        }

        /// <summary>
        /// Drops the event when no file writer is open.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (this.Writer == null)
            {
                return;
            }
            try
            {
                this.Writer.WriteLine(DateTime.Now.ToString() + " ******************************************************************************");
                base.TraceEvent(eventCache, source, eventType, id, (message + "\n"));
            }
            catch {}
        }
    }
}
