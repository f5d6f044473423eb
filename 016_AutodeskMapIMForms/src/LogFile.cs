using System;
using System.Globalization;
using System.IO;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The application's log file (Application.LogFile): the exception handlers and the dialog
    /// controls write a line to it for an error they only log. It lies in the application's
    /// LogDirectory, read at each write, as that setting may change while the application runs.
    /// </summary>
    public class LogFile
    {
        private const string FileName = "Forms.log";
        private readonly Application mApplication;
        private readonly object mLock = new object();

        public LogFile(Application application)
        {
            mApplication = application;
        }

        /// <summary>
        /// The full path of the file.
        /// </summary>
        public string Name => Path.Combine(mApplication.LogDirectory, FileName);

        /// <summary>
        /// Appends the text with the time in front, as one entry. A file that can't be written
        /// loses the entry: logging never raises an error of its own.
        /// </summary>
        public void WriteLine(string value)
        {
            try
            {
                lock (mLock)
                {
                    File.AppendAllText(Name, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + value + "\r\n");
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
