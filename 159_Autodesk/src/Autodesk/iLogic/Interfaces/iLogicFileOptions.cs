using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The file options of the rule runtime, as the automation API shows them.
    /// </summary>
    [ComVisible(true)]
    public interface iLogicFileOptions
    {
    }
}
