/*
 * Marks a property tree node as a single value or a compound one.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    public enum PropertyTreeNodeType
    {
        Simple,
        Compound
    }
}
