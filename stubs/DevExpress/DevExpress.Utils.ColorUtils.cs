// Stands in for the DevExpress WinForms suite: DevExpress.Utils.ColorUtils, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Colors the flat paint styles use, taken from the system colors.</summary>
    public static partial class ColorUtils
    {
        public static Color FlatBarItemHighLightBackColor
        {
            get { return Mix(SystemColors.Highlight, SystemColors.Window, 0.3); }
        }

        public static Color FlatBarItemPressedBackColor
        {
            get { return Mix(SystemColors.Highlight, SystemColors.Window, 0.5); }
        }

        /// <summary>The color that is <paramref name="part"/> of <paramref name="a"/> and the rest of <paramref name="b"/>.</summary>
        private static Color Mix(Color a, Color b, double part)
        {
            return Color.FromArgb(
                (int)(a.R * part + b.R * (1 - part)),
                (int)(a.G * part + b.G * (1 - part)),
                (int)(a.B * part + b.B * (1 - part)));
        }
    }
}
