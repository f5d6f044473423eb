// Stands in for the 3D-model host's native light items (LcOpLightItem and its distant, point, spot and web
// kinds): each light keeps the values set on it, by name, and answers them back; a value never set reads as
// the default. Enumerated values travel as their numbers.
using System;
using System.Collections.Generic;

public static unsafe partial class UnsafeNativeMethods
{
  static readonly Dictionary<(IntPtr, string), object> s_light = new Dictionary<(IntPtr, string), object>();

  static void Put(void* light, string name, object value) { s_light[((IntPtr)light, name)] = value; }

  static T Take<T>(void* light, string name)
  {
    return s_light.TryGetValue(((IntPtr)light, name), out var value) ? (T)value : default(T);
  }

  static int TakeEnum(void* light, string name)
  {
    return s_light.TryGetValue(((IntPtr)light, name), out var value) ? Convert.ToInt32(value) : 0;
  }

  public static void LcOpLightItem_SetFilterColor(LcOpLightItem* light, LcLColor3f* color) { Put(light, "FilterColor", (IntPtr)color); }
  public static void LcOpLightItem_SetLightRGBColor(LcOpLightItem* light, LcLColor3f* color) { Put(light, "RGBColor", (IntPtr)color); }
  public static void LcOpLightItem_SetPosition(LcOpLightItem* light, LcLPos3f* pos) { Put(light, "Position", (IntPtr)pos); }
  public static void LcOpLightItem_SetTarget(LcOpLightItem* light, LcLPos3f* pos) { Put(light, "Target", (IntPtr)pos); }
  public static void LcOpLightItem_SetWebOffsets(LcOpLightItem* light, LcLPos3f* offset) { Put(light, "WebOffsets", (IntPtr)offset); }
  public static void LcOpLightItemDistant_SetDirection(LcOpLightItemDistant* light, LcLVec3f* direction) { Put(light, "Direction", (IntPtr)direction); }

  public static void LcOpLightItem_SetTargeted(LcOpLightItem* light, bool value) { Put(light, "Targeted", value); }
  public static bool LcOpLightItem_Gettargeted(LcOpLightItem* light) { return Take<bool>(light, "Targeted"); }
  public static void LcOpLightItem_SetPlotGlyph(LcOpLightItem* light, bool value) { Put(light, "PlotGlyph", value); }
  public static bool LcOpLightItem_GetPlotGlyph(LcOpLightItem* light) { return Take<bool>(light, "PlotGlyph"); }
  public static void LcOpLightItem_SetGlyphDisplay(LcOpLightItem* light, bool value) { Put(light, "GlyphDisplay", value); }
  public static bool LcOpLightItem_GetGlyphDisplay(LcOpLightItem* light) { return Take<bool>(light, "GlyphDisplay"); }
  public static void LcOpLightItem_SetLightOn(LcOpLightItem* light, bool value) { Put(light, "LightOn", value); }
  public static bool LcOpLightItem_GetLightOn(LcOpLightItem* light) { return Take<bool>(light, "LightOn"); }

  public static void LcOpLightItem_SetHotspotAngle(LcOpLightItem* light, double value) { Put(light, "HotspotAngle", value); }
  public static double LcOpLightItem_GetHotspotAngle(LcOpLightItem* light) { return Take<double>(light, "HotspotAngle"); }
  public static void LcOpLightItem_SetFalloffAngle(LcOpLightItem* light, double value) { Put(light, "FalloffAngle", value); }
  public static double LcOpLightItem_GetFalloffAngle(LcOpLightItem* light) { return Take<double>(light, "FalloffAngle"); }
  public static void LcOpLightItem_SetMultiplier(LcOpLightItem* light, double value) { Put(light, "Multiplier", value); }
  public static double LcOpLightItem_GetMultiplier(LcOpLightItem* light) { return Take<double>(light, "Multiplier"); }
  public static void LcOpLightItem_SetIntensity(LcOpLightItem* light, double value) { Put(light, "Intensity", value); }
  public static double LcOpLightItem_GetIntensity(LcOpLightItem* light) { return Take<double>(light, "Intensity"); }
  public static double LcOpLightItem_GetIntensityByUnits(LcOpLightItem* light, Enum units) { return Take<double>(light, "Intensity"); }
  public static void LcOpLightItem_SetLuxDistance(LcOpLightItem* light, double value) { Put(light, "LuxDistance", value); }
  public static double LcOpLightItem_GetLuxDistance(LcOpLightItem* light) { return Take<double>(light, "LuxDistance"); }
  public static void LcOpLightItem_SetElectricalEfficiency(LcOpLightItem* light, double value) { Put(light, "ElectricalEfficiency", value); }
  public static double LcOpLightItem_GetElectricalEfficiency(LcOpLightItem* light) { return Take<double>(light, "ElectricalEfficiency"); }
  public static void LcOpLightItem_SetLightTemperature(LcOpLightItem* light, double value) { Put(light, "LightTemperature", value); }
  public static double LcOpLightItem_GetLightTemperature(LcOpLightItem* light) { return Take<double>(light, "LightTemperature"); }

  public static void LcOpLightItem_SetDecayType(LcOpLightItem* light, Enum value) { Put(light, "DecayType", value); }
  public static int LcOpLightItem_GetDecayType(LcOpLightItem* light) { return TakeEnum(light, "DecayType"); }
  public static void LcOpLightItem_SetColorUnits(LcOpLightItem* light, Enum value) { Put(light, "ColorUnits", value); }
  public static int LcOpLightItem_GetColorUnits(LcOpLightItem* light) { return TakeEnum(light, "ColorUnits"); }
  public static void LcOpLightItem_SetIntensityUnits(LcOpLightItem* light, Enum value) { Put(light, "IntensityUnits", value); }
  public static int LcOpLightItem_GetIntensityUnits(LcOpLightItem* light) { return TakeEnum(light, "IntensityUnits"); }
  public static void LcOpLightItem_SetTempPresets(LcOpLightItem* light, Enum value) { Put(light, "TempPresets", value); }
  public static int LcOpLightItem_GetTempPresets(LcOpLightItem* light) { return TakeEnum(light, "TempPresets"); }
  public static void LcOpLightItem_SetDistribution(LcOpLightItem* light, Enum value) { Put(light, "Distribution", value); }
  public static int LcOpLightItem_GetDistribution(LcOpLightItem* light) { return TakeEnum(light, "Distribution"); }

  /// <summary>A preset's name, as a zero-terminated string kept for the process.</summary>
  public static char* LcOpLightItem_GetPresetString(LcOpLightItem* light, Enum preset)
  {
    return (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(preset.ToString());
  }
}
