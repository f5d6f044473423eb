using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using PelvotorTimeLiner;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6.Tests
{
    /// <summary>
    /// Does the host's part for schedule-link plug-ins: loads a plug-in assembly from its file,
    /// finds the COM-visible classes registered with a ProgId that implement the link interface,
    /// creates them and hands each the host's container.
    /// </summary>
    internal sealed class TimelinerHost : InwTimeLinerContainer3
    {
        public const int MainWindow = 4711;

        public InwTimeLinerImpl[] LoadLinks(string assemblyFile)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyFile);
            InwTimeLinerImpl[] links = assembly.GetExportedTypes()
                .Where(t => typeof(InwTimeLinerImpl).IsAssignableFrom(t) && !t.IsAbstract
                            && t.GetCustomAttribute<ComVisibleAttribute>()?.Value == true
                            && t.GetCustomAttribute<ProgIdAttribute>() != null)
                .Select(t => (InwTimeLinerImpl)Activator.CreateInstance(t))
                .ToArray();
            foreach (InwTimeLinerImpl link in links)
            {
                link.InitPlugin(this);
            }
            return links;
        }

        public static string PluginFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Pelvotor.Timeliner.PrimaveraP6.dll"); }
        }

        public void GetMainWindow(ref int hwnd)
        {
            hwnd = MainWindow;
        }
    }
}
