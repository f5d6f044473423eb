namespace Autodesk.MisaLor.Studio.UI
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Security.Principal;
    using System.Security.AccessControl;

    /*
     * This class provides support for writing to the log file.
     * 
     * All fields are static. There is no instance to the object. The routines
     * will lazily create a log file when the first write is performed. The log
     * file is $installDir/Studio.log, which is likely in the Program Files
     * directory, where write permissions are normally disallowed. The logging
     * routine will grant everyone read and write permissions on the file in
     * order to prevent this problem.
     */
    public class LogFile
    {
        private static string LogFileName = "Studio.log";
        private static string fullLogFilePath = null;
        private static string separator = "------------------------------------------------------------";

        /// <summary>
        /// Default Constructor. All fields are static.
        /// </summary>
        public LogFile()
        {
        }

        /// <summary>
        /// Write a line to the log file.
        /// </summary>
        /// <param name="message">The string to write. No timestamp is added.</param>
        public static void Write(string message)
        {
            // The file-created flag doubles as the timestamp flag, so a header line is written
            // only before the first message of a new file.
            WriteInternal(Initialize(), null, message);
        }

        /// <summary>
        /// Write a header to the log file. This consists of a timestamp, the header
        /// string, and a separator line.
        /// </summary>
        /// <param name="message">A message for the header.</param>
        public static void WriteHeader(string message)
        {
            Initialize();
            WriteInternal(true, message, null);
        }

        /// <summary>
        /// Writes the specified log message. If the time stamp flag is
        /// passed in, it will also include the header regardless of its state,
        /// and will write a separator line between the two.
        /// </summary>
        /// <param name="timestamp">Include timestamp.</param>
        /// <param name="header">Message to go after timestamp.</param>
        /// <param name="message">Message to be written.</param>
        private static void WriteInternal(bool timestamp, string header, string message)
        {
            StreamWriter sw = null;
            try
            {
                // this will fail if the file hasn't been created yet
                sw = File.AppendText(fullLogFilePath);
                if (timestamp)
                {
                    header = (header == null) ? "" : header;
                    string time = string.Format("{0} {1}: {2}",
                        DateTime.Now.ToLongTimeString(),
                        DateTime.Now.ToLongDateString(),
                        header);

                    // Just add a blank line for this header
                    sw.WriteLine();
                    sw.WriteLine(time);
                    sw.WriteLine(separator);
                }

                if (message != null)
                {
                    sw.WriteLine(message);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Route for lazily initializing the log file. This will be called
        /// by both routines before every write to verify the existance of
        /// the log file.
        /// </summary>
        /// <returns>Returns true if the file had to be created, false
        /// if it already existed.</returns>
        private static bool Initialize()
        {
            bool createFile = false;
            try
            {
                // if we don't have a log file yet for this app, make one now
                if (fullLogFilePath == null || !File.Exists(fullLogFilePath))
                {
                    // The path is recomputed whenever the file is missing, so a deleted log is
                    // recreated on the next write.
                    fullLogFilePath = Path.Combine(Application.StartupPath, LogFileName);
                    if (!File.Exists(fullLogFilePath))
                    {
                        FileStream fs = File.Create(fullLogFilePath);
                        fs.Close();
                    }
                    createFile = true;
                }

                // The access rule is added on every call, not only when the file is created. Any
                // failure here, such as lacking permission to change the ACL, is ignored and the
                // write is still attempted.
                if (fullLogFilePath != null && File.Exists(fullLogFilePath))
                {
                    // let everyone read and append to the log
                    SecurityIdentifier everyone = new SecurityIdentifier(
                        WellKnownSidType.WorldSid, null);
                    NTAccount everyoneAccount = everyone.Translate(
                        typeof(NTAccount)) as NTAccount;

                    // The group name is translated from its well-known SID rather than written
                    // literally, so it resolves on localized Windows.
                    string user = everyoneAccount.ToString();
                    FileSecurity fs = File.GetAccessControl(fullLogFilePath);
                        fs.AddAccessRule(new FileSystemAccessRule(user,
                        FileSystemRights.Read | FileSystemRights.Write,
                        System.Security.AccessControl.AccessControlType.Allow));

                    File.SetAccessControl(fullLogFilePath, fs);
                }
            }
            catch (Exception)
            {
            }
            return createFile;
        }
    }
}
