using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.IDM.Embedded;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Wrapper;

namespace Autodesk.Map.IM.SqlSheet
{
    static class Program
    {
        /// <summary>
        /// The SQL sheet's start, as the administrator's: the form reads its connection from the command line
        /// ("DatabaseType=SQLite;FileName=...;") or, without one, lets the user log in.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;
            ProductInfo.SetCurrentlyRunningProduct(Product.SQLSheet);
            Log4Net.Configure(ProductInfo.CurrentProductName);
            ASC.Initialize();

            // The sheet unpacks a drawing's database into the session temp folder.
            Dialog.ProcessKill += (sender, e) => EmbeddedConstants.TryDeleteSessionTempPath();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
            Application.SetDefaultFont(new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0));
            Application.Run(new SqlSheetForm());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Dialog.ShowExceptionDialog(e.Exception, true, false);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Dialog.ShowExceptionDialog(e.ExceptionObject as System.Exception, true, false);
            if (e.IsTerminating)
            {
                Environment.Exit(1);
            }
        }
    }
}
