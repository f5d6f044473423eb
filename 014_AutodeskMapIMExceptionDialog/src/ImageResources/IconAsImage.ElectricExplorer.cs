/*
 * Adds plain and Alert refresh pictures; none of the four names is in IconNames, so each read
 * falls back to a new application-icon bitmap.
 */
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        // The electric explorer's (076) circuit and phase refresh buttons.
        public static Image RefreshCircuit => GetIconAsImage("RefreshCircuit");
        public static Image RefreshCircuitAlert => GetIconAsImage("RefreshCircuitAlert");
        public static Image RefreshPhase => GetIconAsImage("RefreshPhase");
        public static Image RefreshPhaseAlert => GetIconAsImage("RefreshPhaseAlert");
    }
}
