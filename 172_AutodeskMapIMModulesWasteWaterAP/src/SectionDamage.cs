/*
 * A, B, E, G and R take 2 to 6 after Unknown = 1; Other and TBD are fixed at 10000 and 10001.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API;

public enum SectionDamage
{
    Unknown = 1,
    A,
    B,
    E,
    G,
    R,
    Other = 10000,
    TBD = 10001,
}
