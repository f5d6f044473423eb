/*
 * Bit flags: Exluded (9), Created (10) and Merged (12) each add Done (8) to one base flag.
 */
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

[Flags]
public enum DataMatchingState
{
    NoMatchingDone = 0,
    Excluding = 1,
    New = 1 << 1,
    Existing = 1 << 2,
    Done = 1 << 3,
    Exluded = Excluding + Done,
    Created = New + Done,
    Merged = Existing + Done,
    Dummy = 1 << 4
}
