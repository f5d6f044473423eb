/*
 * Static string helpers: ToNum writes a double with a dot as its decimal mark, and ReplaceEx looks
 * for a substring by exact binary comparison. Two ANSI Windows API functions are also declared.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Excel
{
    class Tools
    {
        /// <summary>
        /// Both imports marshal their strings as VBByRefStr, so each string argument is passed by
        /// reference as an ANSI buffer.
        /// </summary>
        [DllImport("user32", EntryPoint = "CharToOemA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern long CharToOem([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszSrc, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpszDst);
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern int ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);
        /// <summary>
        /// Conversions.ToString formats with the current culture, so the decimal mark may be a
        /// comma before the Replace below.
        /// </summary>
        public static string ToNum(double value)
        {
            string strValue;

            strValue = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(value);

            // If value - 1000,25 --> "1000,25" must change to "1000.25" for numeric value
            strValue = strValue.Replace(",", ".");

            return (strValue);
        }
        public static string ReplaceEx(string expression, string oldValue, string newValue)
        {
            // InStr is 1-based and returns 0 when oldValue does not occur, so the early return
            // hands back expression unchanged.
            var pos = Strings.InStr(expression, oldValue, Microsoft.VisualBasic.CompareMethod.Binary);
            if (pos == 0)
            {
                return expression;
            }
            else
            {
                string result = "";
                // Mid is also 1-based, so i runs from 1 to Length to read each character once.
                for (int i = 1; i <= expression.Length; i++)
                {
                    string ch = Strings.Mid(expression, i, 1);
                }
                return result;
            }
        }
    }
}
