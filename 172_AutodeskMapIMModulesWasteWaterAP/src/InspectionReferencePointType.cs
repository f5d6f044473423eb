/*
 * Backed by long; named values run from 1 to 5, then Other is 10000 and TBD is 10001. Zero matches
 * no name.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API;

public enum InspectionReferencePointType : long
{
    Unknown = 1,
    CenterOfStartingManhole,
    InsideOfStartPointAtWall,
    SoffitOfEndPipelineInsideStartingNode,
    MidPointBetweenIncomingAndOutgoing,
    Other = 10000,
    TBD = 10001,
}
