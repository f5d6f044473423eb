using System;
using System.IO;

namespace Autodesk.Spatial.Studio.UI
{
    /// <summary>
    /// The studio's questions to the map host that its style and expression editors ask.
    /// </summary>
    public static class AcMapUtil
    {
        /// <summary>
        /// Whether the host styles through the enhanced style editor. That editor is 056's WPF window, which the
        /// studio opens only from the style ribbon (EnhancedStyleEditorLauncher); the classic editors run otherwise.
        /// </summary>
        public static bool IsEnhancedMode()
        {
            return false;
        }

        /// <summary>The context help file: the "Help" folder beside the program holds it.</summary>
        public static string GetContextHelpFile()
        {
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help"), "ContextHelp.chm");
        }
    }
}
