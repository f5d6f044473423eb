using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace PelvotorAddInHost
{
    /// <summary>
    /// Does the host program's part for the 3D-model API's plug-ins: loads a plug-in assembly the way
    /// the host finds plug-ins (every type with a [Plugin] attribute that derives from a plug-in kind
    /// becomes a record whose id is "Name.DeveloperId"), lists the records and runs one add-in, with
    /// the clash API started for the main document as the host starts it (Document.Clash).
    /// Usage: PelvotorAddInHost [plug-in assembly] [add-in id] [parameters...]; by default the
    /// add-in of this example, HelloAddIn.EXAMPLE.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string assembly = args.Length > 0 ? args[0] : typeof(Program).Assembly.Location;
            string id = args.Length > 1 ? args[1] : "HelloAddIn.EXAMPLE";
            string[] parameters = args.Skip(2).ToArray();

            Application.Plugins.AddPluginAssembly(assembly);
            foreach (PluginRecord record in Application.Plugins.PluginRecords)
            {
                Console.WriteLine("{0} ({1})", record.Id, record.DisplayName);
            }

            var addIn = Application.Plugins.FindPlugin(id) as AddInPluginRecord;
            if (addIn == null || !addIn.CanExecute().IsEnabled)
            {
                Console.WriteLine("{0} cannot run now", id);
                return 1;
            }
            ClashImpl.InitialiseApi(Application.MainDocument);
            try
            {
                int result = Application.Plugins.ExecuteAddInPlugin(id, parameters);
                Console.WriteLine("{0} returned {1}", id, result);
                return result;
            }
            finally
            {
                ClashImpl.TerminateApi(Application.MainDocument);
            }
        }
    }
}
