/*
 * Appends debug text and request URLs to log files in the Log folder under the server root, and
 * deletes those files on Clear. Every method acts only when DebugOff is false, and it starts as
 * true, so by default each call returns without touching the disk.
 */
using System.IO;

using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms
{
    internal class Debug
    {
        private static bool DebugOff = true;

        public Debug()
        {
        }

        // Public Methods
        public static void WriteLine(string value)
        {
            // Adds a CRLF line ending, the same separator WriteRequest uses.
            Write(value + "\r\n");
        }

        public static void Write(string value)
        {
            if (!DebugOff)
            {
                string strFile = Server.RootDirectory() + "\\Log\\TBWebDebug.log";
                // The file is opened in append mode and closed on each call, so earlier log text
                // is kept.
                StreamWriter sw = new StreamWriter(strFile, true);
                sw.Write(value);
                sw.Close();
            }
        }

        public static void Clear()
        {
            if (!DebugOff)
            {
                string strFile = Server.RootDirectory() + "\\Log\\TBWebDebug.log";
                // Each log is removed only if it exists, so calling Clear before anything was
                // written does nothing.
                if (File.Exists(strFile)) File.Delete(strFile);

                strFile = Server.RootDirectory() + "\\Log\\TBWebRequest.log";
                if (File.Exists(strFile)) File.Delete(strFile);
            }
        }

        public static void WriteRequest(Page page)
        {
            if (!DebugOff)
            {
                string strFile = Server.RootDirectory() + "\\Log\\TBWebRequest.log";
                StreamWriter sw = new StreamWriter(strFile, true);
                sw.Write(page.RawUrl + "\r\n");
                sw.Close();
            }
        }
    }
}
