/*
 * Bit flags for what a simulation source shows; eDISPLAY_ALL (15) is 1|2|4|8, every other flag set
 * at once.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpSimulationSourceDisplay {
        eDISPLAY_NONE = 0,
        eDISPLAY_GUI = 1,
        eDISPLAY_HIGHLIGHT = 2,
        eDISPLAY_MOVE = 4,
        eDISPLAY_TRIGGERS = 8,
        eDISPLAY_ALL = 15
    }
}
