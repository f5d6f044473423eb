using System.Runtime.InteropServices;
using Autodesk.iLogic.Core;

namespace iLogic
{
    /// <summary>
    /// The automation API's file options of one iLogicCentral.
    /// </summary>
    [ComVisible(true)]
    public class iLogicFileOptionsImplementation : Autodesk.iLogic.Interfaces.iLogicFileOptions
    {
        private readonly iLogicCentral m_iLogicCentral;

        internal iLogicFileOptionsImplementation(iLogicCentral iLogicCentral)
        {
            m_iLogicCentral = iLogicCentral;
        }
    }
}
