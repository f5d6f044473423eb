namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Which kind of objects an edit made by a rule applies to when a document has model states.
    /// </summary>
    public enum ObjectTypeEditScopeEnum
    {
        Default,
        kAnyEditScope,
        kParameterEditScope,
        kJointEditScope,
        kWritingObjTypeEditScope,
        kModelStates,
        otesFeature,
    }
}
