using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
}
