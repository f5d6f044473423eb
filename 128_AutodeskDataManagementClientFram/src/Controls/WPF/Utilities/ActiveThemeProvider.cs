using System;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls.WPF.Utilities
{
    /// <summary>
    /// The theme the WPF controls of the library follow; set when the theme is applied to them.
    /// </summary>
    public class ActiveThemeProvider
    {
        private static readonly ActiveThemeProvider s_instance = new ActiveThemeProvider();
        private Theme m_currentTheme;

        private ActiveThemeProvider()
        {
        }

        public static ActiveThemeProvider Instance { get { return s_instance; } }

        public event EventHandler CurrentThemeChanged;

        public Theme CurrentTheme
        {
            get { return m_currentTheme; }
            set
            {
                if (m_currentTheme == value)
                {
                    return;
                }
                m_currentTheme = value;
                CurrentThemeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
