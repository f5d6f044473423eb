// Stand-in for the host's (Inventor) drawing dimension and note types, as Autodesk.iLogic.Core
// names them. Plain stand-in: the host implements them.
namespace Inventor
{
    public partial interface GeneralDimension
    {
    }

    public partial interface LinearGeneralDimension : GeneralDimension
    {
    }

    public partial interface AngularGeneralDimension : GeneralDimension
    {
    }

    public partial interface DiameterGeneralDimension : GeneralDimension
    {
    }

    public partial interface RadiusGeneralDimension : GeneralDimension
    {
    }

    public partial interface DrawingNote
    {
    }
}

namespace Inventor
{
    public partial interface Centerline
    {
    }

    public partial interface Centermark
    {
    }
}

namespace Inventor
{
    public partial interface LeaderNote : DrawingNote
    {
    }
}
