// Stand-in for the CAD host's map feature service (Autodesk.Gis.Map.Platform.AcMapFeatureService),
// which runs feature commands inside the drawing session. No CAD host is here: every command is
// refused with an MgException.
using OSGeo.MisaLor;

namespace Autodesk.Gis.Map.Platform
{
    public partial class AcMapFeatureService : MgFeatureService
    {
        public MgPropertyCollection UpdateFeatures(MgResourceIdentifier resource, MgFeatureCommandCollection commands, MgTransaction transaction, bool addToUndoRecords, bool fireEvents)
        {
            throw new MgException("No CAD host is running.");
        }
    }
}
