using System;

namespace Autodesk.Takeoff.Utilities.Color
{
    /// <summary>
    /// Converts between a colour's alpha (0-255) and the opacity in percent (0-100) shown to users.
    /// </summary>
    public static class OpacityConvertor
    {
        public static int AlphaToOpacity(byte alpha)
        {
            return (int)Math.Round(alpha * 100.0 / 255.0, MidpointRounding.AwayFromZero);
        }

        public static int OpacityToAlpha(byte opacity)
        {
            int percent = Math.Min((int)opacity, 100);
            return (int)Math.Round(percent * 255.0 / 100.0, MidpointRounding.AwayFromZero);
        }
    }
}
