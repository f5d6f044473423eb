// Stands in for the CAD host's object type library (AXDBLib, namespace
// Autodesk.AutoCAD.Interop.Common): the base interfaces and object types that the extended
// interfaces and classes of part 071 name. Declarations only; the host implements them.
namespace Autodesk.AutoCAD.Interop.Common
{
    public partial interface IAcadObjectEvents { }
    public partial interface IAcadObjectEvents_Event { }

    public partial interface AcadDatabase { }
    public partial interface AcadDictionary { }
    public partial interface AcadAcCmColor { }
    public partial interface AcadHyperlinks { }
    public partial interface AcadEntity { }
    public partial interface AcadLayer { }
    public partial interface AcadRegion { }
    public partial interface AcadDwfUnderlay : IAcadDwfUnderlay, IAcadObjectEvents_Event { }

    public partial interface IAcadUnderlay { }
    public partial interface IAcadArc { }
    public partial interface IAcadBlockReference { }
    public partial interface IAcadExternalReference { }
    public partial interface IAcadLayer { }
    public partial interface IAcadLayers { }
    public partial interface IAcadLeader { }
    public partial interface IAcadPlaneSurface { }
    public partial interface IAcadRegion { }
    public partial interface IAcadSpline { }
    public partial interface IAcadView { }
    public partial interface IAcadSubEntity { }
    public partial interface IAcadSubEntSolidEdge { }
    public partial interface IAcadSubEntSolidFace { }
    public partial interface IAcadSubEntSolidNode { }
    public partial interface IAcadSubEntSolidVertex { }
    public partial interface IAcadSubDMesh { }
    public partial interface IAcadSubDMeshEdge { }
    public partial interface IAcadSubDMeshFace { }
    public partial interface IAcadSubDMeshVertex { }
}
