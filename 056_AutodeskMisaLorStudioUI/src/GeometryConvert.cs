using OSGeo.FDO.Geometry;
using OSGeo.FDO.Expression;

namespace Autodesk.MisaLor.Studio.UI
{
}
