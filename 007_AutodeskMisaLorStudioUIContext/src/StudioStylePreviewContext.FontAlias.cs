using System.Collections.Generic;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStylePreviewContext
    {
        private static readonly Dictionary<string, string> fontAliases = new Dictionary<string, string>();

        /// <summary>
        /// Names the ASCII font that stands for a font alias in the previews; the studio reads the
        /// pairs from its font alias file at start. A later pair for the same alias replaces the
        /// earlier one.
        /// </summary>
        public static void AddFontAlias(string alias, string asciiName)
        {
            lock (fontAliases)
            {
                fontAliases[alias] = asciiName;
            }
        }
    }
}
