using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls.WPF.Utilities
{
    /// <summary>
    /// Gives every WPF text box of the application the selection color of the active theme.
    /// </summary>
    public class TextBoxSelectionCustomizer
    {
        private static readonly TextBoxSelectionCustomizer s_instance = new TextBoxSelectionCustomizer();
        private bool m_configured;

        private TextBoxSelectionCustomizer()
        {
        }

        public static TextBoxSelectionCustomizer Instance { get { return s_instance; } }

        /// <summary>
        /// Registers, once, a handler that colors each text box's selection when it loads.
        /// </summary>
        public void ConfigureAppToUpdateTextBoxSelectionColor()
        {
            if (m_configured)
            {
                return;
            }
            m_configured = true;
            EventManager.RegisterClassHandler(typeof(TextBox), FrameworkElement.LoadedEvent, new RoutedEventHandler(textBox_Loaded));
        }

        private static void textBox_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }
            System.Drawing.Color color = ThemeState.SelectRectColor;
            textBox.SelectionBrush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }
    }
}
