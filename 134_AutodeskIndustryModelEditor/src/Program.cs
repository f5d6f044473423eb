/*
 * Starts the desktop editor: Main installs crash handlers, fixes the product identity before
 * configuring logging, sets WinForms and WPF styling, hooks assembly and type resolution,
 * registers global services, then runs the main form until it closes. The resolve handlers share a
 * static assembly list, and GetAssembly only matches assemblies already loaded in the domain.
 * Cleanup in the finally block runs even if the form fails to construct or the message loop
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using Autodesk.IDM.Embedded;
using Autodesk.IndustryModelEditor.Editors;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.CER;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.LRS.DataModel.Forms;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Sys;
using Autodesk.Map.IM.Wrapper;
using JetBrains.Annotations;
using log4net;
using WinForms = System.Windows.Forms;
using StyleInfo = Autodesk.Map.IM.Forms.Desktop.StyleInfo;
using static System.Windows.Forms.ApplicationHighDpiExtensions;

namespace Autodesk.IndustryModelEditor
{
    static class Program
    {
        /// <summary>
        /// Named after the declaring type, so log entries are tagged with this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Assemblies that CurrentDomain_TypeResolve has already matched; it searches them before
        /// scanning the whole domain.
        /// </summary>
        private static readonly List<Assembly> loadedAssemblies = new List<Assembly>();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main([CanBeNull] string[] args)
        {
            // Hooked first so that failures in any later startup step still reach the log and the
            // exception dialog.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            WinForms.Application.ThreadException += Application_ThreadException;

            // Must precede Log4Net.Configure, which reads CurrentProductName.
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);

            // Init logger
            Log4Net.Configure(ProductInfo.CurrentProductName);

            // Init ASC
            ASC.Initialize();
            // When the exception dialog kills the process, the session temp folder is removed
            // first.
            Dialog.ProcessKill += (sender, e) =>
                                   {
                                       EmbeddedConstants.TryDeleteSessionTempPath();
                                   };

            WinForms.Application.EnableVisualStyles();
            // WinForms requires this and the DPI mode to be set before the first window is
            // created, so they precede MainForm.
            WinForms.Application.SetCompatibleTextRenderingDefault(false);
            WinForms.Application.SetHighDpiMode(WinForms.HighDpiMode.SystemAware);

            WinForms.Application.SetDefaultFont(new Font(new FontFamily("Microsoft Sans Serif"), 8.25f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))));

            StyleInfo.InitWpfStyle();

            ResourceDictionary resourceDictionary =
                (ResourceDictionary)Application.LoadComponent(
                    new Uri("/Autodesk.IndustryModelEditor;component/Themes/generic.xaml", UriKind.Relative));

            //Manages Resources (Colors, Brushes), you will get a DynamicResourceExtension Exception without this call
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);

            // Setup our custom assembly handling start
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // General Assembly SHOULD be taken care of by the default handler, we just handle GIS here.
            AppDomain.CurrentDomain.AssemblyResolve += StandaloneAssemblyResolveEvent.AssemblyResolveForGISandFDO;

            // At this time we have to handle shared projects
            AppDomain.CurrentDomain.TypeResolve += CurrentDomain_TypeResolve;

            // Custom SQL Editor
            SqlEditorService sqlEditorService = new SqlEditorService();
            ServiceRegistry.GlobalServices.RegisterService(sqlEditorService);

            // register the LRS asset manager to the service datamodel for the edit context.
            LRSAssetEditorService lrsAssetEditor = new LRSAssetEditorService();
            ServiceRegistry.GlobalServices.RegisterService(lrsAssetEditor);

            // Setup our custom assembly handling end
            try
            {
                MainForm form = new MainForm();
                // A null or empty args skips this block, so the form opens with no file.
                if (args is { Length: > 0 })
                {
                    FileInfo file = new FileInfo(args[0]);
                    // The form is shown before loading, and Application.Run then uses the already
                    // visible form as its main window.
                    form.Show();
                    form.LoadFile(file);
                }

                // Blocks until the main form closes; the metrics update runs only after a normal
                // exit.
                WinForms.Application.Run(form);
                try
                {
                    CERManager.UpdateMetrics();
                }
                catch (Exception ex)
                {
                    // A metrics failure is only logged, so shutdown cleanup still runs.
                    logger.Error("Unable to update the CER metrics.", ex);
                }
            }
            finally
            {
                ServiceRegistry.GlobalServices.DeregisterService(sqlEditorService);
                LocalSysConnectionManager.Instance.Dispose();
            }
        }

        private static void CurrentDomain_UnhandledException([NotNull] object sender, [NotNull] UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            // A non-Exception object exits with code 2 before any logging or dialog.
            if (ex == null) { Environment.Exit(2); }
            Exception exception = e.ExceptionObject as Exception;
            logger.Fatal(Resources.FatalErrorUnhandledApplicationDomainException, exception);
            Dialog.ShowExceptionDialog(exception, killProcess:true, askForCER:false);
            // When the runtime is not terminating, the handler returns after the dialog and the
            // process continues.
            if (e.IsTerminating)
            {
                Environment.Exit(1);
            }
        }
        /// <summary>
        /// Handles exceptions thrown on the UI thread during WinForms message processing, logging
        /// them and showing the dialog.
        /// </summary>
        private static void Application_ThreadException([NotNull] object sender, [NotNull] ThreadExceptionEventArgs e)
        {
            logger.Fatal(Resources.FatalErrorUnhandledApplicationThreadException, e.Exception);
            Dialog.ShowExceptionDialog(e.Exception, killProcess:true, askForCER:false);
        }

        [CanBeNull]
        private static Assembly CurrentDomain_TypeResolve([NotNull] object sender, [NotNull] ResolveEventArgs args)
        {
            // Assemblies matched earlier are checked before the full domain scan.
            foreach (Assembly assembly in loadedAssemblies)
            {
                bool result = GetAssemblyForType(assembly, args.Name);
                if (result)
                {
                    loadedAssemblies.Add(assembly);
                    return assembly;
                }
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                bool result = GetAssemblyForType(assembly, args.Name);
                if (result)
                {
                    loadedAssemblies.Add(assembly);
                    return assembly;
                }
            }

            // Returning null leaves the type unresolved, so the runtime reports its usual load
            // failure.
            return null;
        }

        private static bool GetAssemblyForType([NotNull] Assembly assembly, [NotNull] string name)
        {
            // This Type lookup returns null rather than throwing when the assembly lacks the type.
            Type? result = assembly.GetType(name);
            return result != null;
        }

        [CanBeNull]
        private static Assembly CurrentDomain_AssemblyResolve([NotNull] object sender, [NotNull] ResolveEventArgs args)
        {
            Assembly assembly = GetAssembly(args.Name);
            return assembly;
        }

        [CanBeNull]
        public static Assembly GetAssembly([NotNull] string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.FullName == name)
                {
                    return assembly;
                }
            }

            return null;
        }
    }
}
