/*
 * Values run from Unknown = 1 to NoVideoReference = 5. The obsolete alias shares value 5, and any
 * use of it fails to compile.
 */
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

public enum VideoReference
{
    Unknown = 1,
    TimeCode,
    Frame,
    VideoCounter,
    NoVideoReference,
    [Obsolete("Use NoVideoReference instead.", true)]
    NoVideoRefernce = NoVideoReference,
    Other = 10000,
    TBD = 10001,
}
