// Stand-in for the WinForms members that came after net48 (Application.SetHighDpiMode, HighDpiMode,
// Application.SetDefaultFont). Mono's WinForms has no DPI modes and no settable default font, so
// these members change nothing; they let the programs' Main lines stay as they are.
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>The DPI mode a program asks for.</summary>
    public enum HighDpiMode
    {
        SystemAware = 1
    }

    public static class ApplicationHighDpiExtensions
    {
        extension(Application)
        {
            /// <summary>Asks for a DPI mode; returns false, as Mono sets none.</summary>
            public static bool SetHighDpiMode(HighDpiMode highDpiMode)
            {
                return false;
            }

            /// <summary>Asks for the default font of the program's controls; Mono keeps its own.</summary>
            public static void SetDefaultFont(Font font)
            {
            }
        }
    }
}
