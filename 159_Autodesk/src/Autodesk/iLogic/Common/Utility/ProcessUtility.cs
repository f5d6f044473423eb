using System.Diagnostics;

namespace Autodesk.iLogic.Common.Utility
{
    public static class ProcessUtility
    {
        /// <summary>
        /// Opens a file or folder with the program the system has for it.
        /// </summary>
        public static void StartProcess(string fileOrFolder)
        {
            using (Process.Start(new ProcessStartInfo(fileOrFolder) { UseShellExecute = true }))
            {
            }
        }
    }
}
