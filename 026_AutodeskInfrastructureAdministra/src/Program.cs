/*
 * Starts the administrator desktop application. Main registers exception handlers and an assembly
 * resolver, sets the running product, configures logging, starts the embedded drawing host from a
 * user setting, applies WinForms style, DPI and font defaults, then shows the admin window. After
 * that call returns, it disposes the local system connection and updates metrics, showing a
 * message box if that fails. Both exception handlers show the same dialog.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Wrapper;
using Autodesk.Map.IM.Sys;
using Autodesk.Map.IM.CER;
using Autodesk.IDM.Embedded;
using Autodesk.InfrastructureAdministrator.Properties;
using Autodesk.IDM.RealDWGEmbedded;

namespace Autodesk.InfrastructureAdministrator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Hooked up first, so failures in the initialization steps below also reach the
            // exception dialog.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.AssemblyResolve += StandaloneAssemblyResolveEvent.AssemblyResolveForGISandFDO;
            ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            Log4Net.Configure(ProductInfo.CurrentProductName);
            ASC.Initialize();

            // The host folder is read from user-scoped settings under the given key, converted to
            // a string.
            string realDWGLocation = new StandaloneSettingManager<User>().Get("RealDWGRootFolder").ToString();
            EmbeddedHostService.Initialize(realDWGLocation);

            // When the exception dialog raises ProcessKill, this tries to delete the session temp
            // path.
            Autodesk.Map.IM.ExceptionDialog.Dialog.ProcessKill += (sender, e) => 
            {
                EmbeddedConstants.TryDeleteSessionTempPath();
            };
            
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            Application.EnableVisualStyles();
            // WinForms requires this, and the DPI mode, to be set before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);

            Application.SetDefaultFont(new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0));
            Autodesk.Map.IM.Forms.Init.Application app = new Autodesk.Map.IM.Forms.Init.Application();

            app.SetCultureInfo(InstallationInfo.AdminCultureInfo);
            app.ShowAdmin();
            // Runs only after ShowAdmin returns.
            LocalSysConnectionManager.Instance.Dispose();
            try
            {
                CERManager.UpdateMetrics();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show(Resources.UpdateMetricsExpMsg, Resources.UpdateMetricsExpMsg);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Dialog.ShowExceptionDialog(e.Exception, true, false);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A non-Exception thrown object becomes null through the cast.
            Dialog.ShowExceptionDialog(e.ExceptionObject as Exception, true, false);
            if (e.IsTerminating)
            {
                // Exit code 1 marks abnormal termination.
                Environment.Exit(1);
            }
        }
    }
}
