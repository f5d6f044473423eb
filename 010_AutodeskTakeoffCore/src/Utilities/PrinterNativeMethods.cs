/*
 * Declares winspool's Unicode default-printer calls and adds them as static members of
 * NativeMethodsUtils through an extension block; each wrapper passes its arguments straight
 * through and returns the call's success flag.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// The spooler's default-printer calls that the print commands make through 013's
    /// NativeMethodsUtils (winspool.drv).
    /// </summary>
    internal static class PrinterNativeMethods
    {
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetDefaultPrinterW(StringBuilder pszBuffer, ref int pcchBuffer);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetDefaultPrinterW(string pszPrinter);

        extension(NativeMethodsUtils)
        {
            // On false, SetLastError lets Marshal.GetLastWin32Error give the cause; a too-small
            // buffer also sets length to the characters needed.
            public static bool GetDefaultPrinter(StringBuilder printerName, ref int length)
            {
                return GetDefaultPrinterW(printerName, ref length);
            }

            public static bool SetDefaultPrinter(string printerName)
            {
                return SetDefaultPrinterW(printerName);
            }
        }
    }
}
