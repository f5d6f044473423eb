// Stands in for the CAD host's map API (Autodesk.Gis.Map.Utilities): dialog helpers of the host.
using System.Windows.Forms;

namespace Autodesk.Gis.Map.Utilities
{
    public static partial class Utilities
    {
    }
}
