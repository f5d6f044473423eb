using System.IO;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Styling of the WPF controls that the Windows Forms clients host.
    /// </summary>
    public static class StyleInfo
    {
        /// <summary>
        /// Creates, once per process, the WPF application object that WPF resources and styles
        /// are looked up on. Where no WPF runtime is present (Mono) nothing is done.
        /// </summary>
        public static void InitWpfStyle()
        {
            try
            {
                EnsureWpfApplication();
            }
            catch (FileNotFoundException)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EnsureWpfApplication()
        {
            if (System.Windows.Application.Current == null)
            {
                _ = new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            }
        }
    }
}
