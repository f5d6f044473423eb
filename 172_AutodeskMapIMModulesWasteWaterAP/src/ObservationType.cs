/*
 * Numbered from Unknown = 1, so PipeMaterialChange is 16. Zero matches no member, and inserting a
 * member shifts every later value.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API;

public enum ObservationType
{
    Unknown = 1,
    InspectionStart,
    PipeStart,
    PipeEnd,
    InspectionEnd,
    PointDamage,
    LateralDamage,
    LongitudinalDamageStart,
    LongitudinalDamageEnd,
    Connection,
    InspectionStop,
    OppositeSideReached,
    OppositeSideNotReached,
    PipeProfileChanged,
    PipeDiameterChanged,
    PipeMaterialChange,
}
