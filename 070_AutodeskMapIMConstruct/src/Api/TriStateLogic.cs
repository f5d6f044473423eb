namespace Autodesk.Map.IM.Utilities.Api
{
    /// <summary>
    /// A yes/no answer that may also be not known yet (the COGO arc's long-arc choice before its
    /// circle is computed).
    /// </summary>
    public enum TriStateLogic
    {
        Undefined,
        False,
        True
    }
}
