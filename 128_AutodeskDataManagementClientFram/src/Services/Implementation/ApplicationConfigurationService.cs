/*
 * Holds application-wide UI configuration: the folder for per-application data, the main window
 * handle, the main font, the icon, status-image size and optional help and logging hooks. The main
 * font is pushed into DevExpress as its default appearance font, but only once DevExpress is
 * loaded. The constructor subscribes to the monitor's load event when DevExpress is not loaded
 * yet, and the MainFont setter applies the font directly when it already is. Getters fall back to
 * computed defaults rather than storing them, so an unset value is recomputed on each read.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Forms.Services;

    internal class ApplicationConfigurationService : IApplicationConfigurationService
    {
        public ApplicationConfigurationService()
        {
            if (!Internal.DevExpressMonitor.Instance.IsDevExpressLoaded)
            {
                Internal.DevExpressMonitor.Instance.DevExpressLoaded += DevExpressLoadHandler;
            }
        }

        // If no path is given, the application will default to 
        // a folder under the user's appdata directory
        public FolderPathAbsolute ApplicationFolderPath
        {
            get
            {
                // An unset or empty path makes the getter rebuild the default on every read
                // without storing it; for example, application name "Viewer" gives
                // "<ApplicationData>\Autodesk\Viewer\", and the WinForms product name is used when
                // the library's application name is empty.
                if (m_applicationFolderPath == null || string.IsNullOrEmpty(m_applicationFolderPath.FullPath))
                {
                    var appName = string.IsNullOrEmpty(Framework.Library.ApplicationName)
                                      ? Application.ProductName
                                      : Framework.Library.ApplicationName;
                    return new FolderPathAbsolute(string.Format(@"{0}\Autodesk\{1}\",
                                                         Environment.GetFolderPath(
                                                             Environment.SpecialFolder.ApplicationData),
                                                         appName));
                }
                return m_applicationFolderPath;
            }
            set
            {
                // The getter treats an empty path as unset, so an empty value is refused here
                // rather than stored.
                if (value == null || string.IsNullOrEmpty(value.FullPath))
                {
                    throw new ArgumentNullException("ApplicationFolderPath");
                }

                m_applicationFolderPath = value;
            }
        }

        public IntPtr MainWindow { get; set; }

        public Font MainFont
        {
            get
            {
                // An unset font reads as the system icon-title font, but that fallback is not what
                // reaches DevExpress; setupMainFont passes the stored field.
                if (m_mainFont == null)
                {
                    return SystemFonts.IconTitleFont;
                }
                return m_mainFont;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("MainFont");
                }

                m_mainFont = value;

                // If DevExpress is not loaded yet, the stored font is applied later by
                // DevExpressLoadHandler.
                if (Internal.DevExpressMonitor.Instance.IsDevExpressLoaded)
                {
                    setupMainFont();
                }
            }
        }

        public Icon ApplicationIcon { get; set; }

        public bool UseLargeStatusImages
        {
            get { return m_useLargeStatusImages; }
            set { m_useLargeStatusImages = value; }
        }

        public Interfaces.ICustomHelpProvider CustomHelpProvider { get; set; }

        public Interfaces.ICustomLogger CustomLogger { get; set; }

        private void DevExpressLoadHandler(object sender, EventArgs args)
        {
            setupMainFont();
        }

        private void setupMainFont()
        {
            DevExpress.Utils.AppearanceObject.DefaultFont = m_mainFont;
        }

        private Autodesk.DataManagement.Client.Framework.Currency.FolderPathAbsolute m_applicationFolderPath;
        private Font m_mainFont;
        private bool m_useLargeStatusImages = true;
    }
}
