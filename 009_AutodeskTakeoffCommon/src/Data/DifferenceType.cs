/*
 * Kinds of difference: an addition, a deletion or a modification.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum DifferenceType
    {
        Addition,
        Deletion,
        Modification
    }
}
