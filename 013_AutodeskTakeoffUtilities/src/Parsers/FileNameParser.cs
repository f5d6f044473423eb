/*
 * Doubles every ampersand, so "R&D.dwf" becomes "R&&D.dwf". A Windows Forms control then shows a
 * literal "&" instead of underlining the next letter.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    public sealed class FileNameParser
    {
        private FileNameParser(){}

        public static string GetFileNameForUI(string originalName)
        {
            StringBuilder sb = new StringBuilder(originalName);

            sb.Replace("&", "&&");

            return sb.ToString();
        }
    }
}
