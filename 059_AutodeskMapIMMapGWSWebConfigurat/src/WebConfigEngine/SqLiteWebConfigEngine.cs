/*
 * Engine variant that adds nothing; all of its behaviour comes from CommonWebConfigEngine.
 */
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration.WebConfigEngine
{
    internal class SqLiteWebConfigEngine : CommonWebConfigEngine
    {
        public SqLiteWebConfigEngine(Application application) : base(application)
        {
        }
    }
}
