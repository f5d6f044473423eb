namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    /// <summary>
    /// The part a feature class plays in a linear reference system (stored as a number).
    /// </summary>
    public enum Role
    {
        Undefined = 0,
        Base = 1,
        Asset = 2,
        Segment = 3,
        GeomTable = 4
    }
}
