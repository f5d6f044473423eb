// Stands in for the parametric CAD host's COM API (namespace Inventor): the object type codes
// that iLogic code tests (the members it names).
namespace Inventor
{
    /// <summary>
    /// These members take the implicit values 0 upward in alphabetical order, unlike the host's
    /// enumeration, where each object type has its own fixed code; only comparisons by member name
    /// behave as they do with the host.
    /// </summary>
    public enum ObjectTypeEnum
    {
        kAngleConstraintObject,
        kAngleiMateDefinitionObject,
        kAngleiMateDefinitionProxyObject,
        kAssemblyComponentDefinitionObject,
        kAssemblySymmetryConstraintObject,
        kEdgeObject,
        kEdgeProxyObject,
        kExtrudeFeatureObject,
        kFaceObject,
        kFaceProxyObject,
        kFlushConstraintObject,
        kFlushiMateDefinitionObject,
        kFlushiMateDefinitionProxyObject,
        kHoleTapInfoObject,
        kInsertConstraintObject,
        kInsertiMateDefinitionObject,
        kInsertiMateDefinitionProxyObject,
        kMateConstraintObject,
        kMateiMateDefinitionObject,
        kMateiMateDefinitionProxyObject,
        kModelParameterObject,
        kPartComponentDefinitionObject,
        kRotateRotateConstraintObject,
        kRotateRotateiMateDefinitionObject,
        kRotateRotateiMateDefinitionProxyObject,
        kRotateTranslateConstraintObject,
        kRotateTranslateiMateDefinitionObject,
        kRotateTranslateiMateDefinitionProxyObject,
        kSheetMetalComponentDefinitionObject,
        kTangentConstraintObject,
        kTangentiMateDefinitionObject,
        kTangentiMateDefinitionProxyObject,
        kTaperedThreadInfoObject,
        kTransitionalConstraintObject,
        kUserCoordinateSystemProxyObject,
        kUserParameterObject,
        kVertexObject,
        kWeldmentComponentDefinitionObject,
        kWorkAxisObject,
        kWorkAxisProxyObject,
        kWorkPlaneObject,
        kWorkPlaneProxyObject,
        kWorkPointObject,
        kWorkPointProxyObject,
    }

    public partial interface ParameterTables : System.Collections.IEnumerable
    {
        int Count { get; }
    }
}
