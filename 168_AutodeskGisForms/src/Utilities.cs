/*
 * Builds two heading colors from the current system control colors, and opens online help pages.
 * The static constructor computes the colors once, and they are cached until RegenerateColors runs
 * again. Both colors come from an HSL-to-RGB conversion. For help, the shell32 FindExecutable call
 * finds the program registered for the link, with a fixed browser name as fallback. The code then
 * adds an optional context id to the link and starts that program, ignoring any failure to launch.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Gis.Forms
{
    public class Utilities
    {
        private static Color mainHeadingColor;
        private static Color subheadingColor;

        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        static extern long FindExecutableA(string file, string directory, StringBuilder result);

        /// <summary>
        /// Takes hue in degrees (0 to 360) and saturation and lightness in 0 to 1. Worked example:
        /// h=0, s=1, l=0.5 gives upper=1 and lower=0, with channel hues 1/3, 0 and 2/3, so
        /// red=upper, green=lower and blue=lower, which is (255,0,0).
        /// </summary>
        private static Color HSLtoRGB(double h, double s, double l)
        {
            double r = 0, g = 0, b = 0;
            double lower, upper;
            double[] channels = new double[3];

            // Scales hue to 0 to 1, so the one-third offsets below each equal 120 degrees.
            h = h / 360.0;

            if (l == 0)
            {
                r = g = b = 0;
            }
            else
            {
                if (s == 0)
                {
                    r = g = b = l;
                }
                else
                {
                    upper = ((l <= 0.5) ? l * (1.0 + s) : l + s - (l * s));
                    lower = 2.0 * l - upper;
                    channels[0] = h + 1.0 / 3.0;
                    channels[1] = h;
                    channels[2] = h - 1.0 / 3.0;

                    for (int i = 0; i < 3; i++)
                    {
                        // Wraps each shifted hue back into 0 to 1 before it is mapped piecewise
                        // onto the lower-to-upper range.
                        if (channels[i] < 0) { channels[i] += 1.0; }
                        if (channels[i] > 1) { channels[i] -= 1.0; }

                        if (6.0 * channels[i] < 1)
                            channels[i] = lower + (upper - lower) * channels[i] * 6.0;
                        else
                            if (2.0 * channels[i] < 1)
                            channels[i] = upper;
                        else
                            if (3.0 * channels[i] < 2.0)
                            channels[i] = (lower + (upper - lower) * ((2.0 / 3.0) - channels[i]) * 6.0);
                        else
                            channels[i] = lower;
                    }
                    r = channels[0];
                    g = channels[1];
                    b = channels[2];
                }
            }
            // Caps each channel at 1 so that scaling by 255 stays within a byte; the int cast
            // truncates.
            r = r > 1 ? 1 : r;
            g = g > 1 ? 1 : g;
            b = b > 1 ? 1 : b;
            return Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b)); ;
        }

        /// <summary>
        /// Runs before any property is first read, so both colors are always set.
        /// </summary>
        static Utilities()
        {
            RegenerateColors();
        }

        public static void RegenerateColors()
        {
            // Both colors use 75% of the Control saturation. The main heading lightness is the
            // plain average of ControlDark and Control brightness. The subheading weights them
            // 1:3, which puts it closer to Control.
            mainHeadingColor = HSLtoRGB(SystemColors.Control.GetHue(), SystemColors.Control.GetSaturation() * 0.75, (SystemColors.ControlDark.GetBrightness() * 2 + SystemColors.Control.GetBrightness() * 2) / 4);
            subheadingColor = HSLtoRGB(SystemColors.Control.GetHue(), SystemColors.Control.GetSaturation() * 0.75, (SystemColors.ControlDark.GetBrightness() * 2 + SystemColors.Control.GetBrightness() * 6) / 8);
        }

        public static Color SubheadingColor { get { return subheadingColor; } }

        public static Color MainHeadingColor { get { return mainHeadingColor; } }


        public static void ShowOnlineHelp(string onlineLink, string contextId)
        {
            string appName = FindExecutable(onlineLink);
            if (string.IsNullOrEmpty(appName))
            {
                appName = "iexplore.exe";  // app to use if file association is missing
            }

            string arguments;
            if (!string.IsNullOrEmpty(contextId))
            {
                contextId = contextId.Trim();
                // Drops a trailing ".htm" in any letter case. For example, "Intro.HTM" becomes
                // "Intro" and yields link?contextId=Intro.
                if (contextId.EndsWith(".htm", true, null))
                {
                    contextId = contextId.Substring(0, contextId.LastIndexOf("."));
                }
                arguments = string.Format("{0}{1}{2}", onlineLink, "?contextId=", contextId);
            }
            else
            {
                arguments = onlineLink;
            }

            // Launch errors are swallowed, so the caller gets no sign that the help did not open.
            try
            {
                Process.Start(appName, arguments);
            }
            catch (Exception)
            {
            }
        }

        private static string FindExecutable(string filename)
        {
            StringBuilder result = new StringBuilder(1024);
            // Return values below 32 count as failure. The method then returns null, and
            // ShowOnlineHelp falls back to its default program.
            if (FindExecutableA(filename, string.Empty, result) >= 32)
                return result.ToString();
            return null;
        }
    }
}
