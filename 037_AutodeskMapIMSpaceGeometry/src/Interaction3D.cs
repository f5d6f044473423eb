/*
 * Lists five 3D interaction kinds, numbered zero upward in declaration order.
 */
namespace Autodesk.Map.IM.SpaceGeometry
{
    public enum Interaction3D
    {
        Intersect,
        Touch,
        Covers,
        On,
        SuperPose,
    }
}
