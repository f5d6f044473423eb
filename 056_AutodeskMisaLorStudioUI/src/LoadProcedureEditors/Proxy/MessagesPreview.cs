using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
}
