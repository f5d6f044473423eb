using System;
using Autodesk.Pelvotor.Api.Plugins;

namespace PelvotorAddInHost
{
    /// <summary>
    /// The example's add-in: it greets the names it is given and answers 0, success.
    /// </summary>
    [Plugin("HelloAddIn", "EXAMPLE", DisplayName = "Hello")]
    [AddInPlugin(AddInLocation.AddIn)]
    public class HelloAddIn : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {
            Console.WriteLine("Hello, {0}", parameters.Length == 0 ? "world" : string.Join(" and ", parameters));
            return 0;
        }
    }
}
