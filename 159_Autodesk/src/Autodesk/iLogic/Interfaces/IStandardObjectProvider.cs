namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The standard objects of rule code (Parameter, iProperties, ThisBOM, iLogicVb, ...) for one
    /// document, for code that runs outside a rule; disposing it finishes what the objects began.
    /// </summary>
    public interface IStandardObjectProvider : System.IDisposable
    {
        IParamDynamic Parameter { get; }
        IiProperties iProperties { get; }
        IMultiValueParam MultiValue { get; }
        ICadBom ThisBom { get; }
        IAssemConstraint Constraint { get; }
        IAssemJoint Joint { get; }
        ICadFeature Feature { get; }
        ICadWorkPlane WorkPlane { get; }
        ICadSketch Sketch { get; }
        IiPartRowChanger iPart { get; }
        IiPartRowChanger iAssembly { get; }
        IiFeatureRowChanger iFeature { get; }
        ISheetMetal SheetMetal { get; }
        ISharedVariable SharedVariable { get; }
        ILowLevelSupport iLogicVb { get; }
        ILowLevelSupport InventorVb { get; }
        IiLogicForm iLogicForm { get; }
        IRuleLogger Logger { get; }
    }
}
