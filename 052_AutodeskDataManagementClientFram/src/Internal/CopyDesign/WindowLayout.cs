/*
 * Serializable record of the copy-design dialog's window placement, persisted as XML in the
 * application folder. Load returns a default layout when the file is missing or cannot be
 * deserialized, and Save swallows any error. Callers read and write MainWindow's location, size,
 * scale and state between these two calls.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using static Autodesk.DataManagement.Client.Framework.Forms.Library;
    
    [XmlRoot("WindowLayout", Namespace="http://schemas.autodesk.com/msd/plm/WindowLayout/2013-07-24")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class WindowLayout {
        
        /// <summary>
        /// Starts as an empty WindowInfo, so a fresh layout has a zero location and size rather
        /// than a null MainWindow.
        /// </summary>
        private WindowLayout.WindowInfo m_mainWindow = new WindowLayout.WindowInfo();
        
        public WindowLayout() {
        }

        public WindowLayout.WindowInfo MainWindow {
            get {
                return this.m_mainWindow;
            }
            set {
                this.m_mainWindow = value;
            }
        }
        
        internal static WindowLayout Load() {
            WindowLayout layout = new WindowLayout();
            string fileName = WindowLayout.getWindowLocationFileName();
            // File.Open sits outside the try, so only serializer errors are swallowed; a file that
            // exists but cannot be opened still throws to the caller.
            if (File.Exists(fileName)) {
                using (Stream s = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read)) {
                    XmlSerializer x;
                    try {
                        x = new XmlSerializer(typeof(WindowLayout));
                        // If an exception is thrown, layout keeps the default created above; the
                        // as cast gives null if the result is not a WindowLayout.
                        layout = (x.Deserialize(s) as WindowLayout);
                    }
                    catch (System.Exception ) {
                    }
                }
            }
            return layout;
        }
        
        internal static void Save(WindowLayout layout) {
            try {
                // File.Create overwrites any earlier layout file.
                using (Stream s = File.Create(WindowLayout.getWindowLocationFileName())) {
                    XmlSerializer x = new XmlSerializer(typeof(WindowLayout));
                    x.Serialize(s, layout);
                }
            }
            catch {
            }
        }
        
        private static string getWindowLocationFileName() {
            return Path.Combine(ApplicationConfiguration.ApplicationFolderPath.FullPath, "CopyDesignWindowLayout.xml");
        }
        
        public class WindowInfo {
            
            /// <summary>
            /// An empty point and empty sizes are the defaults when nothing was saved, and the
            /// window state defaults to Normal.
            /// </summary>
            private Point m_windowLocation = Point.Empty;
            
            private Size m_windowSize = Size.Empty;
            
            private Size m_windowScale = Size.Empty;
            
            private FormWindowState m_windowState;
            
            public WindowInfo() {
            }

            public Point Location {
                get {
                    return this.m_windowLocation;
                }
                set {
                    this.m_windowLocation = value;
                }
            }
            
            public Size Size {
                get {
                    return this.m_windowSize;
                }
                set {
                    this.m_windowSize = value;
                }
            }
            
            public Size Scale {
                get {
                    return this.m_windowScale;
                }
                set {
                    this.m_windowScale = value;
                }
            }
            
            public FormWindowState State {
                get {
                    return this.m_windowState;
                }
                set {
                    this.m_windowState = value;
                }
            }
        }
    }
}
