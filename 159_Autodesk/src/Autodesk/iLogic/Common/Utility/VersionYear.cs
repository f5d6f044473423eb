using System.Text.RegularExpressions;

namespace Autodesk.iLogic.Common.Utility
{
    public static class VersionYear
    {
        /// <summary>
        /// The release year in a product's display version ("2027" of "2027.1 Build 120"); the
        /// whole text when it holds no four-digit year.
        /// </summary>
        public static string GetYear(string displayVersion)
        {
            Match match = Regex.Match(displayVersion ?? string.Empty, @"\d{4}");
            return match.Success ? match.Value : displayVersion;
        }
    }
}
