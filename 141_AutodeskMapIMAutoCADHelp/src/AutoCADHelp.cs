using System;

namespace Autodesk.Map.IM.AutoCADHelp
{
    /// <summary>
    /// Static class that shows right topic in help file
    /// </summary>
    public static class AutoCADHelp
    {
        #region Const
        /// <summary>
        /// HelpContextIdExtension
        /// </summary>
        const string HelpContextIdExtension = ".htm";

        #endregion

        #region Methods
        /// <summary>
        /// ShowHelp
        /// </summary>
        /// <param name="helpContextId">helpContextId</param>
        public static void ShowHelp(string helpContextId)
        {
            if (!string.IsNullOrEmpty(helpContextId))
            {
                // Trimming first keeps trailing spaces from hiding the extension, e.g. " Topic.htm
                // " becomes "Topic".
                helpContextId = helpContextId.Trim();
                // Case-insensitive match under the current culture, so "Topic.HTM" also loses its
                // extension; only one trailing ".htm" is removed, e.g. "a.b.htm" becomes "a.b".
                if (helpContextId.EndsWith(HelpContextIdExtension, true, null))
                {
                    // remove file extension (.htm) from helpContextId
                    helpContextId = helpContextId.Substring(0, helpContextId.LastIndexOf(".", StringComparison.Ordinal));
                }
            }
            // Null or empty ids reach here unchanged.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, helpContextId);
        }
        #endregion
    }
}
