// Stands in for the DevExpress WinForms suite: DevExpress.Utils.Drawing.Office2003Colors, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    public enum Office2003Color
    {
        Button1,
        Button2
    }

    /// <summary>The colors of the Office 2003 paint style, from the system colors.</summary>
    public partial class Office2003Colors
    {
        private static readonly Office2003Colors s_default = new Office2003Colors();
        private readonly Dictionary<Office2003Color, Color> m_colors = new Dictionary<Office2003Color, Color>();

        public Office2003Colors()
        {
            m_colors[Office2003Color.Button1] = SystemColors.ControlLightLight;
            m_colors[Office2003Color.Button2] = SystemColors.Control;
        }

        public static Office2003Colors Default { get { return s_default; } }

        public Color this[Office2003Color color]
        {
            get { return m_colors[color]; }
        }
    }
}
