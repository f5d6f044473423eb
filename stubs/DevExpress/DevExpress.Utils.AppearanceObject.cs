// Stands in for the DevExpress WinForms suite: DevExpress.Utils.AppearanceObject, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>Colors, font and text options of one painted element.</summary>
    public partial class AppearanceObject
    {
        private Font m_font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
            Reset();
        }

        /// <summary>The font of every appearance that has none of its own.</summary>
        public static Font DefaultFont { get; set; }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }

        public Font Font
        {
            get { return m_font ?? DefaultFont ?? Control.DefaultFont; }
            set { m_font = value; Options.UseFont = value != null; }
        }

        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }

        /// <summary>Back to the defaults: no own colors or font.</summary>
        public void Reset()
        {
            BackColor = Color.Empty;
            ForeColor = Color.Empty;
            m_font = null;
            Options.UseBackColor = false;
            Options.UseForeColor = false;
            Options.UseFont = false;
            TextOptions.HAlignment = HorzAlignment.Default;
        }
    }

    /// <summary>Which appearance values are used.</summary>
    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>Text layout of an appearance.</summary>
    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }
}
